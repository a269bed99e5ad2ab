/*
 * Renders the expanded details of a campaign row as one rich-text label. Details are grouped under
 * bold headings by detail type, and each detail becomes an indented link. Tapping a link asks the
 * campaigns presenter to show that detail's products while the presenter's view lock is held.
 * InitializeViews hooks the label's click event, Dispose unhooks it, and OnUpdate renders again
 * for each bound item.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Campaigns;
using Fenrovo.Taltedex.Presenters.Campaigns;
using Region = Fenrovo.CompactFramework.UI.Controls.Region;

namespace Fenrovo.Taltedex.Campaigns
{
    internal class CampaignDetailsHolder : RowItemExpandedViewHolder<CampaignInfoRowItem>
    {
        private readonly WeakReference<CampaignsPresenter> _campaignsPresenterRef;
        private SpannedTextView _lblDetails;

        /// <summary>
        /// Used by the Android runtime binding to wrap an existing Java peer; no presenter is
        /// supplied on this path.
        /// </summary>
        public CampaignDetailsHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        { }

        public CampaignDetailsHolder(View itemView, CampaignsPresenter campaignsPresenter)
            : base(itemView)
        {
            _campaignsPresenterRef = new WeakReference<CampaignsPresenter>(campaignsPresenter);
        }
        /// <summary>
        /// Yields null once the weakly held presenter has been garbage collected, so callers must
        /// check the result before using it.
        /// </summary>
        protected CampaignsPresenter Presenter
        {
            get
            {
                if (_campaignsPresenterRef.TryGetTarget(out CampaignsPresenter presenter))
                    return presenter;
                return null;
            }
        }

        public override void InitializeViews()
        {
            ItemView.Background = ImageHelper.CreateCardBackground(ItemView.Context, Color.White, UIHelper.SecondaryColor, 4, 0);
            _lblDetails = ItemView.FindViewById<SpannedTextView>(Resource.Id.lblDetails);
            // InitializeViews must run before OnUpdate, because rendering returns early while the
            // label is still null.
            _lblDetails.RegionClick += _lblDetails_RegionClick;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _lblDetails != null)
            {
                // The handler is unhooked before the label is disposed and nulled, so no handler
                // is left pointing at a released view.
                _lblDetails.RegionClick -= _lblDetails_RegionClick;
                DisposeHelper.DisposeAndNullify(ref _lblDetails);
            }
            base.Dispose(disposing);
        }

        protected override void OnUpdate(CampaignInfoRowItem item, string key)
        {
            RenderCampaignDetails(item);
        }

        private async void _lblDetails_RegionClick(object sender, RegionClickEventArgs e)
        {
            var presenter = Presenter;
            if (presenter == null)
                return;

            // If the lock is not granted, the tap is dropped. The finally block releases the lock
            // whether or not showing the products completes.
            if (!presenter.AquireViewLock(true))
                return;

            try
            {
                // Only detail lines carry a CampaignDetailInfo tag, so clicking a heading region
                // fails this test and does nothing.
                if (e.Region?.Tag is CampaignDetailInfo campaignDetail)
                    await presenter.ShowCampaignDetailProducts(campaignDetail);
            }
            finally
            {
                presenter.ReleaseViewLock();
            }
        }

        private void RenderCampaignDetails(CampaignInfoRowItem campaignInfo)
        {
            if (_lblDetails == null || campaignInfo == null)
                return;

            _lblDetails.Regions.Clear();

            // With no details, the old regions are cleared and nothing new is added.
            int count = campaignInfo.BusinessObject.Details.Count;
            if (count == 0)
                return;

            CampaignDetailInfo campaignDetail = campaignInfo.BusinessObject.Details[0];
            int currentType = campaignDetail.CampaignDetailTypeID;

            // The first heading is not clickable, but headings added later in the loop are.
            _lblDetails.Regions.Add(new Region(campaignDetail.CampaignDetailType)
            {
                TypefaceStyle = TypefaceStyle.Bold,
                IsClickable = false,
                Indentation = 0
            });

            int previousType = 0;
            // Example: types A, A, B give heading A, two A links, a line break, heading B, then
            // the B link.
            for (int i = 0; i < count; i++)
            {
                campaignDetail = campaignInfo.BusinessObject.Details[i];
                previousType = campaignDetail.CampaignDetailTypeID;

                if (campaignDetail.CampaignDetailTypeID != currentType)
                {
                    _lblDetails.Regions.Add(Region.NewLine);
                    _lblDetails.Regions.Add(new Region(campaignDetail.CampaignDetailType)
                    {
                        TypefaceStyle = TypefaceStyle.Bold,
                        IsClickable = true,
                        Indentation = 0
                    });
                    currentType = campaignDetail.CampaignDetailTypeID;
                }

                // After the block above, currentType always equals this detail's type. So each
                // detail adds a line, tagged with that detail for the click handler.
                if (currentType == previousType)
                {
                    _lblDetails.Regions.Add(Region.NewLine);
                    _lblDetails.Regions.Add(new Region(campaignDetail.Description)
                    {
                        Indentation = 1,
                        IsClickable = true,
                        IsLink = true,
                        Tag = campaignDetail
                    });
                }
            }
            _lblDetails.Render();
        }
    }
}
