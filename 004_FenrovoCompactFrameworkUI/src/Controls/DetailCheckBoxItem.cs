/*
 * A check box detail item whose Checked state mirrors the base Value, so a binding or descriptor
 * can drive either one. OnPropertyChanged keeps the two in step: a Value change rewrites the
 * _checked field, and a Checked change assigns Value. The checked and unchecked texts only travel
 * through the descriptor and raise their own change notifications. The binding attaches to the
 * check box widget when the item's view is a check box view.
 */
using System;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;

namespace Fenrovo.CompactFramework.UI.Controls
{
  public class DetailCheckBoxItem : DetailItem
  {
    /// <summary>
    /// Written directly by UpdateBindingTarget and OnPropertyChanged, bypassing the Checked setter
    /// so that those paths raise no CheckedProperty notification.
    /// </summary>
    private bool _checked;
    private string _checkedText;
    private string _uncheckedText;

    #region ctor

    public DetailCheckBoxItem()
    {
    }

    public DetailCheckBoxItem(DetailCheckBoxItemDescriptor descriptor) : base(descriptor)
    {
      Checked = descriptor.Checked;
      CheckedText = descriptor.CheckedText;
      UncheckedText = descriptor.UncheckedText;
    }

    #endregion

    public override int ItemLayoutId
    {
      get
      {
        return Resource.Layout.DetailCheckBoxItem;
      }
    }

    protected internal override string DefaultIconName
    {
      get
      {
        return "DetailCheckBoxItem";
      }
    }

    protected override DetailItemDescriptor CreateDescriptorInstance()
    {
      return new DetailCheckBoxItemDescriptor();
    }

    protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
    {
      base.UpdateDescriptorProperties(descriptor);

      DetailCheckBoxItemDescriptor checkBoxDescriptor = descriptor as DetailCheckBoxItemDescriptor;
      if (checkBoxDescriptor != null)
      {
        checkBoxDescriptor.Checked = Checked;
        checkBoxDescriptor.CheckedText = CheckedText;
        checkBoxDescriptor.UncheckedText = UncheckedText;
      }
    }

    protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
    {
      base.UpdateFromDescriptor(descriptor);

      DetailCheckBoxItemDescriptor checkBoxDescriptor = descriptor as DetailCheckBoxItemDescriptor;
      if(checkBoxDescriptor != null)
      {
        Checked = checkBoxDescriptor.Checked;
        CheckedText = checkBoxDescriptor.CheckedText;
        UncheckedText = checkBoxDescriptor.UncheckedText;
      }
    }

    /// <summary>
    /// For any other view type, or no view at all, no binding is created.
    /// </summary>
    protected override ITargetBinding CreateBindingInstance()
    {
      DetailCheckBoxItemView v = ItemView as DetailCheckBoxItemView;
      if (v != null)
      {
        return new CheckBoxCheckedBinding(v.CheckBoxWidget);
      }

      return null;
    }

    /// <summary>
    /// Convert.ToBoolean maps null to false and a nonzero number to true. It also accepts "True" or
    /// "False" in any case, but any other string throws FormatException. The base then receives the
    /// bool rather than the raw value.
    /// </summary>
    protected override void UpdateBindingTarget(ITargetBinding binding, object value)
    {
      _checked = Convert.ToBoolean(value);

      base.UpdateBindingTarget(binding, _checked);
    }

    /// <summary>
    /// Checked = true stores true, calls this with CheckedProperty, and sets Value = true. A later
    /// Value change only writes the field, never the Checked setter, so no CheckedProperty
    /// notification loops back.
    /// </summary>
    protected override void OnPropertyChanged(string propertyName)
    {
      if (propertyName == ValueProperty)
      {
        _checked = Convert.ToBoolean(Value);
      }
      else if (propertyName == CheckedProperty)
      {
        Value = _checked;
      }

      base.OnPropertyChanged(propertyName);
    }

    public const string CheckedProperty = "Checked";

    public bool Checked
    {
      get
      {
        return _checked;
      }
      set
      {
        // Assigning the current state is a no-op and raises no notification.
        if(_checked != value)
        {
          _checked = value;

          OnPropertyChanged(CheckedProperty);
        }
      }
    }
    
    public const string CheckedTextProperty = "CheckedText";

    public string CheckedText
    {
      get
      {
        return _checkedText;
      }
      set
      {
        // String comparison here is by value, so assigning equal text, or null over null, raises
        // nothing.
        if(_checkedText != value)
        {
          _checkedText = value;

          OnPropertyChanged(CheckedTextProperty);
        }
      }
    }

    public const string UncheckedTextProperty = "UncheckedText";

    public string UncheckedText
    {
      get
      {
        return _uncheckedText;
      }
      set
      {
        if(_uncheckedText != value)
        {
          _uncheckedText = value;

          OnPropertyChanged(UncheckedTextProperty);
        }
      }
    }
  }
}
