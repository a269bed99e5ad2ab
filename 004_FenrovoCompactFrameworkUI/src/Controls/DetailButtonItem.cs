/*
 * A detail item shown with the button layout that runs a command looked up by name from its
 * parent's command provider. The command name travels through the descriptor both ways: the
 * descriptor constructor reads it, UpdateDescriptorProperties writes it out, and
 * UpdateFromDescriptor reads it back. The item holds no value binding.
 */
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
  public class DetailButtonItem : DetailItem
  {
    #region ctor

    public DetailButtonItem()
    {
    }

    public DetailButtonItem(DetailButtonItemDescriptor descriptor) : base(descriptor)
    {
      CommandName = descriptor.CommandName;
    }

    #endregion

    public override int ItemLayoutId
    {
      get
      {
        return Resource.Layout.DetailButtonItem;
      }
    }

    protected override DetailItemDescriptor CreateDescriptorInstance()
    {
      return new DetailButtonItemDescriptor();
    }

    protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
    {
      base.UpdateDescriptorProperties(descriptor);

      // The "as" cast gives null for a descriptor of another type, in which case only the base
      // properties are written.
      DetailButtonItemDescriptor buttonDescriptor = descriptor as DetailButtonItemDescriptor;
      if (buttonDescriptor != null)
      {
        buttonDescriptor.CommandName = CommandName;
      }
    }

    protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
    {
      base.UpdateFromDescriptor(descriptor);

      DetailButtonItemDescriptor buttonDescriptor = descriptor as DetailButtonItemDescriptor;
      if (buttonDescriptor != null)
      {
        CommandName = buttonDescriptor.CommandName;
      }
    }

    /// <summary>
    /// A button carries a command name rather than a value, so no binding target is created.
    /// </summary>
    protected override Bindings.ITargetBinding CreateBindingInstance()
    {
      return null;
    }

    public string CommandName { get; set; }

    /// <summary>
    /// Parent must be set, or reading CommandProvider throws. An unknown name, or a command whose
    /// CanExecute is false, does nothing.
    /// </summary>
    internal void ExecuteCommand()
    {
      var command = Parent.CommandProvider.GetCommand(CommandName);
      if (command != null)
      {
        if (command.CanExecute())
        {
          command.Execute();
        }
      }
    }
  }
}
