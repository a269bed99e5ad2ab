/*
 * Lists document series as selectable rows, filtered by document type, by consumed state and by
 * search text, and lets the user activate a series through the document manager.
 * OnBeginLoadViewDataAsync creates the shared filter object and its two filter controls.
 * LoadFiltersData then fills the type combo and picks the starting type. ProvideListItems loads
 * the series and marks a row Selected when its ID is among the manager's active series IDs.
 * ApplyFilterCore narrows those rows, and every filter change comes back through
 * OnFilterDataChanged. A preset View.DocumentType switches to activation mode: the title changes,
 * the type combo is hidden, the view always counts as changed and validation can demand an active
 * series.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public class DocumentSeriesPresenter : ListPresenter<DocumentSeries, DocumentSeriesRowItem, IDocumentSeriesView>
    {
        /// <summary>
        /// Supplies the active series IDs for row selection, performs activation and answers the
        /// validation check for an active series.
        /// </summary>
        private readonly IDocumentManager _documentManager;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Created in OnBeginLoadViewDataAsync, read by LoadFiltersData, ApplyFilterCore and
        /// OnFilterDataChanged, and released and set to null in OnUnloadData.
        /// </summary>
        private DocumentSeriesFilterData _filterData;

        public DocumentSeriesPresenter(IConfigurationService configurationService, IDocumentManager documentManager)
        {
            _configurationService = configurationService;
            _documentManager = documentManager;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.NavigationItem_DocumentSeries;
            View.DelayLoad = false;
            View.NeedsSavingConfirmation = false;
        }

        protected override async Task OnEndLoadListDataAsync()
        {
            await base.OnEndLoadListDataAsync();

            // An empty list after loading only raises a warning; the load itself has already
            // completed.
            if (Items.Count == 0)
            {
                await View.ShowWarningAsync(Resources.DocumentSeries_NoDocumentTypeAvailable);
            }
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // A fresh filter object per view load; the two descriptors bind by property name to
            // its DocumentTypeID and IsConsumed, and the handler is attached before the object
            // becomes the view's data source.
            _filterData = new DocumentSeriesFilterData();
            View.AddFilter(new DetailComboBoxItemDescriptor(Resources.DocumentSeries_DocumentType, nameof(DocumentSeriesFilterData.DocumentTypeID), nameof(DocumentTypeInfo.ID), nameof(DocumentTypeInfo.Name), null));
            View.AddFilter(new DetailCheckBoxItemDescriptor(Resources.DocumentSeries_Consumed, nameof(DocumentSeriesFilterData.IsConsumed)));
            _filterData.FilterChanged += OnFilterDataChanged;
            View.FiltersDataSource = _filterData;

            // A preset document type means the screen is used to activate a series, so the
            // navigation title set in ConfigureView is replaced.
            if (View.DocumentType != DocumentType.Unspecified)
            {
                View.Title = Resources.DocumentSeries_ActivateSeries;
            }

            return base.OnBeginLoadViewDataAsync();
        }

        protected override Task LoadFiltersData()
        {
            // A print layout turns search off completely; otherwise both simple and advanced
            // search are offered.
            View.SetSearchMode(View.PrintLayout != null ? SearchMode.None : (SearchMode.Simple | SearchMode.Advanced));

            DetailComboBoxItemDescriptor documentTypeDescriptor = View.GetFilterProperties<DetailComboBoxItemDescriptor>(nameof(DocumentSeriesFilterData.DocumentTypeID));
            // The mask starts with UsedForReceipts and gains HasSeries when the VanSales module is
            // not licensed; the combo is filled from types matched against this mask on
            // PropertiesMask.
            DocumentTypeProperties excludedProperties = DocumentTypeProperties.UsedForReceipts;

            if (!_configurationService.Licensing.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance))
            {
                excludedProperties |= DocumentTypeProperties.HasSeries;
            }

            // Type ID 0 is left out of the list, and the types are sorted by name, so the default
            // below is the alphabetically first one.
            List<DocumentTypeInfo> documentTypes = DocumentTypeInfo.GetList(
                    BusinessObjectBase<DocumentTypeInfo>.PropertyMatchMask("PropertiesMask", excludedProperties)
                        .And(BusinessObjectBase<DocumentTypeInfo>.PropertyNotEquals("ID", 0)),
                    new PropertySortDescriptor(nameof(DocumentTypeInfo.Name), SortDirection.Ascending));

            documentTypeDescriptor.DataSource = documentTypes;

            // With no preset type the combo is shown and starts on the first type, or on 0 when
            // the list is empty; with a preset type the filter is fixed to it and the combo
            // hidden.
            if (View.DocumentType == DocumentType.Unspecified)
            {
                _filterData.DocumentTypeID = documentTypes.FirstOrDefault()?.ID ?? 0;
                documentTypeDescriptor.Visible = true;
            }
            else
            {
                _filterData.DocumentTypeID = Convert.ToInt32(View.DocumentType);
                documentTypeDescriptor.Visible = false;
            }

            View.UpdateFilterProperties(documentTypeDescriptor);
            return Task.CompletedTask;
        }

        protected override BusinessObjectCollection<DocumentSeriesRowItem> ProvideListItems()
        {
            List<DocumentSeries> documentSeries;

            // A print layout limits loading to series carrying that layout's ID; otherwise every
            // series is loaded and narrowed later by ApplyFilterCore.
            if (View.PrintLayout != null)
            {
                documentSeries = DocumentSeries.GetList(BusinessObjectBase<DocumentSeries>.PropertyEquals("PrintLayoutID", View.PrintLayout.ID));
            }
            else
            {
                documentSeries = DocumentSeries.GetList(null);
            }

            // A null result leaves every row unselected; otherwise Selected marks the series the
            // manager reports as active.
            IList<int> activeDocumentSeriesIDs = _documentManager.GetActiveDocumentSeriesIDs();
            System.ComponentModel.BindingList<DocumentSeriesRowItem> rowItems = new System.ComponentModel.BindingList<DocumentSeriesRowItem>();

            foreach (DocumentSeries series in documentSeries)
            {
                rowItems.Add(new DocumentSeriesRowItem(series)
                {
                    Selected = activeDocumentSeriesIDs != null && activeDocumentSeriesIDs.Contains(series.ID)
                });
            }

            return new BusinessObjectCollection<DocumentSeriesRowItem>(rowItems);
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_DocumentSeries, Resources.CommonTexts_DocumentSeriesPlural, true);
        }

        protected override void OnUnloadData()
        {
            // Detaching the handler before disposing stops the discarded filter object from
            // calling back, and the null check makes a second unload skip this block.
            base.OnUnloadData();
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                _filterData.Dispose();
                _filterData = null;
            }
            View.FiltersDataSource = null;
        }

        public override void RebindData()
        {
            base.RebindData();
            // Re-attaches the current filter object after the base rebind; it is null if the data
            // was unloaded.
            View.FiltersDataSource = _filterData;
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();

            // The check runs only when base validation passed, the view demands activation and a
            // type is preset; the message names the print layout if there is one, otherwise the
            // document type.
            if (result.IsValid && View.MandatorySeriesActivation && View.DocumentType != DocumentType.Unspecified)
            {
                if (!_documentManager.HasActiveDocumentSeries(View.DocumentType, View.PrintLayout?.ID))
                {
                    DocumentTypeInfo documentType = DocumentTypeInfo.GetByDocumentType(View.DocumentType);
                    result.IsValid = false;
                    result.Message = string.Format(Resources.DocumentSeries_NoSeriesActivated, View.PrintLayout != null ? View.PrintLayout.Name : documentType.Name);
                }
            }

            return result;
        }

        public override bool IsDataChanged()
        {
            // In activation mode the view always reports changes, even with no edit; the plain
            // list never does.
            return View.DocumentType != DocumentType.Unspecified;
        }

        protected override void ApplyFilterCore()
        {
            // Clearing first means that with a print layout and an empty search box the full list
            // is shown.
            Items.RemoveFilter();
            IFilterSpecification<DocumentSeriesRowItem> filter = null;

            // With a print layout the type and consumed filters are not used; only the search text
            // below can narrow the rows.
            if (View.PrintLayout == null)
            {
                filter = BusinessObjectBase<DocumentSeriesRowItem>.PropertyEquals("DocumentType", (DocumentType)_filterData.DocumentTypeID)
                    .And(BusinessObjectBase<DocumentSeriesRowItem>.PropertyEquals(nameof(DocumentSeries.IsConsumed), _filterData.IsConsumed));
            }

            // The search text matches the series the row shows, with the type and consumed filters.
            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                var searchFilter = BusinessObjectBase<DocumentSeriesRowItem>.PropertyContains(nameof(DocumentSeriesRowItem.FormattedSeries), View.SearchBarText);
                // Either the search condition stands alone or it is ANDed onto the type and
                // consumed conditions.
                filter = filter == null ? searchFilter : filter.And(searchFilter);
            }

            if (filter != null)
            {
                Items.ApplyFilter(filter);
            }
        }

        /// <summary>
        /// A change of the type combo is copied back to View.DocumentType before filtering; a
        /// change of any filter property reapplies the filter.
        /// </summary>
        private async void OnFilterDataChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocumentSeriesFilterData.DocumentTypeID))
            {
                View.DocumentType = (DocumentType)_filterData.DocumentTypeID;
            }
            await ApplyFilterAsync();
        }

        /// <summary>
        /// An unselected row is only marked selected. A selected row that is not consumed asks for
        /// confirmation: yes activates it and reloads, no clears the mark. A selected consumed row
        /// is simply cleared.
        /// </summary>
        public async Task ActivateDocumentSeries(DocumentSeriesRowItem documentSeries)
        {
            if (!documentSeries.Selected)
            {
                documentSeries.Selected = true;
            }
            else
            {
                if (!documentSeries.IsConsumed)
                {
                    if (await View.ShowYesNoQuestionAsync(Resources.DocumentSeries_ActivationConfirmation) == ViewResult.Yes)
                    {
                        _documentManager.ActivateDocumentSeries(documentSeries.BusinessObject);
                        // Reloading rebuilds every row, so each Selected flag again reflects the
                        // manager's active series after the activation.
                        await LoadListDataAsync();
                    }
                    else
                    {
                        documentSeries.Selected = false;
                    }
                }
                else
                {
                    documentSeries.Selected = false;
                }
            }
        }

        public bool ShowPrintLayout
        {
            get
            {
                // The print layout column is offered only with the VanSales licence and only when
                // the list is not already limited to a single layout.
                return _configurationService.Licensing.IsModuleLicensed(ApplicationModule<VanSalesModule>.Instance) && View.PrintLayout == null;
            }
        }
    }
}
