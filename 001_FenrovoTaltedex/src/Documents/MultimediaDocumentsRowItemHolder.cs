/*
 * Binds one multimedia document row. It sets the icon, colours the name and prefixes it with a
 * status icon according to presentation state, adds a counter icon for countable documents, fills
 * the description, and shows a presented-info line. It also shows or hides the reset action per
 * row from the presented info.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Properties;
using AppContext = Android.App.Application;

namespace Fenrovo.Taltedex.Documents
{
    class MultimediaDocumentsRowItemHolder : DataListRowItemViewHolder<MultimediaDocumentRowItem>
    {
        /// <summary>
        /// Action name shared with the fragment, which creates the reset action under it and
        /// ignores clicks on any other action.
        /// </summary>
        internal const string ActionReset = "Reset";

        public MultimediaDocumentsRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public MultimediaDocumentsRowItemHolder(View itemView)
            : base(itemView)
        {
        }

        /// <summary>
        /// Info2 and Info3 are null-checked because the layout may lack them. Info1 is shown here,
        /// then shown or hidden per row in OnUpdate.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(true);
            Info2Widget?.SetVisible(false);
            Info3Widget?.SetVisible(false);
        }

        /// <summary>
        /// Holders are reused across rows, so each branch resets what it touches (colour, compound
        /// drawable, info visibility) to avoid leftovers from a previous item.
        /// </summary>
        protected override void OnUpdate(MultimediaDocumentRowItem item, bool isExpanded, string highlightedText)
        {
            // Set the icon of the document
            SetIcon(item.ImageName, 1f, false);

            // Set the text color of the document
            var statusIcon = 0;
            // Presented takes precedence over mandatory: a presented mandatory document gets the
            // primary colour and the basic icon. Only the third branch sets the name text here;
            // the other two set it below with the status icon in front.
            if (item.IsPresented)
            {
                Text1Widget.SetTextColor(UIHelper.PrimaryColor);
                statusIcon = Resource.Drawable.custom_document_basic;
            }
            else if (item.IsMandatory)
            {
                Text1Widget.SetTextColor(UIHelper.WarningColor);
                statusIcon = Resource.Drawable.custom_document_mandatory;
            }
            else
            {
                Text1Widget.SetTextColor(UIHelper.TextColor);
                Text1Widget.SetHighlightedText(item.Name, highlightedText);
            }

            // Count icon
            if (item.IsCountable)
            {
                // The counter icon goes in the end slot of the name text. The else branch clears
                // it for reused rows.
                using (var drawable = ContextCompat.GetDrawable(ItemView.Context, Resource.Drawable.custom_counter))
                {
                    Text1Widget.SetCompoundDrawablesWithIntrinsicBounds(null, null, drawable, null);
                }
            }
            else
            {
                Text1Widget.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }

            // Status icon
            if (statusIcon != 0)
            {
                // The name is rebuilt as a spannable with the status icon in front, and the search
                // highlight is applied before the text is set.
                using (var drawable = ContextCompat.GetDrawable(ItemView.Context, statusIcon))
                using (var text = UIHelper.BuildIconizedText(drawable, item.Name, true) as SpannableString)
                {
                    // Highlight the searched text
                    UIHelper.MakeHighlightText(text, highlightedText);
                    Text1Widget.SetText(text, true);
                }
            }

            // Set the text of the data output
            Text2Widget.Text = item.Description;

            // Set the presentation info
            if (item.IsPresented)
            {
                // Both the panel and the widget are toggled, so the panel takes no space for
                // documents not yet presented.
                InfoPanel.Visibility = ViewStates.Visible;
                Info1Widget.SetVisible(true);
                Info1Widget.SetText(UIHelper.BuildLabelText(Resources.MultimediaDocumentsView_Presented, item.PresentedInfoFormatted), true);
            }
            else
            {
                Info1Widget.Text = string.Empty;
                Info1Widget.SetVisible(false);
                InfoPanel.Visibility = ViewStates.Gone;
            }

            // Mode delete support
            var deleteEnabled = (item.PresentedInfo?.Delete == false);
            // Reset is visible only when PresentedInfo exists and its Delete is false. A null
            // PresentedInfo yields null, which is not equal to false, so the action is hidden.
            GetRowAction(ActionReset).Visible = deleteEnabled;
        }
    }
}
