/*
 * Loads currency records from the [_Currencies] table and exposes them as objects whose values
 * callers can read but not change. GetByID, GetList and GetDefault each pass a factory built on
 * the protected constructor, plus GetSelectQuery, to shared loading helpers; those helpers then
 * fill each object through Initialize. Initialize reads columns by position, so its ordinals must
 * match the SELECT column order. Code and Precision raise change notification only when their
 * value actually changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;


using Fenrovo.CompactFramework;

using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class CurrencyInfo : NamedBusinessObject<CurrencyInfo>
    {
        private string _code;
        private byte _precision;
        
        /// <summary>
        /// Protected so that instances come from the loading factories, which then fill the fields
        /// through Initialize.
        /// </summary>
        protected CurrencyInfo()
        {
        }

        public new const string CodeProperty = "Code";
        public new const string PrecisionProperty = "Precision";


        #region BusinessObjectBase members 

        override public int ID
        {
            get { return base.ID; }
            // Calls Guard.ThrowReadOnlyProperty instead of storing the value; the ID is set only
            // by Initialize writing the field directly.
            set { Guard.ThrowReadOnlyProperty("ID"); }
        }

        override public string Name
        {
            get { return base.Name; }
            set { Guard.ThrowReadOnlyProperty(NameProperty); }
        }

        public string Code
        {
            get { return _code; }
            protected set
            {
                // Skips the notification when the same code is assigned again.
                if (_code != value)
                {
                    _code = value;
                    OnPropertyChanged(CodeProperty);
                }
            }
        }

        public byte Precision
        {
            get { return _precision;}
            protected set
            {
                if (_precision != value)
                {
                    _precision = value;
                    OnPropertyChanged(PrecisionProperty);
                }
            }
        }

        public string Subdivision
        {
            get { return "bani"; }
        }
        #endregion

        #region Database related methods

        static public CurrencyInfo GetByID(int id)
        {
            return TaltedexBusinessObject<CurrencyInfo>.GetByID(id, () => new CurrencyInfo(), GetSelectQuery, true);
        }

        static public CurrencyInfo GetDefault()
        {
            // SingleOrDefault gives null when no row matches and throws when more than one row
            // matches.
            return GetList(DefaultObjectFilter).SingleOrDefault();
        }

        static public List<CurrencyInfo> GetList(IFilterSpecification<CurrencyInfo> filterSpecification, PropertySortDescriptor sortDescriptor = null)
        {
            IEnumerable<PropertySortDescriptor> sortSpecifications = null;

            // A single descriptor is wrapped in a one-element array; a null descriptor leaves the
            // sort specifications null.
            if (sortDescriptor != null)
                sortSpecifications = new PropertySortDescriptor[] { sortDescriptor };

            return GetList(filterSpecification, () => new CurrencyInfo(), GetSelectQuery, sortSpecifications);
        }

        static private string GetSelectQuery()
        {
            return "SELECT "
                + "[_Dirty], [ID], [Name], [Code], [Precision], [StatusMask] "
                + "FROM [_Currencies]";
        }

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _code = record.GetString(3);
            _precision = record.GetByte(4);
            // Ordinal 5 is StatusMask, the sixth column of GetSelectQuery, read as a byte and cast
            // to the flags type.
            _statusMask = (StatusMaskFlags)record.GetByte(5);
        }

        #endregion

    }
}
