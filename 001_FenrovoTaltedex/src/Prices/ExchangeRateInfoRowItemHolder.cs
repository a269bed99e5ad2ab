/*
 * Renders one exchange-rate entry with a display name, a description and a formatted value.
 * InitializeViews lays the row out once: a single enlarged, highlighted value placed to the right
 * of the texts, with the icon chosen by the context passed in from the list configurator. OnUpdate
 * only refreshes the three texts for each bound item.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.UI;
    using Fenrovo.CompactFramework.UI.Controls;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Presenters.Prices;
    using Android.Graphics;
    using Android.Runtime;
    using Android.Util;
    using Android.Views;
    using Android.Widget;

    internal class ExchangeRateInfoRowItemHolder :
        DataListRowItemViewHolder<ExchangeRateInfoRowItem>
    {
        /// <summary>
        /// Set only by the view constructor; the Java-handle constructor leaves it at the enum's
        /// default value.
        /// </summary>
        private readonly ExchageRateContext _context;

        public ExchangeRateInfoRowItemHolder(System.IntPtr javaReference, JniHandleOwnership transfer) : 
            base(javaReference, transfer)
        {
        }

        public ExchangeRateInfoRowItemHolder(View itemView, ExchageRateContext context) : base(itemView)
        {
            _context = context;
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(true);
            Info1Widget.SetTextSize(ComplexUnitType.Sp, 18);
            Info1Widget.SetTextColor(UIHelper.PrimaryColor);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);

            // The info panel is moved beside the text panel and stacked vertically, so the value
            // sits to the right of the name and description.
            MoveInfoPanelToRightOfTextPanel();
            InfoPanel.Orientation = Orientation.Vertical;

            // Contexts other than Currency and Bank set no icon.
            switch (_context)
            {
                case ExchageRateContext.Currency:
                    SetIcon("OperationCurrency", asTransparent: false);
                    break;
                case ExchageRateContext.Bank:
                    SetIcon("OperationBank", asTransparent: false);
                    break;
            }
        }

        protected override void OnUpdate(ExchangeRateInfoRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.Text = item.DisplayName;
            Text2Widget.Text = item.Description;

            Info1Widget.Text = item.FormattedValue;
        }
    }
}
