/*
 * Builds the header layout of the product detail view used while taking an order, on top of the
 * shared operation product presenter, which receives the operation service. ConfigureHeaderView
 * adds the code, unit, quantity, price, VAT and comment items, then the price-info regions and the
 * image link behind page-break items, and finally registers the image and link commands.
 */
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Orders
{
	public class TakeOrderProductPresenter : OperationProductPresenter<ITakeOrderProductView>
	{
		public TakeOrderProductPresenter(IOperationService operationService)
			: base(operationService)
		{
		}

		protected override void ConfigureHeaderView()
		{
			// Header items are added only between this call and the EndUpdateHeaderLayout call
			// that closes the method.
			View.BeginUpdateHeaderLayout(true);
			ConfigureCode();
			ConfigureMeasureUnits();
			ConfigureQuantities();
			ConfigureCurrencyPrices();
			ConfigureVAT();
			ConfigureComments();

			// This page-break item, captioned General, comes right before the three price-info
			// regions: general, main order and retail order.
			View.AddHeaderPageBreakItem(new DetailItemDescriptor(Resources.CommonTexts_General));
			ConfigurePriceInfoRegion(PriceInfoRegion.General, Resources.CommonTexts_General);
			ConfigurePriceInfoRegion(PriceInfoRegion.Main, Resources.Operations_MainOrder);
			ConfigurePriceInfoRegion(PriceInfoRegion.Retail, Resources.Operations_RetailOrder);

			View.AddHeaderPageBreakItem(new DetailItemDescriptor(Resources.Operations_PriceInfo));
			ConfigureImageLink();

			AddCustomAttributes();

			RegisterCommand("ShowImageCommand", ShowImageCommand);
			RegisterCommand("ShowLinkCommand", ShowLinkCommand);

			View.EndUpdateHeaderLayout(false);
		}
	}
}
