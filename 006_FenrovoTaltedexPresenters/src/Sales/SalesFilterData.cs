using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Sales;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Sales Filter Data Class
    /// </summary>
    internal class SalesFilterData : FilterDataObject<SalesFilterData>
    {
        #region Fields

        private int _saleTypeID;
        private int _saleStateID;
        private TimePeriod? _datePeriod;
        private int _employeeID;
        private int _defaultEmployeeID;

        #endregion

        #region Property Names

        public const string DatePeriodProperty = "DatePeriod";
        public const string EmployeeIDProperty = "EmployeeID";

        #endregion

        #region Constructors

        public SalesFilterData(int employeeID)
        {
            // Keeps the starting employee so that a reset and GetFilterKey can tell whether the
            // employee filter has been changed.
            _defaultEmployeeID = _employeeID = employeeID;
        }

        #endregion

        /// <summary>
        /// Gets an unique identifier for a set of filters.
        /// </summary>
        /// <returns></returns>
        public override int GetFilterKey()
        {
            int hash = 0;

            // Each condition that applies mixes its value into the hash, so every non-default
            // filter counts in the key.
            if (SaleTypeID != 0)
            {
                hash = HashHelper.GetHashCode(SaleTypeID);
            }
            if (SaleStateID != 0)
            {
                hash = HashHelper.GetHashCode(hash, SaleStateID);
            }
            if (DatePeriod != null)
            {
                hash = HashHelper.GetHashCode(hash, DatePeriod);
            }
            // The employee filter counts only when it differs from the employee given to the
            // constructor, which is also the value a reset goes back to.
            if (EmployeeID != _defaultEmployeeID)
            {
                hash = HashHelper.GetHashCode(hash, EmployeeID);
            }

            return hash;
        }

        protected override void OnResetFilters()
        {
            SaleTypeID = 0;
            SaleStateID = 0;
            DatePeriod = null;
            // A reset goes back to the constructor's employee, not to 0, so "all employees" is
            // never the default.
            EmployeeID = _defaultEmployeeID;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the sale type id.
        /// </summary>
        /// <value>The sale type id.</value>
        public int SaleTypeID
        {
            get { return _saleTypeID; }
            set
            {
                if (_saleTypeID != value)
                {
                    _saleTypeID = value;
                    this.OnPropertyChanged("SaleTypeID");
                }
            }
        }
        /// <summary>
        /// Gets or sets the sale status (i.e. finished/unfinished)
        /// </summary>
        public int SaleStateID
        {
            get { return _saleStateID; }
            set
            {
                if (_saleStateID != value)
                {
                    _saleStateID = value;
                    this.OnPropertyChanged("SaleStateID");
                }
            }
        }
        /// <summary>
        /// Determines whether unfinished option is selected
        /// </summary>
        public bool IsUnfinishedSelected
        {
            // 2 matches the Unfinished entry in GetSaleStates; these numbers must stay the same in
            // both places.
            get { return this.SaleStateID == 2; }
        }
        /// <summary>
        /// Gets or sets the date period.
        /// </summary>
        /// <value>The date period.</value>
        public TimePeriod? DatePeriod
        {
            get { return _datePeriod; }
            set
            {
                if (_datePeriod != value)
                {
                    _datePeriod = value;
                    this.OnPropertyChanged(DatePeriodProperty);
                }
            }
        }
        /// <summary>
        /// Gets or sets the employee id.
        /// </summary>
        /// <value>The employee id.</value>
        public int EmployeeID
        {
            get { return _employeeID; }
            set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    this.OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets a list with application sale types.
        /// </summary>
        public static List<NamedItem> GetSaleTypes(bool isReturn)
        {
            var saleTypesComboList = new List<NamedItem>();

            saleTypesComboList.AddRange(SaleTypeInfo.GetAll(isReturn).Select(x => new NamedItem((int)x.ID, x.Name)));
            // ID 0 at the top means "All", matching the value that reset uses and that
            // GetFilterKey treats as no filter.
            saleTypesComboList.Insert(0, new NamedItem(0, Presenters.Properties.Resources.CommonTexts_All));

            return saleTypesComboList;
        }

        public static List<NamedItem> GetSaleStates()
        {
            var list = new List<NamedItem>();
            // 0 = all, 1 = finished, 2 = unfinished; other code depends on these exact values.
            list.Add(new NamedItem(0, Presenters.Properties.Resources.CommonTexts_All));
            list.Add(new NamedItem(1, Presenters.Properties.Resources.Operations_Finished));
            list.Add(new NamedItem(2, Presenters.Properties.Resources.Operations_Unfinished));

            return list;
        }

        #endregion
    }

}
