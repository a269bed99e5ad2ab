/*
 * Builds a tabbed product page. ConfigureView adds the tabs and registers the link command.
 * OnLoadDataAsync reads the product, its links, its measure units and, when wanted, the current
 * discounts on a thread-pool thread. It then builds the General and Other layouts, binds the data
 * and selects the first tab. Each link's URL is attached to the product as a dynamic property
 * named LinkDataMemberPrefix plus the link ID. The link items use that name as their data member,
 * and the command gets the name back to find the link. RebindData does nothing until the product
 * has been loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Products
{
    /// <summary>
    /// Product page in tabs: General (code, names, classification and the product's links),
    /// Other (units, weight, sort code) and, when the view asks for it, the discounts current for
    /// the customer. A link item opens its URL through the view.
    /// </summary>
    public class ProductDetailsPresenter : ViewPresenter<IProductDetailsView>
    {
        /// <summary>
        /// Ties the link items built in ConfigureGeneralTab to the handler registered in
        /// ConfigureView. Both places must use the same name.
        /// </summary>
        private const string OpenProductLinkCommand = "OpenProductLink";
        /// <summary>
        /// PrepareData, ConfigureGeneralTab and OpenProductLink all build link member names from
        /// this prefix plus the link ID, so all three must build them the same way.
        /// </summary>
        private const string LinkDataMemberPrefix = "ProductLink";

        private readonly IOperationService _operationService;

        private ProductInfo _product;
        private List<ProductLinkInfo> _productLinks;
        private List<ProductMeasureUnitInfo> _measureUnits;
        private BusinessObjectCollection<DiscountInfoRowItem> _discounts;

        public ProductDetailsPresenter(IOperationService operationService)
        {
            _operationService = operationService;
        }

        /// <summary>
        /// Tab keys are the names of the enum members. The same key addresses a tab in AddTab,
        /// SetTabDataSource, SelectTab and the layout calls.
        /// </summary>
        private static string General => TabProductDetails.General.ToString();
        private static string Other => TabProductDetails.Other.ToString();
        private static string Discounts => TabProductDetails.Discounts.ToString();

        /// <summary>
        /// Discounts need both the view's flag and a customer. ConfigureView, PrepareData and
        /// RebindData all check this same condition, so the discounts tab, its data and its binding
        /// appear together.
        /// </summary>
        private bool ShouldDisplayDiscounts => View.ShouldDisplayDiscounts && View.CustomerID != null;

        public override void ConfigureView()
        {
            View.Title = Resources.Product_DetailsTitle;
            View.NeedsSavingConfirmation = false;

            View.AddTab(new TabInfo(General, Resources.CommonTexts_General));
            View.AddTab(new TabInfo(Other, Resources.CommonTexts_Other));
            if (ShouldDisplayDiscounts)
                View.AddTab(new TabInfo(Discounts, Resources.CommonTexts_DiscountPlural));

            RegisterCommand(OpenProductLinkCommand, new RelayCommand<string>(OpenProductLink));
        }

        public override void RebindData()
        {
            // Called before loading has finished, there is nothing to bind yet.
            if (_product == null)
                return;
            View.SetTabDataSource(General, _product);
            // General and Other both bind to the same product object. Their items differ only in
            // the layout built for each tab.
            View.SetTabDataSource(Other, _product);
            if (ShouldDisplayDiscounts)
                View.SetTabDataSource(Discounts, _discounts);
        }

        protected override async Task OnLoadDataAsync()
        {
            // The data reads run on a thread-pool thread. The subtitle, layout and binding steps
            // below run only after all of the reads have finished.
            await Task.Run(() => PrepareData());

            View.Subtitle = _product.Name;

            ConfigureGeneralTab();
            ConfigureOtherTab();
            RebindData();
            // Index 0 is General, because General is the first tab added in ConfigureView.
            View.SelectTab(0);
        }

        private void PrepareData()
        {
            _product = ProductInfo.GetByID(View.ProductID, true);
            // Sorted by Position, so the link items appear in that order on the General tab.
            _productLinks = ProductLinkInfo.GetByProductID(View.ProductID).OrderBy(link => link.Position).ToList();
            foreach (var link in _productLinks)
                _product.AddDynamicProperty(LinkDataMemberPrefix + link.ID, null, link.Url);
            // Asks for the units of this one product only, passing it in a one-element array.
            _measureUnits = ProductMeasureUnitInfo.GetByProductIDs(new[] { View.ProductID });
            if (ShouldDisplayDiscounts)
            {
                // Discount rows are built only when the discounts tab exists. Otherwise _discounts
                // stays null and is never bound.
                _discounts = new BusinessObjectCollection<DiscountInfoRowItem>(
                    _operationService.PriceManager.GetCurrentDiscounts().Select(discount => new DiscountInfoRowItem(discount)).ToList());
            }
        }

        private void ConfigureGeneralTab()
        {
            // Every BeginUpdateLayout has a matching EndUpdateLayout at the end of the method.
            View.BeginUpdateLayout(General, true);

            View.AddLabelItem(General, new DetailTextItemDescriptor(Resources.CommonTexts_Code, ProductInfo.CodeProperty));
            View.AddLabelItem(General, new DetailTextItemDescriptor(Resources.CommonTexts_Name, "Name"));
            View.AddLabelItem(General, new DetailTextItemDescriptor(Resources.Product_DetailsShortName, ProductInfo.ShortNameProperty));

            // Only the filters that are set are joined. For example, Filter1 "Food" and Filter3
            // "Dairy" with Filter2 null give "Food / Dairy". When no filter is set, no Group row
            // is added.
            var filters = new[] { _product.Filter1, _product.Filter2, _product.Filter3 }.Where(filter => filter != null).ToList();
            if (filters.Count > 0)
            {
                View.AddLabelItem(General, new DetailTextItemDescriptor(Resources.CommonTexts_Group)
                {
                    Text = string.Join(" / ", filters.Select(filter => filter.Name)),
                    TextDetached = true
                });
            }

            if (_productLinks.Count > 0)
            {
                // The separator and the link items are added only when the product has links.
                View.AddSeparatorItem(General, new DetailSeparatorItemDescriptor(Resources.CommonTexts_Other));
                foreach (var link in _productLinks)
                {
                    View.AddLinkItem(General, new DetailLinkItemDescriptor(link.Name, LinkDataMemberPrefix + link.ID)
                    {
                        CommandName = OpenProductLinkCommand,
                        Text = link.Url,
                        TextDetached = true
                    });
                }
            }

            View.EndUpdateLayout(General);
        }

        private void ConfigureOtherTab()
        {
            View.BeginUpdateLayout(Other, true);

            // The product's own unit is looked up among its measure units. If it is not there,
            // CreateBaseMeasureUnit builds one from the product's MeasureUnitID.
            var baseUnit = _measureUnits.FirstOrDefault(unit => unit.ID == _product.MeasureUnitID)
                ?? ProductMeasureUnitInfo.CreateBaseMeasureUnit(_product.MeasureUnitID);
            View.AddLabelItem(Other, new DetailTextItemDescriptor(Resources.CommonTexts_MeasureUnit)
            {
                Text = baseUnit.Name,
                TextDetached = true
            });

            // Every other unit of the product shows as its equivalence to the base unit.
            foreach (var measureUnit in _measureUnits.Where(unit => unit.ID != baseUnit.ID))
            {
                View.AddLabelItem(Other, new DetailTextItemDescriptor(measureUnit.Name)
                {
                    Text = ProductMeasureUnitInfo.GetFormattedConversion(measureUnit, baseUnit),
                    TextDetached = true
                });
            }

            // Weight is bound to the product through the property name, unlike the unit rows
            // above, whose text is set directly.
            View.AddLabelItem(Other, new DetailTextItemDescriptor(Resources.CommonTexts_Weight, ProductInfo.WeightProperty));

            View.EndUpdateLayout(Other);
        }

        private void OpenProductLink(string dataMember)
        {
            // The command passes the data member, and the link is found by rebuilding the prefix
            // plus ID. Before loading, _productLinks is null. In that case, or when the link is
            // unknown or has an empty URL, nothing is opened.
            var link = _productLinks?.FirstOrDefault(item => LinkDataMemberPrefix + item.ID == dataMember);
            if (!string.IsNullOrEmpty(link?.Url))
                View.OpenProductLink(link.Url);
        }
    }
}
