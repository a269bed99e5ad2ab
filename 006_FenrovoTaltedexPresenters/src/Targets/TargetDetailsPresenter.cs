/*
 * Shows one target's details: a label and link layout bound to TargetRowItem, a progress chart,
 * and, except for SalesPerCustomer targets, a tab with the target's ranking. The two link items
 * run commands registered in ConfigureView, and these open the customer or product expression in a
 * separate view. For CustomerNumberPerEmployee targets, those views get a color resolver backed by
 * a per-ID color map. Each map is built on first use from achievement records and product counts,
 * dropped at the start of each load and cleared on unload. ConfigureView and
 * OnBeginLoadViewDataAsync set up the view before OnLoadDataAsync fills it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Targets;
using Fenrovo.Taltedex.Presenters.Expressions;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Targets
{
    public class TargetDetailsPresenter : ViewPresenter<ITargetDetailsView>
    {
        public TargetDetailsPresenter(ITargetManager targetManager)
        {
            _targetManager = targetManager;
        }

        /// <summary>
        /// Fallback color for any element ID missing from a color map.
        /// </summary>
        private static readonly UXColor Color_DefaultEspressionProducts = UXColor.Black;

        /// <summary>
        /// Achieved is also used by TargetCustomerExpressionPresenter's filter, which hides rows
        /// carrying exactly this color.
        /// </summary>
        internal static readonly UXColor Color_CustomerNumberPerEmployee_Achieved = UXColor.Green;
        internal static readonly UXColor Color_CustomerNumberPerEmployee_InProgress = UXColor.LightGreen;
        internal static readonly UXColor Color_CustomerNumberPerEmployee_EmptyProgress = UXColor.Black;
        internal static readonly UXColor Color_CustomerNumberPerEmployee_NoAchieved = UXColor.LightGray;
        private readonly ITargetManager _targetManager;

        /// <summary>
        /// Maps customer ID to color; it is built lazily by BuildCustomersColor, and null means not
        /// yet built.
        /// </summary>
        private SortedList<int, UXColor> _colorCustomers;
        /// <summary>
        /// Maps product ID to color for View.CustomerID; it is built lazily by BuildProductsColor.
        /// </summary>
        private SortedList<int, UXColor> _colorProducts;

        /// <summary>
        /// Must be set before ConfigureView, because its BusinessObject is dereferenced there and
        /// during load without a null check.
        /// </summary>
        public TargetInfoRowItem TargetRowItem { get; set; }

        public override void ConfigureView()
        {
            // These command names must match the CommandName of the link items added in
            // OnBeginLoadViewDataAsync.
            RegisterCommand("ShowCustomerExpressionAsync", new RelayCommand(async () => await ShowCustomerExpressionAsync()));
            RegisterCommand("ShowProductExpressionAsync", new RelayCommand(async () => await ShowProductExpressionAsync()));

            View.Title = Resources.Targets_DetailsCaption;
            // With a customer, the subtitle is the target name, a dash and the customer name; if
            // the customer lookup returns null, it ends with the bare separator.
            if (View.CustomerID.HasValue)
                View.Subtitle = TargetRowItem?.Name + " - " +
                                (CustomerInfo.GetByID(View.CustomerID.Value, false))?.Name;
            else
                View.Subtitle = TargetRowItem?.Name;

            View.AddTab(new TabInfo(nameof(TabTargets.Details), Resources.Targets_Details));
            View.AddTab(new TabInfo(nameof(TabTargets.Chart), Resources.Targets_Chart));
            // The Top tab uses the same condition as the LoadTop call in OnLoadDataAsync, so the
            // tab exists exactly when its data is loaded.
            if (TargetRowItem.BusinessObject.Type != TargetType.SalesPerCustomer)
                View.AddTab(new TabInfo(nameof(TabTargets.Top), Resources.Targets_Top));
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            await base.OnBeginLoadViewDataAsync();
            // Dropping the color maps makes the next link tap after each load rebuild them from
            // current data.
            _colorCustomers = null;
            _colorProducts = null;

            // Each descriptor's second argument is the TargetRowItem property it binds to, and
            // UpdateDetailsVisibility refers to items by these same names.
            View.BeginUpdateTargetDetailsLayout();
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Name, "Name"));
            View.AddTargetDetailsLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_CustomerPlural,
                "CustomerExpressionName") {CommandName = "ShowCustomerExpressionAsync" });
            View.AddTargetDetailsLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_ProductPlural,
                "ProductsExpressionName") {CommandName = "ShowProductExpressionAsync" });

            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_StartDate,
                "FormattedStartDate"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_EndDate,
                "FormattedEndDate"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Target, "FormattedTarget"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_ProductsSold,
                "ProductsSoldInfo"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_MissingSaleDays,
                "MissingSalesDays"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_Achieved, "FormattedAchieved"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_AchievedPercent,
                "FormattedAchievedPercent"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_Remaining, "RemainingTarget"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_DailyTarget,
                "FormattedDailyTarget"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_DailyAchieved,
                "FormattedDailyAchieved"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_DailyAchievedPercent,
                "FormattedDailyAchievedPercent"));
            View.AddTargetDetailsLabelItem(new DetailItemDescriptor(Resources.Targets_Top, "RankNo"));

            View.EndUpdateTargetDetailsLayout(false);
        }

        public override void RebindData()
        {
        }

        protected override Task OnLoadDataAsync()
        {
            // Applies the type-dependent visibility before the data is bound.
            UpdateDetailsVisibility(TargetRowItem.BusinessObject.Type);
            View.SetTargetDetailsBindingData(TargetRowItem);

            // The chart gets the achieved fraction: Achieved 75 and Target 100 give 0.75. A zero
            // target would mean dividing by zero, so -1 is passed instead.
            if (TargetRowItem.BusinessObject.Target != 0)
                View.SetChartValues(TargetRowItem.BusinessObject.Achieved / TargetRowItem.BusinessObject.Target);
            else
                View.SetChartValues(-1M);

            if (TargetRowItem.BusinessObject.Type != TargetType.SalesPerCustomer)
                LoadTop();

            // Index 0 is the Details tab, the first one added in ConfigureView.
            View.SelectTab(0);
            // All work here is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            _colorProducts?.Clear();
            _colorProducts = null;

            _colorCustomers?.Clear();
            _colorCustomers = null;
        }

        private void UpdateDetailsVisibility(TargetType type)
        {
            View.BeginUpdateTargetDetailsLayout();
            // SalesPerCustomer hides the rank, the customer set and the daily figures. The daily
            // percent shows only for SalesPerAgent, and products sold and missing days show only
            // for CustomerNumberPerEmployee.
            View.SetTargetDetailsItemVisible("RankNo", type != TargetType.SalesPerCustomer);
            View.SetTargetDetailsItemVisible("CustomerExpressionName", type != TargetType.SalesPerCustomer);
            View.SetTargetDetailsItemVisible("FormattedDailyTarget", type != TargetType.SalesPerCustomer);
            View.SetTargetDetailsItemVisible("FormattedDailyAchieved", type != TargetType.SalesPerCustomer);
            View.SetTargetDetailsItemVisible("FormattedDailyAchievedPercent", type == TargetType.SalesPerAgent);
            View.SetTargetDetailsItemVisible("ProductsSoldInfo", type == TargetType.CustomerNumberPerEmployee);
            View.SetTargetDetailsItemVisible("MissingSalesDays", type == TargetType.CustomerNumberPerEmployee);
            View.EndUpdateTargetDetailsLayout(false);
        }

        private void LoadTop()
        {
            // Ranking rows are fetched by target ID and wrapped as row items for the Top tab.
            IList<TargetRankInfo> top = TargetRankInfo.GetTargetTop(TargetRowItem.ID);
            List<TargetRankInfoRowItem> rowTop = new List<TargetRankInfoRowItem>();
            foreach (TargetRankInfo tri in top) rowTop.Add(new TargetRankInfoRowItem(tri));
            View.SetTopDataBinding(rowTop);
        }

        private async Task ShowCustomerExpressionAsync()
        {
            // The view lock stops a second tap from opening another view while one is in progress.
            // Once the lock is acquired, the finally block releases it, also after an exception.
            if (!AquireViewLock()) return;
            try
            {
                // Only CustomerNumberPerEmployee targets use the filterable view with achievement
                // colors; other types open the plain expression view with no resolver.
                if (TargetRowItem.BusinessObject.Type == TargetType.CustomerNumberPerEmployee)
                {
                    if(_colorCustomers== null)
                        BuildCustomersColor();

                    await ShowFilterExpressionDetailsAsync(TargetRowItem.BusinessObject.CustomerExpression,
                        GetCustomerExpressionElementColor);
                } else
                   await ShowExpressionDetailsAsync(TargetRowItem.BusinessObject.CustomerExpression, null);
            }
            catch (Exception ex)
            {
                await View.HandleExceptionAsync(ex);
            }
            finally
            {
                ReleaseViewLock();
            }
        }
    

        private async Task ShowProductExpressionAsync()
        {
            if (!AquireViewLock()) return;
            try
            {
                Func<ExpressionElementRowItem, UXColor> colorResolver = null;
                // Product colors need both this target type and a selected customer, since
                // achievement is looked up per customer; otherwise the resolver stays null.
                if (TargetRowItem.BusinessObject.Type == TargetType.CustomerNumberPerEmployee)
                    if (View.CustomerID != null)
                    {
                        if (_colorProducts == null)
                            BuildProductsColor();

                        colorResolver = GetProductExpressionElementColor;
                    }

                await ShowExpressionDetailsAsync(TargetRowItem.BusinessObject.ProductExpression, colorResolver);
            }
            catch (Exception ex)
            {
                await View.HandleExceptionAsync(ex);
            }finally
            {
                ReleaseViewLock();
            }
        }


        private async Task ShowExpressionDetailsAsync(ExpressionInfo expression,
            Func<ExpressionElementRowItem, UXColor> colorResolver)
        {
            // A target without this expression opens nothing.
            if (expression == null)
                return;

            // The view is disposed once DisplayPresentationViewAsync completes.
            using (var expressionView = GetView<IExpressionView>())
            {
                expressionView.CurrentExpression = expression;
                // The resolver is handed over only when the view's presenter is an
                // ExpressionPresenter.
                if(expressionView.Presenter is ExpressionPresenter epre)
                    epre.ElementColorResolver = colorResolver;

                await View.DisplayPresentationViewAsync(expressionView);
            }
        }

        private async Task ShowFilterExpressionDetailsAsync(ExpressionInfo expression,
            Func<ExpressionElementRowItem, UXColor> colorResolver)
        {
            if (expression == null)
                return;

            using (var expressionView = GetView<ITargetCustomerExpressionView>())
            {
                expressionView.CurrentExpression = expression;
                // Hands over the resolver that TargetCustomerExpressionPresenter calls for every
                // row in ProvideListItems.
                if (expressionView.Presenter is TargetCustomerExpressionPresenter epre)
                    epre.ElementColorResolver = colorResolver;

                await View.DisplayPresentationViewAsync(expressionView);
            }
        }

        private UXColor GetCustomerExpressionElementColor(ExpressionElementRowItem item)
        {
            // Elements whose ID has no entry fall back to the default black; the map must already
            // be built.
            if (!_colorCustomers.TryGetValue(item.BusinessObject.ID, out UXColor color))
                return Color_DefaultEspressionProducts;
            return color;
        }

        private UXColor GetProductExpressionElementColor(ExpressionElementRowItem item)
        {
            // Returns green for achieved products and the default color for all others, including
            // when the map was left empty.
            if (!_colorProducts.TryGetValue(item.BusinessObject.ID, out UXColor color))
                return Color_DefaultEspressionProducts;

            return color;
        }

        private void BuildCustomersColor()
        {
            _colorCustomers = new SortedList<int, UXColor>();
            // Selects this target's achievement rows whose ProductID is 0 or -1, since these
            // values set the customer color directly.
            var f = TargetAchievedInfo.PropertyEquals("TargetID", TargetRowItem.BusinessObject.ID)
                .And(TargetAchievedInfo.PropertyIn("ProductID", new List<int> {0, -1}));
            // -1 maps to light gray (not achieved) and 0 maps to green. SortedList.Add throws
            // ArgumentException if one customer has both rows.
            foreach (var ai in TargetAchievedInfo.GetByFilter(f))
                if (ai.ProductID == -1)
                    _colorCustomers.Add(ai.CustomerID, Color_CustomerNumberPerEmployee_NoAchieved);
                else if (ai.ProductID == 0) _colorCustomers.Add(ai.CustomerID, Color_CustomerNumberPerEmployee_Achieved);

            // Customers not yet colored are judged by product count against the target's Products
            // figure. With Products 5, a count of 3 gives light green and 5 or more gives green.
            // Customers found in neither source keep the default black.
            foreach (var item in _targetManager.GetCountProducts3(TargetRowItem.BusinessObject.ID))
                if (!_colorCustomers.ContainsKey(item.Key))
                {
                    if (item.Value >= TargetRowItem.BusinessObject.Products)
                        _colorCustomers.Add(item.Key, Color_CustomerNumberPerEmployee_Achieved);
                    else
                        _colorCustomers.Add(item.Key, Color_CustomerNumberPerEmployee_InProgress);
                }
        }

        private void BuildProductsColor()
        {
            // An empty map is created first, so GetProductExpressionElementColor always has a map
            // to query, even after an early return.
            _colorProducts = new SortedList<int, UXColor>();
            if (View.CustomerID == null)
                return;

            var f = TargetAchievedInfo.PropertyEquals("TargetID", TargetRowItem.BusinessObject.ID)
                .And(TargetAchievedInfo.PropertyEquals("CustomerID", View.CustomerID.Value));

            var ai = TargetAchievedInfo.GetByFilter(f);

            // A single row with ProductID -1 or 0 leaves the map empty, so every product shows in
            // the default color.
            if (ai.Count == 1 && ai[0].ProductID == -1)
                return;
            if (ai.Count == 1 && ai[0].ProductID == 0)
                return;
            // Each achieved product for this target and customer is marked green; a repeated ID
            // would make Add throw.
            foreach (var productID in _targetManager.GetAchievedProducts3(TargetRowItem.BusinessObject.ID,
                View.CustomerID.Value))
                _colorProducts.Add(productID, Color_CustomerNumberPerEmployee_Achieved);
        }
    }
}
