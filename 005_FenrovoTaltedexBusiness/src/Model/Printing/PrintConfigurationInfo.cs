/*
 * Holds the settings chosen before printing a document (layout, template, document series, copy
 * count, delegate, transport and contact details) and validates several of them as they are
 * assigned. Setters raise change events through the base business object and record per-property
 * errors with SetPropertyError. Series checking depends on call order. SetProposedSeries first
 * stores the current and end numbers taken from a DocumentSeries, then assigns ProposedSeries,
 * whose setter checks the proposal against them. The print template and the copy limit are loaded
 * lazily from the template ID and dropped when that ID changes. GetItems asks the database which
 * fields a template prints, and OnWriteJson/OnReadJson round-trip the state by field name.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Properties;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// Both constructors are protected, so new instances come from CreateNew or CreateClone.
    /// </summary>
    public class PrintConfigurationInfo : TaltedexBusinessObject<PrintConfigurationInfo>
    {
        #region domain

        private int _printLayoutID;
        private int _printTemplateID;
        /// <summary>
        /// "?" is the "no series chosen" marker; IsSeriesSetted treats it the same as null or
        /// empty.
        /// </summary>
        private string _series = "?";
        private string _proposedSeries;
        private string _delegate;
        private string _personalCode;
        private string _iCSerial;
        private string _iCNumber;
        private string _iCIssuedBy;
        private string _vehicle;
        private string _registrationNo;
        private byte _copies;
        /// <summary>
        /// Cached upper bound for Copies; null means it has not yet been computed from the
        /// template, and the PrintTemplateID setter resets it to null.
        /// </summary>
        private byte? _copiesMaxValue;
        private string _contactName;
        private string _contactICSerial;
        private string _contactICNumber;
        private string _contactICIssuedBy;
        private string _contactPersonalCode;
        /// <summary>
        /// Lazy cache of the template for _printTemplateID. PrintTemplate fills it and the
        /// PrintTemplateID setter clears it. It is neither copied by the copy constructor nor
        /// serialized, so clones and read-back objects load it again on first use.
        /// </summary>
        private PrintTemplateInfo _printTemplate;
        /// <summary>
        /// Formatted number parts bounding a valid proposal: the first usable number and the last
        /// one. They are set only by SetProposedSeries or JSON reading. The ProposedSeries setter
        /// needs them non-null, and its length check uses the length of _seriesCurrentNumber.
        /// </summary>
        private string _seriesCurrentNumber;
        private string _seriesEndNumber;
        #endregion
 
        #region ctors

        protected PrintConfigurationInfo()
        {}

        /// <summary>
        /// Copy constructor used by CreateClone. It copies every field except _printTemplate, and
        /// copies the four flags through their auto-properties.
        /// </summary>
        protected PrintConfigurationInfo(PrintConfigurationInfo instance) : base(instance)
        {
            _printLayoutID = instance._printLayoutID;
            _printTemplateID = instance._printTemplateID;
            _series = instance._series;
            _proposedSeries = instance._proposedSeries;
            _delegate = instance._delegate;
            _personalCode = instance._personalCode;
            _iCSerial = instance._iCSerial;
            _iCNumber = instance._iCNumber;
            _iCIssuedBy = instance._iCIssuedBy;
            _vehicle = instance._vehicle;
            _registrationNo = instance._registrationNo;
            _seriesCurrentNumber = instance._seriesCurrentNumber;
            _seriesEndNumber = instance._seriesEndNumber;
            _copies = instance._copies;
            _copiesMaxValue = instance._copiesMaxValue;
            _contactName = instance._contactName;
            _contactICSerial = instance._contactICSerial;
            _contactICNumber = instance._contactICNumber;
            _contactICIssuedBy = instance._contactICIssuedBy;
            _contactPersonalCode = instance._contactPersonalCode;
            EditablePrintLayout = instance.EditablePrintLayout;
            EditablePrintTemplate = instance.EditablePrintTemplate;
            EditableSeries = instance.EditableSeries;
            HasSeries = instance.HasSeries;
        }
        #endregion

        #region properties

        public const string PrintLayoutIDProperty = "PrintLayoutID";
        public int PrintLayoutID
        {
            get { return _printLayoutID; }
            set
            {
                // OnPropertyChanging receives the value by ref, so a handler can replace it; if it
                // returns false the field stays unchanged and no event fires. The equality test
                // keeps a repeated assignment from doing anything.
                if (_printLayoutID != value && OnPropertyChanging(PrintLayoutIDProperty, ref value))
                {
                    _printLayoutID = value;
                    // Zero means no layout was chosen and sets the missing-layout error. Any other
                    // ID clears the error, without checking that such a layout exists.
                    SetPropertyError(PrintLayoutIDProperty,
                        _printLayoutID == 0 ? Resources.PrintConfigurationInfo_MissingPrintLayout : string.Empty);
                    OnPropertyChanged(PrintLayoutIDProperty);
                }
            }
        }

        public const string PrintTemplateIDProperty = "PrintTemplateID";
        public int PrintTemplateID
        {
            get { return _printTemplateID; }
            set
            {
                if (_printTemplateID != value && OnPropertyChanging(PrintTemplateIDProperty, ref value))
                {
                    _printTemplateID = value;
                    // Zero sets the missing-template error; any other value clears it.
                    SetPropertyError(PrintTemplateIDProperty,
                        _printTemplateID == 0 ? Resources.PrintConfigurationInfo_MissingPrintTemplate : string.Empty);
                    // Clearing both caches makes PrintTemplate and CopiesMaxValue reload for the
                    // new template on their next read. Copies is not rechecked here, so its error
                    // state stays as last computed until Copies is assigned again.
                    _printTemplate = null;
                    _copiesMaxValue = null;
                    OnPropertyChanged(PrintTemplateIDProperty);
                }
            }
        }

        public PrintTemplateInfo PrintTemplate
        {
            // Loads on first read and caches the result. If GetByID yields null, the cache stays
            // null and every later read repeats the lookup.
            get { return _printTemplate ?? (_printTemplate = PrintTemplateInfo.GetByID(PrintTemplateID)); }
        }

        public const string SeriesProperty = "Series";
        public const int SeriesMaxLength = 30;
        public string Series
        {
            get { return _series; }
            set
            {
                // Series itself sets no property error; the "?" marker and SeriesMaxLength are not
                // checked in this setter.
                if (_series != value && OnPropertyChanging(SeriesProperty, ref value))
                {
                    _series = value;
                    OnPropertyChanged(SeriesProperty);
                }
            }
        }

        public const string ProposedSeriesProperty = "ProposedSeries";
        public string ProposedSeries
        {
            get { return _proposedSeries; }
            set
            {
                if (_proposedSeries != value && OnPropertyChanging(ProposedSeriesProperty, ref value))
                {
                    _proposedSeries = value;
                    // A null or empty proposal gets the empty-series error without consulting the
                    // layout or the stored bounds.
                    if (string.IsNullOrEmpty(_proposedSeries))
                    {
                        SetPropertyError(ProposedSeriesProperty, Resources.PrintConfigurationInfo_EmptyProposedSeries);
                    }
                    else
                    {
                        // The number part is deduced using the document type of the current print
                        // layout. The layout returned by GetByID is dereferenced without a null
                        // check, so PrintLayoutID must resolve to a layout before a non-empty
                        // proposal is assigned.
                        PrintLayoutInfo printLayout = PrintLayoutInfo.GetByID(_printLayoutID);
                        string numberPart = DocumentSeries.DeduceNumberPart(_proposedSeries, printLayout.DocumentType);
                        // Length is checked first: a number part with a different character count
                        // from the current number is rejected, and the message names the expected
                        // length. Example: current "000120" and a number part "00130" give 5
                        // against 6, and the error quotes 6.
                        if (numberPart.Length != _seriesCurrentNumber.Length)
                        {
                            SetPropertyError(ProposedSeriesProperty, string.Format(Resources.PrintConfigurationInfo_InvalidProposedSeriesLength, _seriesCurrentNumber.Length));
                        }
                        else
                        {
                            // With equal lengths, a numeric range check follows, with both bounds
                            // inclusive. Example: current "000120", end "000500", number part
                            // "000130": 130 lies in 120..500, so the error is cleared. "000080" or
                            // "000600" set the out-of-range error quoting both bounds.
                            int proposedNumber = DocumentSeries.GetNumber(numberPart);
                            SetPropertyError(ProposedSeriesProperty, 
                                proposedNumber >= DocumentSeries.GetNumber(_seriesCurrentNumber) && proposedNumber <= DocumentSeries.GetNumber(_seriesEndNumber)
                                ? string.Empty : string.Format(Resources.PrintConfigurationInfo_InvalidProposedSeries, _seriesCurrentNumber, _seriesEndNumber));
                        }
                    }
                    // The error is set before this notification, so listeners reacting to the
                    // change already see the updated error state.
                    OnPropertyChanged(ProposedSeriesProperty);
                }
            }
        }

        public const string DelegateProperty = "Delegate";
        public const int DelegateMaxLength = 50;
        public string Delegate
        {
            get { return _delegate; }
            set
            {
                if (_delegate != value && OnPropertyChanging(DelegateProperty, ref value))
                {
                    _delegate = value;
                    OnPropertyChanged(DelegateProperty);
                }
            }
        }

        public const string PersonalCodeProperty = "PersonalCode";
        public const int PersonalCodeMaxLength = 13;
        public string PersonalCode
        {
            get { return _personalCode; }
            set
            {
                // This setter and the ICSerial, ICNumber, ICIssuedBy, Vehicle and RegistrationNo
                // setters below skip OnPropertyChanging, so no handler can rewrite or veto these
                // values. They also record no property error.
                if (_personalCode != value)
                {
                    _personalCode = value;
                    OnPropertyChanged(PersonalCodeProperty);
                }
            }
        }

        public const string ICSerialProperty = "ICSerial";
        public const int ICSerialMaxLength = 10;
        public string ICSerial
        {
            get { return _iCSerial; }
            set
            {
                if (_iCSerial != value)
                {
                    _iCSerial = value;
                    OnPropertyChanged(ICSerialProperty);
                }
            }
        }

        public const string ICNumberProperty = "ICNumber";
        public const int ICNumberMaxLength = 20;
        public string ICNumber
        {
            get { return _iCNumber; }
            set
            {
                if (_iCNumber != value)
                {
                    _iCNumber = value;
                    OnPropertyChanged(ICNumberProperty);
                }
            }
        }

        public const string ICIssuedByProperty = "ICIssuedBy";
        public const int ICIssuedByMaxLength = 50;
        public string ICIssuedBy
        {
            get { return _iCIssuedBy; }
            set
            {
                if (_iCIssuedBy != value)
                {
                    _iCIssuedBy = value;
                    OnPropertyChanged(ICIssuedByProperty);
                }
            }
        }

        public const string VehicleProperty = "Vehicle";
        public const int VehicleMaxLength = 30;
        public string Vehicle
        {
            get { return _vehicle; }
            set
            {
                if (_vehicle != value)
                {
                    _vehicle = value;
                    OnPropertyChanged(VehicleProperty);
                }
            }
        }

        public const string RegistrationNoProperty = "RegistrationNo";
        public const int RegistrationNoMaxLength = 10;
        public string RegistrationNo
        {
            get { return _registrationNo; }
            set
            {
                if (_registrationNo != value)
                {
                    _registrationNo = value;
                    OnPropertyChanged(RegistrationNoProperty);
                }
            }
        }

        public const string CopiesProperty = "Copies";
        public const byte CopiesMinValue = 1;
        public byte Copies
        {
            get { return _copies; }
            set
            {
                if (_copies != value)
                {
                    _copies = value;
                    OnPropertyChanged(CopiesProperty);
                    // Validation runs after the change notification. Reading CopiesMaxValue here
                    // may trigger the template lookup. Example: a template allowing 3 copies
                    // accepts 1 to 3, while 0 or 4 set the error quoting 1 and 3.
                    if (_copies >= CopiesMinValue && _copies <= CopiesMaxValue)
                    {
                        SetPropertyError(CopiesProperty, string.Empty);
                    }
                    else
                    {
                        SetPropertyError(CopiesProperty, string.Format(Resources.PrintConfigurationInfo_InvalidCopiesNumber, CopiesMinValue, CopiesMaxValue));
                    }
                }
            }
        }
        public byte CopiesMaxValue {
            // Uses the template's Copies, or 1 when PrintTemplate is null, and caches the result
            // until PrintTemplateID changes or the setter overrides it.
            get { return _copiesMaxValue ?? (_copiesMaxValue = PrintTemplate?.Copies ?? (byte)1).Value; }
            // An explicit limit stored here is discarded by the next PrintTemplateID change, and
            // Copies is not revalidated against it.
            set { _copiesMaxValue = value; }
        }

        public const string ContactNameProperty = "ContactName";
        public const int ContactNameMaxLength = 50;
        public string ContactName
        {
            get { return _contactName; }
            set
            {
                // The contact setters go through OnPropertyChanging like Delegate does, but record
                // no property error.
                if (_contactName != value && OnPropertyChanging(ContactNameProperty, ref value))
                {
                    _contactName = value;
                    OnPropertyChanged(ContactNameProperty);
                }
            }
        }

        public const string ContactICSerialProperty = "ContactICSerial";
        public string ContactICSerial
        {
            get { return _contactICSerial; }
            set
            {
                if (_contactICSerial != value && OnPropertyChanging(ContactICSerialProperty, ref value))
                {
                    _contactICSerial = value;
                    OnPropertyChanged(ContactICSerialProperty);
                }
            }
        }

        public const string ContactICNumberProperty = "ContactICNumber";
        public string ContactICNumber
        {
            get { return _contactICNumber; }
            set
            {
                if (_contactICNumber != value && OnPropertyChanging(ContactICNumberProperty, ref value))
                {
                    _contactICNumber = value;
                    OnPropertyChanged(ContactICNumberProperty);
                }
            }
        }

        public const string ContactICIssuedByProperty = "ContactICIssuedBy";
        public string ContactICIssuedBy
        {
            get { return _contactICIssuedBy; }
            set
            {
                if (_contactICIssuedBy != value && OnPropertyChanging(ContactICIssuedByProperty, ref value))
                {
                    _contactICIssuedBy = value;
                    OnPropertyChanged(ContactICIssuedByProperty);
                }
            }
        }

        public const string ContactPersonalCodeProperty = "ContactPersonalCode";
        public string ContactPersonalCode
        {
            get { return _contactPersonalCode; }
            set
            {
                if (_contactPersonalCode != value && OnPropertyChanging(ContactPersonalCodeProperty, ref value))
                {
                    _contactPersonalCode = value;
                    OnPropertyChanged(ContactPersonalCodeProperty);
                }
            }
        }

        /// <summary>
        /// This class only copies and serializes these flags. CreateNew turns all four on, while
        /// the parameterless constructor leaves the three Editable flags false and HasSeries true.
        /// </summary>
        public bool EditablePrintLayout { get; set; }
        public bool EditablePrintTemplate { get; set; }
        public bool EditableSeries { get; set; }
        public bool HasSeries { get; set; } = true;

        #endregion

        #region methods

        /// <summary>
        /// Null, empty and the "?" default all count as not set.
        /// </summary>
        public bool IsSeriesSetted()
        {
            return !string.IsNullOrEmpty(Series) && Series != "?";
        }

        protected override PrintConfigurationInfo CreateClone()
        {
            return new PrintConfigurationInfo(this);
        }

        /// <summary>
        /// Bounds are stored before ProposedSeries is assigned because that setter validates
        /// against them. With a series and no proposal, the series' formatted current number is the
        /// lower bound, and its GetProposedSeries value becomes the proposal.
        /// </summary>
        public void SetProposedSeries(DocumentSeries documentSeries, string proposedSeries = null)
        {
            if (documentSeries != null)
            {
                // An explicit proposal supplies its own number part as the lower bound. So when
                // the layout's document type matches the series', validation checks its length and
                // the end number rather than the series' current position.
                _seriesCurrentNumber = string.IsNullOrEmpty(proposedSeries) ? documentSeries.FormattedCurrentNumber : DocumentSeries.DeduceNumberPart(proposedSeries, documentSeries.DocumentType);
                _seriesEndNumber = documentSeries.EndNumber;
                // The setter returns early on an unchanged string, so assigning the same proposal
                // again after new bounds are stored does not rerun validation.
                ProposedSeries = string.IsNullOrEmpty(proposedSeries) ? documentSeries.GetProposedSeries() : proposedSeries;
            }
            else
            {
                // Without a series both bounds are empty. Any proposal whose deduced number part
                // is non-empty then fails the length check with an expected length of 0.
                _seriesCurrentNumber = _seriesEndNumber = string.Empty;
                ProposedSeries = string.IsNullOrEmpty(proposedSeries) ? string.Empty : proposedSeries;
            }
        }

        /// <summary>
        /// Copies the employee's name, code, identity card and vehicle data through the setters, so
        /// each changed value raises its own notification. This fills both the EmployeeInfo and
        /// TransportInfo groups. A null employee leaves every field as it was.
        /// </summary>
        public void InitializeFrom(EmployeeInfo employeeInfo)
        {
            if (employeeInfo == null)
            {
                return;
            }
            Delegate = employeeInfo.Name;
            PersonalCode = employeeInfo.Code;
            ICSerial = employeeInfo.ICSerial;
            ICNumber = employeeInfo.ICNumber;
            ICIssuedBy = employeeInfo.ICIssuedBy;
            Vehicle = employeeInfo.Vehicle;
            RegistrationNo = employeeInfo.RegistrationNo;
        }

        /// <summary>
        /// Returns an object marked new and dirty with every editing flag on. Copies = 1 goes
        /// through its setter, which reads CopiesMaxValue and so looks up the template for
        /// PrintTemplateID 0 during creation.
        /// </summary>
        public static PrintConfigurationInfo CreateNew()
        {
            return new PrintConfigurationInfo
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                EditablePrintLayout = true,
                EditablePrintTemplate = true,
                EditableSeries = true,
                HasSeries = true,
                Copies = 1
            };
        }

        /// <summary>
        /// Returns one section's property names, each mapped to whether the given template prints
        /// that field for the entity the print operation works on. Example: TransportInfo with
        /// SaleInvoice looks for 'Sale.Vehicle' and 'Sale.RegistrationNo'. If only the first exists
        /// as an ObjectInfo item on the template's lines, the result is Vehicle true and
        /// RegistrationNo false.
        /// </summary>
        public static Dictionary<string, bool> GetItems(Section section, int printTemplateID, PrintOperation printOperation)
        {
            Dictionary<string, bool> items = new Dictionary<string, bool>();
            switch (section)
            {
                case Section.EmployeeInfo:
                    items.Add(DelegateProperty, false);
                    items.Add(PersonalCodeProperty, false);
                    items.Add(ICSerialProperty, false);
                    items.Add(ICNumberProperty, false);
                    items.Add(ICIssuedByProperty, false);
                    break;
                case Section.TransportInfo:
                    items.Add(VehicleProperty, false);
                    items.Add(RegistrationNoProperty, false);
                    break;
                case Section.ContactInfo:
                    items.Add(ContactNameProperty, false);
                    items.Add(ContactPersonalCodeProperty, false);
                    items.Add(ContactICSerialProperty, false);
                    items.Add(ContactICNumberProperty, false);
                    items.Add(ContactICIssuedByProperty, false);
                    break;
            }
            // Operations not listed below leave the name empty. The query is then skipped and
            // every entry stays false; the same happens when the section added no keys.
            string entityName = string.Empty;
            switch (printOperation)
            {
                case PrintOperation.SaleInvoice:
                case PrintOperation.SaleNote:
                case PrintOperation.SaleDeliveryNote:
                case PrintOperation.ReturnInvoice:
                case PrintOperation.ReturnNote:
                case PrintOperation.ReturnDeliveryNote:
                    // Sales and returns of all three document kinds share the Sale entity's item
                    // names.
                    entityName = typeof (Sale).Name;
                    break;
                case PrintOperation.UnloadingNote:
                    entityName = typeof(UnloadingNote).Name;
                    break;
                case PrintOperation.Receipt:
                    entityName = typeof(Receipts.Receipt).Name;
                    break;
                case PrintOperation.StockReport:
                    entityName = typeof(EmployeeStockPrintDocument).Name;
                    break;
            }
            if (!string.IsNullOrEmpty(entityName) && items.Count > 0)
            {
                // Each name becomes a single-quoted 'Entity.Property' literal, and these are
                // passed to TypeHelper.GetValuesList for the IN clause.
                string[] fields = items.Keys.Select(propertyName => $"'{entityName}.{propertyName}'").ToArray();
                // Only items in the ObjectInfo category on lines of this template count. The
                // template ID and the category byte are written directly into the SQL text.
                IList<string> list =
                    DataContext.Database.ExecuteList<string>($@"
                    SELECT [_PrintTemplateItems].[Item] FROM [_PrintTemplateItems]
                    INNER JOIN [_PrintTemplateLines] ON [_PrintTemplateItems].[PrintTemplateLineID] = [_PrintTemplateLines].[ID]
                    WHERE [_PrintTemplateLines].[PrintTemplateID] = {printTemplateID} AND [_PrintTemplateItems].[Category] = {Convert.ToByte(PrintItemCategory.ObjectInfo)}
                        AND [_PrintTemplateItems].[Item] IN ({TypeHelper.GetValuesList(fields)})
                ");
                foreach (string item in list)
                {
                    // Removing the entity name and then every dot turns "Sale.Vehicle" back into
                    // "Vehicle". The ContainsKey test ignores any returned item that does not map
                    // to a requested key.
                    string propertyName = item.Replace(entityName, string.Empty).Replace(".", string.Empty);
                    if (items.ContainsKey(propertyName))
                    {
                        items[propertyName] = true;
                    }
                }
            }
            return items;
        }
        #endregion
        #region IJsonSerializable implementation

        /// <summary>
        /// Keys come from nameof on the fields and flags, so renaming a field changes its JSON key,
        /// and OnReadJson must switch on the same names. _printTemplate is never written, and
        /// _copiesMaxValue only when cached. If it was not cached, a read-back object recomputes it
        /// from the template.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue(nameof(_printLayoutID), _printLayoutID);
            writer.WritePropertyValue(nameof(_printTemplateID), _printTemplateID);

            writer.WritePropertyValue(nameof(_series), _series, null);
            writer.WritePropertyValue(nameof(_proposedSeries), _proposedSeries, null);

            writer.WritePropertyValue(nameof(_delegate), _delegate);
            writer.WritePropertyValue(nameof(_personalCode), _personalCode);
            writer.WritePropertyValue(nameof(_iCSerial), _iCSerial);
            writer.WritePropertyValue(nameof(_iCNumber), _iCNumber);
            writer.WritePropertyValue(nameof(_iCIssuedBy), _iCIssuedBy);
            writer.WritePropertyValue(nameof(_vehicle), _vehicle);
            writer.WritePropertyValue(nameof(_registrationNo), _registrationNo);

            writer.WritePropertyValue(nameof(_copies), _copies);
            if (_copiesMaxValue.HasValue)
            {
                writer.WritePropertyValue(nameof(_copiesMaxValue), _copiesMaxValue.Value);
            }

            writer.WritePropertyValue(nameof(_contactName), _contactName, null);
            writer.WritePropertyValue(nameof(_contactICSerial), _contactICSerial, null);
            writer.WritePropertyValue(nameof(_contactICNumber), _contactICNumber, null);
            writer.WritePropertyValue(nameof(_contactICIssuedBy), _contactICIssuedBy, null);
            writer.WritePropertyValue(nameof(_contactPersonalCode), _contactPersonalCode, null);


            writer.WritePropertyValue(nameof(_seriesCurrentNumber), _seriesCurrentNumber, null);
            writer.WritePropertyValue(nameof(_seriesEndNumber), _seriesEndNumber, null);

            writer.WritePropertyValue(nameof(EditablePrintLayout), EditablePrintLayout, false);
            writer.WritePropertyValue(nameof(EditablePrintTemplate), EditablePrintTemplate, false);
            writer.WritePropertyValue(nameof(EditableSeries), EditableSeries, false);
            writer.WritePropertyValue(nameof(HasSeries), HasSeries, true);
        }

        /// <summary>
        /// Values are assigned to the fields directly, bypassing the setters. Reading therefore
        /// raises no change events and this method sets no property errors.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case nameof(_printLayoutID):
                    reader.ReadPropertyValue(ref _printLayoutID);
                    break;
                case nameof(_printTemplateID):
                    reader.ReadPropertyValue(ref _printTemplateID);
                    break;
                case nameof(_series):
                    reader.ReadPropertyValue(ref _series);
                    break;
                case nameof(_proposedSeries):
                    reader.ReadPropertyValue(ref _proposedSeries);
                    break;
                case nameof(_delegate):
                    reader.ReadPropertyValue(ref _delegate);
                    break;
                case nameof(_personalCode):
                    reader.ReadPropertyValue(ref _personalCode);
                    break;
                case nameof(_iCSerial):
                    reader.ReadPropertyValue(ref _iCSerial);
                    break;
                case nameof(_iCNumber):
                    reader.ReadPropertyValue(ref _iCNumber);
                    break;
                case nameof(_iCIssuedBy):
                    reader.ReadPropertyValue(ref _iCIssuedBy);
                    break;
                case nameof(_vehicle):
                    reader.ReadPropertyValue(ref _vehicle);
                    break;
                case nameof(_registrationNo):
                    reader.ReadPropertyValue(ref _registrationNo);
                    break;
                case nameof(_copies):
                    reader.ReadPropertyValue(ref _copies);
                    break;
                case nameof(_copiesMaxValue):
                    reader.ReadPropertyValue(ref _copiesMaxValue);
                    break;
                case nameof(_contactName):
                    reader.ReadPropertyValue(ref _contactName);
                    break;
                case nameof(_contactICSerial):
                    reader.ReadPropertyValue(ref _contactICSerial);
                    break;
                case nameof(_contactICNumber):
                    reader.ReadPropertyValue(ref _contactICNumber);
                    break;
                case nameof(_contactICIssuedBy):
                    reader.ReadPropertyValue(ref _contactICIssuedBy);
                    break;
                case nameof(_contactPersonalCode):
                    reader.ReadPropertyValue(ref _contactPersonalCode);
                    break;
                case nameof(_seriesCurrentNumber):
                    reader.ReadPropertyValue(ref _seriesCurrentNumber);
                    break;
                case nameof(_seriesEndNumber):
                    reader.ReadPropertyValue(ref _seriesEndNumber);
                    break;
                // Auto-properties cannot be passed by ref, so each flag is read into a local
                // variable and then assigned.
                case nameof(EditablePrintLayout):
                    bool editablePrintLayout = false;
                    reader.ReadPropertyValue(ref editablePrintLayout);
                    EditablePrintLayout = editablePrintLayout;
                    break;
                case nameof(EditablePrintTemplate):
                    bool editablePrintTemplate = false;
                    reader.ReadPropertyValue(ref editablePrintTemplate);
                    EditablePrintTemplate = editablePrintTemplate;
                    break;
                case nameof(EditableSeries):
                    bool editableSeries = false;
                    reader.ReadPropertyValue(ref editableSeries);
                    EditableSeries = editableSeries;
                    break;
                case nameof(HasSeries):
                    bool hasSeries = false;
                    reader.ReadPropertyValue(ref hasSeries);
                    HasSeries = hasSeries;
                    break;
                default:
                    // Keys not matched here, such as those written by base.OnWriteJson, are handed
                    // to the base class.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        #endregion
        #region sub-classes

        /// <summary>
        /// Selects the group of fields that GetItems checks against a template.
        /// </summary>
        public enum Section
        {
            EmployeeInfo,
            TransportInfo,
            ContactInfo
        }
        #endregion
    }
}
