/*
 * Keeps one employee's settings for one customer in [_CustomerEmployeeLinks], keyed by customer
 * and employee: credit value, preferred time, frequency, days mask, preferred week and packaging
 * warnings. Links are loaded with GetList or GetByCustomerAndEmployee and made with CreateNew or
 * CreateFake. Their setters raise property-change notices only when a value really differs. Save
 * hands the object to DataContext.Database.SaveBusinessObject, which gets the SQL and parameter
 * values through the explicit IDatabaseObject members. Clones go through the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// What one employee keeps for one customer, a row of [_CustomerEmployeeLinks] keyed by
    /// customer and employee. A fake link stands for a customer the employee is not linked to: it
    /// has no row until one of its values is changed and saved.
    /// </summary>
    public class EmployeeLink : TaltedexBusinessObject<EmployeeLink>, IDatabaseObject
    {
        /// <summary>
        /// These property names are also the @ parameter names in the queries below and the keys in
        /// GetParameterValue, so renaming one means renaming all three places.
        /// </summary>
        public const string CustomerIDProperty = "CustomerID";
        public const string EmployeeIDProperty = "EmployeeID";
        public const string CreditValueProperty = "CreditValue";
        public const string PreferredTimeProperty = "PreferredTime";
        public const string FrequencyIDProperty = "FrequencyID";
        public const string DaysMaskProperty = "DaysMask";
        public const string PreferredWeekProperty = "PreferredWeek";
        public const string PackagingWarningsProperty = "PackagingWarnings";

        private int _customerID;
        private int _employeeID;
        private decimal? _creditValue;
        private DateTime? _preferredTime;
        private int _frequencyID;
        private Days _daysMask;
        private byte _preferredWeek;
        private byte _packagingWarnings;
        /// <summary>
        /// Set only by CreateFake and cleared by Save. The copy constructor carries it over to
        /// clones.
        /// </summary>
        private bool _isFake;

        protected EmployeeLink()
        {
        }

        /// <summary>
        /// This field copy is used by CreateClone, so any new field must be added here too or
        /// clones lose it.
        /// </summary>
        protected EmployeeLink(EmployeeLink instance)
            : base(instance)
        {
            _customerID = instance._customerID;
            _employeeID = instance._employeeID;
            _creditValue = instance._creditValue;
            _preferredTime = instance._preferredTime;
            _frequencyID = instance._frequencyID;
            _daysMask = instance._daysMask;
            _preferredWeek = instance._preferredWeek;
            _packagingWarnings = instance._packagingWarnings;
            _isFake = instance._isFake;
        }

        #region Properties

        public int CustomerID
        {
            get { return _customerID; }
            // This value is also @CustomerID in the update and delete WHERE clauses, so the value
            // at save time picks the row.
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        /// <summary>
        /// Has no setter: the employee is fixed by CreateNew, CreateFake or the loaded row.
        /// </summary>
        public int EmployeeID
        {
            get { return _employeeID; }
        }

        public decimal? CreditValue
        {
            get { return _creditValue; }
            set
            {
                // Lifted comparison: null equals null, so setting null twice raises no change.
                if (_creditValue != value)
                {
                    _creditValue = value;
                    OnPropertyChanged(CreditValueProperty);
                }
            }
        }

        public DateTime? PreferredTime
        {
            get { return _preferredTime; }
            set
            {
                if (_preferredTime != value)
                {
                    _preferredTime = value;
                    OnPropertyChanged(PreferredTimeProperty);
                }
            }
        }

        public int FrequencyID
        {
            get { return _frequencyID; }
            set
            {
                if (_frequencyID != value)
                {
                    _frequencyID = value;
                    OnPropertyChanged(FrequencyIDProperty);
                }
            }
        }

        public Days DaysMask
        {
            get { return _daysMask; }
            set
            {
                if (_daysMask != value)
                {
                    _daysMask = value;
                    OnPropertyChanged(DaysMaskProperty);
                }
            }
        }

        public byte PreferredWeek
        {
            get { return _preferredWeek; }
            set
            {
                if (_preferredWeek != value)
                {
                    _preferredWeek = value;
                    OnPropertyChanged(PreferredWeekProperty);
                }
            }
        }

        public byte PackagingWarnings
        {
            get { return _packagingWarnings; }
            set
            {
                if (_packagingWarnings != value)
                {
                    _packagingWarnings = value;
                    OnPropertyChanged(PackagingWarningsProperty);
                }
            }
        }

        /// <summary>
        /// True for a link that has no row: the customer is not linked to the employee.
        /// </summary>
        public bool IsFake
        {
            get { return _isFake; }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Marked Added and Dirty from the start, unlike a fake link, which gets Added only once
        /// Save finds it changed.
        /// </summary>
        public static EmployeeLink CreateNew(int customerID, int employeeID)
        {
            return new EmployeeLink
            {
                _customerID = customerID,
                _employeeID = employeeID,
                OriginalState = ObjectState.Added,
                Dirty = true
            };
        }

        /// <summary>
        /// No state is set here. Save later turns it into an added link, once its State is no
        /// longer Unchanged.
        /// </summary>
        public static EmployeeLink CreateFake(int customerID, int employeeID)
        {
            return new EmployeeLink
            {
                _customerID = customerID,
                _employeeID = employeeID,
                _isFake = true
            };
        }

        public static EmployeeLink GetByCustomerAndEmployee(int customerID, int employeeID)
        {
            // Combines two equality filters with And. FirstOrDefault yields null when the customer
            // and employee have no row.
            return GetList(PropertyEquals(CustomerIDProperty, customerID).And(PropertyEquals(EmployeeIDProperty, employeeID))).FirstOrDefault();
        }

        public static List<EmployeeLink> GetList(IFilterSpecification<EmployeeLink> filterSpecification)
        {
            return TaltedexBusinessObject<EmployeeLink>.GetList(filterSpecification, () => new EmployeeLink(), GetSelectQuery);
        }

        /// <summary>
        /// A changed fake link is inserted, after which it is a real link.
        /// </summary>
        public static EmployeeLink Save(EmployeeLink instance)
        {
            // An unchanged link, fake or real, is handed back as it is and the database is not
            // touched.
            if (instance.State == ObjectState.Unchanged)
            {
                return instance;
            }

            // Runs before SaveBusinessObject so the link reaches the save as an added object. A
            // link in Deleted state skips this branch and keeps its fake flag.
            if (instance._isFake && instance.State != ObjectState.Deleted)
            {
                instance.OriginalState = ObjectState.Added;
                instance.SetAdded();
                instance._isFake = false;
            }

            // The two property names passed here are the pair that the update and delete WHERE
            // clauses match on.
            DataContext.Database.SaveBusinessObject(instance, null, new[] { CustomerIDProperty, EmployeeIDProperty });
            // A deleted link yields null. Any other state returns the same instance.
            return (instance.State != ObjectState.Deleted) ? instance : null;
        }

        #endregion

        #region Data access

        /// <summary>
        /// Ordinals follow the select query. A null credit or time stays null. A null frequency,
        /// week or warnings becomes 0, and a null mask becomes Days.None, so after loading, a
        /// stored null in those four cannot be told from zero.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _customerID = record.GetInt32(0);
            _employeeID = record.GetInt32(1);
            _creditValue = record.IsDBNull(2) ? (decimal?)null : record.GetDecimal(2);
            _preferredTime = record.IsDBNull(3) ? (DateTime?)null : record.GetDateTime(3);
            _frequencyID = record.IsDBNull(4) ? 0 : record.GetInt32(4);
            _daysMask = record.IsDBNull(5) ? Days.None : (Days)record.GetInt32(5);
            _preferredWeek = record.IsDBNull(6) ? (byte)0 : record.GetByte(6);
            _packagingWarnings = record.IsDBNull(7) ? (byte)0 : record.GetByte(7);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [CustomerID], [EmployeeID], [CreditValue], [PreferredTime], [FrequencyID], [DaysMask], [PreferredWeek], [PackagingWarnings] FROM [_CustomerEmployeeLinks]";
        }

        private static string GetInsertQuery()
        {
            // Every insert writes [_DIRTY] as the literal 1, not from a parameter.
            return "INSERT INTO [_CustomerEmployeeLinks] ([_DIRTY], [CustomerID], [EmployeeID], [CreditValue], [PreferredTime], [FrequencyID], [DaysMask], [PreferredWeek], [PackagingWarnings]) VALUES (1, @CustomerID, @EmployeeID, @CreditValue, @PreferredTime, @FrequencyID, @DaysMask, @PreferredWeek, @PackagingWarnings)";
        }

        private static string GetUpdateQuery()
        {
            // Only the six value columns are set, while the key pair sits in the WHERE clause.
            // [_DIRTY] is set to 1 again.
            return "UPDATE [_CustomerEmployeeLinks] SET [_DIRTY] = 1, [CreditValue] = @CreditValue, [PreferredTime] = @PreferredTime, [FrequencyID] = @FrequencyID, [DaysMask] = @DaysMask, [PreferredWeek] = @PreferredWeek, [PackagingWarnings] = @PackagingWarnings WHERE [CustomerID] = @CustomerID AND [EmployeeID] = @EmployeeID";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_CustomerEmployeeLinks] WHERE [CustomerID] = @CustomerID AND [EmployeeID] = @EmployeeID";
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // Lists all eight properties, keys included, even though the update query changes only
            // six of them.
            return new[] { CustomerIDProperty, EmployeeIDProperty, CreditValueProperty, PreferredTimeProperty, FrequencyIDProperty, DaysMaskProperty, PreferredWeekProperty, PackagingWarningsProperty };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case CustomerIDProperty: return CustomerID;
                case EmployeeIDProperty: return EmployeeID;
                case CreditValueProperty: return CreditValue;
                case PreferredTimeProperty: return PreferredTime;
                case FrequencyIDProperty: return FrequencyID;
                // Sent as an int, matching the GetInt32 read of the same column in Initialize.
                case DaysMaskProperty: return (int)DaysMask;
                case PreferredWeekProperty: return PreferredWeek;
                case PackagingWarningsProperty: return PackagingWarnings;
            }
            // Any other name falls through to the base GetPropertyValue.
            return GetPropertyValue(propertyName);
        }

        #endregion

        protected override EmployeeLink CreateClone()
        {
            // Clones keep the fake flag, so a cloned fake link is still switched to Added on its
            // first changed save.
            return new EmployeeLink(this);
        }
    }
}
