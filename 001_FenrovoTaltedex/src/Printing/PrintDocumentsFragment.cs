/*
 * Lists documents for printing. The fragment reads the print configuration from its arguments and
 * uses a single row layout whose holders receive the presenter. Each row offers one Print action.
 * When that action is clicked, the chosen row goes to the presenter for printing. The action name
 * ties GetRowActions, PrintDocumentRowItemHolder and the click handler together.
 */
#region Using Directives

using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Printing;
using static Fenrovo.Taltedex.Properties.Resources;

#endregion

namespace Fenrovo.Taltedex.Printing
{
    public class PrintDocumentsFragment : DocumentsFragment<PrintDocumentsPresenter>, IPrintDocumentsView
    {
        #region Properties

        public PrintConfigurationInfo PrintConfiguration
        {
            get;
            set;
        }
        
        #endregion

        #region Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // The base reads its own arguments first, and then the configuration JSON written by
            // PrintDocumentsActivity is deserialized.
            base.InitializeFromArguments(args);

            PrintConfiguration = JsonHelper.DeserializeObject<PrintConfigurationInfo>(args.GetString("PrintConfiguration"));
        }

        protected override void InitializeWidgets(View view)
        {
            // Set before base.InitializeWidgets so the value is in place while the base builds the
            // widgets.
            ShowDocumentsCategories = false;
            base.InitializeWidgets(view);

            ListView.SetListBackground(Resource.Drawable.BackgroundGray);
            ListView.HasDividers = true;
            // Clicks on row actions arrive here, and the handler acts only on the Print action.
            ListView.RowActionClick += OnListView_RowActionClick;
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(
                    Resource.Layout.ItemPrintDocument,
                    typeof(PrintDocumentRowItemHolder),
                    itemView => new PrintDocumentRowItemHolder(itemView, Presenter)
                )
            };
        }

        /// <summary>
        /// Every row layout gets the same single Print action, whatever rowInfo is passed.
        /// </summary>
        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            return new[]
            {
                new TabularDataRowAction(PrintDocumentRowItemHolder.ActionPrint, CommonTexts_Print)
                {
                    ImageName = PrintDocumentRowItemHolder.ActionPrint,
                    BackgroundColor = UIHelper.SecondaryColor
                }
            };
        }

        /// <summary>
        /// The handler is async void, so the click returns to the list before printing ends.
        /// </summary>
        private async void OnListView_RowActionClick(object sender, RowActionClickEventArgs e)
        {
            if (e.Action.Name == PrintDocumentRowItemHolder.ActionPrint)
            {
                var printDocumentRowItem = GetRowItem<PrintDocumentRowItem>(e.RowIndex);

                // PerformPrinting takes a list, so the single clicked row is wrapped in one.
                await Presenter.PerformPrinting(new List<PrintDocumentRowItem> {printDocumentRowItem});
            }
        }

        #endregion
    }
}
