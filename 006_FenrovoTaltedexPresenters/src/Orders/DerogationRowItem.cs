using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    public class DerogationRowItem : RowItem<DerogationRowItem, Derogation>
    {
        #region Constants

        /// <summary>
        /// These names must match the property names, since GetCustomSortValue compares them
        /// against descriptor names.
        /// </summary>
        public const string RequestDateWithoutTimeProperty = "RequestDateWithoutTime";
        public const string FormattedRequestDateTimeProperty = "FormattedRequestDateTime";
        public const string FormattedRequestTimeProperty = "FormattedRequestTime";

        #endregion
        
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DerogationRowItem"/> class.
        /// </summary>
        public DerogationRowItem()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DerogationRowItem"/> class.
        /// </summary>
        public DerogationRowItem(Derogation derogation)
            : base(derogation)
        { }

        #endregion
        
        #region Properties

        /// <summary>
        /// Looked up on every access, so each read of Customer repeats the lookup.
        /// </summary>
        private CustomerInfo CustomerInfo
        {
            get { return CustomerInfo.GetByID(BusinessObject.CustomerID, true); }
        }

        /// <summary>
        /// Gets the customer
        /// </summary>
        public string Customer
        {
            get
            {
                // Throws if the lookup returns no customer for CustomerID.
                return CustomerInfo.Name;
            }
        }

        /// <summary>
        /// Gets the request date without time
        /// </summary>
        public DateTime RequestDateWithoutTime
        {
            // Drops the time so rows can be grouped or compared by calendar day. For example,
            // 14:30 on a given day becomes midnight of that day.
            get { return BusinessObject.RequestDate.Date; }
        }

        /// <summary>
        /// Gets the formatted request date time
        /// </summary>
        public string FormattedRequestDateTime
        {
            get
            {
                return Utilities.FormatShortDateAndTime(BusinessObject.RequestDate, false);
            }
        }

        /// <summary>
        /// Gets the formatted request time
        /// </summary>
        public string FormattedRequestTime
        {
            get
            {
                return Utilities.FormatShortTime(BusinessObject.RequestDate);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Provides an opportunity to return a custom sort value for the property.
        /// </summary>
        public override object GetCustomSortValue(PropertyDescriptor descriptor)
        {
            var propertyName = descriptor.Name;

            // Formatted strings would sort as text, putting "10:05" before "9:30". Sorting on the
            // raw DateTime keeps chronological order.
            if (propertyName == FormattedRequestDateTimeProperty || propertyName == FormattedRequestTimeProperty)
                return BusinessObject.RequestDate;

            return base.GetCustomSortValue(descriptor);
        }

        #endregion
    }
}
