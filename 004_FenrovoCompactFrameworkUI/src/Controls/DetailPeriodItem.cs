/*
 * Holds a time period whose kind (date, time or date-time) follows the picker style. Periods
 * assigned through Period get that kind, are clamped to MaxAllowedPeriod and are remembered for
 * RestoreLastPeriod. Values that reach Value any other way are only re-kinded in
 * OnPropertyChanging. Display text comes from Formatter, or the period's own ToString, with
 * EmptyPeriodText for empty or undefined values. Settings are copied to and from a
 * DetailPeriodItemDescriptor in both directions.
 */
using System;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.UI.Bindings;

namespace Fenrovo.CompactFramework.UI.Controls
{
  /// <summary>
  /// Represents details period item.
  /// </summary>
  public class DetailPeriodItem : DetailItem
  {
    public const string PickerStyleProperty      = "PickerStyle";
    public const string AllowEmptyPeriodProperty = "AllowEmptyPeriod";
    public const string EmptyPeriodTextProperty  = "EmptyPeriodText";

    public const string EnableInlineEditingProperty = "EnableInlineEditing";

    private DateTimePickerStyle _pickerStyle     = DateTimePickerStyle.DateTime;
    private bool                _allowEmptyPeriod;
    private string              _emptyPeriodText;
    /// <summary>
    /// Stays null until Period is given a defined period. Only that branch of the setter updates
    /// it.
    /// </summary>
    private TimePeriod?         _lastValidPeriod;
    
    #region Constructors

    public DetailPeriodItem()
    {
    }

    public DetailPeriodItem(DetailPeriodItemDescriptor descriptor) : base(descriptor)
    {
      PickerStyle      = descriptor.PickerStyle;
      AllowEmptyPeriod = descriptor.AllowEmptyPeriod;
      EmptyPeriodText  = descriptor.EmptyPeriodText;
      // MaxAllowedPeriod and Formatter are plain auto-properties, so setting them raises no change
      // notification and does not refresh the view.
      MaxAllowedPeriod = descriptor.MaxAllowedPeriod;
      Formatter        = descriptor.Formatter;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets id of layout resource to use as a layout for display.
    /// </summary>
    public override int ItemLayoutId
    {
      get
      {
        return Resource.Layout.DetailPeriodItem;
      }
    }

    /// <summary>
    /// Gets default name of an icon.
    /// </summary>
    protected internal override string DefaultIconName
    {
      get
      {
        // A DateTime style, or any other value, falls through to the generic icon name.
        switch (PickerStyle)
        {
          case DateTimePickerStyle.Date:
            return "DetailPeriodDateItem";
          case DateTimePickerStyle.Time:
            return "DetailPeriodTimeItem";
          default:
            return "DetailPeriodItem";
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of <see cref="PickerStyleProperty"/> property.
    /// </summary>
    public DateTimePickerStyle PickerStyle
    {
      get
      {
        return _pickerStyle;
      }

      set
      {
        if (_pickerStyle != value)
        {
          _pickerStyle = value;
          OnPropertyChanged(PickerStyleProperty);
        }
      }
    }
    
    /// <summary>
    /// Gets or sets the value of <see cref="AllowEmptyPeriodProperty"/> property.
    /// </summary>
    public bool AllowEmptyPeriod
    {
      get
      {
        return _allowEmptyPeriod;
      }

      set
      {
        if (_allowEmptyPeriod != value)
        {
          _allowEmptyPeriod = value;
          OnPropertyChanged(AllowEmptyPeriodProperty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of <see cref="EmptyPeriodTextProperty"/> property.
    /// </summary>
    public string EmptyPeriodText
    {
      get
      {
        return _emptyPeriodText;
      }

      set
      {
        if (_emptyPeriodText != value)
        {
          _emptyPeriodText = value;
          OnPropertyChanged(EmptyPeriodTextProperty);
        }
      }
    }
    
    /// <summary>
    /// Gets or sets the value as an instance of <see cref="TimePeriod"/> object.
    /// </summary>
    public TimePeriod Period
    {
      get
      {
        // Never returns null. When Value is empty or cannot convert, the result is an Undefined
        // period stamped with the current picker kind.
        return (TypeHelper.ConvertValue(Value, typeof(TimePeriod?)) as TimePeriod?) ?? new TimePeriod(TimePeriod.Undefined, GetPeriodKind());
      }

      set
      {
        // An Undefined period is neither clamped nor remembered. A bound component receives the
        // Undefined period itself, and an unbound item stores null.
        if (value == TimePeriod.Undefined)
        {
          if (BindedValueComponent != null)
            Value = value;
          else
            Value = null;
        }
        else
        {
          // set proper kind
          value.Kind = GetPeriodKind();

          // The kind is set before clamping. The same clamped period is both stored and
          // remembered, so a later restore returns the trimmed range.
          TimePeriod period = GetValidatedPeriod(value);
          Value = period;
          _lastValidPeriod = period;
        }
      }
    }

    public TimePeriod MaxAllowedPeriod { get; set; }
    public Func<TimePeriod, string> Formatter { get; set; }
            
    #endregion

    internal void RestoreLastPeriod()
    {
      // Goes through the Period setter, so the current kind and clamp are applied again. With no
      // remembered period, it falls back to Today in the current kind.
      Period = _lastValidPeriod ?? new TimePeriod(TimePeriod.Today, GetPeriodKind());
    }

    #region Methods

    /// <summary>
    /// Gets an <see cref="DetailPeriodItemDescriptor"/> instance.
    /// </summary>
    protected override DetailItemDescriptor CreateDescriptorInstance()
    {
      return new DetailPeriodItemDescriptor();
    }

    /// <summary>
    /// Applies common properties to listItemDescriptor
    /// </summary>
    protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
    {
      base.UpdateDescriptorProperties(descriptor);
          
      DetailPeriodItemDescriptor instance = descriptor as DetailPeriodItemDescriptor;

      if (instance != null)
      {
        instance.PickerStyle      = PickerStyle;
        instance.AllowEmptyPeriod = AllowEmptyPeriod;
        instance.EmptyPeriodText  = EmptyPeriodText;
        instance.MaxAllowedPeriod = MaxAllowedPeriod;
        instance.Formatter        = Formatter;
      }
    }

    internal protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
    {
      base.UpdateFromDescriptor(descriptor);

      DetailPeriodItemDescriptor instance = descriptor as DetailPeriodItemDescriptor;

      if (instance != null)
      {
        PickerStyle      = instance.PickerStyle;
        AllowEmptyPeriod = instance.AllowEmptyPeriod;
        EmptyPeriodText  = instance.EmptyPeriodText;
        MaxAllowedPeriod = instance.MaxAllowedPeriod;
        Formatter        = instance.Formatter;
      }
    }

    protected override ITargetBinding CreateBindingInstance()
    {
      // Only a DetailPeriodItemView supplies the widget to bind. Any other view, or none, yields
      // no binding.
      DetailPeriodItemView itemView = ItemView as DetailPeriodItemView;
      if (itemView != null)
      {
        return new TextViewTextBinding(itemView.Caption2Widget);
      }

      return null;
    }

    protected override void UpdateBindingTarget(ITargetBinding binding, object value)
    {
      // Converts the raw value to display text first, so the base binding always receives a
      // string.
      base.UpdateBindingTarget(binding, GetTextFromValue(value));      
    }

    protected override string GetTextFromValue(object value)
    {
      if (TypeHelper.IsEmptyValue(value))
      {
        return EmptyPeriodText;
      }

      // A value that converts to no period, or to Undefined, falls through to EmptyPeriodText like
      // an empty value does.
      TimePeriod? period = TypeHelper.ConvertValue(value, typeof(TimePeriod?)) as TimePeriod?;
      
      if (period.HasValue && period.Value != TimePeriod.Undefined)
      {
        // A non-null Formatter fully replaces the default ToString rendering.
        if (Formatter != null)
          return Formatter.Invoke(period.Value);
        
        return period.ToString();
      }
      
      return EmptyPeriodText;
    }
    
    #endregion
        
    #region Event Handlers

    /// <summary>
    /// Runs for every Value change, including changes pushed through a binding. The Period setter
    /// stamps the kind itself, but this still covers values assigned directly. For example, with a
    /// Date picker, an incoming DateTime-kind period has its kind rewritten to Date and is
    /// converted back to V before the base check runs.
    /// </summary>
    protected override bool OnPropertyChanging<V>(string propertyName, ref V proposedValue)
    {
      if (propertyName == ValueProperty && !TypeHelper.IsEmptyValue(proposedValue))
      {
        TimePeriod? period = TypeHelper.ConvertValue(proposedValue, typeof(TimePeriod?)) as TimePeriod?;

        if (period.HasValue)
        {
          TimePeriodKind periodKind = GetPeriodKind();

          if (period.Value.Kind != periodKind)
          {
            TimePeriod convertedPeriod = period.Value;
            convertedPeriod.Kind = periodKind;

            // Conversion back to the generic type lets the rewritten period replace the proposal
            // whatever type the caller used.
            proposedValue = (V)TypeHelper.ConvertValue(convertedPeriod, typeof(V));
          }
        }
      }

      return base.OnPropertyChanging<V>(propertyName, ref proposedValue);
    }

    #endregion

    private TimePeriodKind GetPeriodKind()
    {
      // Period, RestoreLastPeriod and OnPropertyChanging all rely on this mapping, so a picker
      // style outside the three known ones makes them throw.
      switch (PickerStyle)
      {
        case DateTimePickerStyle.Date:
          return TimePeriodKind.Date;
        case DateTimePickerStyle.Time:
          return TimePeriodKind.Time;
        case DateTimePickerStyle.DateTime:
          return TimePeriodKind.DateTime;
        default:
          throw new BugCheckException("Unknown PickerStyle");
      }
    }

    private TimePeriod GetValidatedPeriod(TimePeriod period)
    {
      // An Undefined limit turns clamping off entirely.
      if (MaxAllowedPeriod == TimePeriod.Undefined)
      {
        return period;
      }

      // Start and end are clamped independently. For example, with an allowed range of 10–20, a
      // period of 5–25 becomes 10–20, and 12–25 becomes 12–20.
      if (period.Start < MaxAllowedPeriod.Start)
      {
        period.Start = MaxAllowedPeriod.Start;
      }

      if (period.End > MaxAllowedPeriod.End)
      {
        period.End = MaxAllowedPeriod.End;
      }

      return period;
    }
  }
}
