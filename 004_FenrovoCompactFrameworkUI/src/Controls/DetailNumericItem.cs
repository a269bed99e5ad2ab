using System;
using System.Text;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.UI.Bindings;

namespace Fenrovo.CompactFramework.UI.Controls
{
  /// <summary>
  /// Represents details numeric item.
  /// </summary>
  public class DetailNumericItem : DetailTextItem
  {
    public const string DecimalPlacesProperty = "DecimalPlaces";
    public const string RangeProperty = "Range";
    public const string AllowEmptyValueProperty = "AllowEmptyValue";
    public const string EmptyTextProperty = "EmptyText";
    public const string DisplayFormatProperty = "DisplayFormat";
    public const string UsePercentFormatProperty = "UsePercentFormat";

    public const string DefaultDisplayFormat = "{0}";

    private int _decimalPlaces = 0;
    private decimal _minValue = Decimal.MinValue;
    private decimal _maxValue = Decimal.MaxValue;
    private bool _allowEmptyValue = false;
    private string _emptyText = String.Empty;
    private string _displayFormat = DefaultDisplayFormat;
    private bool _usePercentFormat = false;


    #region Constructors

    public DetailNumericItem()
    {
    }

    public DetailNumericItem(DetailNumericItemDescriptor descriptor) : base(descriptor)
    {
      DecimalPlaces    = descriptor.DecimalPlaces;
      // SetRange assigns both bounds at once, so a descriptor range that lies wholly outside the
      // defaults cannot trip the one-sided checks in MinValue and MaxValue.
      SetRange(descriptor.MinValue, descriptor.MaxValue);
      AllowEmptyValue  = descriptor.AllowEmptyValue;
      EmptyText        = descriptor.EmptyText;
      // DisplayFormat is read before UsePercentFormat is applied; once UsePercentFormat changes,
      // OnPropertyChanged rebuilds the format and replaces this value.
      DisplayFormat    = descriptor.DisplayFormat;
      UsePercentFormat = descriptor.UsePercentFormat;
    }

    #endregion

    #region Properties
    
    /// <summary>
    /// Gets the number of decimal places to round the number to.
    /// </summary>
    public int DecimalPlaces
    {
      get
      {
        return _decimalPlaces;
      }

      set
      {
        // Zero is allowed and means whole numbers; GetPercentDisplayFormat relies on a
        // non-negative count.
        if (value < 0)
        {
          throw new BugCheckException("DecimalPlaces property must be greater or equal than zero.");
        }

        if (_decimalPlaces != value)
        {          
          _decimalPlaces = value;
          OnPropertyChanged(DecimalPlacesProperty);
        }
      }
    }
    
    /// <summary>
    /// Gets or sets the smallest value of NumberPicker.
    /// </summary>
    public decimal MinValue
    {
      get
      {
        return _minValue;
      }

      set
      {
        if (_minValue != value)
        {
          // Only MinValue is checked against the current MaxValue, so raising both bounds past the
          // old maximum must start with MaxValue or use SetRange.
          if (value > _maxValue)
          {
            throw new InvalidOperationException("NumberPicker MinValue should be less than MaxValue.");
          }

          // Unlike SetRange, this raises no RangeProperty change, so the item view is not
          // refreshed.
          _minValue = value;
        }
      }
    }
    
    /// <summary>
    /// Gets or sets the greatest value of NumberPicker.
    /// </summary>
    public decimal MaxValue
    {
      get
      {
        return _maxValue;
      }

      set
      {
        if (_maxValue != value)
        {
          if (value < _minValue)
          {
            throw new InvalidOperationException("MaxValue should be greater than MinValue.");
          }

          _maxValue = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of <see cref="AllowEmptyValueProperty"/> property.
    /// </summary>
    public bool AllowEmptyValue
    {
      get
      {
        return _allowEmptyValue;
      }

      set
      {
        if (_allowEmptyValue != value)
        {
          _allowEmptyValue = value;
          OnPropertyChanged(AllowEmptyValueProperty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of <see cref="EmptyText"/> property.
    /// </summary>
    public string EmptyText
    {
      get
      {
        return _emptyText;
      }

      set
      {
        if (_emptyText != value)
        {
          _emptyText = value;
          OnPropertyChanged(EmptyTextProperty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the formatting string which is used for converting numeric value to string.
    /// </summary>
    public string DisplayFormat
    {
      get
      {
        return _displayFormat;
      }                        

      set
      {
        // While percent mode is on, any assigned format is ignored and the percent pattern for the
        // current DecimalPlaces is used instead.
        if (UsePercentFormat)
        {
          value = GetPercentDisplayFormat(DecimalPlaces);
        }
        
        else if (String.IsNullOrEmpty(value))
        {
          value = DefaultDisplayFormat;
        }

        if (_displayFormat != value)
        {
          _displayFormat = value;
          OnPropertyChanged(DisplayFormatProperty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the value of <see cref="UsePercentFormatProperty"/> property.
    /// </summary>
    public bool UsePercentFormat
    {
      get
      {
        return _usePercentFormat;
      }

      set
      {
        if (_usePercentFormat != value)
        {
          _usePercentFormat = value;
          OnPropertyChanged(UsePercentFormatProperty);
        }
      }
    }

    /// <summary>
    /// Gets id of layout resource to use as a layout for display.
    /// </summary>
    public override int ItemLayoutId
    {
      get
      {
        return UI.Resource.Layout.DetailNumericItem;
      }
    }

    /// <summary>
    /// Gets default name of an icon.
    /// </summary>
    protected internal override string DefaultIconName
    {
      get { return "DetailNumericItem"; }
    }

    /// <summary>
    /// Gets or sets a number of lines to display.
    /// For numeric details item can only be equal to 1.
    /// </summary>
    public override int Lines
    {
      get
      {
        return 1;
      }
      // The incoming value is dropped so the base class always stores one line.
      set
      {
        value = 1;
        base.Lines = value;
      }
    }
    
    /// <summary>
    /// Gets or sets the input type <see cref="TextInputType"/>.
    /// </summary>
    public override TextInputType InputType
    {
      // Computed from DecimalPlaces, so the setter below ignores what is assigned.
      get
      {
        // for integer numbers we want to use just Number input type, for floating point numbers we must use Decimal input type.
        return (DecimalPlaces > 0 ? TextInputType.Decimal : TextInputType.Number);
      }

      set { }
    }

    #endregion

    #region Methods
    
    /// <summary>
    /// Gets an <see cref="DetailNumericItemDescriptor"/> instance.
    /// </summary>
    protected override DetailItemDescriptor CreateDescriptorInstance()
    {
      return new DetailNumericItemDescriptor();
    }

    /// <summary>
    /// Applies common properties to listItemDescriptor
    /// </summary>
    protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
    {
      base.UpdateDescriptorProperties(descriptor);

      DetailNumericItemDescriptor instance = descriptor as DetailNumericItemDescriptor;

      if (instance != null)
      {
        instance.DecimalPlaces = DecimalPlaces;
        instance.MinValue      = MinValue;
        instance.MaxValue      = MaxValue;

        instance.AllowEmptyValue  = AllowEmptyValue;
        instance.EmptyText        = EmptyText;
        instance.DisplayFormat    = DisplayFormat;
        instance.UsePercentFormat = UsePercentFormat;
      }
    }

    internal protected override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
    {
      base.UpdateFromDescriptor(descriptor);

      DetailNumericItemDescriptor instance = descriptor as DetailNumericItemDescriptor;

      if (instance != null)
      {
        DecimalPlaces = instance.DecimalPlaces;
         SetRange(instance.MinValue, instance.MaxValue);

        AllowEmptyValue  = instance.AllowEmptyValue;
        EmptyText        = instance.EmptyText;
        DisplayFormat    = instance.DisplayFormat;
        UsePercentFormat = instance.UsePercentFormat;
      }
    }

    #endregion

    #region Event Handlers

    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);

      // A change to either flag rebuilds DisplayFormat, so any custom format is overwritten by
      // "{0}" or the percent pattern.
      if (propertyName == UsePercentFormatProperty ||
        propertyName == DecimalPlacesProperty)
      {
        DisplayFormat = (UsePercentFormat ? GetPercentDisplayFormat(DecimalPlaces) : DefaultDisplayFormat);
        UpdateItemView(propertyName);
      }

      else if (propertyName == RangeProperty)
      {
        UpdateItemView(propertyName);
      }
    }

    protected override void OnValidating(DetailItemValidatingEventArgs e)
    {
      // In percent mode the user types 25 and 0.25 is stored; GetTextFromValue multiplies by 100
      // again for display.
      if (!TypeHelper.IsEmptyValue(e.NewValue) && UsePercentFormat)
      {
        e.NewValue = Convert.ToDecimal(e.NewValue) / 100;
      }

      // Clamping happens after the percent division, so MinValue and MaxValue are in stored units
      // (0..1 for 0%..100%), not in the typed number.
      e.NewValue = CoerceValue(TypeHelper.ConvertValue(e.NewValue, typeof(decimal?)) as decimal?);

      base.OnValidating(e);
    }

    protected override string GetTextFromValue(object value)
    {
      if (TypeHelper.IsEmptyValue(value))
      {
        return EmptyText;
      }
      
      // in this case value object is inconsistent with component's value
      if (BindedValueComponent != null && Object.Equals(BindedValueComponent.Value, value) && TypeHelper.IsEmptyValue(BindedValueComponent))
      {
        return EmptyText; 
      }
      
      // Any format other than the default path goes through String.Format; the percent pattern
      // with 2 decimals turns 0.125 into 12.50%.
      if (DisplayFormat != DefaultDisplayFormat)
      {
        decimal decimalValue = Convert.ToDecimal(value);

        return String.Format(DisplayFormat, decimalValue * (UsePercentFormat ? 100 : 1));
      }
      
      return FormattingHelper.FormatDecimalValue(Convert.ToDecimal(value), DecimalPlaces);
    }

    #endregion
    
    /// <summary>
    /// Sets the decimal range of the NumberPicker.
    /// </summary>
    /// <param name="minValue"></param>
    /// <param name="maxValue"></param>
    public void SetRange(decimal minValue, decimal maxValue)
    {
      // Equal bounds are accepted, which pins the value to a single number.
      if (minValue > maxValue)
      {
        throw new InvalidOperationException("MinValue should be less than MaxValue.");
      }

      _minValue = minValue;
      _maxValue = maxValue;

      // Raised even when the bounds are unchanged, so the view is always refreshed.
      OnPropertyChanged(RangeProperty);
    }
        
    /// <summary>
    /// Coerces value to a min-max range.
    /// </summary>
    private decimal? CoerceValue(decimal? value)
    {
      if (value.HasValue)
      {
        if (value < MinValue)
        {
          value = MinValue;
        }
        else if (value > MaxValue)
        {
          value = MaxValue;
        }
      }
      else if (!AllowEmptyValue)
      {
        // get zero coerced to a min-max range
        decimal zero = 0;
        
        if (zero < MinValue)
        {
          zero = MinValue;
        }
        else if (zero > MaxValue)
        {
          zero = MaxValue;
        }

        value = zero;
      }
      
      return value;
    }

    /// <summary>
    /// Gets a formatting string used for percent value formatting.
    /// </summary>
    private static string GetPercentDisplayFormat(int decimalPlaces)
    {
      // For 2 decimals this builds "{0:0.00}%"; for 0 it builds "{0:0.}%".
      StringBuilder sb = new StringBuilder("{0:0.");
      sb.Append('0', Math.Max(0, decimalPlaces));
      sb.Append("}%");

      return sb.ToString();
    }
  }
}
