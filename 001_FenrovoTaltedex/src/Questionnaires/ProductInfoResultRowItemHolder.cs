/*
 * Shows one product-info questionnaire result as a list row. InitializeViews fixes which widgets
 * appear, and OnUpdate fills them from a ProductInfoResultRowItem each time the row is bound. The
 * property-display, menu-action and display-property overrides return empty values, a completed
 * task or null. The row therefore shows an icon, two text lines and up to two info lines.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Questionnaires
{
    class ProductInfoResultRowItemHolder : DocumentRowItemHolder<ProductInfoResultRowItem, ProductsInfoResultsPresenter>
    {
        public ProductInfoResultRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ProductInfoResultRowItemHolder(View itemView, ProductsInfoResultsPresenter presenter) : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            // Hides the options button and the properties panel and shows only the first two info
            // lines; OnUpdate can hide Info2 again when there is no employee name.
            ButtonOptionsWidget.SetVisible(false);
            SetPropertiesPanelVisible(false);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(true);
            Info3Widget.SetVisible(false);

            // Elementi di form
            AlignButtonMoreToBottomOfInfoPanel();
            AlignInfoPanelToLeftOfTextPanel();
        }

        /// <summary>
        /// Returns empty text, an empty name and black for every item and data member.
        /// </summary>
        protected override (string, string, Color) GetDisplayPropertyInfo(ProductInfoResultRowItem item, string dataMember)
        {
            string displayText = string.Empty;
            string translatedPropertyName = string.Empty;
            Color color = Color.Black;

            return (DisplayText: displayText, TranslatedPropertyName: translatedPropertyName, DisplayColor: color);
        }

        protected override Task OnPerformMenuActionAsync(NavigationAction action, ProductInfoResultRowItem item)
        {
            return Task.CompletedTask;
        }

        protected override void OnUpdate(ProductInfoResultRowItem item, bool isExpanded, string highlightedText)
        {
            IconWidget.SetImageResource(Resource.Drawable.ic_questionnaire_ready);
            // Every row gets the same main icon; the small icon only marks synchronized results.
            IconSmallWidget.SetVisible(item.IsSynchronized);

            Text1Widget.SetHighlightedText(item.CustomerName, highlightedText);
            Text2Widget.Text = item.ResultDateFormat;

            // Picks the plural label when more than one question is counted. For example,
            // CountQuestions 3 uses the plural resource, while 1 or 0 use the singular one.
            if (item.CountQuestions > 1)
            {
                SetInfo(Info1Widget, Resources.ProductInfo_QProductInfoPlural, item.QuestionsNames, UIHelper.PrimaryColor);
            }
            else
            {
                SetInfo(Info1Widget, Resources.ProductInfo_QProductInfo, item.QuestionsNames, UIHelper.PrimaryColor);
            }
            string sInfo = item.EmployeeName;
            // Visibility is set on every update, so an empty or null name hides the line even if
            // an earlier update showed it.
            Info2Widget.SetVisible(string.IsNullOrEmpty(sInfo) == false, true);
            if (string.IsNullOrEmpty(sInfo) == false)
            {
                SetInfo(Info2Widget, Resources.ProductInfo_CompletedBy, sInfo, UIHelper.PrimaryColor);
            }
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            return null;
        }
    }
}
