/*
 * Builds the runtime field configuration for an entity type from its [_hhcEntities] row and its
 * field definitions. GetEntityConfiguration loads the entity by the numeric value of the
 * EntityType and lazily pulls its fields and groups. It resolves each field's bound property name,
 * applies ambient settings and optional defaults to a new instance, and fills combo box fields
 * with rows from their linked tables through one UNION query built by
 * DiscoverEntityFieldLinksData. Last, it adds merged fields and editor types for each entity type,
 * hiding the source fields that a merged field replaces. The cached field list is changed in place
 * throughout.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class EntityInfo : NamedBusinessObject<EntityInfo>
    {
        #region Private fields

		private string _table;
		private EntityOperations _allowedOperations;
        private IList<EntityFieldInfo> _fields;
        private IList<EntityGroupInfo> _groups;

        #endregion

        #region Constructors

        protected EntityInfo()
        { }

        #endregion

        #region Public properties

        public EntityOperations AllowedOperations
        {
            get { return _allowedOperations; }
        }

        /// <summary>
        /// Set only by GetEntityConfiguration, so otherwise it keeps its default value.
        /// </summary>
        public EntityMetadataType MetadataType { get; private set; }

        /// <summary>
        /// Loaded on first read and then cached. Inserts made during configuration therefore change
        /// the same list that later readers see.
        /// </summary>
        public IList<EntityFieldInfo> Fields
        {
            get
            {
                return _fields ?? (_fields = EntityFieldInfo.GetByEntityID(ID));
            }
        }

        /// <summary>
        /// Built once from the distinct GroupID values of Fields as they stand at first access.
        /// Later changes to Fields do not refresh it.
        /// </summary>
        public IList<EntityGroupInfo> Groups
        {
            get
            {
                if (_groups == null)
                {
                    var groupIds = Fields.Select(x => x.GroupID).Distinct().ToList();
                    _groups = EntityGroupInfo.GetByIDs(groupIds);
                }

                return _groups;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Compares DataMember with an ordinal, case-insensitive match and returns the first hit,
        /// or null if there is none. In GetEntityConfiguration every lookup runs after the first
        /// loop has assigned DataMember, so names such as "OwnerID" are matched against resolved
        /// binding names.
        /// </summary>
        public EntityFieldInfo GetField(string dataMember)
        {
            return Fields.FirstOrDefault(x => string.Compare(x.DataMember, dataMember, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// The query is deferred, so it reflects Fields at the time it is enumerated, ordered by
        /// Position within the given group.
        /// </summary>
        public IEnumerable<EntityFieldInfo> GetFields(EntityGroupInfo @group)
        {
            return Fields.Where(x => x.GroupID == @group.ID).OrderBy(x => x.Position);
        } 

        /// <summary>
        /// Returns null when no entity row has an ID equal to the integer value of type. Otherwise
        /// it returns the configured entity. Defaults are written only when instance is new and
        /// setDefaultValues is true.
        /// </summary>
        public static EntityInfo GetEntityConfiguration(EntityType type, EntityMetadataType metadataType,
            IEntityBO instance, bool allowUpdate, bool setDefaultValues)
        {
            var entity = GetByID(Convert.ToInt32(type), () => new EntityInfo(), () => GetSelectQuery());
            if (entity != null)
            {
                entity.MetadataType = metadataType;
                // isNew is false when instance is null, which also keeps the default-value check
                // below from touching a null instance.
                var isNew = instance != null && instance.State == ObjectState.New;
                foreach (var field in entity.Fields)
                {
                    // The bound name starts as the field's Name and is replaced for custom
                    // attributes and for recognised byte-mask properties.
                    var dataMember = field.Name;
                    if (field.AttributeID != null)
                    {
                        var attribute = CustomAttributeInfo.GetByID(field.AttributeID.Value);
                        dataMember = attribute.Name;

                        // Decimal attributes always get two decimal places, and other types keep
                        // DecimalPlaces as loaded.
                        if (attribute.Type == CustomAttributeType.Decimal)
                        {
                            field.DecimalPlaces = 2;
                        }

                        // Formats without a case here keep their existing DisplayFormat.
                        switch (attribute.Format)
                        {
                            case CustomAttributeFormat.Currency:
                                field.DisplayFormat = Utilities.GetCurrencyStringFormat(ApplicationContext.Current.DefaultCurrency);
                                break;
                            case CustomAttributeFormat.Quantity:
                            case CustomAttributeFormat.Weight:
                                field.DisplayFormat = Utilities.GetQuantityStringFormat(MeasureUnitInfo.GetWeightMeasureUnit());
                                break;
                            case CustomAttributeFormat.Volume:
                                field.DisplayFormat = Utilities.GetQuantityStringFormat(MeasureUnitInfo.GetVolumeMeasureUnit());
                                break;
                        }
                    }
                    else
                    {
                        string property;
                        int flags;
						// For a byte-mask field, the mask property and its flag value select a
						// dedicated binding property. Masks of any other property keep field.Name.
						if (field.IsByteMask(out property, out flags)) {
                            if (property == StatusMaskProperty)
                            {
                                dataMember = GetBindingProperty((StatusMaskFlags)flags);
                            }
                            else if (property == "PropertiesMask")
                            {
                                dataMember = Customer.GetBindingProperty((CustomerProperties)flags);
                            }
                        }
                    }

                    field.DataMember = dataMember;
                    // Ambient properties are applied here once per field, and again later for any
                    // field whose mask is changed.
                    field.SetAmbientProperties(metadataType, allowUpdate, isNew);
                    // The static Equals also copes with a null current value. A value that already
                    // matches the default is left as it is.
                    if (isNew && setDefaultValues && field.DefaultValue != null && instance.HasProperty(field.DataMember) &&
                        !Equals(instance.GetPropertyValue(field.DataMember), field.DefaultValue))
                    {
                        instance.SetPropertyValue(field.DataMember, field.DefaultValue);
                    }
                }

                // Looking for entity fields edited with a combo box, bound to linked table data
                var fieldLinks = EntityFieldLinkInfo.GetByIDs(entity.Fields
                    .Where(x => x.EditorType == EditorType.ComboBox).Select(x => x.ID).ToList());

                // When no link rows come back, no query runs and combo box fields keep their
                // Values.
                if (fieldLinks.Count > 0) {
                    // The first pass, with no instance, yields the full lists, filtered where a
                    // link has a Filter. The second pass below reads only the rows matching the
                    // instance's current key values.
                    var linksData = DiscoverEntityFieldLinksData(fieldLinks, entity.Fields, null);

                    // For an existing record, gets some additional data from the record 
                    // not available from the main list loading (e.g. fields like CityID, OwnerID)
                    if (instance != null) {
                        var instanceLinksData = DiscoverEntityFieldLinksData(fieldLinks, entity.Fields, instance);
                        linksData.AddRangeUnique(instanceLinksData);
                    }

                    // Populates the field definitions with the correct data
                    foreach (var field in entity.Fields.Where(x => x.EditorType == EditorType.ComboBox))
                    {
                        var fieldId = field.ID;
                        // Rows are grouped by FieldId and this field's group is picked. A field
                        // with no returned rows is skipped and keeps whatever Values it had.
                        var fieldLinkData = linksData.GroupBy(x => x.FieldID).SingleOrDefault(x => x.Key == fieldId);
                        if (fieldLinkData == null)
                        {
                            continue;
                        }

                        field.Values = fieldLinkData.ToList();
                        // The matching link is present, because rows for fieldId come only from
                        // the link whose ID is fieldId.
                        field.HasLargeData = fieldLinks.Single(x => x.ID == fieldId).HasLargeData;
                    }
                }

                if (type == EntityType.Customer)
                {
                    // Prepares merged fields so that values are bound correctly to business objects
                    var ownerField = entity.GetField(metadataType == EntityMetadataType.Customer ? "OwnerID" : "ID");
                    if (ownerField != null)
                    {
                        // Creates a merged owner field aka OwnerName to be managed by Customer objects
                        var merged = EntityFieldInfo.CreateFrom(ownerField);
                        // Negating the ID keeps the merged field apart from its source, so 42
                        // becomes -42. The merged field is inserted at the source's index, which
                        // puts it just before the source field.
                        merged.ID = -ownerField.ID;
                        merged.DataMember = "OwnerName";
                        merged.SetAmbientProperties(metadataType, allowUpdate, isNew);
                        entity.Fields.Insert(entity.Fields.IndexOf(ownerField), merged);

                        // Removes the OwnerID complex editor from layout and hides it (important!)
                        // We're going to show the merged field only
                        ownerField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        // Re-applied after the Visible and InLayout bits are cleared, so the
                        // hidden, out-of-layout state takes effect.
                        ownerField.SetAmbientProperties(metadataType, allowUpdate, isNew);
                    }

                    // DaysMask stays visible and in layout, and only a DaysMaskList companion is
                    // added before it.
                    var daysMaskField = entity.GetField("DaysMask");
                    if (daysMaskField != null)
                    {
                        // Creates a merged days field aka DaysMaskList to be managed by Customer objects
                        var merged = EntityFieldInfo.CreateFrom(daysMaskField);
                        merged.ID = -daysMaskField.ID;
                        merged.DataMember = "DaysMaskList";
                        merged.SetAmbientProperties(metadataType, allowUpdate, isNew);
                        entity.Fields.Insert(entity.Fields.IndexOf(daysMaskField), merged);
                    }
                }
                else if (type == EntityType.Contact)
                {
                    // For Contact only the Phone and Email editor types are overridden.
                    var phoneField = entity.GetField("Phone");
                    if (phoneField != null)
                    {
                        phoneField.EditorType = EditorType.Phone;
                    }

                    var emailField = entity.GetField("Email");
                    if (emailField != null)
                    {
                        emailField.EditorType = EditorType.Email;
                    }
                }
                else if (type == EntityType.Address)
                {
                    // Creates a merged location field aka Location to be managed by business objects
                    var cityField = entity.GetField("CityID");
                    if (cityField != null)
                    {
                        var merged = EntityFieldInfo.CreateFrom(cityField);
                        merged.ID = -cityField.ID;
                        merged.DataMember = "Location";
                        merged.SetAmbientProperties(metadataType, allowUpdate, isNew);
                        entity.Fields.Insert(entity.Fields.IndexOf(cityField), merged);

                        // Removes the CityID complex editor from layout and hides it (important!)
                        // We're going to show the merged field only
                        cityField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        cityField.SetAmbientProperties(metadataType, allowUpdate, isNew);
                    }

                    var latitudeField = entity.GetField("Latitude");
                    var longitudeField = entity.GetField("Longitude");
                    // Both coordinates must exist and still be visible, or no map field is
                    // created. The check runs before their masks are cleared.
                    if (latitudeField != null && latitudeField.Visible && longitudeField != null && longitudeField.Visible)
                    {
                        var merged = EntityFieldInfo.CreateFrom(longitudeField);
                        merged.ID = -longitudeField.ID;
                        // For Address the map field has an empty caption, and it is placed right
                        // after Longitude (index + 1).
                        merged.Caption = string.Empty;
                        merged.EditorType = EditorType.Map;
                        merged.DataMember = "Coordinate2D";
                        merged.SetAmbientProperties(metadataType, allowUpdate, isNew);
                        entity.Fields.Insert(entity.Fields.IndexOf(longitudeField) + 1, merged);

                        latitudeField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        latitudeField.SetAmbientProperties(metadataType, allowUpdate, isNew);

                        longitudeField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        longitudeField.SetAmbientProperties(metadataType, allowUpdate, isNew);
                    }

                    var phoneField = entity.GetField("Phone");
                    if (phoneField != null)
                    {
                        phoneField.EditorType = EditorType.Phone;
                    }

                    var mobileField = entity.GetField("Mobile");
                    if (mobileField != null)
                    {
                        mobileField.EditorType = EditorType.Phone;
                    }

                    var faxField = entity.GetField("Fax");
                    if (faxField != null)
                    {
                        faxField.EditorType = EditorType.Phone;
                    }

                    var emailField = entity.GetField("Email");
                    if (emailField != null)
                    {
                        emailField.EditorType = EditorType.Email;
                    }

                    var webPageField = entity.GetField("WebPage");
                    if (webPageField != null)
                    {
                        webPageField.EditorType = EditorType.Url;
                    }
                }
                else if (type == EntityType.DeliveryAddress)
                {
                    // Creates a merged location field aka LocationInfo to be managed by business objects
                    var cityField = entity.GetField("CityID");
                    if (cityField != null)
                    {
                        var merged = EntityFieldInfo.CreateFrom(cityField);
                        merged.ID = -cityField.ID;
                        merged.DataMember = "LocationInfo";
                        merged.SetAmbientProperties(metadataType, allowUpdate, isNew);
                        entity.Fields.Insert(entity.Fields.IndexOf(cityField), merged);

                        // Removes the CityID complex editor from layout and hides it
                        // We're going to show the merged field only
                        cityField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        cityField.SetAmbientProperties(metadataType, allowUpdate, isNew);
                    }

                    var latitudeField = entity.GetField("Latitude");
                    var longitudeField = entity.GetField("Longitude");
                    if (latitudeField != null && latitudeField.Visible && longitudeField != null && longitudeField.Visible)
                    {
                        var merged = EntityFieldInfo.CreateFrom(longitudeField);
                        merged.ID = -longitudeField.ID;
                        // The caption is the name of the group that holds the latitude field,
                        // looked up in Groups, which is built from the fields' GroupIDs. That
                        // group must be among Groups, because the FirstOrDefault result is
                        // dereferenced.
                        merged.Caption = entity.Groups.Where(g => g.ID == latitudeField.GroupID).
                            FirstOrDefault().Name;
                        merged.EditorType = EditorType.Map;
                        merged.DataMember = "Coordinate2D";
                        merged.SetAmbientProperties(metadataType, allowUpdate, isNew);
                        entity.Fields.Insert(entity.Fields.IndexOf(longitudeField) + 1, merged);

                        // Removes the Latitude and Longitude editors from layout and hides them
                        // We're going to show the merged field only
                        latitudeField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        latitudeField.SetAmbientProperties(metadataType, allowUpdate, isNew);

                        longitudeField.PropertiesMask &= ~(EntityFieldProperties.Visible | EntityFieldProperties.InLayout);
                        longitudeField.SetAmbientProperties(metadataType, allowUpdate, isNew);
                    }

                    // DeliveryAddress changes only the Phone editor, and its other contact fields
                    // keep their loaded editor types.
                    var phoneField = entity.GetField("Phone");
                    if (phoneField != null)
                    {
                        phoneField.EditorType = EditorType.Phone;
                    }
                }      
            }
            return entity;
        }

        #endregion

        #region Non-public methods

        /// <summary>
        /// Builds one SQL statement with one SELECT per usable link, joined by UNION, and reads
        /// every row into EntityFieldLinkData. Each SELECT emits the same five aliased columns, so
        /// the union lines up. For example, links for fields 5 and 7 with no instance give "SELECT
        /// ... 5 AS [FieldId] ... FROM A UNION SELECT ... 7 AS [FieldId] ... FROM B ORDER BY
        /// [FieldId], [SortField]". When no SELECT was added, an empty list is returned without a
        /// database call.
        /// </summary>
        private static IList<EntityFieldLinkData> DiscoverEntityFieldLinksData(IList<EntityFieldLinkInfo> fieldLinks, 
            IList<EntityFieldInfo> fields, IBusinessObject instance)
        {
            IList<EntityFieldLinkData> linksData = new List<EntityFieldLinkData>();

            var query = new System.Text.StringBuilder();
            foreach (var fieldLink in fieldLinks)
            {
                var fieldId = fieldLink.ID;
                // Finds the field in the passed list by the link's ID, which equals the field ID.
                var field = fields.FirstOrDefault(x => x.ID == fieldId);

                // Skips discovering links data if no field found (e.g. field removed from layout or hidden)
                if (field == null)
                {
                    continue;
                }
                
                // Skips this field link data if the instance doesn't expose the bound property
                if (instance != null && !instance.HasProperty(field.DataMember))
                {
                    continue;
                }
                // A separator is needed only between SELECTs. As in standard SQL, UNION also drops
                // duplicate rows across them.
                if (query.Length > 0)
                {
                    query.AppendLine(" UNION ");
                }
                // SortField falls back to DisplayField when it is null. IsValid is the literal 0
                // only when an instance is given and the link is not large (10 records or fewer);
                // otherwise it is 1. Names, filter and value go into the SQL text as they are.
                query.AppendFormat("SELECT {0} AS [Id], {1} AS [Name], {2} AS [FieldId], {3} AS [SortField], {4} AS [IsValid] FROM {5}",
                    fieldLink.KeyField, fieldLink.DisplayField, fieldId, fieldLink.SortField ?? fieldLink.DisplayField,
                    (instance != null && !fieldLink.HasLargeData) ? "0" : "1", fieldLink.TableName);

                // Checks if a filter has been specified for links data list
                if (instance == null && !string.IsNullOrEmpty(fieldLink.Filter))
                {
                    // The configured Filter applies only to the full list built without an
                    // instance. With an instance, the WHERE is the key lookup instead.
                    query.AppendFormat(" WHERE {0}", fieldLink.Filter);
                }
                else if (instance != null)
                {
                    // The bound property is read as a nullable int key.
                    var value = instance.GetPropertyValue<int?>(field.DataMember);
                    if (!TypeHelper.IsEmptyValue(value))
                    {
                        // Restricts the rows to the instance's current key, so a value of 12
                        // appends " WHERE <KeyField> = 12".
                        query.AppendFormat(" WHERE {0} = {1}", fieldLink.KeyField, value);
                    }
                    else
                    {
                        // An empty key still emits a SELECT that returns no rows. This keeps the
                        // UNION well formed without adding rows for this field.
                        query.Append(" WHERE 1 = 0");
                    }
                }
            }

            if (query.Length > 0)
            {
                // ORDER BY applies to the whole union, grouping rows by field and sorting each
                // field's rows by its sort column.
                query.Append(" ORDER BY [FieldId], [SortField]");
                // The command and the reader are disposed when reading ends.
                using (var sqlCommand = DataContext.Database.CreateSqlStringCommand(query.ToString()))
                using (var reader = DataContext.Database.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        linksData.Add(EntityFieldLinkData.CreateFromRecord(reader));
                    }
                }
            }

            return linksData;
        }

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [Table], [OperationMask] FROM [_hhcEntities]";
        }

        /// <summary>
        /// Ordinals follow GetSelectQuery's column order. OperationMask is read as a byte and cast
        /// to EntityOperations.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _table = record.GetString(3);
            _allowedOperations = (EntityOperations) record.GetByte(4);
        }

        #endregion
    }
}
