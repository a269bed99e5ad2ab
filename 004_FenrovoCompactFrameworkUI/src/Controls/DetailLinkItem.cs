/*
 * Defines a detail row that carries a command name, copied to and from its
 * DetailLinkItemDescriptor. The row's value is bound as text, and ExecuteCommand asks the parent
 * list to run the command with the item's DataMember.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public class DetailLinkItem : DetailItem
	{
		#region Ctors

		public DetailLinkItem() { }

		public DetailLinkItem(DetailLinkItemDescriptor descriptor)
			: base(descriptor)
		{
			CommandName = descriptor.CommandName;
		}

		#endregion
		#region Properties

		public string CommandName { get; set; }
		#endregion
		#region Overriden properties/methods

		public override int ItemLayoutId
		{
			get { return Resource.Layout.DetailLinkItem; }
		}

		protected internal override string DefaultIconName
		{
			get { return "DetailLinkItem"; }
		}

		protected override DetailItemDescriptor CreateDescriptorInstance()
		{
			return new DetailLinkItemDescriptor();
		}

		/// <summary>
		/// Descriptors of any other type receive only the base properties, and no error is raised.
		/// </summary>
		protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
		{
			base.UpdateDescriptorProperties(descriptor);
			var linkDescriptor = descriptor as DetailLinkItemDescriptor;
			if (linkDescriptor != null)
				linkDescriptor.CommandName = CommandName;
		}

		/// <summary>
		/// As with UpdateDescriptorProperties, a descriptor that is not a DetailLinkItemDescriptor
		/// leaves CommandName unchanged.
		/// </summary>
		protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
		{
			base.UpdateFromDescriptor(descriptor);
			var linkDescriptor = descriptor as DetailLinkItemDescriptor;
			if (linkDescriptor != null)
			{
				CommandName = linkDescriptor.CommandName;
			}
		}

		protected override ITargetBinding CreateBindingInstance()
		{
			var view = ItemView as DetailLinkItemView;
			if (view != null)
				return new UI.Bindings.TextViewTextBinding(view.TextViewWidget);
			return null;
		}
		#endregion
		#region Commanding

		/// <summary>
		/// The call is made even when CommandName is null or empty; what happens then is up to the
		/// parent's TryExecuteCommand.
		/// </summary>
		internal void ExecuteCommand()
		{
			Parent.TryExecuteCommand(CommandName, DataMember);
		}
		#endregion
	}
}
