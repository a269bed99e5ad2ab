/*
 * Derives the table names, column names and database types that hold custom attribute values for
 * products and customers, and composes them into schema changes and SQL run through
 * DataContext.Database. The naming helpers at the top are the shared vocabulary that every
 * statement here is built from. CreateLinksTables copies item names into link tables, and
 * UpdateCustomAttributeColumns reads those tables for Hierarchy and List attributes, so the link
 * tables are filled first for those values to be found. GetValuesJoinClause returns a LEFT JOIN
 * fragment and, through its out parameter, the matching filter condition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Business.Data {
    internal static class CustomAttributesDbHelper {
        public static string GetEntityColumnName(CustomAttributeEntity attributeEntity) {
            // The enum converts to its member name, so Product gives "ProductID"; this is the
            // foreign key column in every values and link table.
            return attributeEntity + "ID";
        }

        public static string GetEntityTableName(CustomAttributeEntity attributeEntity) {
            // For example, Customer gives "_Customers"; GetValuesJoinClause joins on this table's
            // [ID] column.
            return "_" + attributeEntity + "s";
        }

        /// <summary>
        /// Every attribute type has its own values table per entity, e.g. Customer with Decimal
        /// gives "_CustomerDecimalAttributes"; an unknown type throws instead of producing a name.
        /// </summary>
        public static string GetValuesTableName(CustomAttributeEntity attributeEntity, CustomAttributeType attributeType) {
            var baseName = "_" + attributeEntity;
            switch (attributeType) {
                case CustomAttributeType.Hierarchy:
                    return baseName + "HierarchyItemLinks";
                case CustomAttributeType.List:
                    return baseName + "ListItemLinks";
                case CustomAttributeType.Text:
                    return baseName + "TextAttributes";
                case CustomAttributeType.Decimal:
                    return baseName + "DecimalAttributes";
                case CustomAttributeType.Integer:
                    return baseName + "IntAttributes";
                case CustomAttributeType.Boolean:
                    return baseName + "BitAttributes";
                case CustomAttributeType.Date:
                    return baseName + "DateAttributes";
                case CustomAttributeType.Period:
                    return baseName + "PeriodAttributes";
                default:
                    throw new BugCheckException(string.Format("Unknown custom attribute type: {0}", attributeType));
            }
        }

        /// <summary>
        /// Lazy iterator: Period yields two columns, Start and End, and every other non-link type
        /// yields the single "Value". Callers that call Single() or check Count() != 1 depend on
        /// Period being the only two-column case.
        /// </summary>
        public static IEnumerable<string> GetValueColumnNames(CustomAttributeType attributeType) {
            switch (attributeType) {
                case CustomAttributeType.Hierarchy:
                    yield return "HierarchyItemID";
                    break;
                case CustomAttributeType.List:
                    yield return "ListItemID";
                    break;
                case CustomAttributeType.Period:
                    yield return "Start";
                    yield return "End";
                    break;
                default:
                    yield return "Value";
                    break;
            }
        }

        /// <summary>
        /// Hierarchy and List map to Int32 because their values tables store item IDs, not names;
        /// an unknown type falls back to Object rather than throwing.
        /// </summary>
        public static DbType GetDbType(CustomAttributeType attributeType) {
            switch (attributeType) {
                case CustomAttributeType.Hierarchy:
                case CustomAttributeType.List:
                case CustomAttributeType.Integer:
                    return DbType.Int32;
                case CustomAttributeType.Text:
                    return DbType.String;
                case CustomAttributeType.Decimal:
                    return DbType.Decimal;
                case CustomAttributeType.Boolean:
                    return DbType.Boolean;
                case CustomAttributeType.Date:
                case CustomAttributeType.Period:
                    return DbType.DateTime;
                default:
                    return DbType.Object;
            }
        }

        /// <summary>
        /// Only Hierarchy and List have item tables, e.g. Product with List gives
        /// "_ProductListItems"; other types get an empty string, which CreateIndex checks before
        /// indexing.
        /// </summary>
        public static string GetItemsTableName(CustomAttributeEntity attributeEntity, CustomAttributeType attributeType) {
            if (attributeType == CustomAttributeType.Hierarchy || attributeType == CustomAttributeType.List)
                return string.Format("_{0}{1}Items", attributeEntity, attributeType);
            return string.Empty;
        }

        /// <summary>
        /// Produces one column definition per attribute, in the same order that GetTableColumnsList
        /// returns names.
        /// </summary>
        public static TableColumn[] GetTableColumnsDefinitions(CustomAttributeEntity attributeEntity) {
            var attributes = CustomAttributeInfo.GetColumnsAttributes(attributeEntity);
            var columns = new TableColumn[attributes.Count];
            for (int i = 0; i < attributes.Count; ++i) {
                columns[i] = GetTableColumnDefinition(attributes[i]);
            }
            return columns;
        }

        /// <summary>
        /// Each name is bracket-quoted, so an attribute named Color gives "[Color]", in the same
        /// order as GetTableColumnsDefinitions.
        /// </summary>
        public static string[] GetTableColumnsList(CustomAttributeEntity attributeEntity) {
            var attributes = CustomAttributeInfo.GetColumnsAttributes(attributeEntity);
            var columns = new string[attributes.Count];
            for (int i = 0; i < attributes.Count; ++i) {
                columns[i] = string.Format("[{0}]", attributes[i].Name);
            }
            return columns;
        }

        /// <summary>
        /// All four link tables are built in one transaction; any exception rolls back every table
        /// and is swallowed, so the caller sees no error even when no table was created.
        /// </summary>
        public static void CreateLinksTables() {
            try {
                DataContext.Database.BeginTransaction();
                CreateLinksTable(CustomAttributeEntity.Product, CustomAttributeType.Hierarchy);
                CreateLinksTable(CustomAttributeEntity.Product, CustomAttributeType.List);
                CreateLinksTable(CustomAttributeEntity.Customer, CustomAttributeType.Hierarchy);
                CreateLinksTable(CustomAttributeEntity.Customer, CustomAttributeType.List);
                DataContext.Database.CommitTransaction();
            }
            catch (Exception) {
                DataContext.Database.RollbackTransaction();
            }
        }

        /// <summary>
        /// Covers all sixteen entity and type pairs, outside any transaction, so a failure partway
        /// leaves the earlier indexes in place.
        /// </summary>
        public static void CreateIndexes() {
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Hierarchy);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.List);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Text);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Decimal);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Integer);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Boolean);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Date);
            CreateIndex(CustomAttributeEntity.Product, CustomAttributeType.Period);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Hierarchy);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.List);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Text);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Decimal);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Integer);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Boolean);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Date);
            CreateIndex(CustomAttributeEntity.Customer, CustomAttributeType.Period);
        }

        /// <summary>
        /// Writes each attribute's stored value into the tableName column named after that
        /// attribute, so the table needs the columns described by GetTableColumnsDefinitions.
        /// </summary>
        public static void UpdateCustomAttributeColumns(CustomAttributeEntity attributeEntity, string tableName) {
            var columns = CustomAttributeInfo.GetColumnsAttributes(attributeEntity);
            foreach (var column in columns) {
                UpdateCustomAttributeColumn(tableName, column);
            }
        }

        /// <summary>
        /// Returns null with a null where clause for Period, whose two value columns cannot be
        /// matched against a single IN list.
        /// </summary>
        public static string GetValuesJoinClause(CustomAttributeInfo customAttribute, int[] values, out string whereClause) {
            var valuesColumns = GetValueColumnNames(customAttribute.Type);
            if (valuesColumns.Count() != 1) {
                whereClause = null;
                return null;
            }
            // The alias is the type name plus the attribute ID, e.g. a List attribute with ID 7
            // gives "List7", so several attributes can be joined in one query without name
            // clashes.
            var joinedTableName = customAttribute.Type + customAttribute.ID;
            var joinedColumnName = valuesColumns.Single();
            var whereClauseBuilder = new StringBuilder();
            whereClauseBuilder.AppendFormat("([{0}].[{1}] IN ({2})", joinedTableName, joinedColumnName, values.GetValuesList(-1));
            // When the requested values include the attribute's unspecified ID, entities with no
            // stored value, which show as NULL after the LEFT JOIN, also match. For example,
            // UnspecifiedID 3 with values {3, 5} adds "OR [List7].[ListItemID] IS NULL" inside the
            // parentheses.
            if (customAttribute.UnspecifiedID.HasValue) {
                if (Array.IndexOf(values, customAttribute.UnspecifiedID.Value) != -1) {
                    whereClauseBuilder.AppendFormat(" OR [{0}].[{1}] IS NULL", joinedTableName, joinedColumnName);
                }
            }
            whereClauseBuilder.Append(")");
            whereClause = whereClauseBuilder.ToString();
            // Filtering on AttributeID inside the subquery, not in the outer query, keeps entities
            // without a value for this attribute in the result with NULL columns instead of
            // dropping them.
            return string.Format(
                " LEFT JOIN (SELECT [{0}], [{1}] FROM [{2}] WHERE [AttributeID] = {3}) [{4}] ON [{4}].[{0}] = [{5}].[ID]",
                GetEntityColumnName(customAttribute.Entity),
                joinedColumnName,
                GetValuesTableName(customAttribute.Entity, customAttribute.Type),
                customAttribute.ID,
                joinedTableName,
                GetEntityTableName(customAttribute.Entity));
        }

        /// <summary>
        /// Hierarchy and List attributes take the item name from the link table rather than the
        /// item ID from the values table, matching the string columns defined in
        /// GetTableColumnDefinition.
        /// </summary>
        private static void UpdateCustomAttributeColumn(string tableName, CustomAttributeInfo customAttribute) {
            Guard.ArgumentNullOrEmpty(tableName, "tableName");
            Guard.ArgumentNull(customAttribute, "customAttribute");
            var isLink = customAttribute.Type == CustomAttributeType.Hierarchy || customAttribute.Type == CustomAttributeType.List;
            var attributesTable = isLink ? string.Format("_{0}{1}Links", customAttribute.Entity, customAttribute.Type) : GetValuesTableName(customAttribute.Entity, customAttribute.Type);
            var fields = isLink ? new[] { customAttribute.Type + "ItemName" } : GetValueColumnNames(customAttribute.Type).ToArray();
            // The WHERE EXISTS leaves rows with no stored value untouched, so they keep their
            // column default instead of being set to NULL by the empty subquery.
            if (fields.Length == 1) {
                DataContext.Database.ExecuteNonQuery(string.Format(@"
                    UPDATE [{0}] SET [{1}] = ( SELECT [{2}].[{3}] FROM [{2}] WHERE [{2}].[{4}] = [{0}].[{4}] AND [{2}].[AttributeID] = {5})
                    WHERE EXISTS (SELECT * FROM [{2}] WHERE [{2}].[{4}] = [{0}].[{4}] AND [{2}].[AttributeID] = {5})
                ", tableName, customAttribute.Name, attributesTable, fields[0], GetEntityColumnName(customAttribute.Entity), customAttribute.ID));
            }
            else if (customAttribute.Type == CustomAttributeType.Period) {
                // Period values are joined with the || string operator into one TimePeriod element
                // holding Start, End and a Kind taken from the attribute's Format, which fits a
                // single string column.
                DataContext.Database.ExecuteNonQuery(string.Format(@"
                    UPDATE [{0}] SET [{1}] = (
                        SELECT '<TimePeriod><{3}>' || [{2}].[{3}] || '</{3}><{4}>' || [{2}].[{4}] || '</{4}><Kind>{5}</Kind></TimePeriod>' 
                        FROM [{2}] WHERE [{2}].[{6}] = [{0}].[{6}] AND [{2}].[AttributeID] = {7})
                    WHERE EXISTS (SELECT * FROM [{2}] WHERE [{2}].[{6}] = [{0}].[{6}] AND [{2}].[AttributeID] = {7})
                ", tableName, customAttribute.Name, attributesTable, fields[0], fields[1], customAttribute.Format, GetEntityColumnName(customAttribute.Entity), customAttribute.ID));
            }
        }

        /// <summary>
        /// Hierarchy and List columns hold item names, so they share the 50-character string size
        /// of Text. They are nullable only when the attribute has no unspecified item.
        /// </summary>
        private static TableColumn GetTableColumnDefinition(CustomAttributeInfo customAttribute) {
            Guard.ArgumentNull(customAttribute, "customAttribute");
            TableColumn column;
            var defaultItem = customAttribute.GetUnspecifiedItem();
            switch (customAttribute.Type) {
                case CustomAttributeType.Hierarchy:
                case CustomAttributeType.List:
                case CustomAttributeType.Text:
                    column = new TableColumn(customAttribute.Name, DbType.String) { MaxLength = 50, IsNullable = defaultItem == null };
                    break;
                case CustomAttributeType.Decimal:
                    column = new TableColumn(customAttribute.Name, DbType.Decimal) { IsNullable = true, Precision = 19, Scale = 6 };
                    break;
                case CustomAttributeType.Integer:
                    column = new TableColumn(customAttribute.Name, DbType.Int32) { IsNullable = true };
                    break;
                case CustomAttributeType.Boolean:
                    column = new TableColumn(customAttribute.Name, DbType.Boolean) { IsNullable = true };
                    break;
                case CustomAttributeType.Date:
                    column = new TableColumn(customAttribute.Name, DbType.DateTime) { IsNullable = true };
                    break;
                case CustomAttributeType.Period:
                    column = new TableColumn(customAttribute.Name, DbType.String) { IsNullable = true, MaxLength = 128 };
                    break;
                default:
                    throw new BugCheckException(string.Format("Unknown custom attribute type: {0}", customAttribute.Type));
            }
            // Rows without a value then show the unspecified item's name rather than NULL.
            if (defaultItem != null) {
                column.DefaultValue = defaultItem.Name;
            }
            return column;
        }

        /// <summary>
        /// Builds a table keyed on AttributeID plus entity ID that stores the item's name in place
        /// of its ID, so later updates can copy names without a join.
        /// </summary>
        private static void CreateLinksTable(CustomAttributeEntity attributeEntity, CustomAttributeType attributeType) {
            if (attributeType != CustomAttributeType.Hierarchy && attributeType != CustomAttributeType.List) {
                throw new BugCheckException(string.Format("Invalid custom attribute type for links table: {0}", attributeType));
            }
            var tableName = string.Format("_{0}{1}Links", attributeEntity, attributeType);
            var entityColumnName = GetEntityColumnName(attributeEntity);
            var valueColumnName = attributeType + "ItemName";
            DataContext.Database.CreateTable(tableName, new[] {
                new TableColumn("AttributeID", DbType.Int32) { IsNullable = false, IsPrimaryKey = true },
                new TableColumn(entityColumnName, DbType.Int32) { IsNullable = false, IsPrimaryKey = true },
                new TableColumn(valueColumnName, DbType.String) { IsNullable = false, MaxLength = 50 }
            }, true);
            // For Product with Hierarchy, this reads _ProductHierarchyItemLinks, joins
            // _ProductHierarchyItems on ID = HierarchyItemID within the same attribute, and
            // inserts the item Name. The inner join drops any value whose item is missing.
            DataContext.Database.ExecuteNonQuery(string.Format(@"
                INSERT INTO [{0}]([{1}], [AttributeID], [{2}])
                SELECT [{3}].[{1}], [{3}].[AttributeID], [{4}].[Name]
                FROM [{3}]
                INNER JOIN [{4}] ON [{4}].[ID] = [{3}].[{5}]
                    AND [{4}].[AttributeID] = [{3}].[AttributeID]
            ", tableName, entityColumnName, valueColumnName, GetValuesTableName(attributeEntity, attributeType), GetItemsTableName(attributeEntity, attributeType), GetValueColumnNames(attributeType).Single()));
        }

        /// <summary>
        /// Items tables exist only for Hierarchy and List and get an index on ID. Every values
        /// table is indexed on AttributeID plus the entity column, the pair used to filter in the
        /// join and update statements.
        /// </summary>
        private static void CreateIndex(CustomAttributeEntity attributeEntity, CustomAttributeType attributeType) {
            var itemsTable = GetItemsTableName(attributeEntity, attributeType);
            if (!string.IsNullOrEmpty(itemsTable)) {
                DataContext.Database.CreateIndex(itemsTable, new IndexColumn("ID", true), true);
            }
            DataContext.Database.CreateIndex(
                GetValuesTableName(attributeEntity, attributeType),
                new[] { new IndexColumn("AttributeID", true), new IndexColumn(GetEntityColumnName(attributeEntity), true) },
                true
            );
        }
    }
}
