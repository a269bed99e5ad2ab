/*
 * Builds the product detail screen for sale lines: code, units, quantities, a series link and
 * comments, then a price-information section, a general page with the image link and custom
 * attributes. It also registers the batch, series, image and link commands. RefreshCurrentProduct
 * shows the series link only for products that have series.
 */
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Sales
{
	public class MakeSaleProductPresenter : OperationProductPresenter<IMakeSaleProductView>
	{
		public MakeSaleProductPresenter(IOperationService operationService)
			: base(operationService)
		{
		}

		#region Configuring

		protected override void ConfigureHeaderView()
		{
			View.BeginUpdateHeaderLayout(true);

			ConfigureCode();
			ConfigureMeasureUnits();
			ConfigureQuantities();
			View.AddHeaderLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_SeriesPlural, "Series") { ImageName="OperationSeries" });
			ConfigureComments();

			View.AddHeaderSeparatorItem(new DetailSeparatorItemDescriptor(Resources.Operations_PriceInfo));

			ConfigureCurrencyPrices();
			ConfigurePriceInfoRegion(PriceInfoRegion.General);
			ConfigurePriceInfoRegion(PriceInfoRegion.Main);
			ConfigureVAT();

			View.AddHeaderPageBreakItem(new DetailItemDescriptor(Resources.CommonTexts_General));

			ConfigureImageLink();
			AddCustomAttributes();

			// Commands are registered by name so header items can bind to them.
			RegisterCommand("EditBatchesCommand", EditBatchesCommand);
			RegisterCommand("EditProductSeriesCommand", EditProductSeriesCommand);
			RegisterCommand("EditBatchesAndSeriesCommand", EditBatchesAndSeriesCommand);
			RegisterCommand("ShowImageCommand", ShowImageCommand);
			RegisterCommand("ShowLinkCommand", ShowLinkCommand);

			View.EndUpdateHeaderLayout(false);
		}

		protected override void RefreshCurrentProduct()
		{
			base.RefreshCurrentProduct();
			// Runs after the base refresh, so _productItem refers to the product just loaded.
			View.SetHeaderItemVisible("Series", _productItem.HasSeries);
		}

		#endregion
	}
}
