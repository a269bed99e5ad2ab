/*
 * Stores one customer's entry in a planning for a given day in [_PlanningItems]. Each entry is
 * identified by the triple CustomerID, PlanningID and DayID and carries a Position, a VisitedMask
 * and an EmployeeID. Lookups go through GetList with property filters and GetSelectQuery, and
 * Initialize fills the fields by column position. GetOrCreatePlanningInfo returns an existing
 * entry or creates one placed after the highest stored Position for that day and planning, and
 * saves it unless commit is false. SaveVisitInfo writes only the mask and the dirty flag through
 * direct SQL, while Save hands the whole object to SaveBusinessObject with the three key
 * properties marked as unique.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class CustomerPlanningInfo : TaltedexBusinessObject<CustomerPlanningInfo>, IDatabaseObject
    {
        #region fields

        private Int32 _customerID;
        private Int32 _planningID;
        /// <summary>
        /// Initialize reads this with GetByte and SaveVisitInfo binds it as DbType.Byte, while
        /// GetLastPosition binds it as DbType.Int32.
        /// </summary>
        private Byte _dayID;
        /// <summary>
        /// Gives the order of entries within one day of one planning. New entries get the current
        /// maximum plus one.
        /// </summary>
        private Int32 _position;
        /// <summary>
        /// Stored as a 16-bit column: Initialize casts the GetInt16 result and SaveVisitInfo binds
        /// it as DbType.Int16.
        /// </summary>
        private VisitedMask _visitedMask;
        private Int32 _employeeID;

        #endregion
        #region properties

        public const String CustomerIDProperty = "CustomerID";
        public const String PlanningIDProperty = "PlanningID";
        public const String DayIDProperty = "DayID";
        public const String PositionProperty = "Position";
        public const String VisitedMaskProperty = "VisitedMask";
        public const String EmployeeIDProperty = "EmployeeID";

        #endregion

        #region ctor

        protected CustomerPlanningInfo()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// ID returns CustomerID and the setter discards its value. Entries for the same customer
        /// in other plannings or on other days therefore share an ID, and the ID is unique only
        /// within one day and one planning.
        /// </summary>
        public override Int32 ID
        {
            get
            {
                return CustomerID;
            }
            set
            {

            }
        }

        /// <summary>
        /// Key parts have no setters and change only on load, on JSON read or in CreateNew. The
        /// update and delete queries use them in WHERE.
        /// </summary>
        public Int32 CustomerID
        {
            get
            {
                return _customerID;
            }
        }

        public Int32 PlanningID
        {
            get
            {
                return _planningID;
            }
        }

        public Byte DayID
        {
            get
            {
                return _dayID;
            }
        }

        public Int32 Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Only a real change reaches OnPropertyChanged. The same pattern is used in the
                // VisitedMask and EmployeeID setters.
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        public VisitedMask VisitedMask
        {
            get
            {
                return _visitedMask;
            }
            set
            {
                if (_visitedMask != value)
                {
                    _visitedMask = value;
                    OnPropertyChanged(VisitedMaskProperty);
                }
            }
        }

        public Int32 EmployeeID
        {
            get
            {
                return _employeeID;
            }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        #endregion

        #region IJsonSerializable implementation

        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // The JSON keys are the field names and must match the cases in OnReadJson. A key that
            // differs falls through to the base reader.
            writer.WritePropertyValue("_customerID", _customerID);
            writer.WritePropertyValue("_planningID", _planningID);
            writer.WritePropertyValue("_dayID", _dayID);
            writer.WritePropertyValue("_position", _position);
            writer.WritePropertyValue("_visitedMask", _visitedMask);
            writer.WritePropertyValue("_employeeID", _employeeID);
        }

        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "_planningID":
                    reader.ReadPropertyValue(ref _planningID);
                    break;
                case "_dayID":
                    reader.ReadPropertyValue(ref _dayID);
                    break;
                case "_position":
                    reader.ReadPropertyValue(ref _position);
                    break;
                case "_visitedMask":
                    reader.ReadPropertyValue(ref _visitedMask);
                    break;
                case "_employeeID":
                    reader.ReadPropertyValue(ref _employeeID);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        #region static

        public static CustomerPlanningInfo CreateNew(Int32 customerID, Byte dayID, Int32 planningID)
        {
            // Only the key triple is filled in here. Position, VisitedMask and EmployeeID keep
            // their defaults until the caller sets them, and nothing is saved by this method.
            return new CustomerPlanningInfo
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                _customerID = customerID,
                _dayID = dayID,
                _planningID = planningID
            };
        }

        public static CustomerPlanningInfo GetPlanningInfo(Int32 customerID, Byte dayID, Int32 planningID)
        {
            // All three key parts must match. The method returns null when no such entry exists.
            return GetList(PropertyEquals(CustomerIDProperty, customerID).And(PropertyEquals(PlanningIDProperty, planningID)).And(PropertyEquals(DayIDProperty, dayID)), () => new CustomerPlanningInfo(), GetSelectQuery).FirstOrDefault();
        }

        /// <summary>
        /// An existing entry is returned unchanged, so employeeID and visitedMask are ignored for
        /// it. With commit false, a new entry is returned unsaved.
        /// </summary>
        public static CustomerPlanningInfo GetOrCreatePlanningInfo(Int32 customerID, Byte dayID, Int32 planningID, Int32 employeeID, VisitedMask visitedMask, Boolean commit = true)
        {
            var instance = GetPlanningInfo(customerID, dayID, planningID);

            if (instance == null)
            {
                instance = CreateNew(customerID, dayID, planningID);
                instance.EmployeeID = employeeID;
                // For example, stored positions 1, 2 and 5 for day 3 of planning 7 give MAX 5, so
                // the new entry gets 6. The maximum is read from the table, so entries created
                // with commit false and not yet saved are not counted.
                instance.Position = GetLastPosition(dayID, planningID) + 1;
                instance.VisitedMask = visitedMask;

                if (commit)
                {
                    instance = Save(instance);
                }
            }

            return instance;
        }

        public static SortedList<Int32, CustomerPlanningInfo> GetByDayAndPlanning(Byte dayID, int planningID)
        {
            // Keys come from ID, which is CustomerID, so within one day and planning the list is
            // keyed by customer. ToDictionary throws if the same customer appears twice.
            return new SortedList<Int32, CustomerPlanningInfo>(GetList(PropertyEquals(PlanningIDProperty, planningID).And(PropertyEquals(DayIDProperty, dayID)), () => new CustomerPlanningInfo(), GetSelectQuery).ToDictionary(item => item.ID, item => item));
        }

        public static Int32 GetLastPosition(Byte dayID, Int32 planningID)
        {
            // Filters on both planning and day, so each day of each planning has its own position
            // sequence.
            return DataContext.Database.ExecuteScalar<Int32>("SELECT MAX([Position]) FROM [_PlanningItems] WHERE [PlanningID] = @planningID AND [DayID] = @dayID", DataContext.Database.CreateParameter("planningID", DbType.Int32, planningID), DataContext.Database.CreateParameter("dayID", DbType.Int32, dayID));
        }

        /// <summary>
        /// Bypasses Save and the object state. It sets the stored _Dirty flag to true and writes
        /// only VisitedMask, leaving Position and EmployeeID in the table as they are. If no row
        /// matches the key triple, the UPDATE changes nothing.
        /// </summary>
        public static void SaveVisitInfo(CustomerPlanningInfo instance)
        {
            DataContext.Database.ExecuteNonQuery("UPDATE [_PlanningItems] SET [_Dirty] = @Dirty, [VisitedMask] = @VisitedMask WHERE [PlanningID] = @PlanningID AND [CustomerID] = @CustomerID AND [DayID] = @DayID", new[] {
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                DataContext.Database.CreateParameter(PlanningIDProperty, DbType.Int32, instance.PlanningID),
                DataContext.Database.CreateParameter(CustomerIDProperty, DbType.Int32, instance.CustomerID),
                DataContext.Database.CreateParameter(DayIDProperty, DbType.Byte, instance.DayID),
                DataContext.Database.CreateParameter(VisitedMaskProperty, DbType.Int16, instance.VisitedMask)
            });
        }

        public static CustomerPlanningInfo Save(CustomerPlanningInfo instance)
        {
            // State is read before the save call, and that captured value decides whether null is
            // returned. Default returns the instance without touching the database.
            var state = instance.State;

            if (state == ObjectState.Default)
            {
                return instance;
            }

            // The three unique properties are the same columns used in the WHERE clauses of the
            // update and delete queries.
            DataContext.Database.SaveBusinessObject(instance, uniqueProperties: new[] { CustomerIDProperty, PlanningIDProperty, DayIDProperty });

            return state == ObjectState.Deleted ? null : instance;
        }

        private static String GetSelectQuery()
        {
            // The column order must match the indexes read in Initialize.
            return "SELECT [_Dirty], [CustomerID], [PlanningID], [DayID], [Position], [VisitedMask], [EmployeeID] FROM [_PlanningItems]";
        }

        private static String GetInsertQuery()
        {
            return "INSERT INTO [_PlanningItems]([_Dirty], [CustomerID], [PlanningID], [DayID], [Position], [VisitedMask], [EmployeeID]) VALUES (@Dirty, @CustomerID, @PlanningID, @DayID, @Position, @VisitedMask, @EmployeeID)";
        }

        private static String GetUpdateQuery()
        {
            // Only the dirty flag, Position, VisitedMask and EmployeeID can change. The key triple
            // stays in WHERE.
            return "UPDATE [_PlanningItems] SET [_Dirty] = @Dirty, [Position] = @Position, [VisitedMask] = @VisitedMask, [EmployeeID] = @EmployeeID WHERE [CustomerID] = @CustomerID AND [PlanningID] = @PlanningID AND [DayID] = @DayID";
        }

        private static String GetDeleteQuery()
        {
            return "DELETE FROM [_PlanningItems] WHERE [CustomerID] = @CustomerID AND [PlanningID] = @PlanningID AND [DayID] = @DayID";
        }

        #endregion

        #region TaltedexBusinessObject<CustomerPlanningInfo> members

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            // Column 1 fills both _id and _customerID, which matches the ID override that returns
            // CustomerID.
            _id = record.GetInt32(1);
            _customerID = record.GetInt32(1);
            _planningID = record.GetInt32(2);
            _dayID = record.GetByte(3);
            _position = record.GetInt32(4);
            // The 16-bit column is cast straight to VisitedMask, so stored values map one-to-one
            // onto the enum's underlying numbers.
            _visitedMask = (VisitedMask)record.GetInt16(5);
            _employeeID = record.GetInt32(6);
        }

        #endregion

        #region IDatabaseObject members

        String IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        String IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        String IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        String IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        String[] IDatabaseObject.GetUpdateableProperties()
        {
            // The key columns are listed too, since the insert needs them as values and the update
            // and delete queries need them in WHERE.
            return new String[] {
                DirtyProperty,
                CustomerIDProperty,
                PlanningIDProperty,
                DayIDProperty,
                PositionProperty,
                VisitedMaskProperty,
                EmployeeIDProperty
            };
        }

        Object IDatabaseObject.GetParameterValue(String propertyName)
        {
            // Known names are read from this class's properties, and any other name falls back to
            // GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case CustomerIDProperty: return CustomerID;
                case PlanningIDProperty: return PlanningID;
                case DayIDProperty: return DayID;
                case PositionProperty: return Position;
                case VisitedMaskProperty: return VisitedMask;
                case EmployeeIDProperty: return EmployeeID;
                default: return GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
