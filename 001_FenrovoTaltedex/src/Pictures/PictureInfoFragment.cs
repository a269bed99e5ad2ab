/*
 * Two-tab picture editor whose Comment tab shows a DetailView and whose Tags tab shows a
 * DataListView. Flags, available tags and picture data come from the argument bundle. Both views
 * are created in InitializeWidgets and picked per tab by category. The presenter fills them
 * through AddCommentItem and SetTagsDataSource and reads the text back with GetComment. When the
 * screen is saved with a Yes result, PictureData is copied to the view proxy.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;

namespace Fenrovo.Taltedex.Pictures
{
    /// <summary>
    /// Picture info fragment.
    /// </summary>
    public class PictureInfoFragment : TabFragment<PictureInfoPresenter>, IPictureInfoView
    {
        #region Constants

        internal const String AllowUpdateKey = "AllowUpdate";
        internal const String AllowCommentKey = "AllowComment";
        internal const String AvailableTagsKey = "AvailableTags";
        internal const String PictureDataKey = "PictureData";

        #endregion

        #region Fields

        private DetailView _detailView;
        private DataListView _listView;

        #endregion

        #region Protected methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key reads as false.
            AllowUpdate = args.GetBoolean(AllowUpdateKey);
            AllowComment = args.GetBoolean(AllowCommentKey);
            AvailableTags = JsonHelper.DeserializeList<PictureTag>(args.GetString(AvailableTagsKey));
            PictureData = PictureData.FromXml(args.GetString(PictureDataKey));
        }

        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);
            IPictureInfoView myViewProxy = viewProxy as IPictureInfoView;
            // Only a Yes result copies the data back, so any other result leaves the proxy's
            // PictureData as it was.
            if ((myViewProxy != null) && (myViewProxy.SavingResult == ViewResult.Yes))
            {
                myViewProxy.PictureData = PictureData;
            }
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;
            TabLayout.TabGravity = Android.Support.Design.Widget.TabLayout.GravityCenter;
            // Both tab views are made once per fragment view and returned by GetTabView every time
            // their tab is shown.
            _detailView = new DetailView(Activity) { Id = 1010 };
            _listView = new DataListView(Activity)
            {
                Id = 1011,
                SelectionMode = AllowUpdate ? SelectionMode.Single : SelectionMode.None,
                Configurator = new PictureTagListConfigurator(AllowUpdate)
            };
            _listView.RowSelected += OnTagsListViewRowSelected;
        }

        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _detailView);
            // The handler is detached before the list view is disposed and set to null.
            _listView.RowSelected -= OnTagsListViewRowSelected;
            DisposeHelper.DisposeAndNullify(ref _listView);
            base.OnDestroyView();
        }

        protected override View GetTabView(TabInfo tabInfo)
        {
            // Tab tags are converted to PictureInfoCategory. Any category other than Comment or
            // Tags throws BugCheckException.
            switch ((PictureInfoCategory)TypeHelper.ConvertValue(tabInfo.Tag, typeof(PictureInfoCategory)))
            {
            case PictureInfoCategory.Comment:
                return _detailView;

            case PictureInfoCategory.Tags:
                return _listView;

            default:
                throw new BugCheckException("Unknown picture info category.");
            }
        }

        public override void EndEditing()
        {
            base.EndEditing();
            _detailView.EndEditing();
        }

        protected override void OnRebindData()
        {
            base.OnRebindData();

            // rebind comments panel
            var selectedTab = GetSelectedTab();
            // Only the Comment (info) tab is rebound here; the tags list is rebound when its tab gets
            // selected.
            if (selectedTab != null &&
                (PictureInfoCategory)TypeHelper.ConvertValue(selectedTab.Tag, typeof(PictureInfoCategory)) == PictureInfoCategory.Comment)
            {
                _detailView.Rebind();
            }
        }

        protected override System.Threading.Tasks.Task HandleTabSelectedAsync(View tabView)
        {
            // rebind view so that it has fresh data
            ((IDataBoundControl)tabView).Rebind();
            return base.HandleTabSelectedAsync(tabView);
        }
        #endregion

        #region IPictureInfoView members

        public bool AllowUpdate { get; set; }

        public bool AllowComment { get; set; }

        public IList<PictureTag> AvailableTags { get; set; }

        public PictureData PictureData { get; set; }

        #endregion

        #region IPictureInfoView members

        public void AddCommentItem(DetailTextItemDescriptor descriptor)
        {
            // The caption is cleared, so the comment text is shown without a label.
            descriptor.Caption = String.Empty;
            _detailView.Items.Add(new DetailTextItem(descriptor));
        }

        public void SetTagsDataSource(object dataSource)
        {
            _listView.SetDataBinding(dataSource);
        }

        public string GetComment()
        {
            // The comment is the first detail item's text, and null when no item was added.
            if (_detailView.Items.Count > 0)
            {
                return _detailView.Items[0].Text;
            }
            return null;
        }

        #endregion

        #region Private methods

        private void OnTagsListViewRowSelected(object sender, RowSelectedEventArgs e)
        {
            // Rows that are not PictureTagRowItem are ignored.
            var row = _listView.GetItem(e.RowIndex) as PictureTagRowItem;
            if (row != null)
            {
                Presenter.HandleSelection(row);
            }
        }

        #endregion
    }
}
