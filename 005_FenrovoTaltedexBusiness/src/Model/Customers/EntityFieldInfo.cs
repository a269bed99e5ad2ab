using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// One field of an entity's form, from the _hhcFields table: the property it edits (Name, or
    /// a custom attribute), its caption, group and position, its editor and limits, and which of
    /// customer and owner may see, update and must fill it. EntityInfo binds it (DataMember) and
    /// SetAmbientProperties works out Visible, Editable and Mandatory for one use of the form.
    /// </summary>
    public class EntityFieldInfo : NamedBusinessObject<EntityFieldInfo>
    {
        #region Fields

        private int _entityID;
        private int _groupID;
        private string _caption;
        private short _position;
        private EditorType _editorType;
        private int? _attributeID;
        private object _defaultValue;
        private int? _maxLength;
        private decimal? _minValue;
        private decimal? _maxValue;
        private int _decimalPlaces;
        private string _displayFormat;
        private EntityFieldProperties _propertiesMask;
        private string _dataMember;
        private IList<EntityFieldLinkData> _values;
        private bool _hasLargeData;
        private bool _visible;
        private bool _editable;
        private bool _mandatory;

        #endregion

        #region Properties

        public int EntityID
        {
            get { return _entityID; }
        }

        public int GroupID
        {
            get { return _groupID; }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }

        public short Position
        {
            get { return _position; }
        }

        public EditorType EditorType
        {
            get { return _editorType; }
            set { _editorType = value; }
        }

        /// <summary>
        /// Set for a field that edits a custom attribute instead of a property.
        /// </summary>
        public int? AttributeID
        {
            get { return _attributeID; }
        }

        public object DefaultValue
        {
            get { return _defaultValue; }
        }

        public int? MaxLength
        {
            get { return _maxLength; }
        }

        public decimal? MinValue
        {
            get { return _minValue; }
        }

        public decimal? MaxValue
        {
            get { return _maxValue; }
        }

        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = value; }
        }

        public string DisplayFormat
        {
            get { return _displayFormat; }
            set { _displayFormat = value; }
        }

        public EntityFieldProperties PropertiesMask
        {
            get { return _propertiesMask; }
            set { _propertiesMask = value; }
        }

        /// <summary>
        /// The property of the edited object the field is bound to.
        /// </summary>
        public string DataMember
        {
            get { return _dataMember; }
            set { _dataMember = value; }
        }

        /// <summary>
        /// The choices of a combo-box field.
        /// </summary>
        public IList<EntityFieldLinkData> Values
        {
            get { return _values ?? (_values = new List<EntityFieldLinkData>()); }
            set { _values = value; }
        }

        public bool HasLargeData
        {
            get { return _hasLargeData; }
            set { _hasLargeData = value; }
        }

        public bool Visible
        {
            get { return _visible; }
        }

        public bool Editable
        {
            get { return _editable; }
        }

        public bool Mandatory
        {
            get { return _mandatory; }
        }

        #endregion

        protected EntityFieldInfo()
        {
        }

        #region Methods

        /// <summary>
        /// Works out Visible, Editable and Mandatory from the customer flags (bits 0 to 3) or the
        /// owner flags (bits 8 to 11). A visible field is editable when updates are allowed and it
        /// is updateable, or updateable when new and the record is new.
        /// </summary>
        public void SetAmbientProperties(EntityMetadataType metadataType, bool allowUpdate, bool isNew)
        {
            int shift = metadataType == EntityMetadataType.Owner ? 8 : 0;

            _visible = Has(EntityFieldProperties.Visible) && Has(EntityFieldProperties.InLayout)
                && Has((EntityFieldProperties)((int)EntityFieldProperties.CustomerVisible << shift));
            _editable = _visible && allowUpdate
                && (Has((EntityFieldProperties)((int)EntityFieldProperties.CustomerUpdateable << shift))
                    || (isNew && Has((EntityFieldProperties)((int)EntityFieldProperties.CustomerUpdateableWhenNew << shift))));
            _mandatory = _visible && Has((EntityFieldProperties)((int)EntityFieldProperties.CustomerMandatory << shift));
        }

        private bool Has(EntityFieldProperties flag)
        {
            return (_propertiesMask & flag) == flag;
        }

        /// <summary>
        /// A field that edits one flag of a mask property is named "Property:flags", for example
        /// "StatusMask:2"; property and flags are then given back.
        /// </summary>
        public bool IsByteMask(out string property, out int flags)
        {
            property = null;
            flags = 0;

            if (string.IsNullOrEmpty(_name))
            {
                return false;
            }

            int separator = _name.IndexOf(':');
            if (separator <= 0 || !int.TryParse(_name.Substring(separator + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out flags))
            {
                flags = 0;
                return false;
            }

            property = _name.Substring(0, separator);
            return true;
        }

        #endregion

        #region Static

        /// <summary>
        /// The entity's fields by group and position; the list may be added to.
        /// </summary>
        public static IList<EntityFieldInfo> GetByEntityID(int entityID)
        {
            var result = new List<EntityFieldInfo>();
            string query = GetSelectQuery() + " WHERE [EntityID] = @entityID ORDER BY [GroupID], [Position]";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@entityID", DbType.Int32, entityID)))
            {
                while (reader.Read())
                {
                    var instance = new EntityFieldInfo();
                    instance.Initialize(reader);
                    result.Add(instance);
                }
            }

            return result;
        }

        /// <summary>
        /// A copy of the field, for a merged editor that takes its place: a link that opens the
        /// merged entity's own screen (owner, visit days, location), unless the caller gives it
        /// another editor (the map).
        /// </summary>
        public static EntityFieldInfo CreateFrom(EntityFieldInfo field)
        {
            return new EntityFieldInfo
            {
                _id = field._id,
                _name = field._name,
                _entityID = field._entityID,
                _groupID = field._groupID,
                _caption = field._caption,
                _position = field._position,
                _editorType = EditorType.Url,
                _attributeID = field._attributeID,
                _defaultValue = field._defaultValue,
                _maxLength = field._maxLength,
                _minValue = field._minValue,
                _maxValue = field._maxValue,
                _decimalPlaces = field._decimalPlaces,
                _displayFormat = field._displayFormat,
                _propertiesMask = field._propertiesMask,
                _dataMember = field._dataMember,
                _values = field._values != null ? new List<EntityFieldLinkData>(field._values) : null,
                _hasLargeData = field._hasLargeData,
                _visible = field._visible,
                _editable = field._editable,
                _mandatory = field._mandatory
            };
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [EntityID], [GroupID], [Name], [Caption], [Position], [EditorType], [AttributeID], [DefaultValue], [MaxLength], [MinValue], [MaxValue], [DecimalPlaces], [PropertiesMask] FROM [_hhcFields]";
        }

        #endregion

        /// <summary>
        /// Column ordinals follow GetSelectQuery. Every loaded field is visible and in the layout
        /// as far as the device is concerned.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _entityID = record.GetInt32(2);
            _groupID = record.GetInt32(3);
            _name = record.IsDBNull(4) ? string.Empty : record.GetString(4);
            _caption = record.IsDBNull(5) ? string.Empty : record.GetString(5);
            _position = record.IsDBNull(6) ? (short)0 : record.GetInt16(6);
            _editorType = record.IsDBNull(7) ? EditorType.Text : (EditorType)record.GetByte(7);
            _attributeID = record.IsDBNull(8) ? (int?)null : record.GetInt32(8);
            _defaultValue = record.IsDBNull(9) ? null : record.GetString(9);
            _maxLength = record.IsDBNull(10) ? (int?)null : record.GetInt32(10);
            _minValue = record.IsDBNull(11) ? (decimal?)null : record.GetDecimal(11);
            _maxValue = record.IsDBNull(12) ? (decimal?)null : record.GetDecimal(12);
            _decimalPlaces = record.IsDBNull(13) ? 0 : record.GetByte(13);
            _propertiesMask = (record.IsDBNull(14) ? EntityFieldProperties.None : (EntityFieldProperties)record.GetInt16(14))
                | EntityFieldProperties.Visible | EntityFieldProperties.InLayout;
        }
    }
}
