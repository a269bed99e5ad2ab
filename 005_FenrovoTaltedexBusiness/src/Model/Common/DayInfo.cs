/*
 * Models the seven weekdays as named business objects that are built once and then reused, each
 * holding a DayOfWeek plus an ID and Name taken from DateTimeUtils. GetAll lazily builds one
 * shared list, the lookups by DayOfWeek or ID search that list, and ClearCache drops it so the
 * next GetAll creates fresh instances. JSON reading and writing extend the base handlers with a
 * single DayOfWeek property. The ordering operators and == compare by ID, while Equals and
 * GetHashCode compare by DayOfWeek.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Common
{
    public class DayInfo : NamedBusinessObject<DayInfo>
    {
        #region Fields

        /// <summary>
        /// Shared cache holding the list GetAll returns; null until the first GetAll call and again
        /// after ClearCache.
        /// </summary>
        private static List<DayInfo> _list;

        #endregion Fields

        #region Constructors

        private DayInfo()
        {
        }

        protected DayInfo(DayOfWeek dayOfWeek)
        {
            DayOfWeek = dayOfWeek;
        }

        protected DayInfo(DayInfo instance)
            : base(instance)
        {
            DayOfWeek = instance.DayOfWeek;
        }

        #endregion Constructors

        #region Properties

        public DayOfWeek DayOfWeek { get; private set; }

        #endregion Properties

        #region Methods

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("DayOfWeek", DayOfWeek, DayOfWeek.Sunday);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "DayOfWeek":
                    // The property is assigned only when the read succeeds, so a failed read
                    // leaves DayOfWeek unchanged, which is Sunday (enum value 0) on a new
                    // instance.
                    if (reader.TryReadPropertyValue(out DayOfWeek dayOfWeek))
                    {
                        DayOfWeek = dayOfWeek;
                    }
                    break;

                default:
                    // Every other property name is handled by the base class reader.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        public static List<DayInfo> GetAll()
        {
            // Builds the list only when the cache is null. The order is Monday through Sunday,
            // which differs from the enum order, where Sunday is 0.
            return _list ?? (_list = new List<DayInfo>
                                        {
                                            CreateInstance(DayOfWeek.Monday),
                                            CreateInstance(DayOfWeek.Tuesday),
                                            CreateInstance(DayOfWeek.Wednesday),
                                            CreateInstance(DayOfWeek.Thursday),
                                            CreateInstance(DayOfWeek.Friday),
                                            CreateInstance(DayOfWeek.Saturday),
                                            CreateInstance(DayOfWeek.Sunday)
                                        });
        }

        public static DayInfo GetByDayOfWeek(DayOfWeek dayOfWeek)
        {
            // Returns null when no cached day matches.
            return GetAll().FirstOrDefault(d => d.DayOfWeek == dayOfWeek);
        }

        public static DayInfo GetByID(int dayID)
        {
            // Returns null when no day's ID, as produced by DateTimeUtils.GetDayID, equals dayID.
            return GetAll().FirstOrDefault(d => d.ID == dayID);
        }

        private static DayInfo CreateInstance(DayOfWeek dayOfWeek)
        {
            DayInfo instance = new DayInfo(dayOfWeek);
            instance.ID = (int)DateTimeUtils.GetDayID(dayOfWeek);
            instance.Name = DateTimeUtils.GetDayName(dayOfWeek);
            return instance;
        }

        public static void ClearCache()
        {
            // GetAll returns the cached list itself, so clearing it here also empties any list a
            // caller obtained earlier.
            _list?.Clear();
            _list = null;
        }

        #endregion Methods

        #region Comparation

        #region Operators

        /// <summary>
        /// Both operands must be non-null, and ordering follows ID, not DayOfWeek.
        /// </summary>
        public static bool operator <(DayInfo day1, DayInfo day2)
        {
            return day1.ID < day2.ID;
        }

        public static bool operator >(DayInfo day1, DayInfo day2)
        {
            return day1.ID > day2.ID;
        }

        public static bool operator ==(DayInfo day1, DayInfo day2)
        {
            // The casts to object make these null checks use reference comparison instead of
            // calling this operator again.
            if ((object)day1 == null && (object)day2 == null) return true;
            if ((object)day1 == null || (object)day2 == null) return false;
            return day1.ID == day2.ID;
        }

        public static bool operator !=(DayInfo day1, DayInfo day2)
        {
            return !(day1 == day2);
        }

        #endregion Operators

        public bool Equals(DayInfo other)
        {
            if ((object)other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Two instances with the same DayOfWeek are equal here, even though == compares IDs.
            return Equals(other.DayOfWeek, DayOfWeek);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact DayInfo type, so an instance of a derived class never equals a
            // DayInfo through this overload.
            if (obj.GetType() != typeof(DayInfo)) return false;
            return Equals((DayInfo)obj);
        }

        public override int GetHashCode()
        {
            // Hashes on DayOfWeek, the same field Equals compares.
            return HashHelper.GetHashCode(DayOfWeek);
        }

        #endregion Comparation

        protected override DayInfo CreateClone()
        {
            return new DayInfo(this);
        }
    }
}
