/*
 * Reads banks from one table and finds one by ID or the one marked as default. It can put a
 * placeholder in place of an ID that has no row. Instances are built with the protected
 * constructor and filled by Initialize. The code, the placeholder flag and the base fields are
 * written to and read from JSON through the OnWriteJson and OnReadJson overrides.
 */
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    /// <summary>
    /// A bank (price list and exchange rate source) from [_Banks]; documents and customers name
    /// it by BankID.
    /// </summary>
    public class BankInfo : NamedBusinessObject<BankInfo>
    {
        public const string CodeProperty = "Code";

        private string _code;
        private bool _isUnknown;

        protected BankInfo()
        {
        }

        public string Code
        {
            get { return _code; }
        }

        public bool IsUnknown
        {
            get { return _isUnknown; }
        }

        public static BankInfo GetByID(int id)
        {
            // Asks for no placeholder, so a missing bank gives null.
            return GetByID(id, false);
        }

        /// <summary>
        /// With unknownWhenMissing a missing bank gives a placeholder named after its ID instead
        /// of null.
        /// </summary>
        public static BankInfo GetByID(int id, bool unknownWhenMissing)
        {
            var info = GetByID(id, () => new BankInfo(), GetSelectQuery, true);
            if (info == null && unknownWhenMissing)
            {
                // The name is a resource text with the ID put in, and the same text also serves as
                // the code.
                string name = string.Format(Resources.BusinessObject_Unknown, id);
                info = new BankInfo() { _id = id, _name = name, _code = name, _isUnknown = true };
                // The placeholder is added to the cache like a loaded bank. IsUnknown is what
                // tells it apart.
                AddToCache(info);
            }
            return info;
        }

        public static List<BankInfo> GetList(IFilterSpecification<BankInfo> filterSpecification)
        {
            return TaltedexBusinessObject<BankInfo>.GetList(filterSpecification, () => new BankInfo(), GetSelectQuery);
        }

        public static List<BankInfo> GetList(IFilterSpecification<BankInfo> filterSpecification, PropertySortDescriptor sortDescriptor)
        {
            return TaltedexBusinessObject<BankInfo>.GetList(filterSpecification, () => new BankInfo(), GetSelectQuery,
                sortDescriptor == null ? null : new[] { sortDescriptor });
        }

        public static List<BankInfo> GetAll()
        {
            return GetList(null);
        }

        /// <summary>
        /// The active bank marked as default; null when there is none.
        /// </summary>
        public static BankInfo GetDefault()
        {
            var banks = GetList(DefaultObjectFilter.And(ActiveObjectFilter));
            // When several banks match, the first one in list order is taken.
            return banks.Count > 0 ? banks[0] : null;
        }

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            // Code may be NULL in the table. Name and StatusMask are read without a NULL check.
            _code = record.IsDBNull(1) ? null : record.GetString(1);
            _name = record.GetString(2);
            _statusMask = (StatusMaskFlags)record.GetByte(3);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Code], [Name], [StatusMask] FROM [_Banks]";
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // The keys carry the field names with their underscore and must match the cases in
            // OnReadJson.
            writer.WritePropertyValue("_code", _code);
            writer.WritePropertyValue("_isUnknown", _isUnknown);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_code":
                    reader.ReadPropertyValue(ref _code);
                    break;
                case "_isUnknown":
                    reader.ReadPropertyValue(ref _isUnknown);
                    break;
                default:
                    // Other names go to the base, so the base fields are read as well.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
