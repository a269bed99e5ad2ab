/*
 * Draws one customer row: name, address, avatar, status icons and the last-visit line.
 * InitializeViews rearranges the base layout once per holder, with different layouts for phones
 * and larger screens. OnUpdate then fills the row for each item and, on phones, hides the info
 * panel when it has nothing to show. SetImage is virtual so subclasses can change the avatar.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class BaseCustomerRowItemHolder<R> : DataListRowItemViewHolder<R> where R : RowItem<R>, ICustomerRowItem
    {
        public BaseCustomerRowItemHolder (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public BaseCustomerRowItemHolder (View itemView)
            : base(itemView)
        {
        }

        /// <summary>
        /// Info2 shows the status icons and Info1 shows the last visit; Info3 is unused. On larger
        /// screens, the info panel moves to the right of the text panel and stacks vertically.
        /// Info1 then leaves the info panel and sits full-width and gray under the name and
        /// address. On phones, Info2 is right-aligned, sized to its content and given weight 0 so
        /// it does not stretch.
        /// </summary>
        public override void InitializeViews ()
        {
            base.InitializeViews();

            Info1Widget.SetVisible();
            Info1Widget.Gravity = GravityFlags.CenterVertical;
            Info2Widget.SetVisible();
            var lp = Info2Widget.LayoutParameters as LinearLayout.LayoutParams;
            lp.RightMargin = 0;
            Info3Widget.SetVisible(false);

            if (!IsRenderedOnPhone)
            {
                MoveInfoPanelToRightOfTextPanel();
                InfoPanel.Orientation = Orientation.Vertical;
                MoveCheckBoxToParentLeft();
                InfoPanel.RemoveView(Info1Widget);
                Info1Widget.SetPadding(0, UIHelper.SpacingDefault, 0, 0);
                Info1Widget.SetTextColor(Android.Graphics.Color.DimGray);
                Info1Widget.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                var lp2 = Info1Widget.LayoutParameters as LinearLayout.LayoutParams;
                lp2.RightMargin = 0;
                TextPanel.AddView(Info1Widget);
            }
            else
            {
                var lp1 = InfoPanel.LayoutParameters as RelativeLayout.LayoutParams;
                lp1.TopMargin = UIHelper.SpacingDefault;
                lp1.RightMargin = UIHelper.SpacingDefault;
                Info2Widget.Gravity = GravityFlags.Right;
                Info2Widget.LayoutParameters.Width = ViewGroup.LayoutParams.WrapContent;
                var lp3 = (Info2Widget.LayoutParameters as LinearLayout.LayoutParams);
                lp3.Weight = 0.0f;
            }
        }

        protected override void OnUpdate (R item, bool isExpanded, string highlightedText)
        {
            // Expanded and selected rows both get the highlighted background and primary-colored
            // name.
            UpdateBackground(isExpanded || item.Selected);

            Text1Widget.SetTextColor(isExpanded || item.Selected ? UIHelper.PrimaryColor : UIHelper.TextColor);

            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            // The address is highlighted only when the setting to search customers by address is
            // on.
            Text2Widget.SetHighlightedText(item.AddressInfo, Business.Common.LocalSettings.Instance.SearchCustomersByAddress ? highlightedText : null);

            SetImage(item);

            // Icons appear in a fixed order: offer, explicitly planned, employee visit,
            // contravisit. They are rendered as inline icon text.
            IList<string> infoImageNames = new List<string>();
            if (item.HasOffers)
                infoImageNames.Add("InfoOffer");
            if (item.IsExplicitlyPlanned)
                infoImageNames.Add("CustomerExplicitNextVisit");
            if (item.IsEmployeeVisited)
                infoImageNames.Add("CustomerEmployeeVisit");
            if (item.IsContravisited)
                infoImageNames.Add("CustomerContravisit");

            if (infoImageNames.Count > 0)
            {
                Info2Widget.SetText(TextHelper.BuildIconsText(infoImageNames.ToArray(), SpanAlign.Bottom, UIHelper.PaddingDefault), true);
            }
            else
                Info2Widget.Text = string.Empty;

            // The line is shown when either the date or the visitor is known. The visitor is only
            // added after a date, so with a visitor alone the label appears with an empty value.
            bool hasLastVisit = !string.IsNullOrEmpty(item.LastVisitDate) || !string.IsNullOrEmpty(item.LastVisitBy);
            if (hasLastVisit)
            {
                StringBuilder lastVisitText = new StringBuilder();
                int drawableID = 0;

                // A sale icon takes precedence over an order icon; with neither, drawableID stays
                // 0 and the icon is cleared.
                if (item.HasSalesTaken)
                    drawableID = Resource.Drawable.InfoSaleTaken;
                else if (item.HasOrdersTaken)
                    drawableID = Resource.Drawable.InfoOrderTaken;

                if (!string.IsNullOrEmpty(item.LastVisitDate))
                {
                    lastVisitText.Append(item.LastVisitDate);
                    if (!string.IsNullOrEmpty(item.LastVisitBy))
                    {
                        lastVisitText.AppendFormat("  •  {0}", item.LastVisitBy);
                    }
                }

                // On a phone with three or more status icons, label and value go on separate
                // lines; otherwise they are separated by a space.
                var separator = infoImageNames.Count > 2 && IsRenderedOnPhone ? System.Environment.NewLine : " ";
                var visitBoxText = UIHelper.BuildLabelText(Properties.Resources.CustomersView_LastVisit, UIHelper.TextColorDisabled, lastVisitText.ToString(), UIHelper.SecondaryColor, separator);

                if (drawableID > 0)
                {
                    using (var d = ContextCompat.GetDrawable(ItemView.Context, drawableID))
                    {
                        // Places the icon in the right-hand compound slot of Info1.
                        Info1Widget.SetCompoundDrawablesWithIntrinsicBounds(null, null, d, null);
                    }
                }
                else
                    Info1Widget.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);

                Info1Widget.SetText(visitBoxText, true);
                Info1Widget.SetVisible();
            }
            else
            {
                Info1Widget.Text = string.Empty;
                Info1Widget.SetVisible(false, !IsRenderedOnPhone);
            }
            // On phones, the whole info panel is hidden when there is neither a last visit nor a
            // status icon.
            if (IsRenderedOnPhone)
                InfoPanel.SetVisible(hasLastVisit || infoImageNames.Count > 0);
        }

        protected virtual void SetImage (R item)
        {
            // Visited customers get the overlay layer, the visited placeholder and 1.0; others get
            // no layer, the plain placeholder and 0.5.
            SetMaskedIcon(item.ImagePath, item.IsVisited ? "CustomersVisitedLayer" : null, item.IsVisited ? Resource.Drawable.CustomersVisitedPlaceholder : Resource.Drawable.CustomersPlaceholder, item.IsVisited ? 1.0f : 0.5f);
        }
    }
}
