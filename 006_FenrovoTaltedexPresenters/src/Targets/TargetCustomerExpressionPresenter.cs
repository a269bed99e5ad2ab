/*
 * Lists the elements of one expression as row items. Each row gets an optional thumbnail path and
 * a color supplied by the caller. Rows can be filtered by name and, optionally, by whether their
 * color marks an achieved customer. ConfigureView picks the title and the thumbnail type from the
 * expression type, and UpdateImagePath later reads that thumbnail type for every row.
 * ProvideListItems loads all elements and calls ElementColorResolver for each one, so the resolver
 * must be set before loading. ApplyFilterCore then narrows the loaded items in memory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Targets
{
    public class TargetCustomerExpressionPresenter : ListPresenter<ExpressionElement, ExpressionElementRowItem, ITargetCustomerExpressionView>
    {
        private readonly IExpressionManager _expressionManager;
        private readonly IPictureManager _pictureManager;
        /// <summary>
        /// Set by ConfigureView and read by UpdateImagePath; the Users case leaves it at whatever
        /// value it already held.
        /// </summary>
        private ThumbnailType _thumbnailType;

        public TargetCustomerExpressionPresenter(IExpressionManager expressionManager, IPictureManager pictureManager)
        {
            _expressionManager = expressionManager;
            _pictureManager = pictureManager;
        }


        /// <summary>
        /// Supplies each row's Color and must be assigned by the opening presenter before load, for
        /// example TargetDetailsPresenter's customer color lookup.
        /// </summary>
        public Func<ExpressionElementRowItem, UXColor> ElementColorResolver { get; set; }

        public override void ConfigureView()
        {
            if (View.CurrentExpression != null)
                switch (View.CurrentExpression.Type)
                {
                    case ExpressionType.Products:
                        View.Title = Resources.Expressions_ProductsSet;
                        _thumbnailType = ThumbnailType.Product;
                        break;
                    case ExpressionType.Customers:
                        View.Title = Resources.Expressions_CustomersSet;
                        _thumbnailType = ThumbnailType.Customer;
                        break;
                    // No thumbnail type is chosen for users, so _thumbnailType keeps its previous
                    // value.
                    case ExpressionType.Users:
                        View.Title = Resources.Expressions_UsersSet;
                        break;
                }
            View.Subtitle = View.CurrentExpression?.Name;
            View.DelayLoad = false;
            View.SetSearchMode(SearchMode.Simple, null);
        }

        protected override async Task OnEndLoadViewDataAsync()
        {
            // Every load starts with the achieved-customer exclusion off, so ApplyFilterCore shows
            // all rows until the view sets it again.
            View.ExcludeAchievedCustomers = false;
            await base.OnEndLoadViewDataAsync();
        }

        protected override BusinessObjectCollection<ExpressionElementRowItem> ProvideListItems()
        {
            // Loads the full element set with an empty search text; name matching is left to
            // ApplyFilterCore.
            var connector = _expressionManager.GetElements(View.CurrentExpression, string.Empty);
            var rows = new List<ExpressionElementRowItem>();
            foreach (var current in connector)
            {
                var item = new ExpressionElementRowItem(current);
                UpdateImagePath(item);
                item.Color = ElementColorResolver(item);
                rows.Add(item);
            }

            var result = new BusinessObjectCollection<ExpressionElementRowItem>(rows);

            return result;
        }




        protected override void ApplyFilterCore()
        {
            IFilterSpecification<ExpressionElementRowItem> txtFilter = null;
            // The name filter applies only when the search bar has text.
            if (!string.IsNullOrEmpty(View.SearchBarText))
                txtFilter = ExpressionElementRowItem.PropertyFilteredBy("Name", View.SearchBarText, false, true);



            if (View.ExcludeAchievedCustomers)
            {
                // Rows count as achieved only through their Color, so this works only when
                // ElementColorResolver returns TargetDetailsPresenter's achieved color for them.
                var notAchievedFilter = ExpressionElementRowItem.PropertyNotEquals("Color", TargetDetailsPresenter.Color_CustomerNumberPerEmployee_Achieved);
                if (txtFilter != null)
                    txtFilter = txtFilter.And(notAchievedFilter);
                else
                    txtFilter = notAchievedFilter;
            }

            // With neither condition active, the filter is removed so every loaded row shows
            // again.
            if (txtFilter != null)
                Items.ApplyFilter(txtFilter);
            else
                Items.RemoveFilter();
        }

        /// <summary>
        /// Unlike ProvideListItems, this passes the current search text to the manager.
        /// </summary>
        protected override BusinessObjectConnector<ExpressionElement> CreateConnector()
        {
            return _expressionManager.GetElements(View.CurrentExpression, View.SearchBarText);
        }

        /// <summary>
        /// Sets only the image path; Color is left as the base row item creates it.
        /// </summary>
        protected override ExpressionElementRowItem CreateRowItem(ExpressionElement current)
        {
            var result = base.CreateRowItem(current);
            UpdateImagePath(result);
            return result;
        }


        private void UpdateImagePath(ExpressionElementRowItem item)
        {
            var id = 0;
            // 255 means no thumbnail, and only the Product case replaces it. For a product row
            // with ID 42, id becomes 42 and genderID becomes 0, so the path is requested. Customer
            // rows and any other type leave ImagePath unchanged.
            var genderID = (byte) 255;

            switch (_thumbnailType)
            {
                case ThumbnailType.Product:
                    id = item.ID;
                    genderID = 0;
                    break;
                case ThumbnailType.Customer:
                    break;
            }

            if (genderID != 255)
                item.ImagePath = _pictureManager.GetThumbnailPath(_thumbnailType, genderID, id);
        }

        protected override string FormatFooter(long count)
        {
            // Passes the noun pair that matches the expression type; any other type falls back to
            // the base footer.
            switch (View.CurrentExpression.Type)
            {
                case ExpressionType.Products:
                    return Utilities.FormatCount(count, Resources.CommonTexts_Product,
                        Resources.CommonTexts_ProductPlural, false);
                case ExpressionType.Customers:
                    return Utilities.FormatCount(count, Resources.CommonTexts_Customer,
                        Resources.CommonTexts_CustomerPlural, false);
                case ExpressionType.Users:
                    return Utilities.FormatCount(count, Resources.CommonTexts_User,
                        Resources.CommonTexts_UserPlural, false);
                default:
                    return base.FormatFooter(count);
            }
        }
    }
}
