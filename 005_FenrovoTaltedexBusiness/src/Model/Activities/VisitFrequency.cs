using System;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    /// <summary>
    /// Represents the visit frequency for a customer.
    /// </summary>
    public class VisitFrequency : NamedBusinessObject<VisitFrequency>
    {

        private decimal _value;
        #region [ Properties                 ]
        /// <summary>Provides the property name of Value property.</summary>
        public const string ValueProperty = "Value";

        /// <summary>
        /// Constructor required by Mobile Object Model Creator. Shall be protected.
        /// </summary>
        protected VisitFrequency()
        { }

        public override int ID
        {
            get { return base.ID; }
            // The setter does nothing, so ID can only be set when a row is read in Initialize.
            set { }
        }

        public override string Name
        {
            get { return base.Name; }
            // The setter does nothing, so the name cannot change once the row has been read.
            set { }
        }

        public decimal Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;

                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        public bool IsRandom
        {
            // True only for the frequency with ID 100.
            get { return ID == 100; }
        }

        /// <summary>
        /// Returns the number of days between visits, taken from the visits-per-day Value. 0 gives
        /// 0; any Value of 1 or more gives 1; anything else is 1/Value rounded. For example, 0.25
        /// gives 4 and 0.3 gives 3 (3.33 rounded). A negative Value would give a negative count.
        /// </summary>
        public int GetDaysCount()
        {
            if (Value == 0M)
                return 0;
            if (Value >= 1)
                return 1;
            return Convert.ToInt32(1 / Value);
        }
        #endregion

        #region [            Factory methods          ]

        /// <summary>
        /// Gets the instance of <see cref="VisitFrequency"/> class identified by ID.
        /// </summary>
        /// <param name="id">ID of the instance.</param>
        /// <returns>Instance of <see cref="VisitFrequency"/> class when ID is found; otherwise null.</returns>
        public static VisitFrequency GetByID(int id)
        {
            return GetByID(id, () => { return new VisitFrequency(); }, GetSelectQuery, true);
        }

        /// <summary>
        /// Gets the instances of <see cref="VisitFrequency"/> class that comply with specification.
        /// </summary>
        /// <param name="filterSpecification">Specification the result instances shall comply with.</param>
        /// <returns>Instances of <see cref="VisitFrequency"/> class that comply with Specification.</returns>
        public static BindingList<VisitFrequency> GetByFilter(IFilterSpecification<VisitFrequency> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => { return new VisitFrequency(); }, GetSelectQuery);
        }

        /// <summary>
        /// Gets all visit frequencies.
        /// </summary>
        /// <returns>List of <see cref="VisitFrequency"/>.</returns>
        public static BindingList<VisitFrequency> GetAll()
        {
            return GetByFilter(null);
        }

        #endregion

        #region [         IEntityObject methods       ]

        protected override void Initialize(IDataRecord record)
        {
            // The column positions match GetSelectQuery: _Dirty is 0 and Value is 4.
            _dirty = record.GetBoolean(0);
            // The ID column is read as a byte, so IDs range from 0 to 255.
            _id = record.GetByte(1);
            _name = record.GetString(2);
            _statusMask = (StatusMaskFlags)record.GetByte(3);
            _value = record.GetDecimal(4);
        }

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [StatusMask], [Value]
FROM [_VisitFrequencies]";
        }
        #endregion
    }
}
