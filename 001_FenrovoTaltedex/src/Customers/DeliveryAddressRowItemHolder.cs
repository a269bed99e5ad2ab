/*
 * A row holder for the delivery address list. The first text shows the delivery info, the second
 * shows a default-address label only for the default address, and tapping the first text asks the
 * presenter to show that address. The presenter is held through a weak reference, so a holder does
 * not keep it alive. When the presenter's view does not save data changes, the check box is
 * hidden. The row's selection follows the business object's IsActive flag.
 */
using System;
using Android.Runtime;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Customers
{
	internal class DeliveryAddressRowItemHolder : DataListRowItemViewHolder<DeliveryAddressRowItem>
	{
		#region Constructors

		/// <summary>
		/// The constructor for wrapping an existing Java object from its handle. It does not set a
		/// presenter.
		/// </summary>
		public DeliveryAddressRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{

		}

		public DeliveryAddressRowItemHolder(View itemView, DeliveryAddressesPresenter presenter)
			: base(itemView)
		{
			_presenterRef = new WeakReference<DeliveryAddressesPresenter>(presenter);
		}

		#endregion

		#region Fields and Properties

		private readonly WeakReference<DeliveryAddressesPresenter> _presenterRef;
		protected DeliveryAddressesPresenter Presenter
		{
			get
			{
				DeliveryAddressesPresenter presenter;
				// Gives null once the presenter has been collected.
				if (_presenterRef.TryGetTarget(out presenter))
				{
					return presenter;
				}
				return null;
			}
		}

		internal KeyboardHandler KeyboardHandler { get; set; }

		#endregion

		#region Overrides

		public override void InitializeViews()
		{
			base.InitializeViews();

			// Stays hidden until OnUpdate binds a default address.
			this.Text2Widget.SetVisible(false);
			this.Text1Widget.Click += OnText1WidgetClick;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaches the handler that InitializeViews added.
				this.Text1Widget.Click -= OnText1WidgetClick;
			}

			base.Dispose(disposing);
		}

		private async void OnText1WidgetClick(object sender, EventArgs e)
		{
			// A tap on a holder with no bound delivery address item does nothing.
			var item = this.BindedItem as DeliveryAddressRowItem;
			if (item != null)
			{
				await Presenter.ShowAddressAsync(item);
			}
		}

		protected override void OnUpdate(DeliveryAddressRowItem item, bool isExpanded, string highlightedText)
		{
			this.Text1Widget.SetText(item.DeliveryInfo);

			if (item.IsDefault)
			{
				this.Text2Widget.SetText(Taltedex.Properties.Resources.DeliveryAddress_DefaultAddress);
				this.Text2Widget.SetVisible(true);
			}
			else
			{
				// Holders are reused for other rows, so the label is cleared and hidden rather
				// than left over from an earlier default address.
				this.Text2Widget.SetText(string.Empty);
				this.Text2Widget.SetVisible(false);
			}

			// When the list does not save data changes, the selection check box is hidden.
			if (!this.Presenter.View.ShouldSaveDataChanges)
			{
				this.CheckBoxWidget.SetVisible(false);
			}

			// Selection state is driven by the business object's IsActive flag.
			UpdateSelection(item, item.BusinessObject.IsActive);
		}

		#endregion
	}
}
