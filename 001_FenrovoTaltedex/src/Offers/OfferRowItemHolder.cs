/*
 * Binds one offer in the offers list: customer, a date, the details count, a status, the total
 * value, and a properties panel holding comment and feedback. On the Today tab only the time is
 * shown, on any other tab date and time. The status is primary-colored while the offer can be
 * modified. Otherwise it is secondary-colored for the Accepted status and warning-colored for
 * anything else. Menu actions do nothing, and the options button is hidden.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Offers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Offers
{
    /// <summary>
    /// Offer row item view holder
    /// </summary>
    internal class OfferRowItemHolder : DocumentRowItemHolder<OfferRowItem, OffersPresenter>
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="javaReference">Java reference</param>
        /// <param name="transfer">Jni handle owner ship</param>
        public OfferRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="itemView">Item view</param>
        /// <param name="presenter">Presenter</param>
        public OfferRowItemHolder(View itemView, OffersPresenter presenter) : base(itemView, presenter)
        {
            // A single space, whereas OfferDetailRowItemHolder uses a newline.
            PropertySeparator = " ";
        }

        #endregion

        #region methods

        /// <summary>
        /// Initialize views
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            // Info2Widget is hidden, and OnUpdate fills Info1Widget with the total value.
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(true);

            SpaceRightWidget.SetVisible(true, true);
            // The options button is hidden, in step with OnPerformMenuActionAsync handling no
            // action.
            ButtonOptionsWidget.SetVisible(false, true);

            CreatePropertiesPanel(0, 1);
        }

        /// <summary>
        /// Provide display properties
        /// </summary>
        /// <returns>Display properties</returns>
        protected override IList<string> ProvideDisplayProperties()
        {
            // Each name here must match a case in GetDisplayPropertyInfo, or it gets a null
            // caption and text.
            return new string[]
            {
                nameof(OfferRowItem.Comment),
                nameof(OfferRowItem.Feedback)
            };
        }

        /// <summary>
        /// Get display property info
        /// </summary>
        /// <param name="item">Row item</param>
        /// <param name="dataMember">Data member</param>
        /// <returns>Display property info</returns>
        protected override (string, string, Color) GetDisplayPropertyInfo(OfferRowItem item, string dataMember) 
        {
            // values
            string caption = null;
            string text = null;
            //
            Color textColor = UIHelper.TextColor;

            // Cases use nameof; an unmatched name yields null caption and text with the default
            // color.
            switch (dataMember)
            {
                case nameof(OfferRowItem.Comment):
                    caption = Resources.CommonTexts_Comment;
                    text = item.Comment;
                    break;
                case nameof(OfferRowItem.Feedback):
                    caption = Resources.Offers_Feedback;
                    text = item.Feedback;
                    break;
            }
            //
            return (caption, text, textColor);
        }

        /// <summary>
        /// On perform menu action
        /// </summary>
        /// <param name="action">Action</param>
        /// <param name="item">Row item</param>
        /// <returns>Awaitable task</returns>
        protected override async Task OnPerformMenuActionAsync(Fenrovo.CompactFramework.Presentation.NavigationAction action, OfferRowItem item)
        {
            // No menu action is handled; the returned task is already complete.
            await Task.CompletedTask;
        }

        /// <summary>
        /// On update
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="isExpanded">Expanded flag</param>
        /// <param name="highlightedText">Highlighted text</param>
        protected override void OnUpdate(OfferRowItem item, bool isExpanded, string highlightedText)
        {
            // icon
            IconWidget.SetImageResource(Resource.Drawable.ListPlaceholder6);
            // Offers that can no longer be modified get a half-transparent icon (alpha 0.5), the
            // others full opacity.
            IconWidget.Alpha = item.CanBeModified ? 1.0f : 0.5f;
            // The small icon is hidden for every offer.
            IconSmallWidget.SetVisible(false, true);

            // customer
            Text1Widget.Text = item.Customer;
            // date
            Text2Widget.Text = Presenter.View.SelectedCategory == DocumentsCategory.Today ? item.FormattedTime : item.FormattedDateTime;
            // details count
            SetDetailsCount(item.FormattedDetails);
            // status
            SetStatus(item.OfferStatus, item.CanBeModified ? UIHelper.PrimaryColor : item.OfferStatusID == (int)OfferStatuses.Accepted ? UIHelper.SecondaryColor : UIHelper.WarningColor);

            // value
            SetInfo(Info1Widget, Resources.CommonTexts_TotalValue, item.FormattedValue, UIHelper.TextColor);

            // properties panel
            UpdatePropertiesPanel(item);
        }
        #endregion
    }
}
