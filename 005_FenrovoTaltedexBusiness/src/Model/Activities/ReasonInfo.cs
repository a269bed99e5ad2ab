/*
 * Reads the reason catalogue from the _Reasons table, each entry a named object with a Packaging
 * flag and a status mask. Lists come back sorted by name. The default and active subsets use
 * filters from the named base class, and IsAnyActive checks for active rows with one SQL count
 * without loading any objects.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    [JsonObject(Id = "reason")]
    public class ReasonInfo : NamedBusinessObject<ReasonInfo>
    {
        public const string PackagingProperty = "Packaging";

        private bool _packaging;


        protected ReasonInfo()
        {

        }


        public bool Packaging
        {
            get
            {
                return _packaging;
            }
            set
            {
                if (_packaging != value)
                {
                    _packaging = value;
                    OnPropertyChanged(PackagingProperty);
                }
            }
        }

        public static ReasonInfo GetByID(int id)
        {
            return GetByID(id, () => new ReasonInfo(), GetSelectQuery, true);
        }

        public static List<ReasonInfo> GetByFilter(IFilterSpecification<ReasonInfo> filterSpecification)
        {
            // Passing null as the filter returns every row, which is how GetAll works.
            return GetList(filterSpecification, () => new ReasonInfo(), GetSelectQuery, new[] { new PropertySortDescriptor(NameProperty) });
        }

        public static ReasonInfo GetDefault()
        {
            // SingleOrDefault gives null when no reason matches and throws when more than one
            // does.
            return GetByFilter(DefaultObjectFilter).SingleOrDefault();
        }

        public static List<ReasonInfo> GetAll()
        {
            return GetByFilter(null);
        }

        internal static bool IsAnyActive()
        {
            // Counts rows whose status mask is odd, that is, whose lowest bit is set; any count
            // above zero returns true.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_Reasons] WHERE [StatusMask] % 2 = 1") > 0;
        }

        public static List<ReasonInfo> GetAllActive()
        {
            return GetByFilter(ActiveObjectFilter);
        }


        /// <summary>
        /// Ordinals follow GetSelectQuery; the status byte is cast to the flags enum.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _packaging = record.GetBoolean(3);
            _statusMask = (StatusMaskFlags)record.GetByte(4);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [Packaging], [StatusMask] FROM [_Reasons]";
        }
    }
}
