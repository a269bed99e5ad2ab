/*
 * Detail item for a document series field: an integer minimum and maximum, an optional fixed
 * length, and prefix and suffix strings with their part properties. Each setter raises a change
 * notification only when the value actually differs. OnPropertyChanged then refreshes the item
 * view for these seven properties before passing the name on to the base. Settings move to and
 * from a DetailDocumentSeriesItemDescriptor in both directions. The on-screen value is bound
 * through a DocumentSeriesValueBinding on the item view's series widget.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Receipts;

namespace Fenrovo.Taltedex.Receipts
{
    public class DetailDocumentSeriesItem : DetailItem
    {
        #region Private Fields

        /// <summary>
        /// These backing fields change only through the property setters, so every real change goes
        /// through OnPropertyChanged.
        /// </summary>
        private int _minimumValue;
        private int _maximumValue;
        private int? _fixedLength;
        private DocumentSeriesPartProperties _prefixProperties;
        private DocumentSeriesPartProperties _suffixProperties;
        private string _prefix;
        private string _suffix;

        public const string MinimumValueProperty = nameof(MinimumValue);
        public const string MaximumValueProperty = nameof(MaximumValue);
        /// <summary>
        /// This is a literal string because the class declares no Number property. It is not among
        /// the names handled in OnPropertyChanged.
        /// </summary>
        public const string NumberProperty = "Number";
        public const string PrefixProperty = nameof(Prefix);
        public const string SuffixProperty = nameof(Suffix);
        public const string FixedLengthProperty = nameof(FixedLength);
        public const string PrefixPropertiesProperty = nameof(PrefixProperties);
        public const string SuffixPropertiesProperty = nameof(SuffixProperties);
        #endregion

        #region Constructor
        public DetailDocumentSeriesItem() { }

        /// <summary>
        /// Settings are copied through the setters, so each one that differs from its default
        /// raises its own change notification.
        /// </summary>
        public DetailDocumentSeriesItem(DetailDocumentSeriesItemDescriptor descriptor) : base(descriptor)
        {
            MinimumValue = descriptor.MinimumValue;
            MaximumValue = descriptor.MaximumValue;
            Prefix = descriptor.Prefix;
            Suffix = descriptor.Suffix;
            FixedLength = descriptor.FixedLength;
            PrefixProperties = descriptor.PrefixProperties;
            SuffixProperties = descriptor.SuffixProperties;
        }
        #endregion

        #region Public Properties
        public int MinimumValue
        {
            get { return _minimumValue; }
            set
            {
                // Equal values are skipped, so assigning the same value fires no notification and
                // no view refresh.
                if (_minimumValue != value)
                {
                    _minimumValue = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.MinimumValueProperty);
                }
            }
        }

        public int MaximumValue
        {
            get { return _maximumValue; }
            set
            {
                if (_maximumValue != value)
                {
                    _maximumValue = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.MaximumValueProperty);
                }
            }
        }

        public string Prefix
        {
            get { return _prefix; }
            set
            {
                if (_prefix != value)
                {
                    _prefix = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.PrefixProperty);
                }
            }
        }

        public string Suffix
        {
            get { return _suffix; }
            set
            {
                if (_suffix != value)
                {
                    _suffix = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.SuffixProperty);
                }
            }
        }

        public int? FixedLength
        {
            get { return _fixedLength; }
            set
            {
                // In this nullable comparison, null and a number differ but two nulls are equal,
                // so clearing a length that is already null raises nothing.
                if (_fixedLength != value)
                {
                    _fixedLength = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.FixedLengthProperty);
                }
            }
        }

        public DocumentSeriesPartProperties PrefixProperties
        {
            get { return _prefixProperties; }
            set
            {
                if (_prefixProperties != value)
                {
                    _prefixProperties = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.PrefixPropertiesProperty);
                }
            }
        }

        public DocumentSeriesPartProperties SuffixProperties
        {
            get { return _suffixProperties; }
            set
            {
                if (_suffixProperties != value)
                {
                    _suffixProperties = value;
                    OnPropertyChanged(DetailDocumentSeriesItem.SuffixPropertiesProperty);
                }
            }
        }

        #endregion

        #region Protected Properties
        /// <summary>
        /// Keyboard input is offered only while the item is enabled.
        /// </summary>
        protected override bool HasKeyboardInput => Enabled;
        #endregion

        #region DefaultIconName

        protected override string DefaultIconName
        {
            get { return "DetailLabelItem"; }
        }
        #endregion

        #region ItemLayoutId
        public override int ItemLayoutId
        {
            get { return Resource.Layout.DetailDocumentSeriesItemView; }
        }
        #endregion

        #region Load/Store
        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailDocumentSeriesItemDescriptor();
        }

        /// <summary>
        /// Returns null when the item view is not a DetailDocumentSeriesItemView, so no binding is
        /// created in that case.
        /// </summary>
        protected override ITargetBinding CreateBindingInstance()
        {
            if (ItemView is DetailDocumentSeriesItemView view)
                return new DocumentSeriesValueBinding(view.DocumentSeriesWidget);

            return null;
        }
        #endregion

        #region Protected Methods
        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            // A descriptor of any other type receives only the base class's properties.
            if (descriptor is DetailDocumentSeriesItemDescriptor itemDescriptor)
            {
                // Every series setting is written into the descriptor before the base adds its own
                // properties.
                itemDescriptor.FixedLength = FixedLength;
                itemDescriptor.MaximumValue = MaximumValue;
                itemDescriptor.MinimumValue = MinimumValue;
                itemDescriptor.PrefixProperties = PrefixProperties;
                itemDescriptor.SuffixProperties = SuffixProperties;
                itemDescriptor.Prefix = Prefix;
                itemDescriptor.Suffix = Suffix;
            }

            base.UpdateDescriptorProperties(descriptor);
        }

        protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            if (descriptor is DetailDocumentSeriesItemDescriptor itemDescriptor)
            {
                FixedLength = itemDescriptor.FixedLength;
                PrefixProperties = itemDescriptor.PrefixProperties;
                SuffixProperties = itemDescriptor.SuffixProperties;
                Prefix = itemDescriptor.Prefix;
                Suffix = itemDescriptor.Suffix;
                // Each change refreshes the item view, so the order matters: the minimum is
                // dropped to 0, then the new maximum is set, then the new minimum. For example,
                // going from 50–100 to 1–10 runs min 0 / max 100, then max 10, then min 1, and the
                // minimum never sits above the maximum along the way.
                MinimumValue = 0;
                MaximumValue = itemDescriptor.MaximumValue;
                MinimumValue = itemDescriptor.MinimumValue;
            }

            // The base runs after the series settings are applied, so they are already in place
            // when it handles the descriptor.
            base.UpdateFromDescriptor(descriptor);
        }
        #endregion

        #region UpdateItemView
        protected override void OnPropertyChanged(string propertyName)
        {
            // Only the seven series properties refresh the item view, but every name, including
            // these, is still forwarded to the base afterwards.
            switch (propertyName)
            {
                case MinimumValueProperty:
                case MaximumValueProperty:
                case PrefixProperty:
                case SuffixProperty:
                case FixedLengthProperty:
                case PrefixPropertiesProperty:
                case SuffixPropertiesProperty:
                    UpdateItemView(propertyName);
                    break;
            }
            base.OnPropertyChanged(propertyName);
        }
        #endregion
    }
}
