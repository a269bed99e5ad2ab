/*
 * Android fragment base that shows a presenter's detail screen through a DetailView control loaded
 * from the fragment layout. InitializeWidgets connects the control to the presenter, the host
 * activity's tab layout and the keyboard handler. Each IDetailView member then forwards to that
 * control, building its item list from descriptors and finding items by string key. Subclasses
 * choose the presenter type and can add item kinds through CreateCustomItem. The control is
 * disposed in OnDestroyView, so the forwarding members need a live view.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using DetailView = Fenrovo.CompactFramework.UI.Controls.DetailView;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class DetailFragment<P> : BaseFragment<P>, IDetailView  
        where P:class, IDetailPresenter
    {
        /// <summary>
        /// Set in InitializeWidgets and cleared in OnDestroyView, so it is null outside that span.
        /// </summary>
        private DetailView _detailView;

        protected override int FragmentLayoutId => Resource.Layout.DetailFragment;

        protected override void InitializeWidgets( View view)
        {
            _detailView = view.FindViewById<DetailView>(Resource.Id.detailView);
            // The presenter acts as the control's command source, and the fragment itself acts as
            // its presentation invoker.
            _detailView.CommandProvider = Presenter;
            _detailView.PresentationInvoker = this;
            // The tab layout is looked up in the host activity, not in the fragment view, so the
            // activity's layout supplies the page holder.
            _detailView.SetPagesHolder(Activity.FindViewById<TabLayout>(Resource.Id.tabLayout));
            _detailView.SetKeyboardHandler(KeyboardHandler);
        }

        public override void OnDestroyView()
        {
            // Disposes the control and nulls the field before the base teardown; after this the
            // DetailView property is null until InitializeWidgets runs again.
            DisposeHelper.DisposeAndNullify(ref _detailView);
            base.OnDestroyView();
        }

        public override void EndEditing()
        {
            // The base class ends its editing first, and then the control ends editing of its
            // items.
            base.EndEditing();
            DetailView.EndEditing();
        }

        protected DetailView DetailView => _detailView;


        #region IDetailView
        public object DataSource
        {
            get => DetailView.DataSource;
            set => DetailView.DataSource = value;
        }

        /// <summary>
        /// AllowUpdate and Caption are stored on the fragment; nothing in this class passes them to
        /// the control.
        /// </summary>
        public bool AllowUpdate { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// Opens a layout batch on the control; when clearItems is true, the item list is emptied
        /// inside that batch so items can be rebuilt before EndUpdateLayout.
        /// </summary>
        public void BeginUpdateLayout(bool clearItems = false)
        {
            DetailView.BeginUpdateLayout();
            if (clearItems)
                ClearItems();
        }

        /// <summary>
        /// Closes the batch first and, only when rebind is true, then rebinds the control against
        /// the finished item set.
        /// </summary>
        public void EndUpdateLayout(bool rebind = false)
        {
            DetailView.EndUpdateLayout();
            if (rebind)
                DetailView.Rebind();
        }

        public void ClearItems()
        {
            DetailView.Items.Clear();
        }

        /// <summary>
        /// Each Add method wraps its descriptor in the matching item class and appends it to the
        /// end of the control's item list.
        /// </summary>
        public void AddLabelItem(DetailItemDescriptor descriptor)
        {
            DetailView.Items.Add( new DetailLabelItem(descriptor));
        }

        public void AddSeparatorItem(DetailSeparatorItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailSeparatorItem(descriptor));
        }

        public void AddTextItem(DetailTextItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailTextItem(descriptor));
        }

        public void AddNumericItem(DetailNumericItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailNumericItem(descriptor));
        }

        public void AddCheckBoxItem(DetailCheckBoxItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailCheckBoxItem(descriptor));
        }

        public void AddComboBoxItem(DetailComboBoxItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailComboBoxItem(descriptor));
        }

        public void AddDateTimeItem(DetailDateTimeItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailDateTimeItem(descriptor));
        }

        public void AddPeriodItem(DetailPeriodItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailPeriodItem(descriptor));
        }

        public void AddButtonItem(DetailButtonItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailButtonItem(descriptor));
        }

        public void AddUpDownItem(DetailUpDownItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailUpDownItem(descriptor));
        }

        public void AddLinkItem(DetailLinkItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailLinkItem(descriptor));
        }

        public void AddMapItem(DetailMapItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailMapItem(descriptor));
        }

        public void AddHtmlItem(DetailItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailHtmlItem(descriptor));
        }

        public void AddPageBreakItem(DetailItemDescriptor descriptor)
        {
            DetailView.Items.Add(new DetailPageBreakItem(descriptor));
        }

        /// <summary>
        /// Creation is delegated to CreateCustomItem, and a null result, which the default returns,
        /// adds nothing.
        /// </summary>
        public void AddCustomItem<T>(T descriptor) where T : DetailItemDescriptor
        {
            var item = CreateCustomItem(descriptor);
            if (item != null)
                DetailView.Items.Add(item);
        }

        public void SetErrors(IDictionary<string, string> errors, bool clearExisting = true)
        {
            DetailView.SetErrors(errors, clearExisting);
        }

        /// <summary>
        /// A null from the key indexer is treated as an unknown key, so these setters do nothing
        /// for missing items.
        /// </summary>
        public void SetItemError(string key, string errorMessage)
        {
            var item = DetailView.Items[key];
            if (item != null)
                item.ErrorMessage = errorMessage;
        }

        public void SetItemImage(string key, string imageName)
        {
            var item = DetailView.Items[key];
            if (item != null)
                item.ImageName = imageName;
        }

        public void SetItemEnabled(string key, bool enabled)
        {
            var item = DetailView.Items[key];
            if (item != null)
                item.Enabled = enabled;
        }

        public void SetItemVisible(string key, bool visible)
        {
            var item = DetailView.Items[key];
            if (item != null)
                item.Visible = visible;
        }

        /// <summary>
        /// Missing items count as hidden, so this returns false for them.
        /// </summary>
        public bool IsItemVisible(string key)
        {
            var item = DetailView.Items[key];
            return item != null && item.Visible;
        }

        /// <summary>
        /// A null or empty key clears the selection and reports success, e.g. SelectItem("")
        /// returns true with nothing selected; a missing or hidden item returns false and leaves
        /// the selection unchanged.
        /// </summary>
        public bool SelectItem(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                DetailView.SelectedItem = null;
                return true;
            }

            var item = DetailView.Items[key];
            if (item != null && item.Visible)
            {
                DetailView.SelectItem(item, true);
                return true;
            }

            return false;
        }

        public void RebindItem(string key)
        {
            DetailView.RebindItem(key);
        }

        public bool HasItem(string key)
        {
            return DetailView.Items[key] != null;
        }

        public T GetItemProperties<T>(string key) where T : DetailItemDescriptor
        {
            return DetailView.GetItemProperties<T>(key);
        }

        public void UpdateItemProperties(DetailItemDescriptor descriptor)
        {
            DetailView.UpdateItemProperties(descriptor);
        }
        #endregion

        /// <summary>
        /// Override to return an item for descriptor types this class does not handle; the default
        /// null means AddCustomItem adds nothing.
        /// </summary>
        protected virtual DetailItem CreateCustomItem(DetailItemDescriptor descriptor)
        {
            return null;
        }

    }
}
