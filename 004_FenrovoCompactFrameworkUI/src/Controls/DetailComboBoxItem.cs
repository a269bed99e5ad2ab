using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Utils;
using R = global::Fenrovo.CompactFramework.UI.Resource;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Represents a <see cref="DetailItem"/> that supports a combo box with multiline image entries.
    /// </summary>
    public class DetailComboBoxItem : DetailItem, ICommandHolder
    {
        /// <summary>
        /// Names of properties read from each business object in DataSource through
        /// GetPropertyValue; they are compared and displayed, never validated here.
        /// </summary>
        private string _valueMember;
        private string _displayMember;
        private string _descriptionMember;
        private string _imageMember;
        private IList _dataSource;
        private bool _allowEmptySelection;
        private string _emptySelectionText;
        private string _emptyItemText;
        private bool _hideInactiveEntries;
        private ComboBoxEditorStyle _editorStyle;
        private IStandardCommand _command;

        /// <summary>
        /// Identifies the <see cref="ValueMember"/> property.
        /// </summary>
        public const string ValueMemberProperty = "ValueMember";
        /// <summary>
        /// Identifies the <see cref="DisplayMember"/> property.
        /// </summary>
        public const string DisplayMemberProperty = "DisplayMember";
        /// <summary>
        /// Identifies the <see cref="DescriptionMember"/> property.
        /// </summary>
        public const string DescriptionMemberProperty = "DescriptionMember";
        /// <summary>
        /// Identifies the <see cref="ImageMember"/> property.
        /// </summary>
        public const string ImageMemberProperty = "ImageMember";
        /// <summary>
        /// Identifies the <see cref="DataSource"/> property.
        /// </summary>
        public const string DataSourceProperty = "DataSource";
        /// <summary>
        /// Identifies the <see cref="AllowEmptySelection"/> property.
        /// </summary>
        public const string AllowEmptySelectionProperty = "AllowEmptySelection";
        /// <summary>
        /// Identifies the <see cref="EmptySelectionText"/> property.
        /// </summary>
        public const string EmptySelectionTextProperty = "EmptySelectionText";
        /// <summary>
        /// Identifies the <see cref="EmptyItemText"/> property.
        /// </summary>
        public const string EmptyItemTextProperty = "EmptyItemText";
        /// <summary>
        /// Identifies the <see cref="HideInactiveEntries"/> property.
        /// </summary>
        public const string HideInactiveEntriesProperty = "HideInactiveEntries";
        /// <summary>
        /// Identifies the <see cref="EditorStyle"/> property.
        /// </summary>
        public const string EditorStyleProperty = "EditorStyle";

        /// <summary>
        /// Creates a new instance of the <see cref="DetailComboBoxItem"/> class.
        /// </summary>
        public DetailComboBoxItem()
        {
        }

        /// <summary>Creates an instance of the <see cref="DetailComboBoxItem"/> class using the specified descriptor object.</summary>
        /// <param name="descriptor">A <see cref="DetailComboBoxItemDescriptor"/> object, which describes the UI element.</param>
        public DetailComboBoxItem(DetailComboBoxItemDescriptor descriptor)
            : base(descriptor)
        {
            // Every setter below raises a property change, so building from a descriptor can
            // trigger view updates for DataSource, AllowEmptySelection and EmptySelectionText.
            ValueMember = descriptor.ValueMember;
            DisplayMember = descriptor.DisplayMember;
            DescriptionMember = descriptor.DescriptionMember;
            ImageMember = descriptor.ImageMember;
            DataSource = descriptor.DataSource;
            AllowEmptySelection = descriptor.AllowEmptySelection;
            EmptySelectionText = descriptor.EmptySelectionText;
            EmptyItemText = descriptor.EmptyItemText;
            EditorStyle = descriptor.EditorStyle;
            CustomEditorCommand = descriptor.CustomEditorCommand;
            HideInactiveEntries = descriptor.HideInactiveEntries;
        }

        /// <summary>Gets the layout resource identifier of this <see cref="DetailComboBoxItem"/>.</summary>
        public override int ItemLayoutId => R.Layout.DetailComboBoxItem;

        /// <summary>
        /// Gets the default icon name used when no icon name is set.
        /// </summary>
        /// <value>The default icon name.</value>
        protected internal override string DefaultIconName => "DetailComboBoxItem";

        /// <summary>Creates a new <see cref="DetailComboBoxItemDescriptor"/> instance.</summary>
        /// <returns>A new instance of a <see cref="DetailComboBoxItemDescriptor"/> class.</returns>
        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailComboBoxItemDescriptor();
        }

        /// <summary>Updates the specified descriptor object.</summary>
        /// <param name="descriptor">A <see cref="DetailComboBoxItemDescriptor"/> object, which describes the UI element.</param>
        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // The base fills the shared fields first; this override adds only the combo box
            // settings on top.
            base.UpdateDescriptorProperties(descriptor);

            // A descriptor of another type is left with only the base fields filled.
            if (descriptor is DetailComboBoxItemDescriptor comboBoxDescriptor)
            {
                comboBoxDescriptor.ValueMember = this.ValueMember;
                comboBoxDescriptor.DisplayMember = this.DisplayMember;
                comboBoxDescriptor.DescriptionMember = this.DescriptionMember;
                comboBoxDescriptor.ImageMember = this.ImageMember;
                comboBoxDescriptor.DataSource = this.DataSource;
                comboBoxDescriptor.AllowEmptySelection = this.AllowEmptySelection;
                comboBoxDescriptor.EmptySelectionText = this.EmptySelectionText;
                comboBoxDescriptor.EmptyItemText = this.EmptyItemText;
                comboBoxDescriptor.HideInactiveEntries = this.HideInactiveEntries;
                comboBoxDescriptor.EditorStyle = this.EditorStyle;
                comboBoxDescriptor.CustomEditorCommand = this.CustomEditorCommand;
            }
        }

        /// <summary>Updates this object from a descriptor object.</summary>
        /// <param name="descriptor">A <see cref="DetailItemDescriptor"/> object, which describes the UI element.</param>
        protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            base.UpdateFromDescriptor(descriptor);

            // A descriptor of another type leaves the combo box settings unchanged.
            if (descriptor is DetailComboBoxItemDescriptor comboBoxDescriptor)
            {
                ValueMember = comboBoxDescriptor.ValueMember;
                DisplayMember = comboBoxDescriptor.DisplayMember;
                DescriptionMember = comboBoxDescriptor.DescriptionMember;
                ImageMember = comboBoxDescriptor.ImageMember;
                DataSource = comboBoxDescriptor.DataSource;
                AllowEmptySelection = comboBoxDescriptor.AllowEmptySelection;
                EmptySelectionText = comboBoxDescriptor.EmptySelectionText;
                EmptyItemText = comboBoxDescriptor.EmptyItemText;
                HideInactiveEntries = comboBoxDescriptor.HideInactiveEntries;
                EditorStyle = comboBoxDescriptor.EditorStyle;
                CustomEditorCommand = comboBoxDescriptor.CustomEditorCommand;
            }
        }

        /// <summary>Creates a new instance of <see cref="SpinnerSelectionBinding"/>.</summary>
        /// <returns>
        /// An <see cref="ITargetBinding"/> that is binded to the actual UI element. When overridden in a derived class,
        /// returns a new object that can be binded to the actual UI element.
        /// </returns>
        protected override ITargetBinding CreateBindingInstance()
        {
            // The binding works on the spinner's selected position, not on the bound value;
            // UpdateBindingTarget and OnValidating convert between the two.
            if (ItemView is DetailComboBoxItemView view)
                return new SpinnerSelectionBinding(view.SpinnerWidget);
            // With no DetailComboBoxItemView attached there is nothing to bind to.
            return null;
        }

        /// <summary>Called on a property change. Raises the <see cref="DetailItem.PropertyChanged"/> event.</summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Only these properties change the entries or the text shown for the empty entry, so
            // only they rebuild the item view.
            if (propertyName == DataSourceProperty ||
                propertyName == AllowEmptySelectionProperty ||
                propertyName == EmptySelectionTextProperty)
            {
                UpdateItemView(propertyName);
                // The new adapter selects its first entry; the bound value is selected again
                // before the spinner reports that entry.
                if (Binding != null)
                    UpdateBindingTarget(Binding, Value);
            }
        }

        /// <summary>Updates the <see cref="ISourceBinding.Value"/> of the specified binding using the specified value.</summary>
        /// <param name="binding">The <see cref="ITargetBinding"/> object, which <see cref="ITargetBinding.Value"/> is to be updated.</param>
        /// <param name="value">The new value to set.</param>
        protected override void UpdateBindingTarget(ITargetBinding binding, object value)
        {
            // The value is turned into a spinner position. With AllowEmptySelection set, position
            // 0 is the empty entry and every data entry is shifted by one.
            int index;
            GetDisplayText(value, out index);
            // Without an empty entry an unmatched value cannot be shown as empty, so the first
            // entry is selected instead.
            if (index == -1 && !AllowEmptySelection)
                index = 0;
            base.UpdateBindingTarget(binding, index);
        }

        /// <summary>Raises the Validating event.</summary>
        /// <param name="e">A <see cref="DetailItemValidatingEventArgs"/> that contains the event data.</param>
        protected override void OnValidating(DetailItemValidatingEventArgs e)
        {
            // The binding delivers a spinner position; it is swapped for the entry's value before
            // validation runs, so validators always see a value, not a position.
            int index = Convert.ToInt32(e.NewValue);
            e.NewValue = GetValue(index);
            base.OnValidating(e);
        }

        /// <summary>Returns the text to display from the specified value.</summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>A string that represents the value in the UI.</returns>
        protected override string GetTextFromValue(object value)
        {
            // Only the text is needed here; the matching position is ignored.
            return GetDisplayText(value, out _);
        }

        /// <summary>
        /// Gets or sets the name of the property to use as the actual value of the combo box.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Data))]
        [LocalizedDescription(nameof(CommonDescription.ValueMember))]
        [NotBrowsable]
        public string ValueMember
        {
            get { return _valueMember; }
            set
            {
                if (_valueMember != value)
                {
                    _valueMember = value;
                    OnPropertyChanged(ValueMemberProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property whose value is displayed in the combo box.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Data))]
        [LocalizedDescription(nameof(CommonDescription.DisplayMember))]
        [NotBrowsable]
        public string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                if (_displayMember != value)
                {
                    _displayMember = value;
                    OnPropertyChanged(DisplayMemberProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property whose value is displayed as additional information in the combo box.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Data))]
        [LocalizedDescription(nameof(CommonDescription.DescriptionMember))]
        [NotBrowsable]
        public string DescriptionMember
        {
            get { return _descriptionMember; }
            set
            {
                if (_descriptionMember != value)
                {
                    _descriptionMember = value;
                    OnPropertyChanged(DescriptionMemberProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that represents the ID of the icon associated with this combo box entry.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Data))]
        [LocalizedDescription(nameof(CommonDescription.ImageMember))]
        [NotBrowsable]
        public string ImageMember
        {
            get { return _imageMember; }
            set
            {
                if (_imageMember != value)
                {
                    _imageMember = value;
                    OnPropertyChanged(ImageMemberProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of entries of the combo box.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Data))]
        [LocalizedDescription(nameof(CommonDescription.DataSource))]
        [NotBrowsable]
        public IList DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource != value)
                {
                    _dataSource = value;
                    OnPropertyChanged(DataSourceProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the combo box allows an empty selection.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.AllowEmptySelection))]
        public bool AllowEmptySelection
        {
            get { return _allowEmptySelection; }
            set
            {
                if (_allowEmptySelection != value)
                {
                    _allowEmptySelection = value;
                    OnPropertyChanged(AllowEmptySelectionProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed when there is no entry selected.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.EmptySelectionText))]
        public string EmptySelectionText
        {
            get { return _emptySelectionText; }
            set
            {
                if (_emptySelectionText != value)
                {
                    _emptySelectionText = value;
                    OnPropertyChanged(EmptySelectionTextProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed when the combo box has an empty (<see cref="int.MinValue"/>) entry.
        /// This value will be ignored if the <see cref="AllowEmptySelection"/> property is set to <strong>false</strong>.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.EmptyItemText))]
        public string EmptyItemText
        {
            get { return _emptyItemText; }
            set
            {
                if (_emptyItemText != value)
                {
                    _emptyItemText = value;
                    OnPropertyChanged(EmptyItemTextProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether inactive entries are to be hidden.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.HideInactiveEntries))]
        public bool HideInactiveEntries
        {
            get { return _hideInactiveEntries; }
            set
            {
                if (_hideInactiveEntries != value)
                {
                    _hideInactiveEntries = value;
                    OnPropertyChanged(HideInactiveEntriesProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the combo box editor style.
        /// </summary>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.ComboBoxEditorStyle))]
        public ComboBoxEditorStyle EditorStyle
        {
            get { return _editorStyle; }
            set
            {
                if (_editorStyle != value)
                {
                    _editorStyle = value;
                    OnPropertyChanged(EditorStyleProperty);
                }
            }
        }

        /// <summary>Gets or sets the command to execute when the user wants to customize the combo box entries.</summary>
        /// <value>A <see cref="IStandardCommand"/> object implementing the command, or <strong>null</strong>.</value>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.CustomEditorCommand))]
        public IStandardCommand CustomEditorCommand { get; set; }

        /// <summary>
        /// The plain spinner layouts are used only when neither a description nor an icon is shown
        /// per entry.
        /// </summary>
        internal bool UseDefaultLayout => string.IsNullOrEmpty(DescriptionMember) && string.IsNullOrEmpty(ImageMember);

        /// <summary>
        /// Returns the display text for a value and, through index, its spinner position, or -1
        /// when nothing fits and no empty entry exists.
        /// </summary>
        internal string GetDisplayText(object value, out int index)
        {
            // -1 stays the result when the value is empty or unmatched and AllowEmptySelection is
            // false.
            index = -1;
            // A null DataSource or an empty value both map to the empty entry at position 0 when
            // it exists.
            if (DataSource == null || TypeHelper.IsEmptyValue(value))
            {
                if (AllowEmptySelection)
                    index = 0;
                return this.EmptySelectionText;
            }

            // Only IBusinessObject entries can match; only entries listed by GetComboBoxEntries
            // count toward the position.
            int listed = 0;
            for (int i = 0; i < DataSource.Count; i++)
            {
                if (DataSource[i] is IBusinessObject bo)
                {
                    // Equals on object handles boxed values, so an int value matches an int
                    // property of the same value.
                    if (Equals(value, bo.GetPropertyValue(ValueMember)))
                    {
                        // The shift matches the empty entry inserted at position 0 by
                        // GetComboBoxEntries. Example: a match at list position 2 gives position 3
                        // with an empty entry, 2 without.
                        index = listed + (AllowEmptySelection ? 1 : 0);
                        return Convert.ToString(bo.GetPropertyValue(DisplayMember));
                    }
                }
                if (IsListed(DataSource[i]))
                    listed++;
            }
            // An unmatched value is shown with EmptySelectionText, selecting the empty entry when
            // it exists.
            if (AllowEmptySelection)
                index = 0;
            return EmptySelectionText;
        }

        /// <summary>
        /// Maps a spinner position back to the entry value; returns null when no adapter is attached
        /// or the empty entry is selected.
        /// </summary>
        internal object GetValue(int index)
        {
            var value = (ItemView as DetailComboBoxItemView)?.SpinnerWidget.Adapter is DetailComboBoxItemAdapter adapter ? adapter.GetItem(index) : null;
            // The empty entry is recognised by position 0 together with the int.MinValue ID, so it
            // yields null instead of the sentinel ID.
            if (index == 0 && AllowEmptySelection && value != null && value.Id == int.MinValue)
                return null;
            if (value != null && DataSource != null)
            {
                foreach (var o in DataSource)
                {
                    if (o is IIdentityObject<int> io && io.ID == value.Id && o is IBusinessObject bo)
                        return bo.GetPropertyValue(ValueMember);
                }
            }
            return value?.Id;
        }

        private bool IsListed(object o)
        {
            return o is IIdentityObject && (!HideInactiveEntries || ((o as IStatusObject)?.IsActive ?? true));
        }

        #region ICommandHolder Members

        /// <summary>
        /// Gets the command associated with this object.
        /// By using <see cref="ICommandHolder"/> command binding is also enabled.
        /// </summary>
        /// <value>
        /// A <see cref="IStandardCommand"/> interface.
        /// </value>
        public IStandardCommand Command => _command ?? (_command = new RelayCommand(async () => await ShowComboBoxEntriesAsync(), null));

        private Task ShowComboBoxEntriesAsync()
        {
            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Builds the adapter list. Entries that are not IIdentityObject are left out; the entry ID
        /// comes from the IIdentityObject&lt;int&gt; cast.
        /// </summary>
        internal IList<ComboBoxEntry> GetComboBoxEntries()
        {
            var list = new List<ComboBoxEntry>();
            if (DataSource != null)
            {
                for (int i = 0; i < DataSource.Count; i++)
                {
                    if (DataSource[i] is IIdentityObject identityObject)
                    {
                        var item = identityObject as IBusinessObject;
                        // Without IBusinessObject there is no way to read DisplayMember, so the
                        // name is empty.
                        var name = item != null ? Convert.ToString(item.GetPropertyValue(DisplayMember)) : string.Empty;
                        // Objects that do not report a status count as active and are never
                        // hidden.
                        var active = (identityObject as IStatusObject)?.IsActive ?? true;
                        var entry = new ComboBoxEntry(((IIdentityObject<int>)identityObject).ID, name, active);

                        if (item != null)
                        {
                            // Description and icon are read only when their member names are set,
                            // which keeps property lookups off the default layout path.
                            if (!string.IsNullOrEmpty(DescriptionMember))
                                entry.Description = Convert.ToString(item.GetPropertyValue(DescriptionMember));

                            if (!string.IsNullOrEmpty(ImageMember))
                                entry.ImageName = Convert.ToString(item.GetPropertyValue(ImageMember));
                        }

                        // Inactive entries stay in the list unless HideInactiveEntries is set.
                        if (active || !HideInactiveEntries)
                        {
                            list.Add(entry);
                        }
                    }
                }
            }
            // The empty entry goes to position 0 and uses int.MinValue as its ID; GetValue relies
            // on both to return null for it.
            if (AllowEmptySelection)
                list.Insert(0, new ComboBoxEntry(Int32.MinValue, EmptyItemText, true));
            return list;
        }
    }

    /// <summary>
    /// Spinner adapter over the entries of a DetailComboBoxItem; the closed view shows the name,
    /// the drop-down adds a description and icon when configured.
    /// </summary>
    public class DetailComboBoxItemAdapter : ArrayAdapter<ComboBoxEntry>
    {
        private readonly DetailComboBoxItem _owner;
        private readonly LayoutInflater _inflater;

        /// <summary>
        /// Constructor used by the Android runtime for a Java-side instance; owner and inflater
        /// stay null on this path.
        /// </summary>
        public DetailComboBoxItemAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        /// <summary>
        /// The entry list is taken once here; later changes to DataSource need a new adapter.
        /// </summary>
        public DetailComboBoxItemAdapter(Context context, DetailComboBoxItem owner)
            : base(context, R.Layout.DetailComboBoxSpinnerItem, owner.GetComboBoxEntries())
        {
            _owner = owner;
            _inflater = context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
            // The multi-text row is set as the drop-down resource, but GetDropDownView inflates
            // its own rows whenever the default layout is not used.
            SetDropDownViewResource(_owner.UseDefaultLayout ? R.Layout.DetailComboBoxSpinnerDropDownItem : R.Layout.DataListMultiTextRow);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = base.GetView(position, convertView, parent);
            // The closed spinner shows EmptySelectionText for the empty entry, while the drop-down
            // lists it with EmptyItemText.
            if (position == 0 && _owner.AllowEmptySelection)
            {
                var tv = (TextView)view;
                tv.Text = _owner.EmptySelectionText;
            }
            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // Default layout: the base ArrayAdapter renders the entry's string form.
            if (_owner.UseDefaultLayout)
                return base.GetDropDownView(position, convertView, parent);

            var hasImageSupport = !string.IsNullOrEmpty(_owner.ImageMember);
            // A recycled view is reused as is; the layout with an icon is inflated only when
            // ImageMember is set.
            var view = convertView ?? _inflater.Inflate(hasImageSupport ? R.Layout.DataListIconMultiTextRow : R.Layout.DataListMultiTextRow, parent, false);

            var entry = GetItem(position);
            view.FindViewById<TextView>(R.Id.list_row_text1).Text = entry.Name;
            view.FindViewById<TextView>(R.Id.list_row_text2).Text = entry.Description;

            // An entry without an image name gets resource ID 0, which clears the icon of a
            // recycled row.
            if (hasImageSupport)
                view.FindViewById<ImageView>(R.Id.list_row_icon).SetImageResource(!string.IsNullOrEmpty(entry.ImageName) ? ResourceHelper.GetDrawableID(entry.ImageName, Context, true) : default(int));

            return view;
        }
    }
}
