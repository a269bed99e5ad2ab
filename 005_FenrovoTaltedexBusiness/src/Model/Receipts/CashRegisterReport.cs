/*
 * Represents a printable cash register report that answers most IPrintDocument members with fixed
 * values: no series, no linked document, one copy and the Report document type. Callers pass cash
 * register items to SetCashItemCollection, which also sets TotalValue. UpdateFrom copies the
 * delegate, vehicle and identity card data from a print configuration. Each text setter stores its
 * value, records a length error against the matching MaxLength constant and raises a change
 * notification. One register date, set when the object is created, backs Date, CashRegisterDate
 * and PrintDate.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
	public class CashRegisterReport : TaltedexBusinessObject<CashRegisterReport>, IPrintDocument
	{
		#region Fields

		private string _filtersDescription;
		private DateTime? _registerDate;
		private byte _copies;
		private BusinessObjectCollection<CashRegisterItem> _cashItems;
		private int? _printTemplateID;
		private decimal _totalValue;
		private PrintTemplateInfo _printTemplate;
		private string _delegate;
		private string _vehicle;
		private string _registrationNo;
		private string _icSerial;
		private string _icNumber;
		private string _icIssuedBy;
		private string _personalCode;

		#endregion

		#region Constructors

		/// <summary>
		/// Gives the register date the local time of construction, so Date and CashRegisterDate
		/// have a value before any print date is assigned.
		/// </summary>
		public CashRegisterReport()
		{
			_registerDate = DateTime.Now;
		}

		#endregion

		#region Properties

		public const string PrintTemplateIDProperty = "PrintTemplateID";

		public const string FiltersDescriptionProperty = "FiltersDescription";

		public string FiltersDescription
		{
			get { return _filtersDescription; }
			set
			{
				if (_filtersDescription != value)
				{
					_filtersDescription = value;

					// An over-long value is still stored and only gets an error message. A
					// 256-character description exceeds 255 and gets the formatted length error.
					// Null, empty or up to 255 characters records an empty message instead.
					if (!string.IsNullOrEmpty(_filtersDescription) && _filtersDescription.Length > FiltersDescriptionMaxLength)
						SetPropertyError(FiltersDescriptionProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(FiltersDescriptionProperty), FiltersDescriptionMaxLength));
					else
						SetPropertyError(FiltersDescriptionProperty, string.Empty);

					OnPropertyChanged(FiltersDescriptionProperty);
				}
			}
		}

		public bool CanInvalidateSeries
		{
			get { return false; }
		}

		public byte Copies
		{
			get { return _copies; }
		}

		/// <summary>
		/// This setter and the other fixed IPrintDocument setters discard the value, so printing
		/// code cannot change a report's copy number, copy limit or series.
		/// </summary>
		public int CurrentCopyNumber
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// Date and CashRegisterDate both unwrap _registerDate, so they throw
		/// InvalidOperationException once PrintDate has been set to null.
		/// </summary>
		public DateTime Date
		{
			get { return _registerDate.Value; }
		}

		public DateTime CashRegisterDate
		{
			get { return _registerDate.Value; }
		}

		public decimal TotalValue
		{
			get { return _totalValue; }
		}

		public DocumentType DocumentType
		{
			get { return DocumentType.Report; }
		}

		public DocumentType LinkedDocumentType
		{
			get { return DocumentType.Unspecified; }
		}

		public IPrintDocument LinkedDocument
		{
			get { return null; }
		}

		public string LinkedDocumentSeries
		{
			get { return string.Empty; }
			set { }
		}

		public int MaxCopiesNumber
		{
			get { return 1; }
			set { }
		}

		public bool PreserveSeriesOnPrintFailure
		{
			get { return false; }
		}

		/// <summary>
		/// PrintDate is the only writable view of the register date; assigning it changes what Date
		/// and CashRegisterDate return.
		/// </summary>
		public DateTime? PrintDate
		{
			get { return _registerDate; }
			set { _registerDate = value; }
		}

		/// <summary>
		/// Reads the same field as Delegate.
		/// </summary>
		public string EmployeeName
		{
			get { return _delegate; }
		}

		public PrintOperation PrintOperation
		{
			get { return PrintOperation.CashRegisterReport; }
		}

		public int? PrintTemplateID
		{
			get { return _printTemplateID; }
			// The cached template is cleared only when the ID actually changes. Assigning the same
			// ID again keeps the loaded template, and a new ID makes PrintTemplate reload.
			set
			{
				if (_printTemplateID != value)
				{
					_printTemplateID = value;
					OnPropertyChanged(PrintTemplateIDProperty);
					_printTemplate = null;
				}
			}
		}

		public PrintTemplateInfo PrintTemplate
		{
			get
			{
				// Loads the template on first access and caches it. With no ID it returns null,
				// and if GetByID yields null the lookup runs again on the next read.
				if (_printTemplate == null && this.PrintTemplateID.HasValue)
					_printTemplate = PrintTemplateInfo.GetByID(this.PrintTemplateID.Value);

				return _printTemplate;
			}
		}

		public const string DelegateProperty = "Delegate";

		public string Delegate
		{
			get { return _delegate; }
			set
			{
				if (_delegate != value)
				{
					_delegate = value;

					// Same length rule as FiltersDescription: a 51-character delegate exceeds
					// DelegateMaxLength of 50 and gets the error, and the value is kept either
					// way.
					if (!string.IsNullOrEmpty(_delegate) && _delegate.Length > DelegateMaxLength)
						SetPropertyError(DelegateProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(DelegateProperty), DelegateMaxLength));
					else
						SetPropertyError(DelegateProperty, string.Empty);

					OnPropertyChanged(DelegateProperty);
				}
			}
		}

		public const string VehicleProperty = "Vehicle";

		public string Vehicle
		{
			get { return _vehicle; }
			set
			{
				if (_vehicle != value)
				{
					_vehicle = value;

					if (!string.IsNullOrEmpty(_vehicle) && _vehicle.Length > VehicleMaxLength)
						SetPropertyError(VehicleProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(VehicleProperty), VehicleMaxLength));
					else
						SetPropertyError(VehicleProperty, string.Empty);

					OnPropertyChanged(VehicleProperty);
				}
			}
		}

		public const string RegistrationNoProperty = "RegistrationNo";

		public string RegistrationNo
		{
			get { return _registrationNo; }
			set
			{
				if (_registrationNo != value)
				{
					_registrationNo = value;

					if (!string.IsNullOrEmpty(_registrationNo) && _registrationNo.Length > RegistrationNoMaxLength)
						SetPropertyError(RegistrationNoProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(RegistrationNoProperty), RegistrationNoMaxLength));
					else
						SetPropertyError(RegistrationNoProperty, string.Empty);

					OnPropertyChanged(RegistrationNoProperty);
				}
			}
		}

		public const string ICSerialProperty = "ICSerial";

		public string ICSerial
		{
			get { return _icSerial; }
			set
			{
				if (_icSerial != value)
				{
					_icSerial = value;

					if (!string.IsNullOrEmpty(_icSerial) && _icSerial.Length > ICSerialMaxLength)
						SetPropertyError(ICSerialProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICSerialProperty), ICSerialMaxLength));
					else
						SetPropertyError(ICSerialProperty, string.Empty);

					OnPropertyChanged(ICSerialProperty);
				}
			}
		}

		public const string ICNumberProperty = "ICNumber";

		public string ICNumber
		{
			get { return _icNumber; }
			set
			{
				if (_icNumber != value)
				{
					_icNumber = value;

					if (!string.IsNullOrEmpty(_icNumber) && _icNumber.Length > ICNumberMaxLength)
						SetPropertyError(ICNumberProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICNumberProperty), ICNumberMaxLength));
					else
						SetPropertyError(ICNumberProperty, string.Empty);

					OnPropertyChanged(ICNumberProperty);
				}
			}
		}

		public const string ICIssuedByProperty = "ICIssuedBy";

		public string ICIssuedBy
		{
			get { return _icIssuedBy; }
			set
			{
				if (_icIssuedBy != value)
				{
					_icIssuedBy = value;

					if (!string.IsNullOrEmpty(_icIssuedBy) && _icIssuedBy.Length > ICIssuedByMaxLength)
						SetPropertyError(ICIssuedByProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICIssuedByProperty), ICIssuedByMaxLength));
					else
						SetPropertyError(ICIssuedByProperty, string.Empty);

					OnPropertyChanged(ICIssuedByProperty);
				}
			}
		}

		public const string PersonalCodeProperty = "PersonalCode";

		public string PersonalCode
		{
			get { return _personalCode; }
			set
			{
				if (_personalCode != value)
				{
					_personalCode = value;

					if (!string.IsNullOrEmpty(_personalCode) && _personalCode.Length > PersonalCodeMaxLength)
						SetPropertyError(PersonalCodeProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(PersonalCodeProperty), PersonalCodeMaxLength));
					else
						SetPropertyError(PersonalCodeProperty, string.Empty);

					OnPropertyChanged(PersonalCodeProperty);
				}
			}
		}

		public string Series
		{
			get { return string.Empty; }
			set { }
		}

		public DocumentStatus Status { get; set; }

		/// <summary>
		/// A value exactly at its limit is accepted, because the setters test for strictly greater
		/// length.
		/// </summary>
		public const int DelegateMaxLength = 50;
		public const int VehicleMaxLength = 30;
		public const int RegistrationNoMaxLength = 10;
		public const int ICSerialMaxLength = 10;
		public const int ICNumberMaxLength = 20;
		public const int ICIssuedByMaxLength = 50;
		public const int PersonalCodeMaxLength = 13;
		public const int FiltersDescriptionMaxLength = 255;

		#endregion

		#region IPrintDocument

		/// <summary>
		/// Both providers return null: the report supplies no extra print objects and no print
		/// configuration of its own.
		/// </summary>
		public IBusinessObject[] ProvideOtherPrintObjects()
		{
			return null;
		}

		public PrintConfigurationInfo ProvidePrintConfiguration()
		{
			return null;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Null until SetCashItemCollection is called.
		/// </summary>
		public BusinessObjectCollection<CashRegisterItem> CashRegisterItems
		{
			get { return _cashItems; }			
		}

		/// <summary>
		/// Returns the same instance and does no storage work.
		/// </summary>
		public IPrintDocument Save()
		{
			return this;
		}

		void IPrintDocument.UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted) { }
		void IPrintDocument.CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate) { }

		/// <summary>
		/// Saves the current notification setting and restores it at the end instead of forcing it
		/// to false, so a caller that already suppressed notifications keeps them suppressed. The
		/// length checks in the setters still run. A null printConfiguration throws
		/// NullReferenceException on the first read.
		/// </summary>
		public void UpdateFrom(PrintConfigurationInfo printConfiguration)
		{
			bool saveValue = SuppressChangeNotifications;
			SuppressChangeNotifications = true;

			this.PrintTemplateID = printConfiguration.PrintTemplateID;
			// Clears the cached template even when PrintTemplateID did not change, since that
			// setter clears it only on a change; the next PrintTemplate read reloads it.
			_printTemplate = null;

			this.Delegate = printConfiguration.Delegate;
			this.Vehicle = printConfiguration.Vehicle;
			this.RegistrationNo = printConfiguration.RegistrationNo;
			this.ICSerial = printConfiguration.ICSerial;
			this.ICNumber = printConfiguration.ICNumber;
			this.ICIssuedBy = printConfiguration.ICIssuedBy;
			this.PersonalCode = printConfiguration.PersonalCode;

			SuppressChangeNotifications = saveValue;
		}
		/// <summary>
		/// Always reports success with an empty message.
		/// </summary>
		public ValidationResult ValidateLinkedDocument()
		{
			return new ValidationResult(true, string.Empty);
		}

		#endregion //Methods
		#region Cash Items

		/// <summary>
		/// Replaces the items and sums each item's Value into the total. For items of 10.50 and
		/// 4.25, TotalValue becomes 14.75; an empty collection gives 0.
		/// </summary>
		public void SetCashItemCollection(BusinessObjectCollection<CashRegisterItem> items)
		{
			_cashItems = items;
			_totalValue = items.Sum(p => p.Value);
		}

		#endregion
	}
}
