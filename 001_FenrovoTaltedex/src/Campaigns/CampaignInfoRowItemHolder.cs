/*
 * Binds the collapsed row of the campaign list: the first text widget gets the campaign's code and
 * type, and the second a period label. InitializeViews and Dispose only defer to the base holder.
 */
using System;
using Android.Graphics;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Campaigns;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Campaigns
{
    public class CampaignInfoRowItemHolder : DataListRowItemViewHolder<CampaignInfoRowItem>
    {
        private readonly WeakReference<CampaignsPresenter> _presenterRef;

        public CampaignInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public CampaignInfoRowItemHolder(View itemView, CampaignsPresenter presenter) : base(itemView)
        {
            // Held through a weak reference so the row holder does not keep the presenter alive.
            _presenterRef = new WeakReference<CampaignsPresenter>(presenter);
        }

        protected override void OnUpdate(CampaignInfoRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.Text = item.CodeAndType;
            // The localized CommonTexts_Period caption is joined to item.Period with a single
            // space.
            Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Period, item.Period, " "), true);
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }
}
