/*
 * Document series selection screen. The activity copies a DocumentSeriesViewProxy into fragment
 * arguments, and the fragment reads them back into its view properties. The argument keys are
 * constants on the fragment, so writer and reader use the same names. The document type travels as
 * an int and the print layout as JSON, and the layout only when it is present. Selecting a row
 * asks the presenter to activate that series.
 */
namespace Fenrovo.Taltedex.Documents
{
    using System.Collections.Generic;
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Views;
    using CompactFramework.Presentation;
    using CompactFramework.Serialization;
    using CompactFramework.UI;
    using CompactFramework.UI.Controls;
    using Business.Model;
    using Business.Model.Printing;
    using Presenters.Documents;

    [Activity]
    public class DocumentSeriesActivity : FragmentActivity<DocumentSeriesFragment>
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Stays null when the proxy is of another type, so the fragment then gets no
            // arguments.
            Bundle args = null;

            var ssvp = viewProxy as DocumentSeriesViewProxy;

            if (ssvp != null)
            {
                args = new Bundle();
                args.PutInt(DocumentSeriesFragment.DocumentTypeKey, (int)ssvp.DocumentType);
                // A null layout writes no key, so the fragment's ContainsKey check leaves
                // PrintLayout unset.
                if (ssvp.PrintLayout != null)
                    args.PutString(DocumentSeriesFragment.PrintLayoutKey, JsonHelper.SerializeObject(ssvp.PrintLayout));
                args.PutBoolean(DocumentSeriesFragment.MandatorySeriesActivationKey, ssvp.MandatorySeriesActivation);
            }

            return args;
        }
    }

    public class DocumentSeriesFragment : ListFragment<DocumentSeriesPresenter>, IDocumentSeriesView
    {
        #region Arguments keys

        public const string DocumentTypeKey = "DocumentType";
        public const string PrintLayoutKey = "PrintLayout";
        public const string MandatorySeriesActivationKey = "MandatorySeriesActivation";

        #endregion

        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key yields 0, cast to DocumentType.
            DocumentType = (DocumentType)args.GetInt(DocumentTypeKey, 0);
            if (args.ContainsKey(PrintLayoutKey))
                PrintLayout = JsonHelper.DeserializeObject<PrintLayoutInfo>(args.GetString(PrintLayoutKey));
            // A missing flag reads as false.
            MandatorySeriesActivation = args.GetBoolean(MandatorySeriesActivationKey);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            SelectionMode = SelectionMode.Single;
            ListView.HasDividers = true;
            // OnDestroyView removes this handler, so a recreated view does not end up with two
            // subscriptions.
            ListView.RowSelected += OnListViewRowSelected;
        }

        public override void OnDestroyView()
        {
            ListView.RowSelected -= OnListViewRowSelected;
            base.OnDestroyView();
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // One row layout is used for every row. Each new holder gets
            // Presenter.ShowPrintLayout, which the holder stores in a static property shared by
            // all rows.
            return new[] { new TabularDataRowInfo(Resource.Layout.DocumentSeriesRowItem, typeof(DocumentSeriesRowItemHolder), itemView => new DocumentSeriesRowItemHolder(itemView, Presenter.ShowPrintLayout)) };
        }

        #region Event handling

        private async void OnListViewRowSelected(object sender, RowSelectedEventArgs e)
        {
            var item = GetRowItem<DocumentSeriesRowItem>(e.RowIndex);
            // A null row item at that index ends the handler without calling the presenter.
            if (item == null)
                return;

            // The handler is async void, so the list does not wait for the activation to finish.
            await Presenter.ActivateDocumentSeries(item);
        }

        #endregion

        public DocumentType DocumentType { get; set; }

        public PrintLayoutInfo PrintLayout { get; set; }

        public bool MandatorySeriesActivation { get; set; }
    }

    /// <summary>
    /// Holds the same three values as the fragment and targets DocumentSeriesActivity, whose
    /// CreateFragmentArguments copies them into the bundle.
    /// </summary>
    public class DocumentSeriesViewProxy : ListViewProxy, IDocumentSeriesView
    {
        public DocumentSeriesViewProxy()
            : base(typeof(DocumentSeriesActivity))
        {
        }

        public DocumentType DocumentType { get; set; }

        public PrintLayoutInfo PrintLayout { get; set; }

        public bool MandatorySeriesActivation { get; set; }
    }
}
