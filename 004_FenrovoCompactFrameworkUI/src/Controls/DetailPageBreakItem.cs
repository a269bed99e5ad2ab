using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;

namespace Fenrovo.CompactFramework.UI.Controls
{
  /// <summary>
  /// Represents a line which breaks page into two parts.
  /// </summary>
  public class DetailPageBreakItem : DetailItem
  {
    #region Constructors

    public DetailPageBreakItem()
    {
    }

    public DetailPageBreakItem(DetailItemDescriptor descriptor) : base(descriptor)
    {	    
    }

    #endregion

    /// <summary>
    /// Gets an <see cref="DetailItemDescriptor"/> instance.
    /// </summary>
    protected override DetailItemDescriptor CreateDescriptorInstance()
    {
      return new DetailItemDescriptor();
    }
    
    /// <summary>
    /// Gets layout id of view of this item.
    /// </summary>
    public override int ItemLayoutId
    {
      // Zero means no layout resource is supplied by this item.
      get { return 0; }
    }
    
    /// <summary>
    /// Gets null value.
    /// </summary>
    protected override ITargetBinding CreateBindingInstance()
    {
      // No binding is created, so this row never carries a value.
      return null;
    }
  }
}
