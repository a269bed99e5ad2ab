/*
 * A detail item edited through a NumberPicker that holds a decimal range (Minimum, Maximum), a
 * step (Increment) and DecimalPlaces, and copies all four to and from DetailUpDownItemDescriptor.
 * Each setter raises a change only on a real difference. OnPropertyChanged forwards all four
 * changes to UpdateItemView. The value itself is bound through a NumberPickerValueBinding, which
 * can only be created once the DetailUpDownItemView has been inflated.
 */
using Fenrovo.CompactFramework.UI.Bindings;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailUpDownItem : DetailItem
    {
        /// <summary>
        /// All four start at their type defaults (0) when the item is built with the parameterless
        /// constructor.
        /// </summary>
        decimal _minimum;
        decimal _maximum;
        decimal _increment;
        int _decimalPlaces;

        public const string MinimumProperty = "Minimum";
        public const string MaximumProperty = "Maximum";
        public const string IncrementProperty = "Increment";
        public const string DecimalPlacesProperty = "DecimalPlaces";

        public DetailUpDownItem()
        {

        }

        public DetailUpDownItem(DetailUpDownItemDescriptor descriptor) : base(descriptor)
        {
            // Assigned through the setters after base(descriptor), so each value that differs from
            // 0 raises its notification.
            Minimum = descriptor.Minimum;
            Maximum = descriptor.Maximum;
            Increment = descriptor.Increment;
            DecimalPlaces = descriptor.DecimalPlaces;
        }

        public override int ItemLayoutId
        {
            get
            {
                return Resource.Layout.DetailUpDownItem;
            }
        }

        protected internal override string DefaultIconName
        {
            get
            {
                // This item type has no default icon name, unlike the text item.
                return null;
            }
        }

        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailUpDownItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            base.UpdateDescriptorProperties(descriptor);

            var descr = descriptor as DetailUpDownItemDescriptor;
            if(descr != null)
            {
                descr.Minimum = Minimum;
                descr.Maximum = Maximum;
                descr.Increment = Increment;
                descr.DecimalPlaces = DecimalPlaces;
            }
        }

        protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            // Unlike UpdateDescriptorProperties, the four values are copied before the base
            // update, so they are already current when base.UpdateFromDescriptor runs.
            var descr = descriptor as DetailUpDownItemDescriptor;
            if (descr != null)
            {
                Minimum = descr.Minimum;
                Maximum = descr.Maximum;
                Increment = descr.Increment;
                DecimalPlaces = descr.DecimalPlaces;
            }

            base.UpdateFromDescriptor(descriptor);
        }

        protected override ITargetBinding CreateBindingInstance()
        {
            // Null until the item view exists as a DetailUpDownItemView, so the binding can only
            // be made after the view is inflated.
            var detItemView = ItemView as DetailUpDownItemView;

            if(detItemView != null)
            {
                return new NumberPickerValueBinding(detItemView.NumberPickerWidget);
            }

            return null;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // All four range and format properties refresh the view; any other property goes only
            // through the base.
            if(propertyName == MinimumProperty || 
                propertyName == MaximumProperty || 
                propertyName == IncrementProperty ||
                propertyName == DecimalPlacesProperty)
            {
                UpdateItemView(propertyName);
            }
        }

        protected internal override bool IsEditorFocusableByDefault
        {
            get
            {
                return true;
            }
        }

        protected override bool HasKeyboardInput
        {
            get
            {
                // A disabled item reports no keyboard input.
                return Enabled;
            }
        }

        public decimal Minimum
        {
            get { return _minimum; }
            set
            {
                if (_minimum != value)
                {
                    _minimum = value;

                    OnPropertyChanged(MinimumProperty);
                }
            }
        }

        public decimal Maximum
        {
            get { return _maximum; }
            set
            {
                if (_maximum != value)
                {
                    _maximum = value;

                    OnPropertyChanged(MaximumProperty);
                }
            }
        }

        public decimal Increment
        {
            get { return _increment; }
            set
            {
                if (_increment != value)
                {
                    _increment = value;

                    OnPropertyChanged(IncrementProperty);
                }
            }
        }

        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set
            {
                if (_decimalPlaces != value)
                {
                    _decimalPlaces = value;

                    OnPropertyChanged(DecimalPlacesProperty);
                }
            }
        }
    }
}
