/*
 * A label row variant that uses the DetailHtmlItem layout and binds the text widget of its
 * DetailLabelItemView through TextViewHtmlBinding.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Bindings;

namespace Fenrovo.CompactFramework.UI.Controls
{
	/// <summary>
	/// Read-only row that shows its bound value as HTML text.
	/// </summary>
	public class DetailHtmlItem : DetailLabelItem
	{
		#region Ctors

		public DetailHtmlItem() { }

		public DetailHtmlItem(DetailItemDescriptor descriptor)
			: base(descriptor) { }

		#endregion
		#region Overriden properties/methods

		public override int ItemLayoutId
		{
			get { return Resource.Layout.DetailHtmlItem; }
		}

		protected override ITargetBinding CreateBindingInstance()
		{
			var view = ItemView as DetailLabelItemView;
			// When ItemView is null or is not a DetailLabelItemView, no binding is made and null
			// is returned.
			if (view != null)
				return new TextViewHtmlBinding(view.TextViewWidget);
			return null;
		}
		#endregion
	}
}
