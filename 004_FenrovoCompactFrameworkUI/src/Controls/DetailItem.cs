/*
 * Represents one field of a detail view: it holds a caption, a value, its text and display flags,
 * and keeps the value in step with a data-source property named by DataMember and with an editor
 * through a target binding. Each property setter raises PropertyChanged, and OnPropertyChanged
 * routes the change: Value goes to the binding and the data source, Visible goes to the parent,
 * and display properties refresh the item view. Data comes in through BindData, which reads from
 * Parent.DataSource and pushes to the binding target. Edits go out through the binding's
 * ValueChanging event, which runs validation, and its ValueChanged event, which writes the data
 * source. A flag guards that write so the echo does not rewrite the editor. Descriptors and JSON
 * capture the state, and Dispose unhooks the binding and disposes the item view.
 */
using System;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Utils;
using Newtonsoft.Json;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Abstract base: each concrete item supplies ItemLayoutId, its binding through
    /// CreateBindingInstance and its descriptor type through CreateDescriptorInstance.
    /// </summary>
    public abstract class DetailItem :
        INotifyPropertyChanged,
        INotifyPropertyChangingEx,
        IEquatable<DetailItem>,
        IJsonSerializable,
        IDisposable
    {
        /// <summary>
        /// These names are passed to PropertyChanged and PropertyChanging, and OnPropertyChanged's
        /// switch matches them, so a subclass raising one of these names gets the same routing.
        /// </summary>
        public const string NameProperty = "Name";
        public const string DataMemberProperty = "DataMember";
        public const string CaptionProperty = "Caption";
        public const string VisibleProperty = "Visible";
        public const string EnabledProperty = "Enabled";
        public const string MandatoryProperty = "Mandatory";
        public const string ValueProperty = "Value";
        public const string TextProperty = "Text";
        public const string TextDetachedProperty = "TextDetached";
        public const string TextColorProperty = "TextColor";
        public const string TextAlignmentProperty = "TextAlignment";
        public const string ErrorMessageProperty = "ErrorMessage";
        public const string DescriptionProperty = "Description";
        public const string ImageNameProperty = "ImageName";
        public const string ColumnSpanProperty = "ColumnSpan";
        public const string CaptionTextAppearanceProperty = "CaptionTextAppearance";
        public const string EditorTextAppearanceProperty = "EditorTextAppearance";
        /// <summary>
        /// SetParent appends the parent's current item count to this, so an unnamed item added to a
        /// parent holding three items becomes "DetailItem3".
        /// </summary>
        protected const string DefaultItemName = "DetailItem";

        public abstract int ItemLayoutId
        {
            get;
        }

        /// <summary>
        /// PageIndex starts at -1, the same default OnWriteJson passes for it; _visible, _enabled
        /// and _columnSpan get their initial values from their field initializers.
        /// </summary>
        protected DetailItem()
        {
            PageIndex = -1;
            TextColor = UXColor.Empty;
        }

        /// <summary>
        /// Each assignment goes through its setter and raises PropertyChanged, but Parent is still
        /// null, so the Value branch of OnPropertyChanged does nothing more. ColumnSpan,
        /// TextAlignment and both appearance values are not taken from the descriptor and keep
        /// their field defaults.
        /// </summary>
        protected DetailItem(DetailItemDescriptor descriptor)
            : this()
        {
            Name = descriptor.Name;
            Caption = descriptor.Caption;
            DataMember = descriptor.DataMember;
            TextDetached = descriptor.TextDetached;
            Text = descriptor.Text;
            TextColor = descriptor.TextColor;
            Value = descriptor.Value;
            Visible = descriptor.Visible;
            Enabled = descriptor.Enabled;
            Mandatory = descriptor.Mandatory;
            ErrorMessage = descriptor.ErrorMessage;
            Description = descriptor.Description;
            ImageName = descriptor.ImageName;
        }

        public event EventHandler<DetailItemEventArgs> GotFocus;

        /// <summary>
        /// The order matters: for an item without keyboard input the keyboard is hidden before the
        /// GotFocus handlers run, while for an input item it is shown only after they have run.
        /// </summary>
        protected internal virtual void OnGotFocus()
        {
            if (!HasKeyboardInput) {
                SetKeyboardVisible(false);
            }

            GotFocus?.Invoke(this, new DetailItemEventArgs(this));

            if (HasKeyboardInput) {
                SetKeyboardVisible(true);
            }
        }

        public event EventHandler<DetailItemEventArgs> LostFocus;

        protected internal virtual void OnLostFocus()
        {
            LostFocus?.Invoke(this, new DetailItemEventArgs(this));
        }

        public event EventHandler<DetailItemEventArgs> Click;

        protected internal virtual void OnClick()
        {
            Click?.Invoke(this, new DetailItemEventArgs(this));
        }

        public event EventHandler<DetailItemValidatingEventArgs> Validating;

        /// <summary>
        /// Called only from OnBindingValueChanging, and only when at least one Validating handler
        /// is attached.
        /// </summary>
        protected virtual void OnValidating(DetailItemValidatingEventArgs e)
        {
            Validating?.Invoke(this, e);
        }

        public event EventHandler<DetailItemEventArgs> Changed;

        /// <summary>
        /// Raised from OnPropertyChanged only for a Value change on an item that has a parent but
        /// no binding.
        /// </summary>
        protected internal virtual void OnChanged()
        {
            Changed?.Invoke(this, new DetailItemEventArgs(this));
        }

        protected abstract ITargetBinding CreateBindingInstance();

        protected abstract DetailItemDescriptor CreateDescriptorInstance();

        /// <summary>
        /// Fetched on every access for the runtime type, so a subclass logs under its own type
        /// name.
        /// </summary>
        protected ILog Log
        {
            get { return LogManager.GetLogger(GetType()); }
        }

        /// <summary>
        /// Assigned only through SetParent. BindData and UpdateDataSource dereference it, so it
        /// must be set before either runs.
        /// </summary>
        public DetailView Parent { get; private set; }

        /// <summary>
        /// Name and Value are the only setters that go through OnPropertyChanging, where a handler
        /// can replace the proposed value or cancel the change.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set {
                if (_name != value && OnPropertyChanging(NameProperty, ref value)) {
                    _name = value;
                    OnPropertyChanged(NameProperty);
                }
            }
        }

        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                if (_dataMember != value)
                {
                    _dataMember = value;
                    OnPropertyChanged(DataMemberProperty);
                }
            }
        }

        public string Caption
        {
            get { return _caption; }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    OnPropertyChanged(CaptionProperty);
                }
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged(VisibleProperty);
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged(EnabledProperty);
                }
            }
        }

        public bool Mandatory
        {
            get { return _mandatory; }
            set
            {
                if (_mandatory != value)
                {
                    _mandatory = value;
                    OnPropertyChanged(MandatoryProperty);
                }
            }
        }

        /// <summary>
        /// Equality is checked with TypeHelper.AreEqual, not by reference. A PropertyChanging
        /// handler may substitute another value or cancel, and a cancel leaves _value and the
        /// events untouched.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                if (!TypeHelper.AreEqual(_value, value) && OnPropertyChanging(ValueProperty, ref value))
                {
                    Log.Debug("DetailItem (" + DataMember + ") - overriding value " + (_value?.ToString() ?? "null") + " with " + (value?.ToString() ?? "null"));
                    _value = value;
                    OnPropertyChanged(ValueProperty);
                }
            }
        }

        /// <summary>
        /// BindData writes _text directly, so text derived from a bound value raises no Text change
        /// and does not come through here.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged(TextProperty);
                }
            }
        }

        /// <summary>
        /// When true, GetTextFromValue returns Text and ignores the value, and BindData refreshes
        /// only the view's text instead of pushing the value to the binding.
        /// </summary>
        public bool TextDetached
        {
            get { return _textDetached; }
            set
            {
                if (_textDetached != value)
                {
                    _textDetached = value;
                    OnPropertyChanged(TextDetachedProperty);
                }
            }
        }

        public UXColor TextColor
        {
            get { return _textColor; }
            set
            {
                if (_textColor != value)
                {
                    _textColor = value;
                    OnPropertyChanged(TextColorProperty);
                }
            }
        }

        public HorizontalAlignment TextAlignment
        {
            get { return _textAlignment; }
            set
            {
                if (_textAlignment != value)
                {
                    _textAlignment = value;
                    OnPropertyChanged(TextAlignmentProperty);
                }
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged(ErrorMessageProperty);
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(DescriptionProperty);
                }
            }
        }

        public string ImageName
        {
            get { return _imageName; }
            set
            {
                if (_imageName != value)
                {
                    _imageName = value;
                    OnPropertyChanged(ImageNameProperty);
                }
            }
        }

        public byte ColumnSpan
        {
            get { return _columnSpan; }
            set
            {
                if (_columnSpan != value)
                {
                    _columnSpan = value;
                    OnPropertyChanged(ColumnSpanProperty);
                }
            }
        }

        /// <summary>
        /// A Default alignment resolves to Left; any explicit alignment is returned unchanged.
        /// </summary>
        internal virtual HorizontalAlignment RecommendedTextAlignment
        {
            get { return TextAlignment != HorizontalAlignment.Default ? TextAlignment : HorizontalAlignment.Left; }
        }

        protected ITargetBinding Binding
        {
            get { return _binding; }
        }

        /// <summary>
        /// Set by BindData when the data-source property holds an IValueComponent. It is null when
        /// DataMember is empty or the property holds a plain value.
        /// </summary>
        protected IValueComponent BindedValueComponent
        {
            get;
            private set;
        }

        internal int PageIndex
        {
            get;
            set;
        }

        internal bool Collapsed
        {
            get;
            set;
        }

        /// <summary>
        /// Replacing the view disposes the previous one first. A new view is given this item as
        /// owner, and then InitializeBinding runs, which creates the binding only if DataMember is
        /// already set. Assigning null just disposes the current view, which OnDispose relies on.
        /// </summary>
        public DetailItemView ItemView
        {
            get { return _itemView; }
            set
            {
                if(_itemView != value)
                {
                    DisposeHelper.DisposeAndNullify(ref _itemView);

                    _itemView = value;

                    if(_itemView != null)
                    {
                        _itemView.SetOwner(this);

                        InitializeBinding();
                    }
                }
            }
        }

        /// <summary>
        /// Both appearance values refresh the item view when changed. They are saved in JSON
        /// directly, not through the descriptor.
        /// </summary>
        public int CaptionTextAppearance
        {
            get { return _captionTextAppearance; }
            set
            {
                if (_captionTextAppearance != value)
                {
                    _captionTextAppearance = value;
                    OnPropertyChanged(CaptionTextAppearanceProperty);
                }
            }
        }

        public int EditorTextAppearance
        {
            get { return _editorTextAppearance; }
            set
            {
                if (_editorTextAppearance != value)
                {
                    _editorTextAppearance = value;
                    OnPropertyChanged(EditorTextAppearanceProperty);
                }
            }
        }

        protected internal virtual string DefaultIconName
        {
            get { return null; }
        }

        /// <summary>
        /// With TextDetached false, a value of 5 is converted by TypeHelper to "5"; with
        /// TextDetached true, Text is returned whatever the value is.
        /// </summary>
        protected virtual string GetTextFromValue(object value)
        {
            return TextDetached
                ? Text
                : (string) TypeHelper.ConvertValue(value, typeof (string));
        }

        /// <summary>
        /// Does nothing until an item view has been assigned.
        /// </summary>
        protected void UpdateItemView(string propertyName)
        {
            ItemView?.UpdateWidgets(propertyName);
        }

        /// <summary>
        /// An empty DataMember clears BindedValueComponent and returns, leaving Value as it was.
        /// Otherwise Parent must be set, and a data source that is not an IBusinessObject yields a
        /// null raw value, so Value becomes null.
        /// </summary>
        internal void BindData()
        {
            if (String.IsNullOrEmpty(DataMember))
            {
                BindedValueComponent = null;
                return;
            }

            object rawValue = ((IDynamicObject) (Parent.DataSource as IBusinessObject))?.GetPropertyValue(DataMember);
            // A value component is unwrapped: if the property returns a component holding 3, Value
            // becomes 3 and the component is kept in BindedValueComponent.
            var valueComponent = rawValue as IValueComponent;
            BindedValueComponent = valueComponent;

            // Going through the Value setter means that, when the parent is not binding and a
            // binding exists, the change is also pushed to the editor and written back to the data
            // source.
            Value = valueComponent != null ? valueComponent.Value : rawValue;
            _text = GetTextFromValue(Value);

            // A detached item shows its own Text, so the binding target is left alone and only the
            // view's text is refreshed.
            if(TextDetached)
            {
                UpdateItemView(TextProperty);
                return;
            }

            // While this item's own edit is being written, the data source's change comes back
            // here: the editor already shows what was typed ("0." on the way to "0.65"), so it is
            // written again only when the data source kept another value.
            if(Binding != null && !(_isWritingValue && TypeHelper.AreEqual(Value, _writtenValue)))
            {
                UpdateBindingTarget(Binding, Value);
            }
        }

        /// <summary>
        /// Hook for subclasses that need to adapt the value before the editor receives it; every
        /// path that updates the editor goes through here.
        /// </summary>
        protected virtual void UpdateBindingTarget(ITargetBinding binding, object value)
        {
            binding.UpdateTarget(value);
        }

        /// <summary>
        /// Does nothing when the data source is not an IBusinessObject. The write may notify back
        /// into BindData, which is why OnBindingValueChanged marks the write in progress.
        /// </summary>
        protected void UpdateDataSource(object value)
        {
            ((IDynamicObject)(Parent.DataSource as IBusinessObject))?.SetPropertyValue(DataMember, value);
        }

        /// <summary>
        /// Creates the binding at most once, and only when DataMember is set. If
        /// CreateBindingInstance returns null, nothing is subscribed and a later call tries again.
        /// </summary>
        protected void InitializeBinding()
        {
            if(_binding == null && !String.IsNullOrEmpty(DataMember))
            {
                _binding = CreateBindingInstance();

                if(_binding != null)
                {
                    _binding.RegisterEvents();
                    _binding.ValueChanging += OnBindingValueChanging;
                    _binding.ValueChanged += OnBindingValueChanged;
                }
            }
        }

        /// <summary>
        /// The deferral is held across the await, so the binding waits until every Validating
        /// handler has finished. A handler may replace the proposed value or cancel. A cancel
        /// resets the editor to the current Value. With no handlers attached, the proposed value
        /// passes through unchanged.
        /// </summary>
        private async void OnBindingValueChanging(object sender, BindingValueChangingEventArgs e)
        {
            using (e.GetDeferral())
            {
                if (Validating != null)
                {
                    var eventArgs = new DetailItemValidatingEventArgs(this, e.ProposedValue);
                    OnValidating(eventArgs);

                    await eventArgs.WaitForDeferralsAsync();

                    e.ProposedValue = eventArgs.NewValue;
                    e.Cancel = eventArgs.Cancel;

                    if(e.Cancel)
                    {
                        UpdateBindingTarget(Binding, Value);
                    }
                }

                Log.Info("Binding value is changing: {0}", e.ProposedValue);
            }
        }

        /// <summary>
        /// The flag and the written value cover only the data-source write, and the finally block
        /// clears them even if the write throws. For example, if the editor emits 0.6 and the data
        /// source keeps 0.6, the echoed BindData skips the editor. If validation replaced the typed
        /// value, the current Value is pushed back so the editor shows it.
        /// </summary>
        private void OnBindingValueChanged(object sender, BindingValueChangedEventArgs e)
        {
            Log.Info("Binding value was changed: {0}", e.NewValue);

            _isWritingValue = true;
            _writtenValue = e.NewValue;
            try
            {
                UpdateDataSource(e.NewValue);
            }
            finally
            {
                _isWritingValue = false;
                _writtenValue = null;
            }

            if (e.IsProposedValueChanged)
            {
                UpdateBindingTarget(Binding, Value);
            }
        }

        /// <summary>
        /// A default name is given only when no name is set. It uses the parent's item count at the
        /// time of the call, and it is written to the field, so no PropertyChanging or
        /// PropertyChanged event is raised. Passing null clears Parent and keeps the name.
        /// </summary>
        internal void SetParent(DetailView parent)
        {
            Parent = parent;

            if (String.IsNullOrEmpty(_name) && parent != null)
            {
                _name = DefaultItemName + parent.Items.Count;
            }
        }

        /// <summary>
        /// Read by OnGotFocus to decide whether to show or hide the keyboard.
        /// </summary>
        protected virtual bool HasKeyboardInput
        {
            get { return false; }
        }

        protected internal virtual bool IsEditorFocusableByDefault
        {
            get { return false; }
        }

        /// <summary>
        /// Returns false when there is no item view; otherwise the view decides.
        /// </summary>
        protected internal bool RequestEditorFocus()
        {
            return ItemView != null && ItemView.RequestEditorWidgetFocus();
        }

        protected internal void ClearEditorFocus()
        {
            ItemView?.ClearEditorWidgetFocus();
        }

        /// <summary>
        /// The subclass chooses the descriptor type, and UpdateDescriptorProperties fills it,
        /// including any fields a subclass adds in its override.
        /// </summary>
        internal DetailItemDescriptor CreateDescriptor()
        {
            DetailItemDescriptor descriptor = CreateDescriptorInstance();
            UpdateDescriptorProperties(descriptor);

            return descriptor;
        }

        protected internal void SetKeyboardVisible(bool visible)
        {
            Parent?.SetKeyboardVisible(visible);
        }

        /// <summary>
        /// Copies the same set of properties the descriptor constructor reads, so a descriptor made
        /// here rebuilds an equivalent item.
        /// </summary>
        protected virtual void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            descriptor.Name = Name;
            descriptor.DataMember = DataMember;
            descriptor.Caption = Caption;
            descriptor.Visible = Visible;
            descriptor.Enabled = Enabled;
            descriptor.Mandatory = Mandatory;
            descriptor.ErrorMessage = ErrorMessage;
            descriptor.Description = Description;
            descriptor.ImageName = ImageName;
            descriptor.TextDetached = TextDetached;
            descriptor.TextColor = TextColor;
            descriptor.Text = Text;
            descriptor.Value = Value;
        }

        /// <summary>
        /// Unlike the constructor, this leaves Name and DataMember alone, so the item keeps its
        /// identity and its binding. Value is assigned last, after TextDetached and Text. With a
        /// parent and a binding, that assignment also updates the editor and the data source.
        /// </summary>
        protected internal virtual void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            Caption = descriptor.Caption;
            Visible = descriptor.Visible;
            Enabled = descriptor.Enabled;
            Mandatory = descriptor.Mandatory;
            ErrorMessage = descriptor.ErrorMessage;
            Description = descriptor.Description;
            ImageName = descriptor.ImageName;
            TextDetached = descriptor.TextDetached;
            TextColor = descriptor.TextColor;
            Text = descriptor.Text;
            Value = descriptor.Value;
        }

        /// <summary>
        /// A mandatory item captioned "Amount" gives "Amount *"; a null caption gives " *".
        /// </summary>
        internal string BuildCaptionText()
        {
            return Caption + (Mandatory ? " *" : String.Empty);
        }

        internal string GetValueAsText()
        {
            return GetTextFromValue(Value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised before routing. A Value change with a parent and a binding updates
        /// the editor and the data source only while the parent is not binding. Without a binding,
        /// it refreshes the view and raises Changed. Name, DataMember, Mandatory, TextDetached,
        /// TextAlignment and ColumnSpan only raise the event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            switch(propertyName)
            {
                case ValueProperty:

                    if(Parent != null)
                    {
                        if (!Parent.IsBindingInProgress && Binding != null)
                        {
                            UpdateBindingTarget(Binding, Value);
                            UpdateDataSource(Value);
                        }

                        else if(Binding == null)
                        {
                            UpdateItemView(ValueProperty);

                            OnChanged();
                        }
                    }
                    
                    break;
                case VisibleProperty:

                    Parent?.UpdatePendingVisibilities(this);
                    
                    break;
                case CaptionProperty:
                case TextProperty:
                case ErrorMessageProperty:
                case TextColorProperty:
                case DescriptionProperty:
                case EnabledProperty:
                case ImageNameProperty:
                case CaptionTextAppearanceProperty:
                case EditorTextAppearanceProperty:

                    UpdateItemView(propertyName);

                    break;
            }            
        }

        public event PropertyChangingExEventHandler PropertyChanging;

        /// <summary>
        /// Runs even when no handler is attached. The proposed value, possibly replaced by a
        /// handler, is converted back to V through TypeHelper, and the method returns false when a
        /// handler cancels.
        /// </summary>
        protected virtual bool OnPropertyChanging<V>(string propertyName, ref V proposedValue)
        {
            var eventArgs = new PropertyChangingExEventArgs(propertyName, proposedValue);
            PropertyChanging?.Invoke(this, eventArgs);

            proposedValue = (V) TypeHelper.ConvertValue(eventArgs.ProposedValue, typeof (V));

            return !eventArgs.Cancel;
        }

        /// <summary>
        /// Two distinct items are equal whenever their names match, including when both names are
        /// null.
        /// </summary>
        public bool Equals(DetailItem other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Name == other.Name;
        }

        /// <summary>
        /// Shows DataMember when it is set, and otherwise the name.
        /// </summary>
        public override string ToString()
        {
            return _dataMember ?? _name;
        }

        /// <summary>
        /// Wraps whatever OnWriteJson and its overrides write in a single JSON object.
        /// </summary>
        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            OnWriteJson(writer);
            writer.WriteEndObject();    
        }

        /// <summary>
        /// Reads token by token and stops at the first EndObject token. A property name is
        /// remembered, and each following non-name token is handed to OnReadJson with the reader
        /// positioned on it. Tokens seen before any property name are skipped.
        /// </summary>
        public void ReadJson(JsonTextReader reader)
        {
            bool isEnd = false;
            string currentProperty = null;

            while(!isEnd && reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentProperty = reader.Value.ToString();
                }

                else if (reader.TokenType == JsonToken.EndObject)
                {
                    isEnd = true;
                }

                else if (currentProperty != null)
                {
                    OnReadJson(reader, currentProperty);
                }
            }
        }

        /// <summary>
        /// The runtime type and the descriptor, with its type, are written under "$"-prefixed keys.
        /// Then four fields are written, each with the default passed beside it: 0 for both
        /// appearances and the span, and -1 for PageIndex.
        /// </summary>
        protected virtual void OnWriteJson(JsonTextWriter writer)
        {
            writer.WritePropertyValue("$type", GetType().AssemblyQualifiedName);

            DetailItemDescriptor descriptor = CreateDescriptor();
            if(descriptor != null)
            {
                writer.WritePropertyValue("$descriptorType", descriptor.GetType().AssemblyQualifiedName);
                writer.WritePropertyObject("$descriptor", descriptor);
            }

            writer.WritePropertyValue("_captionTextAppearance", _captionTextAppearance, 0);
            writer.WritePropertyValue("_editorTextAppearance", _editorTextAppearance, 0);
            writer.WritePropertyValue("_columnSpan", _columnSpan, (byte) 0);
            writer.WritePropertyValue("PageIndex", PageIndex, -1);
        }

        /// <summary>
        /// The "$"-prefixed keys are ignored here, and so are unknown names. PageIndex keeps its
        /// current value when TryReadPropertyValue fails.
        /// </summary>
        protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch(currentProperty)
            {
                case "$type":
                case "$descriptorType":
                case "$descriptor":
                    break;
                case "_captionTextAppearance":
                    reader.ReadPropertyValue(ref _captionTextAppearance);
                    break;
                case "_editorTextAppearance":
                    reader.ReadPropertyValue(ref _editorTextAppearance);
                    break;
                case "_columnSpan":
                    reader.ReadPropertyValue(ref _columnSpan);
                    break;
                case "PageIndex":
                    int pageIndex;
                    if(reader.TryReadPropertyValue(out pageIndex))
                    {
                        PageIndex = pageIndex;
                    }
                    break;
            }
        }

        /// <summary>
        /// The handlers are detached before the binding unregisters its events and is disposed.
        /// Setting ItemView to null disposes the view through its setter. With disposing false,
        /// nothing is released.
        /// </summary>
        protected virtual void OnDispose(bool disposing)
        {
            if (disposing)
            {
                if(_binding != null)
                {
                    _binding.ValueChanging -= OnBindingValueChanging;
                    _binding.ValueChanged -= OnBindingValueChanged;
                    _binding.UnregisterEvents();

                    DisposeHelper.DisposeAndNullify(ref _binding);
                }

                ItemView = null;
            }
        }

        /// <summary>
        /// Always passes true; this class defines no finalizer.
        /// </summary>
        public void Dispose()
        {
            OnDispose(true);
        }

        private string _name;
        private string _dataMember;
        private string _caption;
        private bool _mandatory;
        private bool _visible = true;
        private bool _enabled = true;
        private object _value;
        /// <summary>
        /// Set only while OnBindingValueChanged writes to the data source, so BindData can tell its
        /// own echo from a change made elsewhere.
        /// </summary>
        private bool _isWritingValue;
        private object _writtenValue;
        private string _text;
        private bool _textDetached;
        private UXColor _textColor;
        private HorizontalAlignment _textAlignment;
        private string _errorMessage;
        private string _description;
        private string _imageName;
        private ITargetBinding _binding;
        private DetailItemView _itemView;
        private int _captionTextAppearance;
        private int _editorTextAppearance;
        /// <summary>
        /// Starts at 1, while OnWriteJson's default for it is 0.
        /// </summary>
        private byte _columnSpan = 1;
    }
}
