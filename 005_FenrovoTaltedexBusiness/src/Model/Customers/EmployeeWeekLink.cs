/*
 * Stores and edits which days one employee visits one customer in a given week, as rows of a link
 * table. Objects come either from GetList, which builds each one with the parameterless
 * constructor and fills it in Initialize, or from CreateNew, which marks them as new and changed.
 * Customer, employee and week form the key and have no setters. Only DaysMask can change, and it
 * raises a property change notification. The IDatabaseObject members give the framework the SQL
 * texts and the value of each parameter, and Save hands the object to SaveBusinessObject together
 * with its key names.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// The visit days one employee has for one customer in one week of the planning cycle, a row of
    /// [_CustomerEmployeeWeekLinks] keyed by customer, employee and week.
    /// </summary>
    public class EmployeeWeekLink : TaltedexBusinessObject<EmployeeWeekLink>, IDatabaseObject, IChildBusinessObject<Customer>
    {
        public const string CustomerIDProperty = "CustomerID";
        public const string EmployeeIDProperty = "EmployeeID";
        public const string WeekProperty = "Week";
        public const string DaysMaskProperty = "DaysMask";

        private int _customerID;
        private int _employeeID;
        private byte _week;
        private Days _daysMask;

        protected EmployeeWeekLink()
        {
        }

        /// <summary>
        /// Used by CreateClone; it copies all four fields, so a clone keeps both the key and the
        /// days.
        /// </summary>
        protected EmployeeWeekLink(EmployeeWeekLink instance)
            : base(instance)
        {
            _customerID = instance._customerID;
            _employeeID = instance._employeeID;
            _week = instance._week;
            _daysMask = instance._daysMask;
        }

        public int CustomerID
        {
            get { return _customerID; }
        }

        public int EmployeeID
        {
            get { return _employeeID; }
        }

        public byte Week
        {
            get { return _week; }
        }

        public Days DaysMask
        {
            get { return _daysMask; }
            set
            {
                // Only a real change sets the field and notifies, so assigning the same mask twice
                // raises nothing the second time.
                if (_daysMask != value)
                {
                    _daysMask = value;
                    OnPropertyChanged(DaysMaskProperty);
                }
            }
        }

        /// <summary>
        /// Only the customer's ID is taken, as the customer part of the key. A null parent ends in
        /// a NullReferenceException at parent.ID, and so does a parent passed through the interface
        /// that is not a Customer.
        /// </summary>
        public void SetParent(Customer parent)
        {
            _customerID = parent.ID;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            SetParent(parent as Customer);
        }

        /// <summary>
        /// The new link has the given key and DaysMask left at its default value. Added and Dirty
        /// make the object count as new and changed.
        /// </summary>
        public static EmployeeWeekLink CreateNew(int customerID, int employeeID, byte week)
        {
            return new EmployeeWeekLink
            {
                _customerID = customerID,
                _employeeID = employeeID,
                _week = week,
                OriginalState = ObjectState.Added,
                Dirty = true
            };
        }

        /// <summary>
        /// Returns all weeks of one customer and employee pair, because both equality filters are
        /// joined with And.
        /// </summary>
        public static List<EmployeeWeekLink> GetByCustomerAndEmployee(int customerID, int employeeID)
        {
            return GetList(PropertyEquals(CustomerIDProperty, customerID).And(PropertyEquals(EmployeeIDProperty, employeeID)));
        }

        public static List<EmployeeWeekLink> GetList(IFilterSpecification<EmployeeWeekLink> filterSpecification)
        {
            return TaltedexBusinessObject<EmployeeWeekLink>.GetList(filterSpecification, () => new EmployeeWeekLink(), GetSelectQuery);
        }

        public static EmployeeWeekLink Save(EmployeeWeekLink instance)
        {
            // An unchanged object skips the database and is returned as it is.
            if (instance.State == ObjectState.Unchanged)
            {
                return instance;
            }

            // The three key property names are passed as the identity of the row. After the save a
            // deleted object gives null, and any other object is returned.
            DataContext.Database.SaveBusinessObject(instance, null, new[] { CustomerIDProperty, EmployeeIDProperty, WeekProperty });
            return (instance.State != ObjectState.Deleted) ? instance : null;
        }

        protected override void Initialize(IDataRecord record)
        {
            _customerID = record.GetInt32(0);
            _employeeID = record.GetInt32(1);
            _week = record.GetByte(2);
            // A NULL DaysMask reads as Days.None. Ordinals 0 to 3 follow the column order of
            // GetSelectQuery.
            _daysMask = record.IsDBNull(3) ? Days.None : (Days)record.GetInt32(3);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [CustomerID], [EmployeeID], [Week], [DaysMask] FROM [_CustomerEmployeeWeekLinks]";
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return "INSERT INTO [_CustomerEmployeeWeekLinks] ([_DIRTY], [CustomerID], [EmployeeID], [Week], [DaysMask]) VALUES (1, @CustomerID, @EmployeeID, @Week, @DaysMask)";
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            // Only DaysMask is written. The key columns are only matched in WHERE, and _DIRTY is
            // set to 1 as in the insert.
            return "UPDATE [_CustomerEmployeeWeekLinks] SET [_DIRTY] = 1, [DaysMask] = @DaysMask WHERE [CustomerID] = @CustomerID AND [EmployeeID] = @EmployeeID AND [Week] = @Week";
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return "DELETE FROM [_CustomerEmployeeWeekLinks] WHERE [CustomerID] = @CustomerID AND [EmployeeID] = @EmployeeID AND [Week] = @Week";
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[] { CustomerIDProperty, EmployeeIDProperty, WeekProperty, DaysMaskProperty };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case CustomerIDProperty: return CustomerID;
                case EmployeeIDProperty: return EmployeeID;
                case WeekProperty: return Week;
                // The flags enum goes out as an int, the same type Initialize reads back with
                // GetInt32. Any other name falls through to GetPropertyValue.
                case DaysMaskProperty: return (int)DaysMask;
            }
            return GetPropertyValue(propertyName);
        }

        protected override EmployeeWeekLink CreateClone()
        {
            return new EmployeeWeekLink(this);
        }
    }
}
