using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Form control: a grid (ColumnsCount columns) of DetailItems bound to the properties of one
    /// data source. Page breaks split the items into pages, shown one at a time through the tabs
    /// of the pages holder; collapsed separators hide the items that follow them.
    /// </summary>
    public class DetailView : RecyclerView, IDataBoundControl
    {
        private object _dataSource;
        private byte _columnsCount = 1;
        private int _updateLayoutLevel;
        private int _currentPageIndex;
        private TabLayout _pagesHolder;
        private KeyboardHandler _keyboardHandler;
        private GridLayoutManager _layoutManager;
        private int _initializationLevel;
        private View _footer;
        private readonly HashSet<DetailItem> _validatingItems = new HashSet<DetailItem>();

        protected DetailView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DetailView(Context context)
            : this(context, null)
        {
        }

        public DetailView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public DetailView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Items = new DetailItemCollection(this);
            Items.CollectionChanged += OnItemsCollectionChanged;
            _layoutManager = new GridLayoutManager(context, _columnsCount);
            _layoutManager.SetSpanSizeLookup(new DetailViewSpanLookup(this));
            SetLayoutManager(_layoutManager);
            LoadItems(context, attrs);
        }

        /// <summary>
        /// Adds the items declared in the XML resource that the layout names in app:items: each
        /// element is an item type of this namespace, app:key its Name, and its other attributes
        /// the item's properties (app:caption sets Caption, "@string/x" values are read from the
        /// string resources).
        /// </summary>
        private void LoadItems(Context context, IAttributeSet attrs)
        {
            var itemsId = attrs?.GetAttributeResourceValue("http://schemas.android.com/apk/res-auto", "items", 0) ?? 0;
            if (itemsId == 0)
                return;
            System.Xml.Linq.XElement root;
            using (var stream = context.Resources.OpenRawResource(itemsId))
                root = System.Xml.Linq.XElement.Load(stream);
            foreach (var element in root.Elements())
            {
                var type = typeof(DetailItem).Assembly.GetType(typeof(DetailItem).Namespace + "." + element.Name.LocalName, true);
                var item = (DetailItem)Activator.CreateInstance(type);
                foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
                {
                    var name = attribute.Name.LocalName == "key" ? "Name" : char.ToUpperInvariant(attribute.Name.LocalName[0]) + attribute.Name.LocalName.Substring(1);
                    var property = type.GetProperty(name);
                    string value = attribute.Value;
                    if (value.StartsWith("@string/", StringComparison.Ordinal))
                        value = context.Resources.GetString(context.Resources.GetIdentifier(value.Substring(8), "string", context.PackageName));
                    property.SetValue(item, Convert.ChangeType(value, property.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                }
                Items.Add(item);
            }
        }

        #region Properties

        public DetailItemCollection Items { get; }

        public byte ColumnsCount
        {
            get { return _columnsCount; }
            set
            {
                if (_columnsCount != value)
                {
                    _columnsCount = value;
                    _layoutManager.SpanCount = value;
                    RefreshLayout();
                }
            }
        }

        public ICommandProvider CommandProvider { get; set; }

        public IPresentationViewInvoker PresentationInvoker { get; set; }

        public DetailItem SelectedItem { get; set; }

        public bool VisibleIcons { get; set; } = true;

        public bool ShowDefaultIcons { get; set; }

        public bool ShowMandatoryIconMask { get; set; }

        public int CaptionTextAppearance { get; set; }

        public int EditorTextAppearance { get; set; }

        public event EventHandler LayoutChanged;

        /// <summary>
        /// Raised when any item validates a value being entered; handlers may replace the value,
        /// cancel it or defer the decision, as with the item's own Validating event.
        /// </summary>
        public event EventHandler<DetailItemValidatingEventArgs> ItemValidating;

        #endregion

        #region IDataBoundControl Members

        public object DataSource
        {
            get { return _dataSource; }
            set { SetDataBinding(value); }
        }

        public bool IsBindingInProgress { get; private set; }

        public void SetDataBinding(object dataSource)
        {
            if (_dataSource is System.ComponentModel.INotifyPropertyChanged oldSource)
                oldSource.PropertyChanged -= OnDataSourcePropertyChanged;
            _dataSource = dataSource;
            if (_dataSource is System.ComponentModel.INotifyPropertyChanged newSource)
                newSource.PropertyChanged += OnDataSourcePropertyChanged;
            Rebind();
        }

        /// <summary>
        /// A property that changes in the data source (set by a presenter, a reset filter, a value
        /// an editor coerced) shows at once in the items bound to it; an empty name rebinds all.
        /// </summary>
        private void OnDataSourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (Android.OS.Looper.MyLooper() != Android.OS.Looper.MainLooper)
            {
                Post(() => OnDataSourcePropertyChanged(sender, e));
                return;
            }
            if (sender != _dataSource)
                return;
            var items = Items.Where(item => string.IsNullOrEmpty(e.PropertyName) || item.DataMember == e.PropertyName).ToList();
            var bindingInProgress = IsBindingInProgress;
            IsBindingInProgress = true;
            try
            {
                foreach (var item in items)
                    item.BindData();
            }
            finally
            {
                IsBindingInProgress = bindingInProgress;
            }
        }

        /// <summary>
        /// Reads every item's value from the data source again.
        /// </summary>
        public void Rebind()
        {
            IsBindingInProgress = true;
            try
            {
                foreach (var item in Items)
                    item.BindData();
            }
            finally
            {
                IsBindingInProgress = false;
            }
        }

        #endregion

        #region Methods

        public new DetailViewAdapter GetAdapter()
        {
            return base.GetAdapter() as DetailViewAdapter;
        }

        public void RebindItem(string key)
        {
            var item = Items[key];
            if (item != null)
            {
                IsBindingInProgress = true;
                try
                {
                    item.BindData();
                }
                finally
                {
                    IsBindingInProgress = false;
                }
            }
        }

        /// <summary>
        /// Display settings (icons, appearances) set between BeginInit and EndInit are applied to
        /// the item views together at EndInit.
        /// </summary>
        public void BeginInit()
        {
            _initializationLevel++;
        }

        public void EndInit()
        {
            if (_initializationLevel > 0)
                _initializationLevel--;
            if (_initializationLevel == 0)
            {
                foreach (var item in Items)
                {
                    item.ItemView?.UpdateWidgets(DetailItem.ImageNameProperty);
                    item.ItemView?.UpdateWidgets(DetailItem.CaptionTextAppearanceProperty);
                }
            }
        }

        public void BeginUpdateLayout()
        {
            _updateLayoutLevel++;
        }

        public void EndUpdateLayout()
        {
            if (_updateLayoutLevel > 0)
                _updateLayoutLevel--;
            RefreshLayout();
        }

        /// <summary>
        /// The view inflated by SetFooterLayoutId, shown under the form.
        /// </summary>
        public View Footer => _footer;

        /// <summary>
        /// Inflates the layout as the form's footer, in place of a previous one. The footer goes
        /// into the form's parent right after the form (at its bottom when the parent is a
        /// FrameLayout), since the rows of the form itself are its items.
        /// </summary>
        public void SetFooterLayoutId(int layoutId)
        {
            if (_footer != null)
            {
                (_footer.Parent as ViewGroup)?.RemoveView(_footer);
                _footer = null;
            }
            if (layoutId <= 0)
                return;

            var parent = Parent as ViewGroup;
            _footer = LayoutInflater.From(Context).Inflate(layoutId, parent, false);
            if (parent is FrameLayout)
            {
                parent.AddView(_footer, new FrameLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent, GravityFlags.Bottom));
            }
            else
            {
                parent?.AddView(_footer, parent.IndexOfChild(this) + 1);
            }
        }

        public void SetPagesHolder(TabLayout pagesHolder)
        {
            if (_pagesHolder != null)
                _pagesHolder.TabSelected -= OnPagesHolderTabSelected;
            _pagesHolder = pagesHolder;
            if (_pagesHolder != null)
                _pagesHolder.TabSelected += OnPagesHolderTabSelected;
            RefreshPages();
        }

        public void SetKeyboardHandler(KeyboardHandler keyboardHandler)
        {
            _keyboardHandler = keyboardHandler;
        }

        internal void SetKeyboardVisible(bool visible)
        {
            _keyboardHandler?.SetKeyboardVisible(visible);
        }

        /// <summary>
        /// Ends the editing in progress, so the value being typed reaches the data source.
        /// </summary>
        public void EndEditing()
        {
            FindFocus()?.ClearFocus();
        }

        public void SetErrors(IDictionary<string, string> errors, bool clearExisting = true)
        {
            if (clearExisting)
            {
                foreach (var item in Items)
                    item.ErrorMessage = null;
            }
            if (errors != null)
            {
                foreach (var error in errors)
                {
                    var item = Items[error.Key];
                    if (item != null)
                        item.ErrorMessage = error.Value;
                }
            }
        }

        public void SelectItem(DetailItem item, bool ensureVisible)
        {
            SelectedItem = item;
            if (item == null)
                return;
            // An item on another page brings its page forward first.
            if (item.PageIndex >= 0 && item.PageIndex != _currentPageIndex && GetPagesCount() > 0)
            {
                _currentPageIndex = item.PageIndex;
                _pagesHolder?.GetTabAt(_currentPageIndex)?.Select();
                RefreshLayout();
            }
            if (ensureVisible)
            {
                var position = GetAdapter()?.GetItemPosition(item) ?? -1;
                if (position >= 0)
                    ScrollToPosition(position);
            }
            item.RequestEditorFocus();
        }

        public T GetItemProperties<T>(string key) where T : DetailItemDescriptor
        {
            return Items[key]?.CreateDescriptor() as T;
        }

        public void UpdateItemProperties(DetailItemDescriptor descriptor)
        {
            Items[descriptor.DataMember ?? descriptor.Name]?.UpdateFromDescriptor(descriptor);
        }

        /// <summary>
        /// Runs the named command of the command provider for the item bound to dataMember.
        /// Returns false when there is no such command or it cannot run now.
        /// </summary>
        public bool TryExecuteCommand(string commandName, string dataMember)
        {
            // An item without a command (a text item's edit button) falls back to its editor.
            if (string.IsNullOrEmpty(commandName))
                return false;
            var command = CommandProvider?.GetCommand(commandName);
            // The item's data member is the command's parameter (ShowLinkedEntity opens the
            // screen of the field that was tapped).
            if (command != null && command.CanExecute(dataMember))
            {
                // A presentation command shows its views through the screen that holds this view.
                if (command is IPresentationCommand presentationCommand)
                    presentationCommand.Execute(PresentationInvoker, dataMember);
                else
                    command.Execute(dataMember);
                return true;
            }
            return false;
        }

        internal bool IsFollowedBySeparator(DetailItem item)
        {
            var adapter = GetAdapter();
            if (adapter == null)
                return false;
            var position = adapter.GetItemPosition(item);
            return position >= 0 && position + 1 < adapter.ItemCount && adapter.GetItem(position + 1) is DetailSeparatorItem;
        }

        internal int GetItemViewOffset(DetailItem item)
        {
            return GetAdapter()?.GetItemViewOffset(item, ColumnsCount) ?? 0;
        }

        public int ComputeTotalHeight()
        {
            return GetAdapter()?.ComputeItemsTotalHeight(ColumnsCount) ?? 0;
        }

        internal void UpdatePendingVisibilities(DetailItem item)
        {
            RefreshLayout();
        }

        internal void RefreshCollapsedItems(DetailSeparatorItem separator)
        {
            RefreshLayout();
        }

        internal void RaiseLayoutChanged()
        {
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        private int GetPagesCount()
        {
            return Items.Count(x => x.GetType() == typeof(DetailPageBreakItem));
        }

        private void RefreshPages()
        {
            if (_pagesHolder == null)
                return;
            var pageBreaks = Items.Where(x => x.GetType() == typeof(DetailPageBreakItem)).ToList();
            _pagesHolder.TabSelected -= OnPagesHolderTabSelected;
            _pagesHolder.RemoveAllTabs();
            foreach (var pageBreak in pageBreaks)
            {
                var tab = _pagesHolder.NewTab();
                tab.SetText(pageBreak.Caption);
                _pagesHolder.AddTab(tab, false);
            }
            if (_currentPageIndex >= pageBreaks.Count)
                _currentPageIndex = 0;
            if (pageBreaks.Count > 0)
                _pagesHolder.GetTabAt(_currentPageIndex)?.Select();
            _pagesHolder.TabSelected += OnPagesHolderTabSelected;
        }

        /// <summary>
        /// Shows the visible items of the current page, leaving out page breaks and the items
        /// under a collapsed separator.
        /// </summary>
        private void RefreshLayout()
        {
            if (_updateLayoutLevel > 0)
                return;

            bool hasPages = GetPagesCount() > 0;
            var shownItems = new List<DetailItem>();
            bool collapsed = false;
            foreach (var item in Items)
            {
                if (item is DetailPageBreakItem)
                    continue;
                if (hasPages && item.PageIndex != _currentPageIndex)
                    continue;
                if (item is DetailSeparatorItem separator)
                {
                    collapsed = separator.Collapsible && separator.IsCollapsed;
                    if (item.Visible)
                        shownItems.Add(item);
                    continue;
                }
                if (!collapsed && item.Visible)
                    shownItems.Add(item);
            }

            var oldAdapter = base.GetAdapter();
            SetAdapter(new DetailViewAdapter(shownItems));
            oldAdapter?.Dispose();
            RaiseLayoutChanged();
        }

        #endregion

        #region Event handlers

        private void OnItemsCollectionChanged(object sender, EventArgs e)
        {
            // Every item in the collection reports its validation through ItemValidating.
            foreach (var item in _validatingItems.Where(x => !Items.Contains(x)).ToList())
            {
                item.Validating -= OnItemValidating;
                _validatingItems.Remove(item);
            }
            foreach (var item in Items)
            {
                if (_validatingItems.Add(item))
                    item.Validating += OnItemValidating;
            }
            RefreshPages();
            RefreshLayout();
        }

        private void OnItemValidating(object sender, DetailItemValidatingEventArgs e)
        {
            ItemValidating?.Invoke(this, e);
        }

        private void OnPagesHolderTabSelected(object sender, TabLayout.TabSelectedEventArgs e)
        {
            if (_currentPageIndex != e.Tab.Position)
            {
                _currentPageIndex = e.Tab.Position;
                RefreshLayout();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Items.CollectionChanged -= OnItemsCollectionChanged;
                if (_dataSource is System.ComponentModel.INotifyPropertyChanged source)
                    source.PropertyChanged -= OnDataSourcePropertyChanged;
                foreach (var item in _validatingItems)
                    item.Validating -= OnItemValidating;
                _validatingItems.Clear();
                if (_pagesHolder != null)
                    _pagesHolder.TabSelected -= OnPagesHolderTabSelected;
            }
            base.Dispose(disposing);
        }
    }
}
