/*
 * Draws one order as a document row card for the orders presenter. OnUpdate fills the texts,
 * icons, status and value and weight info from the OrderRowItem. The base class's properties panel
 * asks ProvideDisplayProperties for the keys to show, then asks GetDisplayPropertyInfo for each
 * key's title, text and color. Presenter flags decide which optional widgets and properties
 * appear.
 */
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Properties;
using ResourcesStrings = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Orders
{
	internal class OrderRowItemHolder : DocumentRowItemHolder<OrderRowItem, OrdersPresenter>
	{
		// This constructor is called by the GC to recreate this instance after its underlying Dalvik object has been destroyed
		public OrderRowItemHolder(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public OrderRowItemHolder(View itemView, OrdersPresenter presenter) : base(itemView, presenter)
		{
		}

		public override void InitializeViews()
		{
			base.InitializeViews();

			this.Info1Widget.SetVisible(true, false);
			this.Info2Widget.SetVisible(true, false);

			// When pending orders are allowed, Info3 and the right spacer are shown. Otherwise
			// Info3 is hidden and the spacer is shown only on non-phone layouts.
			if (Presenter.AllowPendingOrders)
			{
				this.Info3Widget.SetVisible(true, true);
				this.SpaceRightWidget.SetVisible(true, true);
			}
			else
			{
				this.Info3Widget.SetVisible(false, IsRenderedOnPhone);
				this.SpaceRightWidget.SetVisible(!IsRenderedOnPhone, false);
			}

			CreatePropertiesPanel(0, 0);
		}

		protected override IList<string> ProvideDisplayProperties()
		{
			// The order of this list is the order in the panel. Each key needs a matching case in
			// GetDisplayPropertyInfo, because an unmatched key returns a null title and text.
			IList<string> properties = new List<string>
			{
				"Depot",
				"ManagementUnit"
			};

			if (Presenter.ShouldDisplayDistributors)
			{
				properties.Add("Distributor");
			}

			if (Presenter.ShouldDisplayBanks)
			{
				properties.Add("Bank");
			}

			properties.Add("PaymentType");
			properties.Add("FormattedValue");
			properties.Add("FormattedVATValue");
			properties.Add("FormattedDeliveredTotalValue");

			return properties;
		}

		protected override (string, string, Android.Graphics.Color) GetDisplayPropertyInfo(OrderRowItem item, string dataMember)
		{
			string title = null;
			string text = null;
			var textColor = UIHelper.TextColor;

			switch (dataMember)
			{
				case "Depot":
					{
						title = ResourcesStrings.CommonTexts_Depot;
						text = item.Depot;
						break;
					}

				case "ManagementUnit":
					{
						title = ResourcesStrings.CommonTexts_ManagementUnit;
						text = item.ManagementUnit;
						break;
					}

				case "Distributor":
					{
						title = ResourcesStrings.CommonTexts_Distributor;
						text = item.Distributor;
						break;
					}

				case "Bank":
					{
						title = ResourcesStrings.CommonTexts_Bank;
						text = item.Bank;
						break;
					}

				case "PaymentType":
					{
						title = ResourcesStrings.CommonTexts_PaymentType;
						text = item.PaymentType;
						break;
					}

				case "FormattedValue":
					{
						title = ResourcesStrings.CommonTexts_Value;
						text = item.FormattedValue;
						break;
					}

				case "FormattedVATValue":
					{
						title = ResourcesStrings.CommonTexts_VATValue;
						text = item.FormattedVATValue;
						break;
					}

				case "FormattedDeliveredTotalValue":
					{
						// Orders without delivery info get an empty title and text rather than
						// nulls.
						if (item.HasDeliveredInfo)
						{
							title = ResourcesStrings.CommonTexts_Delivered;
							text = item.FormattedDeliveredTotalValue;
							// Only the delivered total is drawn in the primary color; every other
							// property keeps the default text color.
							textColor = UIHelper.PrimaryColor;
						}
						else
						{
							title = text = string.Empty;
						}

						break;
					}
			}

			return (title, text, textColor);
		}

		protected override async Task OnPerformMenuActionAsync(NavigationAction action, OrderRowItem item)
		{
			await Presenter.PerformActionAsync(action, item);
		}

		protected override void OnUpdate(OrderRowItem item, bool isExpanded, string highlightedText)
		{
			this.UpdateSelection(item, item.BusinessObject.IsActive);

			this.SetIcon(item.IsRetail ? Resource.Drawable.RetailOrderIndicator : Resource.Drawable.UserIndicator);

			// The small icon is shown only for orders that are synchronized or have a derogation.
			this.IconSmallWidget.SetVisible(item.IsSynchronized || item.HasDerogation, true);

			// Icon for Sincronized Order
			int? iconSmallId = item.IsSynchronized ? Resource.Drawable.Doc37SmallIcon : 0;
			bool drawIconWithWarningColor = false;

			// A derogation's status picks the icon, with the plain variant for synchronized orders
			// and the red variant otherwise. Any other status keeps the icon chosen above from the
			// synchronization state.
			if (item.HasDerogation)
			{
				switch (item.BusinessObject.Derogation.DerogationStatus)
				{
					case DerogationStatus.Accepted:
					{
						iconSmallId = item.IsSynchronized ? Resource.Drawable.Doc37DerogationValueAcceptedSmallIcon : Resource.Drawable.Doc37DerogationValueAcceptedRedSmallIcon;

						break;
					}

					case DerogationStatus.Rejected:
					{
						iconSmallId = item.IsSynchronized ? Resource.Drawable.Doc37DerogationValueRejectedSmallIcon : Resource.Drawable.Doc37DerogationValueRejectedRedSmallIcon;

						break;
					}

					case DerogationStatus.Pending:
					{
						// A pending derogation also draws the total value and weight info in the
						// warning color.
						drawIconWithWarningColor = true;
						iconSmallId = item.IsSynchronized ? Resource.Drawable.Doc37DerogationValuePendingSmallIcon : Resource.Drawable.Doc37DerogationValuePendingRedSmallIcon;

						break;
					}
				}
			}

			// The value 0 comes from an order that is not synchronized and has no matching
			// derogation status.
			this.IconSmallWidget.SetIcon(iconSmallId ?? 0);

			Text1Widget.Text = item.Customer;

			// The Today category shows only the time; other categories show date and time.
			StringBuilder text2SB = new StringBuilder((Presenter.View.SelectedCategory == DocumentsCategory.Today ? item.FormattedOrderTime : item.FormattedOrderDateTime));

			// For orders taken by another employee, that employee's name follows the date. It goes
			// on a new line on phones and after ten spaces otherwise.
			if (item.IsTakenByOtherEmployee)
			{
				if (IsRenderedOnPhone)
				{
					text2SB.AppendLine();
				}
				else
				{
					text2SB.Append(' ', 10);
				}

				text2SB.Append(item.Employee);
			}

			Text2Widget.Text = text2SB.ToString();

			SetDetailsCount(item.FormattedProductsCount);

			// Unfinished orders show their status in the primary color and all others in the
			// secondary color.
			SetStatus(item.Status, item.IsUnfinished ? UIHelper.PrimaryColor : UIHelper.SecondaryColor);

			SetInfo(
				Info1Widget,
				ResourcesStrings.CommonTexts_TotalValue,
				item.FormattedTotalValue,
				drawIconWithWarningColor ? UIHelper.WarningColor : UIHelper.PrimaryColor
			);

			SetInfo(
				Info2Widget,
				ResourcesStrings.CommonTexts_Weight,
				item.FormattedWeight,
				drawIconWithWarningColor ? UIHelper.WarningColor : UIHelper.PrimaryColor
			);

			_documentActions = Presenter?.ProvideDocumentActions(item);

			// Hidden when there is no presenter, which leaves _documentActions null.
			ButtonOptionsWidget.SetVisible(_documentActions?.Items.Count > 0);

			UpdatePropertiesPanel(item);
		}
	}
}
