using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Activities
{
    /// <summary>
    /// Represents an activiy info reading custom line representation.
    /// </summary>
    public class ActivityInfoRowItem : RowItem<ActivityInfoRowItem, ActivityInfo>
    {
        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityInfoRowItem"/> type.
        /// </summary>
        public ActivityInfoRowItem()
            : base()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityInfoRowItem"/> type.
        /// </summary>
        /// <param name="businessObject">Business object.</param>
        public ActivityInfoRowItem(ActivityInfo businessObject)
            : base(businessObject)
        {
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the info source.
        /// </summary>
        public ActivityInfoSource Source
        {
            // Every property below assumes BusinessObject is set; the parameterless constructor
            // leaves that to the base type.
            get { return BusinessObject.Source; }
        }

        /// <summary>
        /// Gets the reading.
        /// </summary>
        public string Info
        {
            get
            {
                switch (Source)
                {
                    // Entries from the mobile device show a fixed text instead of a customer or
                    // activity type.
                    case ActivityInfoSource.None:
                        return Presenters.Properties.Resources.Activities_CreateOtherActivity;
                    default:
                        if(BusinessObject.CustomerID != null)
                        {
                            // Activities with a customer are labelled by that customer, ahead of
                            // the activity type.
                            return CustomerInfo.GetByID(BusinessObject.CustomerID.Value, false).Name;
                        }

                        var activityType = BusinessObject.ActivityType;
                        return activityType == null ? string.Empty : activityType.Name;
                }
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                if (BusinessObject.CustomerID != null)
                {
                    return CustomerInfo.GetByID(BusinessObject.CustomerID.Value, false).AddressInfo;
                }
                else
                {
                    var activityType = BusinessObject.ActivityType;
                    // Both the question and the answer must be present; otherwise the description
                    // is empty.
                    if (!string.IsNullOrEmpty(activityType?.Question) && !string.IsNullOrEmpty(BusinessObject.Answer))
                    {
                        return activityType.Question + Environment.NewLine + BusinessObject.Answer;
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the date of the reading.
        /// </summary>
        public string Period
        {
            get
            {
                // Mobile device entries have no period or duration shown.
                var period = (Source != ActivityInfoSource.None) ? BusinessObject.Period.ToString() : string.Empty;
                
                return period;
            }
        }

        /// <summary>
        /// Gets the time of the reading.
        /// </summary>
        public string Duration
        {
            get
            {
                var duration = (Source != ActivityInfoSource.None) ? Utilities.FormatTimelapse(BusinessObject.Period.Duration) : string.Empty;

                return duration;
            }
        }

        #endregion
    }
}
