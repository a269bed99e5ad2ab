using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Utils;
using R = global::Fenrovo.CompactFramework.UI.Resource;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>Represents a DetailItem that supports date or time or any combination of date and time as value.</summary>
    public class DetailDateTimeItem : DetailItem
    {
        /// <summary>
        /// Last date accepted by the DateTime setter after clamping; RestoreLastDate falls back to
        /// it.
        /// </summary>
        private DateTimePickerStyle _pickerStyle;
        private bool _allowEmptyDate;
        private string _emptyDateText;
        private DateTime? _lastValidDate;

        /// <summary>Identifies the <see cref="PickerStyle"/> attached property.</summary>
        public const string PickerStyleProperty = "PickerStyle";
        /// <summary>Identifies the <see cref="AllowEmptyDate"/> property.</summary>
        public const string AllowEmptyDateProperty = "AllowEmptyDate";
        /// <summary>Identifies the <see cref="EmptyDateText"/> property.</summary>
        public const string EmptyDateTextProperty = "EmptyDateText";
        /// <summary>Identifies the EnableInlineEditing property.</summary>
        public const string EnableInlineEditingProperty = "EnableInlineEditing";

        /// <summary>Creates a new instance of the <see cref="DetailDateTimeItem"/> class.</summary>
        public DetailDateTimeItem()
        {
        }

        /// <summary>Creates an instance of the <see cref="DetailDateTimeItem"/> class using the specified descriptor object.</summary>
        /// <param name="descriptor">A <see cref="DetailDateTimeItemDescriptor"/> object, which describes the UI element.</param>
        public DetailDateTimeItem(DetailDateTimeItemDescriptor descriptor)
            : base(descriptor)
        {
            this.PickerStyle = descriptor.PickerStyle;
            this.AllowEmptyDate = descriptor.AllowEmptyDate;
            this.EmptyDateText = descriptor.EmptyDateText;
            this.MaxAllowedPeriod = descriptor.MaxAllowedPeriod;
            this.Formatter = descriptor.Formatter;
        }

        /// <summary>Gets the default icon name used when no icon name is set.</summary>
        /// <value>The default icon name.</value>
        protected internal override string DefaultIconName
        {
            get
            {
                // Each picker style has its own default icon; styles other than Date and Time
                // use the combined icon.
                switch (PickerStyle)
                {
                    case DateTimePickerStyle.Date:
                        return "DetailDateItem";
                    case DateTimePickerStyle.Time:
                        return "DetailTimeItem";
                    default:
                        return "DetailDateTimeItem";
                }
            }
        }

        /// <summary>Gets the layout resource identifier of this <see cref="DetailDateTimeItem"/>.</summary>
        public override int ItemLayoutId => R.Layout.DetailDateTimeItem;

        /// <summary>Gets a value indicating whether the editor is focusable without further settings.</summary>
        /// <remarks>
        /// This is the case if the editor has no edit box and activated by a tap event (like a CheckBox).
        /// The <see cref="DetailDateTimeItem"/> opens a Calendar or a Clock on tap so it is focusable.
        /// </remarks>
        protected internal override bool IsEditorFocusableByDefault => true;

        /// <summary>Creates a new <see cref="DetailDateTimeItemDescriptor"/> instance.</summary>
        /// <returns>A new instance of a <see cref="DetailDateTimeItemDescriptor"/> class.</returns>
        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            return new DetailDateTimeItemDescriptor();
        }

        /// <summary>Updates the specified descriptor object.</summary>
        /// <param name="descriptor">A <see cref="DetailDateTimeItemDescriptor"/> object, which describes the UI element.</param>
        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            base.UpdateDescriptorProperties(descriptor);

            // A descriptor of another type gets only the base fields.
            if (descriptor is DetailDateTimeItemDescriptor dateTimeDescriptor)
            {
                dateTimeDescriptor.PickerStyle = PickerStyle;
                dateTimeDescriptor.AllowEmptyDate = AllowEmptyDate;
                dateTimeDescriptor.EmptyDateText = EmptyDateText;
                dateTimeDescriptor.MaxAllowedPeriod = MaxAllowedPeriod;
                dateTimeDescriptor.Formatter = Formatter;
            }
        }

        /// <summary>Updates this object from a descriptor object.</summary>
        /// <param name="descriptor">A <see cref="DetailItemDescriptor"/> object, which describes the UI element.</param>
        protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            base.UpdateFromDescriptor(descriptor);

            if (descriptor is DetailDateTimeItemDescriptor dateTimeDescriptor)
            {
                PickerStyle = dateTimeDescriptor.PickerStyle;
                AllowEmptyDate = dateTimeDescriptor.AllowEmptyDate;
                EmptyDateText = dateTimeDescriptor.EmptyDateText;
                MaxAllowedPeriod = dateTimeDescriptor.MaxAllowedPeriod;
                Formatter = dateTimeDescriptor.Formatter;
            }
        }

        /// <summary>Creates a new instance of <see cref="TextViewTextBinding"/> of the Caption2.</summary>
        /// <returns>
        /// An <see cref="ITargetBinding"/> that is binded to the actual UI element. When overridden in a derived class,
        /// returns a new object that can be binded to the actual UI element.
        /// </returns>
        protected override ITargetBinding CreateBindingInstance()
        {
            // The value is shown as text in Caption2; with no DetailDateTimeItemView there is
            // nothing to bind.
            var binding = (ItemView as DetailDateTimeItemView);
            if (binding is object)
                return new TextViewTextBinding(binding.Caption2Widget);
            return null;
        }

        /// <summary>Updates the <see cref="ISourceBinding.Value"/> of the specified binding using the specified value.</summary>
        /// <param name="binding">The <see cref="ITargetBinding"/> object, which <see cref="ITargetBinding.Value"/> is to be updated.</param>
        /// <param name="value">The new value to set.</param>
        protected override void UpdateBindingTarget(ITargetBinding binding, object value)
        {
            // The target always receives formatted text, never the raw DateTime.
            base.UpdateBindingTarget(binding, GetTextFromValue(value));
        }

        /// <summary>Returns the text to display from the specified value.</summary>
        /// <param name="value">The value to parse.</param>
        /// <returns>A string that represents the value in the UI.</returns>
        protected override string GetTextFromValue(object value)
        {
            // Null or empty values show EmptyDateText.
            if (TypeHelper.IsEmptyValue(value))
                return EmptyDateText;
            // Values not convertible to a DateTime fall through to EmptyDateText.
            if (TypeHelper.ConvertValue(value, typeof(DateTime?)) is DateTime date)
            {
                // Only the date part is checked, so any time on the first day of year 1 counts as
                // empty and shows EmptyDateText.
                if (date.Date != DateTime.MinValue)
                {
                    // A custom Formatter takes precedence over the picker style.
                    if (Formatter is object)
                        return Formatter(date);
                    switch (PickerStyle)
                    {
                        case DateTimePickerStyle.DateTime:
                            // Combines the culture's short date and short time patterns, for
                            // example "dd.MM.yyyy HH:mm" when those are the patterns.
                            var format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
                            return date.ToString(format);
                        case DateTimePickerStyle.Date:
                            return date.ToShortDateString();
                        case DateTimePickerStyle.Time:
                            return date.ToShortTimeString();
                    }
                }
            }
            // Reached for empty dates and for picker styles not handled above.
            return EmptyDateText;
        }

        /// <summary>Gets or sets the current value of the <strong>Date</strong> or <strong>Time</strong> or both.</summary>
        /// <value>
        /// A <see cref="DateTimePickerStyle"/> value that represents what style use as UI to view and/or modify this item's value.
        /// </value>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.PickerStyle))]
        [NotBrowsable]
        public DateTimePickerStyle PickerStyle
        {
            get { return _pickerStyle; }
            set
            {
                if (_pickerStyle != value)
                {
                    _pickerStyle = value;
                    OnPropertyChanged(PickerStyleProperty);
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether the current date may be empty.</summary>
        /// <value>
        /// <c>true</c> if empty date allowed; otherwise <c>false</c>.
        /// </value>
        [LocalizedCategory(nameof(CommonCategory.Edit))]
        [LocalizedDescription(nameof(CommonDescription.AllowEmptyDate))]
        [NotBrowsable]
        public bool AllowEmptyDate
        {
            get { return _allowEmptyDate; }
            set
            {
                if (_allowEmptyDate != value)
                {
                    _allowEmptyDate = value;
                    OnPropertyChanged(AllowEmptyDateProperty);
                }
            }
        }

        /// <summary>Gets or sets the text to display when the <see cref="DateTime"/> value is <see cref="DateTime.MinValue"/>. This property is used only when the <see cref="AllowEmptyDate"/> is <strong>true</strong>.</summary>
        /// <value>This value should not be longer than 14 characters.</value>
        [LocalizedCategory(nameof(CommonCategory.Appearance))]
        [LocalizedDescription(nameof(CommonDescription.EmptyDateText))]
        [NotBrowsable]
        public string EmptyDateText
        {
            get { return _emptyDateText; }
            set
            {
                if (_emptyDateText != value)
                {
                    _emptyDateText = value;
                    OnPropertyChanged(EmptyDateTextProperty);
                }
            }
        }

        /// <summary>Gets or sets the current value of the <strong>Date</strong> or <strong>Time</strong> or both.</summary>
        /// <value>A <see cref="DateTime"/> object that represents the current value of the <strong>Date</strong> or <strong>Time</strong> or both. The default value is <see cref="DateTime.MinValue"/>, which can be considered as <strong>empty</strong>.</value>
        [LocalizedCategory(nameof(CommonCategory.Data))]
        [LocalizedDescription(nameof(CommonDescription.DateTime))]
        public DateTime DateTime
        {
            // Values that are empty or not convertible read as DateTime.MinValue.
            get { return (TypeHelper.ConvertValue(Value, typeof(DateTime?)) as DateTime?).GetValueOrDefault(DateTime.MinValue); }
            set
            {
                // DateTime.MinValue means empty. With a bound component it is stored as is;
                // otherwise the value is cleared to null.
                if (value == DateTime.MinValue)
                {
                    if (BindedValueComponent != null)
                        Value = value;
                    else
                        Value = null;
                }
                else
                {
                    // Non-empty dates are clamped to MaxAllowedPeriod before being stored and
                    // remembered, so the last valid date is always inside the range.
                    var validatedDate = GetValidatedDateTime(value);
                    Value = validatedDate;
                    _lastValidDate = validatedDate;
                }
            }
        }

        /// <summary>Gets or sets the maximum time span relative to <see cref="System.DateTime.Now"/>.</summary>
        /// <value>A <see cref="TimePeriod"/> object that represents an allowed time span.</value>
        public TimePeriod MaxAllowedPeriod { get; set; }

        /// <summary>Gets or sets the function that can create a string representation from a <see cref="DateTime"/> value.</summary>
        /// <value>
        /// A <see cref="Func{T, TResult}"/> object. The default value is <strong>null</strong>, which means that the item is not using any special <see cref="DateTime"/> to <see cref="string"/> conversion.
        /// </value>
        public Func<DateTime, string> Formatter { get; set; }

        /// <summary>
        /// Resets to the last accepted date or, if none was accepted yet, to the current time; both
        /// go through the setter and are clamped again.
        /// </summary>
        internal void RestoreLastDate()
        {
            DateTime = _lastValidDate ?? DateTime.Now;
        }

        /// <summary>
        /// Clamps the value into MaxAllowedPeriod. Example: with a range from 1 March to 31 March,
        /// 5 April becomes 31 March and 20 February becomes 1 March.
        /// </summary>
        private DateTime GetValidatedDateTime(DateTime value)
        {
            // An undefined period means no limit.
            if (MaxAllowedPeriod == TimePeriod.Undefined)
                return value;

            // Start is checked first, so with a range whose Start is after its End any value below
            // Start becomes Start.
            if (value < MaxAllowedPeriod.Start)
                value = MaxAllowedPeriod.Start;
            else if (value > MaxAllowedPeriod.End)
                value = MaxAllowedPeriod.End;
            return value;
        }
    }
}
