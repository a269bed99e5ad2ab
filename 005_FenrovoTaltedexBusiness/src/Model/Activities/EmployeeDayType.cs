/*
 * Reads the day-type catalogue from the _EmployeeDayTypes table and carries it through JSON. Each
 * type has a name and status from the named base class plus two flags, TrackKm and NeedsComment.
 * There is no save path here; EmployeeDay loads these objects lazily by ID and embeds them in its
 * own JSON.
 */
using System.ComponentModel;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    [JsonObject(Id = "etype")]
    public class EmployeeDayType : NamedBusinessObject<EmployeeDayType>
    {
        public const string TrackKmProperty = "TrackKm";
        public const string NeedsCommentProperty = "NeedsComment";

        private bool _trackKm;
        private bool _needsComment;

        protected EmployeeDayType()
        {
        }

        public bool TrackKm
        {
            get
            {
                return _trackKm;
            }
            set
            {
                if (_trackKm != value)
                {
                    _trackKm = value;
                    OnPropertyChanged(TrackKmProperty);
                }
            }
        }

        public bool NeedsComment
        {
            get
            {
                return _needsComment;
            }
            set
            {
                if (_needsComment != value)
                {
                    _needsComment = value;
                    OnPropertyChanged(NeedsCommentProperty);
                }
            }
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // Keys must match the cases in OnReadJson; inherited fields are written by the base
            // call first.
            writer.WritePropertyValue("_trackKm", _trackKm, false);
            writer.WritePropertyValue("_needsComment", _needsComment, false);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_trackKm":
                    reader.ReadPropertyValue(ref _trackKm);
                    break;
                case "_needsComment":
                    reader.ReadPropertyValue(ref _needsComment);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        public static EmployeeDayType GetByID(int id)
        {
            return GetByID(id, () => new EmployeeDayType(), GetSelectQuery, true);
        }

        public static BindingList<EmployeeDayType> GetByFilter(IFilterSpecification<EmployeeDayType> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new EmployeeDayType(), GetSelectQuery);
        }

        public static BindingList<EmployeeDayType> GetAll()
        {
            return GetByFilter(null);
        }

        /// <summary>
        /// Ordinals follow GetSelectQuery; the status byte is cast straight to the flags enum.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _trackKm = record.GetBoolean(3);
            _needsComment = record.GetBoolean(4);
            _statusMask = (StatusMaskFlags)record.GetByte(5);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [TrackKm], [NeedsComment], [StatusMask] FROM [_EmployeeDayTypes]";
        }

        /// <summary>
        /// Selects every type except ID 1, the one EmployeeDay.IsWorkingDay treats as a working
        /// day.
        /// </summary>
        public static IFilterSpecification<EmployeeDayType> NonWorkingDaysFilter()
        {
            return PropertyNotEquals("ID", 1);
        }
    }
}
