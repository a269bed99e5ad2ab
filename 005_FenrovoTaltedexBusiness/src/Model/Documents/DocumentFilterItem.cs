/*
 * Loads the named items of a document filter from one of several numbered tables, where the filter
 * number picks the table; filter 2, for example, reads [_DocumentFilter2Items]. Both list loaders
 * run a select, create one item per row, stamp it with the filter number the caller passed, and
 * fill the rest from the row. CreateAllItem builds an extra item with ID 0 that no table row
 * backs.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class DocumentFilterItem : NamedBusinessObject<DocumentFilterItem>
    {

        protected DocumentFilterItem()
            :base()
        {
        }

        public const int NameMaxLength = 50;

        private int _attributeID;
        private byte _levelNo;
        private byte _filterNo;

        /// <summary>
        /// AttributeID, LevelNo and FilterNo have no setters; they are filled only by Initialize,
        /// the loaders and CreateAllItem.
        /// </summary>
        public int AttributeID
        {
            get
            {
                return this._attributeID;
            }
        }

        public byte LevelNo
        {
            get
            {
                return this._levelNo;
            }
        }

        public byte FilterNo
        {
            get
            {
                return this._filterNo;
            }
        }

        /// <summary>
        /// Carica la lista dei vari elementi di primo, secondo o terzo livello 
        /// per il raggruppamento documenti per prodotto, in base al numero di filtro.
        /// </summary>
        /// <param name="filterNo">Il numero di filtro</param>
        public static List<DocumentFilterItem> GetListAll(byte filterNo)
        {
            // Reads every row of the selected table with no WHERE or ORDER BY, so the rows come
            // back in the database's order, and an empty table gives an empty list.
            var list = new List<DocumentFilterItem>();
            using (var record = DataContext.Database.ExecuteReader(GetSelectQuery(filterNo)))
            { 
                while(record.Read())
                {
                    var item = new DocumentFilterItem();
                    // The filter number is not a column of the table, so it is set from the
                    // argument before Initialize fills the other fields.
                    item._filterNo = filterNo;
                    item.Initialize(record);
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Carica la lista dei vari elementi di primo, secondo o terzo livello 
        /// per il raggruppamento documenti per prodotto, in base al numero di filtro.
        /// </summary>
        /// <param name="filterNo">Il numero di filtro</param>
        /// <param name="subQueryIDs">ID Products from DocumentJournal</param>
        public static List<DocumentFilterItem> GetListBySubqueryIDs(byte filterNo, string subQueryIDs, IEnumerable<PropertySortDescriptor> sortDescriptors = null)
        {
            var list = new List<DocumentFilterItem>();
            // subQueryIDs is placed verbatim inside the IN clause, so it must already be valid
            // SQL, such as a list of IDs or a subquery that returns them.
            string query = $@"{GetSelectQuery(filterNo)} WHERE ID IN ({subQueryIDs}) ";
            if (!sortDescriptors.IsNullOrEmpty())
            {
                // Each descriptor becomes a bracketed column plus a direction; for example, Name
                // descending then ID ascending gives ORDER BY [Name] DESC, [ID] ASC. With null or
                // no descriptors, no ORDER BY is added.
                string orderBy = string.Join(", ", sortDescriptors.Select(descriptor => $"[{descriptor.PropertyName}] {((descriptor.Direction == SortDirection.Descending) ? "DESC" : "ASC")}").ToArray());
                query += " ORDER BY " + orderBy;
            }
            using (var record = DataContext.Database.ExecuteReader(query))
            {
                while (record.Read())
                {
                    var item = new DocumentFilterItem();
                    item._filterNo = filterNo;
                    item.Initialize(record);
                    list.Add(item);
                }
            }
            return list;
        }

        internal static DocumentFilterItem CreateAllItem(byte filterNo)
        {
            // The item takes its name from the localized resource and uses 0 for ID, level and
            // attribute.
            var item = new DocumentFilterItem()
            {
                _id = 0,
                _name = Business.Properties.Resources.CommonTexts_AllF,
                _levelNo = 0,
                _attributeID = 0,
                _filterNo = filterNo
            };
            return item;
        }

        protected override void Initialize(IDataRecord record)
        {
            // Columns are read by position, matching the select order ID, Name, AttributeID,
            // LevelNo, and GetByte needs LevelNo to come back as a byte.
            this._id = record.GetInt32(0);
            this._name = record.GetString(1);
            this._attributeID = record.GetInt32(2);
            this._levelNo = record.GetByte(3);
        }

        private static string GetSelectQuery(int filterNo)
        {
            return $"SELECT [ID], [Name], [AttributeID], [LevelNo] FROM [_DocumentFilter{filterNo}Items]";
        }
    }
}
