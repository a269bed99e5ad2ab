/*
 * Renders one action row below a customer: perform visit, customer details, GPS coordinates or
 * more info. It picks the text, description and icon from the row's key. GetActionsInfo maps all
 * four keys to the same layout and holder factory, so OnUpdate alone tells the rows apart. The
 * visit row changes its wording and icon with IsVisited, and the GPS row changes its icon with
 * HasEmptyGpsInfo.
 */
using System;
using System.Collections.Generic;

using static Android.Views.ViewGroup;
using static Android.Widget.LinearLayout;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Properties;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class CustomerRowItemActionHolder:RowItemActionViewHolder<CustomerRowItem>
    {
        #region Internal members
        /// <summary>
        /// Each key is used both as a dictionary key in GetActionsInfo and as a case label in
        /// OnUpdate, so the two must match.
        /// </summary>
        internal const string PerformVisitCellKey="PerformVisit";
        internal const string CustomerDetailsCellKey = "CustomerDetails";
        internal const string ReadGpsCellKey = "ReadGps";
        internal const string MoreInfoCellKey = "MoreInfo";
        #endregion

        public CustomerRowItemActionHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CustomerRowItemActionHolder(View itemView)
            : base(itemView)
        {
        }

        public override void InitializeViews()
        {
 	        base.InitializeViews();

            // The text colour is set once when the views are created, not on every update.
            ActionTextWidget.SetTextColor(UIHelper.PrimaryColor);
        }

        protected override void OnUpdate(CustomerRowItem item, string key)
        {
            UpdateBackground(true);

            // An unknown key matches no case, which leaves all three values empty: blank text and
            // SetActionIcon called with an empty key.
            var text=string.Empty;
            var description=string.Empty;
            string imageKey = string.Empty;
            switch(key)
            {
                case PerformVisitCellKey:
                    // When IsVisited is true, the row shows EnterVisit with its description and
                    // the "CustomersVisitDone" icon. When it is false, the row shows StartVisit
                    // and "CustomersVisit".
                    text = item.IsVisited ? Resources.CustomersView_EnterVisit:Resources.CustomersView_StartVisit;
                    description = item.IsVisited ? Resources.CustomersView_EnterVisitDescription : Resources.CustomersView_StartVisitDescription;
                    imageKey = item.IsVisited ? "CustomersVisitDone" : "CustomersVisit";
                    break;
                case CustomerDetailsCellKey:
                    text = Resources.CustomersView_CustomerDetails;
                    description = Resources.CustomersView_CustomerDetailsDescription;
                    imageKey = "CustomersEdit";
                    break;
                case ReadGpsCellKey:
                    text = Resources.CustomersView_GpsCoordinates;
                    description = Resources.CustomersView_GpsCoordinatesDescription;
                    // Only the icon depends on the item: empty GPS info gives "CustomersLocation",
                    // and any other value gives "CustomersMapLocation".
                    imageKey = item.HasEmptyGpsInfo ? "CustomersLocation" : "CustomersMapLocation";
                    break;
                case MoreInfoCellKey:
                    text = Resources.CustomersView_OtherInfo;
                    description = Resources.CustomersView_OtherInfoDescription;
                    imageKey = "CustomersInfo";
                    break;
            }

            ActionTextWidget.Text = text;
            ActionDescriptionWidget.Text = description;
            SetActionIcon(imageKey);
        }

        #region TabularDataRowViewHolder implementation
        /// <summary>
        /// Only the MoreInfo row draws a divider, and it starts flush left because
        /// DividerMarginLeft is 0.
        /// </summary>
        public override bool HasDivider=>CurrentKey==MoreInfoCellKey;

        public override int DividerMarginLeft=>0;
        #endregion

        /// <summary>
        /// The property is expression-bodied, so every access builds a new TabularDataRowInfo; the
        /// four dictionary entries are separate instances with the same layout and factory.
        /// </summary>
        public static TabularDataRowInfo ActionRowInfo => new TabularDataRowInfo(Resource.Layout.CustomerInfoNavigationRow, typeof(CustomerRowItemActionHolder),
                itemView => new CustomerRowItemActionHolder(itemView));

        public static IDictionary<string, TabularDataRowInfo> GetActionsInfo()
        {
            // Dictionary.Add throws on a duplicate key, which keeps each action key to a single
            // entry.
            Dictionary<string, TabularDataRowInfo> result = new Dictionary<string, TabularDataRowInfo>();

            result.Add(CustomerRowItemActionHolder.PerformVisitCellKey, ActionRowInfo);
            result.Add(CustomerRowItemActionHolder.CustomerDetailsCellKey, ActionRowInfo);
            result.Add(CustomerRowItemActionHolder.ReadGpsCellKey, ActionRowInfo);
            result.Add(CustomerRowItemActionHolder.MoreInfoCellKey, ActionRowInfo);

            return result;
        }
    }
}
