/*
 * Drives the form where a user picks a print layout, a template, a document number series, a copy
 * count and optional employee, transport and contact details before printing. ConfigureView
 * declares the form items once, and OnLoadDataAsync fills them. Loading builds the layout list and
 * a lookup of templates keyed by layout, reuses the configuration the view already holds or
 * creates one, picks defaults, settles the series and then binds. Once bound, a PropertyChanged
 * handler keeps the template list, series, copies and section visibility in step as layout or
 * template change. ValidateDataAsync refuses to proceed while no template is chosen.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Receipts;
using System.Collections.Generic;
using Res = Fenrovo.Taltedex.Presenters.Properties.Resources;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Presenters.Printing
{
    /// <summary>
    /// Presenter for a single PrintConfigurationInfo that it shares with the view through
    /// View.PrintConfiguration, so the same object survives reloads and is what the caller reads
    /// back.
    /// </summary>
    public class PrintConfigurationPresenter : DetailPresenter<IPrintConfigurationView>
    {
        private readonly IDocumentManager _documentManager;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Current configuration. It is the same object as View.PrintConfiguration after a load,
        /// and its PropertyChanged event is hooked only while the presenter holds it.
        /// </summary>
        private PrintConfigurationInfo _printConfiguration;
        /// <summary>
        /// Templates grouped by layout ID, rebuilt on each load. Changing the layout only re-reads
        /// this lookup, and an ILookup returns an empty sequence for an unknown key instead of
        /// throwing.
        /// </summary>
        private ILookup<int, PrintTemplateInfo> _printTemplates;
        private List<PrintLayoutInfo> _printLayouts;

        /// <summary>
        /// Both services come from the operation service. The document manager supplies and
        /// activates number series; the configuration service is stored here but not read in this
        /// class.
        /// </summary>
        public PrintConfigurationPresenter(IOperationService operationService)
        {
            _documentManager = operationService.DocumentManager;
            _configurationService = operationService.ConfigurationService;
        }

        #region Overrides of Presenter

        /// <summary>
        /// The configuration is also referenced by the view, so the handler is removed to stop it
        /// from calling back into this presenter after disposal.
        /// </summary>
        protected override void OnDispose(bool disposing)
        {
            if (disposing)
            {
                if (_printConfiguration != null)
                {
                    _printConfiguration.PropertyChanged -= OnPrintConfigurationPropertyChanged;
                }
                _printConfiguration = null;
            }
            base.OnDispose(disposing);
        }

        #endregion

        #region Overrides of EntityDetailPresenter

        /// <summary>
        /// Item names match PrintConfigurationInfo property names so the view can bind them.
        /// Separator names equal the Section enum names, which lets UpdateSectionVisibility hide a
        /// whole section by section.ToString(); the "PrintInfo" separator is not a Section and
        /// stays visible.
        /// </summary>
        public override void ConfigureView()
        {
            View.Title = Res.Printing_ConfigurationCaption;
            View.NeedsSavingConfirmation = false;
            View.AddSeparatorItem(new DetailSeparatorItemDescriptor(Res.Printing_Printing)
            {
                Name = "PrintInfo"
            });
            // Both combos bind on ID and display Name; their data sources are empty here and are
            // set during loading.
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Res.Printing_PrintLayout, "PrintLayoutID", "ID", "Name"));
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Res.Printing_PrintTemplate, "PrintTemplateID", "ID", "Name"));
            // The bounds, prefix and suffix given here are placeholders that SetProposedSeries
            // replaces once a series is known.
            View.AddCustomItem(new DetailDocumentSeriesItemDescriptor(Res.CommonTexts_Series, "ProposedSeries", null, null, 0, int.MaxValue, null, 0, 0));
            // The limit of 3 only holds until a template loads, because UpdateFromTemplate sets
            // MaxValue to that template's copy count.
            View.AddNumericItem(new DetailNumericItemDescriptor(Res.Printing_CopiesNumber,"Copies")
            {
                MinValue = 1,
                MaxValue = 3
            });

            View.AddSeparatorItem(new DetailSeparatorItemDescriptor(Res.Printing_Delegate)
            {
                Name = PrintConfigurationInfo.Section.EmployeeInfo.ToString()
            });
            View.AddTextItem(new DetailTextItemDescriptor(Res.CommonTexts_Name, "Delegate", PrintConfigurationInfo.DelegateMaxLength));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_PersonalCode, "PersonalCode", PrintConfigurationInfo.PersonalCodeMaxLength));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_ICSerial, "ICSerial", PrintConfigurationInfo.ICSerialMaxLength));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_ICNumber, "ICNumber", PrintConfigurationInfo.ICNumberMaxLength));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_ICIssuedBy, "ICIssuedBy", PrintConfigurationInfo.ICIssuedByMaxLength));

            View.AddSeparatorItem(new DetailSeparatorItemDescriptor(Res.Printing_Shipping)
            {
                Name = PrintConfigurationInfo.Section.TransportInfo.ToString()
            });
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_Vehicle, "Vehicle", PrintConfigurationInfo.VehicleMaxLength));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_RegistrationNo, "RegistrationNo", PrintConfigurationInfo.RegistrationNoMaxLength));

            View.AddSeparatorItem(new DetailSeparatorItemDescriptor(Res.Printing_Contact)
            {
                Name = PrintConfigurationInfo.Section.ContactInfo.ToString()
            });
            View.AddTextItem(new DetailTextItemDescriptor(Res.CommonTexts_Name, "ContactName", PrintConfigurationInfo.ContactNameMaxLength));
            // The contact identity fields use literal lengths, unlike the employee fields above
            // that use PrintConfigurationInfo constants.
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_PersonalCode, "ContactPersonalCode", 13));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_ICSerial, "ContactICSerial", 10));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_ICNumber, "ContactICNumber", 20));
            View.AddTextItem(new DetailTextItemDescriptor(Res.Printing_ICIssuedBy, "ContactICIssuedBy", 50));
        }

        protected override async Task OnLoadDataAsync()
        {
            // Loading can run more than once. The previous configuration is unhooked first, and
            // disposed unless the view still holds it, so the handler is never attached twice and
            // stale events are not raised.
            if (_printConfiguration != null)
            {
                _printConfiguration.PropertyChanged -= OnPrintConfigurationPropertyChanged;
                if (!ReferenceEquals(_printConfiguration, View.PrintConfiguration))
                    _printConfiguration.Dispose();
                _printConfiguration = null;
            }

            // If no operation record exists for the view's operation, the subtitle falls back to
            // the enum member's name.
            PrintOperationInfo printOperation = PrintOperationInfo.GetByID((int)View.PrintOperation);
            if (printOperation != null)
            {
                View.Subtitle = printOperation.Name;
            }
            else
            {
                View.Subtitle = View.PrintOperation.ToString();
            }
            
            // The printer setting is read as an int and narrowed to byte before it filters
            // templates and seeds placeholder templates.
            var mobilePrinterID = (byte)ApplicationContext.Current.GetSetting<int>("MobilePrinterID", false);
            var documentType = View.DocumentType;
            _printLayouts = PrintLayoutInfo.GetListByDocumentType(documentType);
            // Guarantees at least one layout, so the _printLayouts[0] reads further down cannot go
            // out of range.
            if (_printLayouts.Count == 0)
            {
                _printLayouts.Add(PrintLayoutInfo.CreateEmptyLayout(documentType));
            }
            var printTemplates = PrintTemplateInfo.GetByPrintOperation(View.PrintOperation, mobilePrinterID);

            // Templates linked to this document type are dropped only when the view forbids linked
            // printing and this is not a reprint. They are dropped only if at least one unlinked
            // template would remain. Example: 3 templates with 1 linked gives 3 > 1, so 2 remain;
            // with all 3 linked, 3 > 3 is false and the list is kept whole.
            if (!View.AllowLinkedTemplatePrint && !View.Reprint)
            {
                if (printTemplates.Count > printTemplates.Count(p => p.HasLinkedDocument(documentType)))
                {
                    // The loop walks backwards so RemoveAt never shifts an index that is still to
                    // be visited.
                    for (var i = printTemplates.Count - 1; i >= 0; i--)
                    {
                        if (printTemplates[i].HasLinkedDocument(documentType))
                        {
                            printTemplates.RemoveAt(i);
                        }
                    }
                }
            }

            // Runs after the filtering so every layout ends up with at least one template, a
            // placeholder if needed, and templates[0] below always exists for a listed layout.
            foreach (var printLayout in _printLayouts)
            {
                var template = printTemplates.FirstOrDefault(pt => pt.PrintLayoutID == printLayout.ID);
                if (template == null)
                {
                    printTemplates.Add(PrintTemplateInfo.CreateEmptyTemplate(printLayout.ID, mobilePrinterID));
                }
            }

            _printTemplates = printTemplates.ToLookup(p => p.PrintLayoutID);

            // A new configuration starts from the current employee's details and the first layout.
            // PrintTemplateID 0 means the default is to be chosen below. Storing it in the view
            // lets a reload reuse it, and the ReferenceEquals check above then keeps it from being
            // disposed.
            if (View.PrintConfiguration == null)
            {
                _printConfiguration = PrintConfigurationInfo.CreateNew();
                _printConfiguration.InitializeFrom(ApplicationContext.Current.CurrentEmployeeInfo);
                _printConfiguration.PrintLayoutID = _printLayouts[0].ID;
                _printConfiguration.PrintTemplateID = 0;
                View.PrintConfiguration = _printConfiguration;
            }
            else
            {
                _printConfiguration = View.PrintConfiguration;
            }

            // Every document type here has a number series (the original excluded a transport
            // document type this model has not; notes have their own series). This flag decides
            // whether the series item is shown at all.
            _printConfiguration.HasSeries = View.DocumentType != DocumentType.Unspecified;

            // A layout ID of 0 is treated as unset.
            if (_printConfiguration.PrintLayoutID == 0)
                _printConfiguration.PrintLayoutID = _printLayouts[0].ID;

            var templates = _printTemplates[_printConfiguration.PrintLayoutID]
                .OrderBy(p => p.Name)
                .ToList();

            // A kept template ID that does not belong to the chosen layout is reset to 0 so that
            // default selection runs again.
            if (templates.FirstOrDefault(p => p.ID == _printConfiguration.PrintTemplateID) == null)
                _printConfiguration.PrintTemplateID = 0;

            // The template flagged IsDefault wins; otherwise the first by name does. Example: "A"
            // (ID 7) and "B" (ID 4, default) gives 4; with no default it gives 7.
            if (_printConfiguration.PrintTemplateID == 0)
            {
                var printTemplate = templates.FirstOrDefault(pt => pt.IsDefault);
                _printConfiguration.PrintTemplateID = printTemplate?.ID ?? templates[0].ID;
            }

            // The ID can still be 0 here if the selected template itself has ID 0, and the item
            // then shows an error instead of a value.
            if (_printConfiguration.PrintTemplateID == 0)
            {
                View.SetItemError(nameof(_printConfiguration.PrintTemplateID), Res.Printing_EmptyTemplateSelection);
            }
            else
            {
                View.SetItemError(nameof(_printConfiguration.PrintTemplateID), null);
            }
            
            // Awaited before binding because it may open the series selection view when several
            // series are available.
            await SetProposedDocumentSeries();

            // Copies and section visibility come from the selected template before the form is
            // bound.
            var printTemplate1 = templates.FirstOrDefault(p => p.ID == _printConfiguration.PrintTemplateID);
            UpdateFromTemplate(printTemplate1);
            // The combo lists are filled before View.DataSource is set, so the bound IDs are
            // assigned with their lists already in place.
            var descriptor = View.GetItemProperties<DetailComboBoxItemDescriptor>("PrintLayoutID");
            descriptor.DataSource = _printLayouts;
            View.UpdateItemProperties(descriptor);
            descriptor = View.GetItemProperties<DetailComboBoxItemDescriptor>("PrintTemplateID");
            descriptor.DataSource = templates;
            View.UpdateItemProperties(descriptor);
            View.DataSource = _printConfiguration;
            View.SetItemEnabled(nameof(_printConfiguration.PrintLayoutID), _printConfiguration.EditablePrintLayout);
            View.SetItemEnabled(nameof(_printConfiguration.PrintTemplateID), _printConfiguration.EditablePrintTemplate);
            // A reprint always uses one copy, and every input item is read-only, Copies included
            // once it has been set.
            if (View.Reprint)
            {
                _printConfiguration.Copies = 1;
                foreach (var item in new[]
                {
                    "PrintLayoutID" , "PrintTemplateID", "ProposedSeries", "Delegate", "PersonalCode", "ICSerial", "ICNumber", "ICIssuedBy",
                    "Vehicle", "RegistrationNo", "ContactName", "ContactPersonalCode", "ContactICSerial", "ContactICNumber", "ContactICIssuedBy",
                })
                {
                    View.SetItemEnabled(item, false);
                }
                View.SetItemEnabled(nameof(_printConfiguration.Copies), false);
            }
            // The handler is attached last so that the layout, template and copies assignments
            // made during loading do not re-enter it and repeat series selection.
            _printConfiguration.PropertyChanged += OnPrintConfigurationPropertyChanged;
        }

        protected override void OnUnloadData()
        {
        }

        /// <summary>
        /// With a series already set, the count of '.' separators decides which parts stay
        /// editable. "123" (no dot) disables prefix and suffix, "123.AB" disables the prefix
        /// because the first part parses as a number, and "AB.123" disables the suffix. Two or more
        /// dots leave the descriptor as it is. Without a series, the active series is used if there
        /// is one. Otherwise the not-consumed series decide: none leaves the item disabled and
        /// unbounded, exactly one is activated automatically, and several open a selection view.
        /// </summary>
        private async Task SetProposedDocumentSeries()
        {
            if (!_printConfiguration.HasSeries)
            {
                View.SetItemVisible(nameof(_printConfiguration.ProposedSeries), false);
                return;
            }
            View.SetItemVisible(nameof(_printConfiguration.ProposedSeries), true);
            // This may be overridden below, where the item is disabled when no series can be
            // consumed.
            View.SetItemEnabled(nameof(_printConfiguration.ProposedSeries), _printConfiguration.EditableSeries);
            if (_printConfiguration.IsSeriesSetted())
            {
                var cnt = _printConfiguration.Series.Count(p => p == '.');
                if (cnt < 2)
                {
                    var descriptor = View.GetItemProperties<DetailDocumentSeriesItemDescriptor>("ProposedSeries");
                    if (cnt == 0)
                    {
                        descriptor.PrefixProperties |= DocumentSeriesPartProperties.Disabled;
                        descriptor.SuffixProperties |= DocumentSeriesPartProperties.Disabled;
                    }
                    else
                    {
                        if (int.TryParse(_printConfiguration.Series.Split('.')[0], out _))
                        {
                            descriptor.PrefixProperties |= DocumentSeriesPartProperties.Disabled;
                        }
                        else
                        {
                            descriptor.SuffixProperties |= DocumentSeriesPartProperties.Disabled;
                        }
                    }

                    View.UpdateItemProperties(descriptor);
                }
            }
            else
            {
                var activeSeries = _documentManager.GetActiveDocumentSeries(View.DocumentType, _printConfiguration.PrintLayoutID);
                if (activeSeries != null)
                {
                    SetProposedSeries(activeSeries);
                    return;
                }

                var notConsumedSeries = DocumentSeries.GetNotConsumed(View.DocumentType, _printConfiguration.PrintLayoutID);
                View.SetItemEnabled(nameof(_printConfiguration.ProposedSeries), notConsumedSeries.Count > 0);
                if (notConsumedSeries.Count == 0)
                {
                    SetProposedSeries(null);
                }
                else if (notConsumedSeries.Count == 1)
                {
                    _documentManager.ActivateDocumentSeries(notConsumedSeries[0]);
                    SetProposedSeries(notConsumedSeries[0]);
                }
                else
                {
                    await ShowDocumentSeries();
                }
            }
        }

        /// <summary>
        /// Pushes a series' limits into the editor and the same series into the configuration.
        /// Passing null resets to 1..int.MaxValue with no fixed length, prefix or suffix.
        /// </summary>
        private void SetProposedSeries(DocumentSeries activeSeries)
        {
            var descriptor = View.GetItemProperties<DetailDocumentSeriesItemDescriptor>("ProposedSeries");
            if (activeSeries == null)
            {
                descriptor.FixedLength = null;
                descriptor.MaximumValue = int.MaxValue;
                descriptor.MinimumValue = 1;
                descriptor.Prefix = null;
                descriptor.Suffix = null;
            }
            else
            {
                // The fixed length is the character count of the end number, so an EndNumber of
                // "000500" pads entries to 6 digits. The minimum starts at the series' current
                // number.
                descriptor.FixedLength = activeSeries.EndNumber.Length;
                descriptor.MaximumValue = DocumentSeries.GetNumber(activeSeries.EndNumber);
                descriptor.MinimumValue = activeSeries.CurrentNumber;
                descriptor.Prefix = activeSeries.Prefix;
                descriptor.Suffix = activeSeries.Suffix;

                // Each part is explicitly disabled or re-enabled because the descriptor keeps
                // flags from earlier calls, including those set in SetProposedDocumentSeries.
                if (string.IsNullOrEmpty(activeSeries.Suffix))
                {
                    descriptor.SuffixProperties |= DocumentSeriesPartProperties.Disabled;
                }
                else
                {
                    descriptor.SuffixProperties &= ~DocumentSeriesPartProperties.Disabled;
                }
                if (string.IsNullOrEmpty(activeSeries.Prefix))
                {
                    descriptor.PrefixProperties |= DocumentSeriesPartProperties.Disabled;
                }
                else
                {
                    descriptor.PrefixProperties &= ~DocumentSeriesPartProperties.Disabled;
                }
            }
            View.UpdateItemProperties(descriptor);
            _printConfiguration.SetProposedSeries(activeSeries);
        }

        /// <summary>
        /// The selection view is shown with activation made mandatory, and its result is not read.
        /// After it closes, the active series is read back from the document manager, which gives
        /// null if none was activated.
        /// </summary>
        private async Task ShowDocumentSeries()
        {
            var view = GetView<IDocumentSeriesView>();
            view.DocumentType = View.DocumentType;
            view.PrintLayout = PrintLayoutInfo.GetByID(_printConfiguration.PrintLayoutID);
            view.MandatorySeriesActivation = true;
            await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK);
            
            var activeSeries = _documentManager.GetActiveDocumentSeries(View.DocumentType, _printConfiguration.PrintLayoutID);
            SetProposedSeries(activeSeries);
        }

        /// <summary>
        /// A null template leaves copies and section visibility unchanged. Otherwise the copy count
        /// is set to the template's value, which is also its maximum.
        /// </summary>
        private void UpdateFromTemplate(PrintTemplateInfo printTemplate)
        {
            if (printTemplate == null) return;
            _printConfiguration.CopiesMaxValue = printTemplate.Copies;
            var descriptor = View.GetItemProperties<DetailNumericItemDescriptor>("Copies");
            descriptor.MaxValue = _printConfiguration.CopiesMaxValue;
            View.UpdateItemProperties(descriptor);
            _printConfiguration.Copies = printTemplate.Copies;
            UpdateSectionVisibility(PrintConfigurationInfo.Section.EmployeeInfo, printTemplate.ID);
            UpdateSectionVisibility(PrintConfigurationInfo.Section.TransportInfo, printTemplate.ID);
            UpdateSectionVisibility(PrintConfigurationInfo.Section.ContactInfo, printTemplate.ID);
        }

        /// <summary>
        /// GetItems maps item names to visibility for this section, template and operation. The
        /// section's separator is shown when at least one of its items is visible.
        /// </summary>
        private void UpdateSectionVisibility(PrintConfigurationInfo.Section section, int printTemplateID)
        {
            var sectionName = section.ToString();
            var dict = PrintConfigurationInfo.GetItems(section, printTemplateID, View.PrintOperation);
            View.SetItemVisible(sectionName, dict.ContainsValue(true));
            foreach (var pair in dict)
            {
                View.SetItemVisible(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Async void, so exceptions raised after an await do not reach the code that set the
        /// property. A layout change pushes the new template list to the view before changing the
        /// template ID. That change re-enters this handler, which looks the template up in the
        /// combo's data source.
        /// </summary>
        private async void OnPrintConfigurationPropertyChanged(
            object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PrintConfigurationInfo.PrintLayoutID))
            {
                var descriptor = View.GetItemProperties<DetailComboBoxItemDescriptor>("PrintTemplateID");
                var templates = _printTemplates[_printConfiguration.PrintLayoutID]
                    .OrderBy(p => p.Name)
                    .ToList();
                descriptor.DataSource = templates;
                View.UpdateItemProperties(descriptor);
                var printTemplate = templates.FirstOrDefault(pt => pt.IsDefault);
                _printConfiguration.PrintTemplateID = printTemplate?.ID ?? templates[0].ID;
                await SetProposedDocumentSeries();
            }
            else if (e.PropertyName == nameof(PrintConfigurationInfo.PrintTemplateID))
            {
                // A template ID of 0 disables the template combo.
                View.SetItemEnabled("PrintTemplateID", _printConfiguration.PrintTemplateID != 0);
                var printTemplate =
                    (View.GetItemProperties<DetailComboBoxItemDescriptor>("PrintTemplateID")?.DataSource
                        as IList<PrintTemplateInfo>)
                    ?.FirstOrDefault(p => p.ID == _printConfiguration.PrintTemplateID);
                UpdateFromTemplate(printTemplate);
                // A template missing from the list, or one with ID 0, marks the item with the
                // empty-selection error.
                if (printTemplate == null || printTemplate.ID == 0)
                {
                    View.SetItemError(nameof(_printConfiguration.PrintTemplateID), Res.Printing_EmptyTemplateSelection);
                }
                else
                {
                    View.SetItemError(nameof(_printConfiguration.PrintTemplateID), null);
                }
            }
        }

        /// <summary>
        /// Base validation runs first, so its message takes precedence. The template check only
        /// applies when everything else passed.
        /// </summary>
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();
            if (result.IsValid && _printConfiguration.PrintTemplateID == 0)
            {
                result = new ValidationResult(false, Res.Printing_EmptyTemplateSelection);
            }
            return result;
        }

        /// <summary>
        /// Always reports a change, so the configuration counts as modified even when every default
        /// was accepted.
        /// </summary>
        public override bool IsDataChanged() => true;
        public override void RebindData()
        {
        }

        #endregion
    }
}
