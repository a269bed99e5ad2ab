/*
 * Shows a visit summary in two tabs: a table of KPI progress rows, and a product list with a
 * status footer. GetTabView maps each tab's name onto TabVisitSummary, inflates that tab's layout
 * and keeps its widgets in fields. SetKPIsInfoItems, SetDataListSummary and UpdateProductsStatus
 * write into those fields, so they depend on the matching tab view having been built first. The
 * customer ID comes only from the fragment arguments.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Questionnaires.KPIs
{
    public class VisitSummaryFragment : TabFragment<VisitSummaryPresenter>, IVisitSummaryView
    {
        DataListView _listViewProducts;
        LinearLayout _tableKPIs;
        TextView _textViewOutOfStockStatus;
        TextView _textViewPriceStatus;

        public int CustomerID { get; set; }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Bundle.GetInt returns 0 for a missing key, so a missing argument reads as customer
            // 0.
            CustomerID = args.GetInt("CustomerID");
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            // Fixed mode shows all tabs at once without scrolling, and they are centered in the
            // bar.
            TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;
            TabLayout.TabGravity = Android.Support.Design.Widget.TabLayout.GravityCenter;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        protected override View GetTabView(TabInfo tabInfo)
        {
            // The tab name must match an enum member exactly, since this parse is case-sensitive;
            // any other name gets no view.
            if(!Enum.TryParse(tabInfo.Name, out TabVisitSummary tabType))
            {
                return null;
            }

            var layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            switch(tabType)
            {
                case TabVisitSummary.KPIs:
                    {
                        // Passing false for attachToRoot means ContentFrame only supplies layout
                        // parameters; the view is returned rather than added here.
                        _tableKPIs = layoutInflater.Inflate(Resource.Layout.DataRowView_KPIs_List, ContentFrame, false) as LinearLayout;
                        return _tableKPIs;
                    }

                case TabVisitSummary.Products:
                    {
                        _listViewProducts = layoutInflater.Inflate(Resource.Layout.TabData_VisitProducts, ContentFrame, false) as DataListView;
						// The configurator sets the row layout and holder. The footer layout must
						// be set before its two status TextViews can be looked up.
						_listViewProducts.Configurator = new VisitSummaryListConfigurator(this);
						_listViewProducts.SetFooterLayoutId(Resource.Layout.TabData_VisitProductSummary_Footer);

						_textViewOutOfStockStatus = _listViewProducts.Footer.FindViewById<TextView>(Resource.Id.textView_StatusValue1);
						_textViewPriceStatus = _listViewProducts.Footer.FindViewById<TextView>(Resource.Id.textView_StatusValue2);
						_listViewProducts.FooterVisible = true;

						return _listViewProducts;
                    }
            }

            return null;
        }
      
        protected override Task HandleTabSelectedAsync(View tabView)
        {
            return base.HandleTabSelectedAsync(tabView);
        }

        /// <summary>
        /// Rows are appended to whatever the table already holds and nothing is cleared first, so a
        /// second call adds a second set.
        /// </summary>
        public void SetKPIsInfoItems(List<KPIInfoRowItem> rowItems)
        {
            var layoutInflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            foreach(var rowItem in rowItems)
            {
                // Each row is inflated unattached, filled in, and only then added to the table.
                var kpiInfoLayout = layoutInflater.Inflate(Resource.Layout.DataRowItemView_KPIInfo, _tableKPIs, false) as ViewGroup;
                UpdateKPIInfo(kpiInfoLayout, rowItem);
                _tableKPIs.AddView(kpiInfoLayout);
            }
        }

        void UpdateKPIInfo(ViewGroup kpiInfoLayout, KPIInfoRowItem rowItem)
        {
            // Each using block releases only the managed wrapper of the view it looked up; the
            // Android view stays in the layout.
            using(var textView = kpiInfoLayout.FindViewById<TextView>(Resource.Id.textView_KPIName))
            {
                textView.Text = rowItem.Name;
            }
            // An empty label leaves that TextView as the layout defines it.
            if(!string.IsNullOrEmpty(rowItem.ValueLabel))
            {
                using(var textView = kpiInfoLayout.FindViewById<TextView>(Resource.Id.textView_KPIValue))
                {
                    textView.SetText(UIHelper.BuildLabelText(rowItem.ValueLabel, rowItem.ValueFormat), true);
                }
            }
            if(!string.IsNullOrEmpty(rowItem.TotalValueLabel))
            {
                using(var textView = kpiInfoLayout.FindViewById<TextView>(Resource.Id.textView_KPITotalValue))
                {
                    textView.SetText(UIHelper.BuildLabelText(rowItem.TotalValueLabel, rowItem.TotalValueFormat), true);
                }
            }

            using(var textView = kpiInfoLayout.FindViewById<TextView>(Resource.Id.textView_KPIValueAchieved))
            {
                // The Achieved and Target labels are fixed English text, not resource strings.
                textView.SetText(UIHelper.BuildLabelText("Achieved", rowItem.ValueAchievedFormat), true);
            }
            using(var textView = kpiInfoLayout.FindViewById<TextView>(Resource.Id.textView_KPIValueTarget))
            {
                textView.SetText(UIHelper.BuildLabelText("Target", rowItem.TargetFormat), true);
            }
            using(var progressBar = kpiInfoLayout.FindViewById<ProgressBar>(Resource.Id.progressBar_KPIValue))
            {
                // Progress is the achieved value as a rounded percentage of the target: 45
                // achieved against a target of 60 gives 100*45/60 = 75. A missing value, or a null
                // or zero target, shows 0, which also avoids dividing by zero.
                if(rowItem.ValueAchieved != null && rowItem.BusinessObject.Target != null && rowItem.BusinessObject.Target != 0)
                {
                    progressBar.Progress = (int)Math.Round((100 * rowItem.ValueAchieved.Value) / rowItem.BusinessObject.Target.Value);
                }
                else
                {
                    progressBar.Progress = 0;
                }
            }
        }

        public void SetDataListSummary(BusinessObjectCollection<VisitSummaryRowItem> rowItems)
        {
            _listViewProducts.SetDataBinding(rowItems);
        }


        public void UpdateProductsStatus(int countProducts, decimal? outOfStockPercentOK, decimal? outOfPriceRangePercentOK)
        {
            // On screens narrower than 480 dp a line break separates label and value; otherwise
            // there is no separator. For example, a 1080-pixel-wide screen at density 3 is 360 dp
            // wide, so it gets the line break.
            var space = string.Empty;
            DisplayMetrics metrics = _listViewProducts.Resources.DisplayMetrics;
            if(metrics.WidthPixels / metrics.Density < 480)
                space = System.Environment.NewLine;

            // Each percentage is shown with " OK" appended, and a null percentage clears its text
            // instead.
            if(outOfStockPercentOK.HasValue)
            {
                _textViewOutOfStockStatus?.SetText(UIHelper.BuildLabelText(Properties.Resources.KPIs_OutOfStockProducts, Utilities.FormatPercentValue(outOfStockPercentOK.Value, 2, true) + " OK", space), true);
            }
            else
            {
                _textViewOutOfStockStatus.Text = string.Empty;
            }

            if(outOfPriceRangePercentOK.HasValue)
            {
                _textViewPriceStatus?.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_PricePlural, Utilities.FormatPercentValue(outOfPriceRangePercentOK.Value, 2, true) + " OK", space), true);
            }
            else
            {
                _textViewPriceStatus.Text = string.Empty;
            }
        }

    }
}
