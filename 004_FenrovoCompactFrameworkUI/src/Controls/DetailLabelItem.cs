/*
 * Defines a read-only detail row that shows its bound value as text. It picks its layout and
 * default icon, and binds the value into the label view's text widget after converting it to a
 * string.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public class DetailLabelItem : DetailItem
	{
		#region Ctors

		public DetailLabelItem() { }

		public DetailLabelItem(DetailItemDescriptor descriptor)
			: base(descriptor) { }

		#endregion
		#region Overriden properties/methods

		public override int ItemLayoutId
		{
			get { return Resource.Layout.DetailLabelItem; }
		}

		protected internal override string DefaultIconName
		{
			get { return "DetailLabelItem"; }
		}

		protected override DetailItemDescriptor CreateDescriptorInstance()
		{
			return new DetailItemDescriptor();
		}

		/// <summary>
		/// Returns null while ItemView is not a DetailLabelItemView, so no binding exists until
		/// that view is present.
		/// </summary>
		protected override ITargetBinding CreateBindingInstance()
		{
			var view = ItemView as DetailLabelItemView;
			if (view != null)
				return new UI.Bindings.TextViewTextBinding(view.TextViewWidget);
			return null;
		}

		protected override void UpdateBindingTarget(ITargetBinding binding, object value)
		{
			base.UpdateBindingTarget(binding, TypeHelper.ConvertValue(value, typeof(string)));
		}
		#endregion
	}
}
