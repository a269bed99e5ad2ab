using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

using Resources = Fenrovo.Taltedex.Business.Properties.Resources;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	/// <summary>
	/// Represents a business object of type <see cref="UnloadingNote" />
	/// </summary>
	public class UnloadingNote : StockDocumentBase<UnloadingNote>, IPrintDocument
	{
		private string _linkID;
		private int _type;
		private string _series;
		private int _managementUnitID;
		private string _comment;
		private DocumentStatus _status;
		private int? _printTemplateID;
		private string _delegate;
		private string _vehicle;
		private string _registrationNo;
		private string _icSerial;
		private string _icNumber;
		private string _icIssuedBy;
		private string _personalCode;
		private byte _copies;
		private DateTime? _printDate;
		private UnloadingNoteDetailCollection _details;

		private PrintTemplateInfo _printTemplate;

		#region [Public Constants]

		/// <summary>
		/// LinkID property name.
		/// </summary>
		public const string LinkIDProperty = "LinkID";

		/// <summary>
		/// Type property name.
		/// </summary>
		public const string TypeProperty = "Type";

		/// <summary>
		/// ManagementUnitID property name.
		/// </summary>
		public const string ManagementUnitIDProperty = "ManagementUnitID";

		/// <summary>
		/// Status property name.
		/// </summary>
		public const string StatusProperty = "Status";

		/// <summary>
		/// PrintTemplateID property name.
		/// </summary>
		public const string PrintTemplateIDProperty = "PrintTemplateID";

		/// <summary>
		/// Delegate property name.
		/// </summary>
		public const string DelegateProperty = "Delegate";

		/// <summary>
		/// Vehicle property name.
		/// </summary>
		public const string VehicleProperty = "Vehicle";

		/// <summary>
		/// RegistrationNo property name.
		/// </summary>
		public const string RegistrationNoProperty = "RegistrationNo";

		/// <summary>
		/// ICSerial property name.
		/// </summary>
		public const string ICSerialProperty = "ICSerial";

		/// <summary>
		/// ICNumber property name.
		/// </summary>
		public const string ICNumberProperty = "ICNumber";

		/// <summary>
		/// ICIssuedBy property name.
		/// </summary>
		public const string ICIssuedByProperty = "ICIssuedBy";

		/// <summary>
		/// PersonalCode property name.
		/// </summary>
		public const string PersonalCodeProperty = "PersonalCode";

		/// <summary>
		/// Copies property name.
		/// </summary>
		public const string CopiesProperty = "Copies";

		/// <summary>
		/// PrintDate property name.
		/// </summary>
		public const string PrintDateProperty = "PrintDate";

		/// <summary>
		/// ManagementUnit property name.
		/// </summary>
		public const string ManagementUnitProperty = "ManagementUnit";

		/// <summary>
		/// LinkID maximum length.
		/// </summary>
		public const int LinkIDMaxLength = 25;

		/// <summary>
		/// Delegate maximum length.
		/// </summary>
		public const int DelegateMaxLength = 50;

		/// <summary>
		/// Vehicle maximum length.
		/// </summary>
		public const int VehicleMaxLength = 20;

		/// <summary>
		/// RegistrationNo maximum length.
		/// </summary>
		public const int RegistrationNoMaxLength = 10;

		/// <summary>
		/// ICSerial maximum length.
		/// </summary>
		public const int ICSerialMaxLength = 10;

		/// <summary>
		/// ICNumber maximum length.
		/// </summary>
		public const int ICNumberMaxLength = 20;

		/// <summary>
		/// ICIssuedBy maximum length.
		/// </summary>
		public const int ICIssuedByMaxLength = 50;

		/// <summary>
		/// PersonalCode maximum length.
		/// </summary>
		public const int CNPMaxLength = 13;

		#endregion

		#region [Constructors]

		/// <summary>
		/// Initializes a new instance of the <see cref="UnloadingNote" /> class.
		/// </summary>
		protected UnloadingNote()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UnloadingNote" /> class using the specified instance as data source.
		/// </summary>
		/// <param name="instance">Instance to use as data source.</param>
		protected UnloadingNote(UnloadingNote instance)
			: base(instance)
		{
			_linkID = instance._linkID;
			_type = instance._type;
			_series = instance._series;
			_managementUnitID = instance._managementUnitID;
			_comment = instance._comment;
			_status = instance._status;
			_printTemplateID = instance._printTemplateID;
			_delegate = instance._delegate;
			_vehicle = instance._vehicle;
			_registrationNo = instance._registrationNo;
			_icSerial = instance._icSerial;
			_icNumber = instance._icNumber;
			_icIssuedBy = instance._icIssuedBy;
			_personalCode = instance._personalCode;
			_copies = instance._copies;
			_printDate = instance._printDate;

			// The lines are deep-cloned and re-parented so the copy never shares or mutates the
			// source note's detail objects. If the source has not loaded its lines yet, they stay
			// unloaded and are loaded lazily on the copy.
			if (instance._details != null)
			{
				_details = instance._details.DeepClone();
				_details.SetParent(this);
			}
		}

		#endregion

		#region [Public Properties]

		public override StockDocumentTypes DocumentType
		{
			get
			{
				return StockDocumentTypes.UnloadingNote;
			}
		}

		/// <summary>
		/// Gets/sets the <c>LinkID</c> property.
		/// </summary>
		public string LinkID
		{
			get
			{
				return _linkID;
			}
			set
			{
				if (_linkID != value && OnPropertyChanging(LinkIDProperty, ref value))
				{
					_linkID = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_linkID) && _linkID.Length > LinkIDMaxLength)
					{
						SetPropertyError(LinkIDProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(LinkIDProperty), LinkIDMaxLength));
					}
					else
					{
						SetPropertyError(LinkIDProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(LinkIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>Type</c> property.
		/// </summary>
		public int Type
		{
			get
			{
				return _type;
			}
			set
			{
				if (_type != value && OnPropertyChanging(TypeProperty, ref value))
				{
					_type = value;

					// Notify Control that property has changed.
					OnPropertyChanged(TypeProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>Series</c> property.
		/// </summary>
		public string Series
		{
			get
			{
				return _series;
			}
			set
			{
				if (_series != value && OnPropertyChanging(SeriesProperty, ref value))
				{
					_series = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_series) && _series.Length > 30)
					{
						SetPropertyError(SeriesProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(SeriesProperty), 30));
					}
					else
					{
						SetPropertyError(SeriesProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(SeriesProperty);
				}
			}
		}

		public override string DocumentSeries
		{
			get
			{
				return Series;
			}
		}

		/// <summary>
		/// Gets/sets the <c>ManagementUnitID</c> property.
		/// </summary>
		public int ManagementUnitID
		{
			get
			{
				return _managementUnitID;
			}
			set
			{
				if (_managementUnitID != value && OnPropertyChanging(ManagementUnitIDProperty, ref value))
				{
					_managementUnitID = value;

					// Notify Control that property has changed.
					OnPropertyChanged(ManagementUnitIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>Comment</c> property.
		/// </summary>
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				if (_comment != value && OnPropertyChanging(CommentProperty, ref value))
				{
					_comment = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_comment) && _comment.Length > 255)
					{
						SetPropertyError(CommentProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CommentProperty), 255));
					}
					else
					{
						SetPropertyError(CommentProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(CommentProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>Status</c> property.
		/// </summary>
		public override DocumentStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				if (_status != value && OnPropertyChanging(StatusProperty, ref value))
				{
					_status = value;

					// Notify Control that property has changed.
					OnPropertyChanged(StatusProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>Delegate</c> property.
		/// </summary>
		public string Delegate
		{
			get
			{
				return _delegate;
			}
			set
			{
				if (_delegate != value && OnPropertyChanging(DelegateProperty, ref value))
				{
					_delegate = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_delegate) && _delegate.Length > DelegateMaxLength)
					{
						SetPropertyError(DelegateProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(DelegateProperty), DelegateMaxLength));
					}
					else
					{
						SetPropertyError(DelegateProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(DelegateProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>Vehicle</c> property.
		/// </summary>
		public string Vehicle
		{
			get
			{
				return _vehicle;
			}
			set
			{
				if (_vehicle != value && OnPropertyChanging(VehicleProperty, ref value))
				{
					_vehicle = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_vehicle) && _vehicle.Length > VehicleMaxLength)
					{
						SetPropertyError(VehicleProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(VehicleProperty), VehicleMaxLength));
					}
					else
					{
						SetPropertyError(VehicleProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(VehicleProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>RegistrationNo</c> property.
		/// </summary>
		public string RegistrationNo
		{
			get
			{
				return _registrationNo;
			}
			set
			{
				if (_registrationNo != value && OnPropertyChanging(RegistrationNoProperty, ref value))
				{
					_registrationNo = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_registrationNo) && _registrationNo.Length > RegistrationNoMaxLength)
					{
						SetPropertyError(RegistrationNoProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(RegistrationNoProperty), RegistrationNoMaxLength));
					}
					else
					{
						SetPropertyError(RegistrationNoProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(RegistrationNoProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>ICSerial</c> property.
		/// </summary>
		public string ICSerial
		{
			get
			{
				return _icSerial;
			}
			set
			{
				if (_icSerial != value && OnPropertyChanging(ICSerialProperty, ref value))
				{
					_icSerial = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_icSerial) && _icSerial.Length > ICSerialMaxLength)
					{
						SetPropertyError(ICSerialProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICSerialProperty), ICSerialMaxLength));
					}
					else
					{
						SetPropertyError(ICSerialProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(ICSerialProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>ICNumber</c> property.
		/// </summary>
		public string ICNumber
		{
			get
			{
				return _icNumber;
			}
			set
			{
				if (_icNumber != value && OnPropertyChanging(ICNumberProperty, ref value))
				{
					_icNumber = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_icNumber) && _icNumber.Length > ICNumberMaxLength)
					{
						SetPropertyError(ICNumberProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICNumberProperty), ICNumberMaxLength));
					}
					else
					{
						SetPropertyError(ICNumberProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(ICNumberProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>ICIssuedBy</c> property.
		/// </summary>
		public string ICIssuedBy
		{
			get
			{
				return _icIssuedBy;
			}
			set
			{
				if (_icIssuedBy != value && OnPropertyChanging(ICIssuedByProperty, ref value))
				{
					_icIssuedBy = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_icIssuedBy) && _icIssuedBy.Length > ICIssuedByMaxLength)
					{
						SetPropertyError(ICIssuedByProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ICIssuedByProperty), ICIssuedByMaxLength));
					}
					else
					{
						SetPropertyError(ICIssuedByProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(ICIssuedByProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>PersonalCode</c> property.
		/// </summary>
		public string PersonalCode
		{
			get
			{
				return _personalCode;
			}
			set
			{
				if (_personalCode != value && OnPropertyChanging(PersonalCodeProperty, ref value))
				{
					_personalCode = value;

					// Set/Reset Property Error
					if (!String.IsNullOrEmpty(_personalCode) && _personalCode.Length > CNPMaxLength)
					{
						SetPropertyError(PersonalCodeProperty,
							String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(PersonalCodeProperty), CNPMaxLength));
					}
					else
					{
						SetPropertyError(PersonalCodeProperty, string.Empty);
					}

					// Notify Control that property has changed.
					OnPropertyChanged(PersonalCodeProperty);
				}
			}
		}

		/// <summary>
		/// Gets the <c>Copies</c> property.
		/// </summary>
		public byte Copies
		{
			get
			{
				return _copies;
			}
			protected set
			{
				if (_copies != value)
				{
					_copies = value;

					// Notify Control that property has changed.
					OnPropertyChanged(CopiesProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>PrintDate</c> property.
		/// </summary>
		public DateTime? PrintDate
		{
			get
			{
				return _printDate;
			}
			set
			{
				if (_printDate != value && OnPropertyChanging(PrintDateProperty, ref value))
				{
					_printDate = value;

					// Notify Control that property has changed.
					OnPropertyChanged(PrintDateProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the <c>PrintTemplateID</c> property.
		/// </summary>
		public int? PrintTemplateID
		{
			get
			{
				return _printTemplateID;
			}
			set
			{
				if (_printTemplateID != value && OnPropertyChanging(PrintTemplateIDProperty, ref value))
				{
					_printTemplateID = value;

					// Notify Control that property has changed.
					OnPropertyChanged(PrintTemplateIDProperty);

					// Erase old cached data
					_printTemplate = null;
				}
			}
		}

		/// <summary>
		/// Gets the collection of <see cref="UnloadingNoteDetail" />.
		/// </summary>
		public UnloadingNoteDetailCollection Details
		{
			get
			{
				// Details load lazily: a New note gets an empty collection, since it has no ID yet
				// to query by; otherwise the lines are read by this note's ID on first access and
				// then cached.
				return _details ?? (_details = State == ObjectState.New ? new UnloadingNoteDetailCollection(this) : new UnloadingNoteDetailCollection(this, UnloadingNoteDetail.GetByStockDocumentID(this.ID)));
			}
		}

		public ManagementUnitInfo ManagementUnit
		{
			get
			{
				return ManagementUnitInfo.GetByID(this.ManagementUnitID);
			}
		}

		#endregion

		#region [StockDocumentBase Implementation]

		public override IEnumerable<IStockDocumentDetail> GetDetails()
		{

			return Details;
		}

		#endregion

		#region [BusinessObjectBase Overrides]

		/// <summary>
		/// Called when [accept changes].
		/// </summary>
		protected override void OnAcceptChanges()
		{
			// Base
			base.OnAcceptChanges();

			// Accept Details
			Details.AcceptChanges();
		}

		/// <summary>
		/// Called when [reject changes].
		/// </summary>
		protected override void OnRejectChanges()
		{
			// Base
			base.OnRejectChanges();

			// Reject Details
			Details.RejectChanges();
		}

		#endregion

		#region [BusinessObject Overrides]

		/// <summary>
		/// Creates a deep copy of this instance of this instance.
		/// </summary>
		/// <returns>A deep copy of this instance.</returns>
		protected override UnloadingNote CreateClone()
		{
			return new UnloadingNote(this);
		}

		/// <summary>
		/// Provides the select query for underlying data source.
		/// </summary>
		/// <returns>A string containing the query.</returns>
		protected override string ProvideSelectQuery()
		{
			return GetSelectQuery();
		}

		/// <summary>
		/// Provides the update query for underlying data source.
		/// </summary>
		/// <returns>A string containing the query.</returns>
		protected override string ProvideUpdateQuery()
		{
			return GetUpdateQuery();
		}

		/// <summary>
		/// Provides the insert query for underlying data source.
		/// </summary>
		/// <returns>A string containing the query.</returns>
		protected override string ProvideInsertQuery()
		{
			return GetInsertQuery();
		}

		/// <summary>
		/// Provides the delete query for underlying data source.
		/// </summary>
		/// <returns>A string containing the query.</returns>
		protected override string ProvideDeleteQuery()
		{
			return GetDeleteQuery();
		}

		/// <summary>
		/// Provides the names of the properties that are part of Update statement of underlaying database.
		/// </summary>
		/// <returns>Names of the properties that are part of Update statement.</returns>
		protected override string[] ProvideUpdateableProperties()
		{
			// These names drive the parameters of the insert and update queries; each one must
			// have a matching @-parameter in those statements and a value in ProvideParameterValue
			// or the base class.
			return new[]
			{
				DirtyProperty, "ID",													// Simple Business Object Properties
				LinkIDProperty, TypeProperty, DateProperty, SeriesProperty, EmployeeDayIDProperty,	// Mapped Bussines Object Properties (columns)
				ManagementUnitIDProperty, CommentProperty, StatusProperty, PrintTemplateIDProperty,	// Mapped Bussines Object Properties (columns)
				DelegateProperty, VehicleProperty, RegistrationNoProperty, ICSerialProperty, ICNumberProperty, ICIssuedByProperty,		// Mapped Bussines Object Properties (columns)
				PersonalCodeProperty, CopiesProperty, PrintDateProperty									// Mapped Bussines Object Properties (columns)
			};
		}

		/// <summary>
		/// Provides the value for the specified column parameter.
		/// </summary>
		/// <param name="propertyName">Property Name.</param>
		/// <returns>Property value.</returns>
		protected override object ProvideParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case LinkIDProperty: return this.LinkID;
				case TypeProperty: return this.Type;
				case SeriesProperty: return this.Series;
				case ManagementUnitIDProperty: return this.ManagementUnitID;
				case CommentProperty: return this.Comment;
				case StatusProperty: return this.Status;
				case PrintTemplateIDProperty: return this.PrintTemplateID;
				case DelegateProperty: return this.Delegate;
				case VehicleProperty: return this.Vehicle;
				case RegistrationNoProperty: return this.RegistrationNo;
				case ICSerialProperty: return this.ICSerial;
				case ICNumberProperty: return this.ICNumber;
				case ICIssuedByProperty: return this.ICIssuedBy;
				case PersonalCodeProperty: return this.PersonalCode;
				case CopiesProperty: return this.Copies;
				case PrintDateProperty: return this.PrintDate;
				default: return base.ProvideParameterValue(propertyName);
			}
		}

		#endregion

		#region [IPrintDocument Implementation]

		PrintTemplateInfo IPrintDocument.PrintTemplate
		{
			get
			{
				// The template is fetched once and cached; with no PrintTemplateID this returns
				// null on every call and retries the lookup each time.
				if (_printTemplate == null)
				{
					if (this.PrintTemplateID.HasValue)
					{
						_printTemplate = PrintTemplateInfo.GetByID(this.PrintTemplateID.Value);
					}
				}

				return _printTemplate;
			}
		}

		PrintOperation IPrintDocument.PrintOperation
		{
			get
			{
				return PrintOperation.UnloadingNote;
			}
		}

		DocumentType IPrintDocument.DocumentType
		{
			get
			{
				return Model.DocumentType.Note;
			}
		}

		DocumentType IPrintDocument.LinkedDocumentType
		{
			get
			{
				return Model.DocumentType.Unspecified;
			}
		}

		IPrintDocument IPrintDocument.LinkedDocument
		{
			get
			{
				return null;
			}
		}

		bool IPrintDocument.CanInvalidateSeries
		{
			get
			{
				return false;
			}
		}

		bool IPrintDocument.PreserveSeriesOnPrintFailure
		{
			get
			{
				return false;
			}
		}

		public int CurrentCopyNumber
		{
			get;
			set;
		}

		public int MaxCopiesNumber
		{
			get;
			set;
		}

		PrintConfigurationInfo IPrintDocument.ProvidePrintConfiguration()
		{
			// Without a template ID there is no print configuration, and callers receive null.
			if (this.PrintTemplateID.HasValue == false)
			{
				return null;
			}

			// The template lookup can still return null for an ID that has no match, so layout and
			// template IDs fall back to 0 rather than failing.
			PrintTemplateInfo printTemplate = ((IPrintDocument)this).PrintTemplate;

			PrintConfigurationInfo output = PrintConfigurationInfo.CreateNew();
			// With no template found, both IDs fall back to 0.
			output.PrintLayoutID = printTemplate != null ? printTemplate.PrintLayoutID : 0;
			output.PrintTemplateID = printTemplate != null ? printTemplate.ID : 0;
			output.Delegate = this.Delegate;
			output.PersonalCode = this.PersonalCode;
			output.ICSerial = this.ICSerial;
			output.ICNumber = this.ICNumber;
			output.ICIssuedBy = this.ICIssuedBy;
			output.Vehicle = this.Vehicle;
			output.RegistrationNo = this.RegistrationNo;
			// Layout and template can be edited only while the note is Waiting.
			output.EditablePrintLayout = this.Status == DocumentStatus.Waiting;  // Most of the print configuration objects are editable while Waiting
			output.EditablePrintTemplate = this.Status == DocumentStatus.Waiting;  // Most of the print configuration objects are editable while Waiting
			output.Series = this.Series;

			// If printer series is configured, always use it as proposed value
			if (output.IsSeriesSetted())
			{
				output.SetProposedSeries(null, this.Series);
				output.EditableSeries = false;  // acolo nu poti edita numai daca e configurata
			}

			return output;
		}

		IBusinessObject[] IPrintDocument.ProvideOtherPrintObjects()
		{
			// Non needed for the moment!
			return null;
		}

		IPrintDocument IPrintDocument.Save()
		{
			// Copies is a byte, so the running total wraps past 255; CurrentCopyNumber above 255
			// is also truncated by the cast.
			this.Copies += (byte)this.CurrentCopyNumber;
			return Save(this);
		}

		void IPrintDocument.UpdatePrintInfo(DocumentStatus status, int nowCopiesPrinted)
		{
			this.Status = status;
			// The status and copy count are written with a narrow UPDATE instead of a full Save,
			// so other pending property changes on this object are not persisted here.
			this.Copies += (byte)nowCopiesPrinted;

			string updateQuery = "UPDATE [_UnloadingNotes] SET [_Dirty] = @Dirty, [DocumentStatusID] = @DocumentStatusID, [Copies] = @Copies WHERE [ID] = @ID";
			var updateParameters = new[]
			{
					DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),	// Dirty property, always True after Save operation
					DataContext.Database.CreateParameter("DocumentStatusID", DbType.Byte, Convert.ToByte(status)),
					DataContext.Database.CreateParameter(CopiesProperty, DbType.Byte, this.Copies),
					DataContext.Database.CreateParameter("ID", DbType.Int32, this.ID)
				};

			DataContext.Database.ExecuteNonQuery(updateQuery, updateParameters);
		}

		// Non needed for Unloading Note!
		void IPrintDocument.CreateLinkedDocument(string linkedDocumentSeries, bool useSameTemplate)
		{
		}

		// Non needed for Unloading Note!
		ValidationResult IPrintDocument.ValidateLinkedDocument()
		{
			return new ValidationResult(true, string.Empty);
		}

		#endregion

		#region [Static Methods]

		/// <summary>
		/// Creates a new instance of <see cref="UnloadingNote" />.
		/// </summary>
		/// <returns>A reference to the newly created business object.</returns>
		public static UnloadingNote CreateNew()
		{
			// New objects start dirty so the first Save always writes them, and Type starts at 0.
			UnloadingNote output = new UnloadingNote { OriginalState = ObjectState.New, Dirty = true };

			output.Type = 0;
			return output;
		}

		/// <summary>
		/// Retrives an existing instance of <see cref="UnloadingNote" /> using specified identifier.
		/// </summary>
		/// <param name="id">The object identifier.</param>
		/// <returns>A reference to the requested business object or <c>null</c>.</returns>
		public static UnloadingNote GetByID(int id)
		{
			return GetByID(id, () => new UnloadingNote(), GetSelectQuery);
		}

		/// <summary>
		/// Retrives a collection containing instances of <see cref="UnloadingNote" />.
		/// </summary>
		/// <param name="filterSpecification">Filter specification object.</param>
		/// <returns>The requested collection.</returns>
		public static BindingList<UnloadingNote> GetByFilter(IFilterSpecification<UnloadingNote> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new UnloadingNote(), GetSelectQuery);
		}

		/// <summary>
		/// Retrives a collection containing all instances of <see cref="UnloadingNote" />.
		/// </summary>
		/// <returns>The requested collection.</returns>
		public static BindingList<UnloadingNote> GetAll()
		{
			// A null filter returns every unloading note.
			return GetByFilter(null, () => new UnloadingNote(), GetSelectQuery);
		}

		/// <summary>
		/// Persists the specified object to database.
		/// </summary>
		/// <param name="instance">Object to be saved.</param>
		/// <returns>A reference to the saved object.</returns>
		public static UnloadingNote Save(UnloadingNote instance)
		{
			// Exit if there is nothing to save
			if (instance.State == ObjectState.Unchanged)
			{
				return instance;
			}

			// Update base class
			int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

			// No ID?
			if (id.HasValue == false)
			{
				// A null result means the header was not stored; SaveComplete then sees a null
				// instance on the next line, so callers must treat null as failure.
				return null; // failed to save
			}

			// Return a copy from the DB
			return GetByID(id.Value);
		}

		/// <summary>
		/// Persists the specified object and all children to database.
		/// </summary>
		/// <param name="instance">Object to be saved.</param>
		/// <param name="inTransaction">True if save process to be done in transaction scope</param>
		/// <returns>A reference to the saved object.</returns>
		public static UnloadingNote SaveComplete(UnloadingNote instance, bool inTransaction)
		{
			try
			{
				// When inTransaction is false the caller owns any transaction; this method then
				// neither commits nor rolls back, and an exception still reaches the caller.
				if (inTransaction)
				{
					DataContext.Database.BeginTransaction();
				}

				switch (instance.State)
				{
					default:
						UnloadingNoteDetailCollection sceduledForDeletion = instance.Details;

						// Details must be read before this call: Save replaces the instance with a
						// reloaded object, so the pending line changes exist only on the
						// collection captured above.
						instance = UnloadingNote.Save(instance);

						// Suprascrive adaugarile
						if (sceduledForDeletion.HasChanges())
						{
							// The lines are re-parented to the reloaded header so they pick up the
							// ID it was given on insert; for a new note that ID exists only after
							// the header has been saved.
							sceduledForDeletion.SetParent(instance);
							sceduledForDeletion.Save();
						}

						// The collection captured before Save is reattached here because Save
						// returns a fresh copy loaded from the database, whose Details would
						// otherwise be loaded again lazily from storage and lose the in-memory
						// state just saved.
						instance._details = sceduledForDeletion;     // Pune la loc

						break;
					case ObjectState.Deleted:
						// For a deleted note the lines are cleared and saved before the header is
						// deleted, so no line rows are left pointing at a header that no longer
						// exists.
						instance.Details.Clear();       // Asigura stergerea la caldo
						instance.Details.Save();
						instance = UnloadingNote.Save(instance);
						break;
				}

				if (inTransaction)
				{
					DataContext.Database.CommitTransaction();
				}
			}
			catch (Exception)
			{
				if (inTransaction)
				{
					DataContext.Database.RollbackTransaction();
				}
				// The exception is rethrown after rollback so callers still see the failure.
				throw;
			}
			finally
			{
				// Cached commands are cleared on every path, success or failure, so prepared
				// statements do not outlive this save.
				DataContext.Database.ClearCachedCommands();
			}

			return instance;
		}

		/// <summary>
		/// Gets the select query.
		/// </summary>
		/// <returns>The select query.</returns>
		protected static string GetSelectQuery()
		{
			return @"SELECT [LUID], [_DIRTY], [ID], [LinkID], [Type], [Date], [Series], [EmployeeDayID], [ManagementUnitID], [Comment], [DocumentStatusID], [PrintTemplateID], 
                    [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP], [Copies], [PrintDate] FROM [_UnloadingNotes]";
		}

		/// <summary>
		/// Gets the update query.
		/// </summary>
		/// <returns>The update query.</returns>
		protected static string GetUpdateQuery()
		{
			// Status binds to the DocumentStatusID column through @Status, and PersonalCode binds
			// to the CNP column.
			return @"UPDATE [_UnloadingNotes] SET [_DIRTY] = @Dirty, [LinkID] = @LinkID, [Type] = @Type, [Date] = @Date, [Series] = @Series, [EmployeeDayID] = @EmployeeDayID, [ManagementUnitID] = @ManagementUnitID, [Comment] = @Comment, [DocumentStatusID] = @Status, [PrintTemplateID] = @PrintTemplateID, [Delegate] = @Delegate, [Vehicle] = @Vehicle, [RegistrationNo] = @RegistrationNo, [ICSerial] = @ICSerial, [ICNumber] = @ICNumber, [ICIssuedBy] = @ICIssuedBy, [CNP] = @PersonalCode, [Copies] = @Copies, [PrintDate] = @PrintDate WHERE [ID] = @ID";
		}

		/// <summary>
		/// Gets the insert query.
		/// </summary>
		/// <returns>The insert query.</returns>
		protected static string GetInsertQuery()
		{
			return @"INSERT INTO [_UnloadingNotes] ([_DIRTY], [ID], [LinkID], [Type], [Date], [Series], [EmployeeDayID], [ManagementUnitID], [Comment], [DocumentStatusID], [PrintTemplateID], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP], [Copies], [PrintDate]) VALUES (@Dirty, @ID, @LinkID, @Type, @Date, @Series, @EmployeeDayID, @ManagementUnitID, @Comment, @Status, @PrintTemplateID, @Delegate, @Vehicle, @RegistrationNo, @ICSerial, @ICNumber, @ICIssuedBy, @PersonalCode, @Copies, @PrintDate)";
		}

		/// <summary>
		/// Gets the delete query.
		/// </summary>
		/// <returns>The delete query.</returns>
		protected static string GetDeleteQuery()
		{
			return @"DELETE FROM [_UnloadingNotes] WHERE [ID] = @ID";
		}

		/// <summary>
		/// Initializes the current instance using values from the specified <see cref="IDataRecord" />.
		/// </summary>
		/// <param name="record">Data source for properties of the class.</param>
		protected override void Initialize(IDataRecord record)
		{
			// Column ordinals must match the column order in GetSelectQuery; adding or reordering
			// a column there requires changing every index here.
			_luid = record.GetInt32(0);
			_dirty = record.GetBoolean(1);
			_id = record.GetInt32(2);
			_linkID = record.IsDBNull(3) ? null : record.GetString(3);
			// Type is read as a 16-bit column but held as int; values outside the Int16 range
			// cannot round-trip through the database.
			_type = record.GetInt16(4);
			_date = record.GetDateTime(5);
			_series = record.IsDBNull(6) ? null : record.GetString(6);
			_employeeDayID = record.IsDBNull(7) ? (int?)null : record.GetInt32(7);
			_managementUnitID = record.GetInt32(8);
			_comment = record.IsDBNull(9) ? null : record.GetString(9);
			// Status is stored as a byte, so DocumentStatus values must fit in 0 to 255.
			_status = (DocumentStatus)record.GetByte(10);
			_printTemplateID = record.IsDBNull(11) ? (int?)null : record.GetInt32(11);
			_delegate = record.IsDBNull(12) ? null : record.GetString(12);
			_vehicle = record.IsDBNull(13) ? null : record.GetString(13);
			_registrationNo = record.IsDBNull(14) ? null : record.GetString(14);
			_icSerial = record.IsDBNull(15) ? null : record.GetString(15);
			_icNumber = record.IsDBNull(16) ? null : record.GetString(16);
			_icIssuedBy = record.IsDBNull(17) ? null : record.GetString(17);
			// The PersonalCode property is stored in the CNP column, and the queries bind it
			// through the @PersonalCode parameter.
			_personalCode = record.IsDBNull(18) ? null : record.GetString(18);
			_copies = record.GetByte(19);
			_printDate = record.IsDBNull(20) ? (DateTime?)null : record.GetDateTime(20);
		}

		/// <summary>
		/// Builds a fresh object with the same ID as the header, then forces its state so that Save
		/// performs an insert for New or an update for Modified. For any other state the object
		/// keeps the state left by the protected constructor and the setters. Details are not
		/// copied.
		/// </summary>
		public static UnloadingNote GenerateFrom(UnloadingNote unloadingNoteHeader, ObjectState state)
		{
			UnloadingNote toSave = new UnloadingNote();

			toSave.ID = unloadingNoteHeader.ID;
			toSave.LinkID = unloadingNoteHeader.LinkID;
			toSave.Type = unloadingNoteHeader.Type;
			toSave.Date = unloadingNoteHeader.Date;
			toSave.Series = unloadingNoteHeader.Series;
			toSave.EmployeeDayID = unloadingNoteHeader.EmployeeDayID;
			toSave.ManagementUnitID = unloadingNoteHeader.ManagementUnitID;
			toSave.Comment = unloadingNoteHeader.Comment;
			toSave.Status = unloadingNoteHeader.Status;
			toSave.PrintTemplateID = unloadingNoteHeader.PrintTemplateID;
			toSave.Delegate = unloadingNoteHeader.Delegate;
			toSave.Vehicle = unloadingNoteHeader.Vehicle;
			toSave.RegistrationNo = unloadingNoteHeader.RegistrationNo;
			toSave.ICSerial = unloadingNoteHeader.ICSerial;
			toSave.ICNumber = unloadingNoteHeader.ICNumber;
			toSave.ICIssuedBy = unloadingNoteHeader.ICIssuedBy;
			toSave.PersonalCode = unloadingNoteHeader.PersonalCode;
			toSave.Copies = unloadingNoteHeader.Copies;
			toSave.PrintDate = unloadingNoteHeader.PrintDate;

			switch (state)
			{
				case ObjectState.New:
					toSave.SetAdded();
					break;
				case ObjectState.Modified:
					toSave.SetModified();
					break;
			}

			return toSave;
		}

		/// <summary>
		/// Unlike State alone, this also reports pending line changes, but only if Details were
		/// already loaded; lines that were never loaded count as unchanged.
		/// </summary>
		public bool HasChanges()
		{
			return State != ObjectState.Unchanged || (_details != null && _details.HasChanges());
		}

		/// <summary>
		/// Synchronises one product line with the stock item's requested quantities. An existing
		/// line with zero quantity is removed. An existing line with a non-zero quantity is
		/// overwritten, including its batches. A new line is added only for a positive quantity, so
		/// zero or negative requests never create a line.
		/// </summary>
		public void Update(IStockItem stockItem, StockUnloadOptions options)
		{
			Guard.ArgumentNull(stockItem, "stockItem");

			decimal quantityToCommit = stockItem.RQuantity;
			decimal damagedToCommit = stockItem.RDamaged;

			UnloadingNoteDetail alreadyUnloaded = Details.GetByProductID(stockItem.ProductID);
			if (alreadyUnloaded != null)
			{
				// Removal is decided on quantity alone; a non-zero damaged amount is dropped along
				// with the line.
				if (quantityToCommit == decimal.Zero)
				{
					Details.Remove(alreadyUnloaded);
					return;
				}
				alreadyUnloaded.Quantity = quantityToCommit;
				alreadyUnloaded.Damaged = damagedToCommit;

				alreadyUnloaded.UpdateBatches(stockItem, options);
			}
			else
			{
				// Case when we unload for the first this product
				if (quantityToCommit > decimal.Zero)
				{
					UnloadingNoteDetail unloadedDetail = UnloadingNoteDetail.CreateNew(stockItem, options);
					Details.Add(unloadedDetail);
				}
			}
		}

		public void UpdateFrom(PrintConfigurationInfo printConfiguration)
		{
			// The previous suppression flag is restored afterwards rather than set to false, so a
			// caller that had already suppressed notifications keeps them suppressed. An exception
			// in a setter skips the restore.
			bool originalSuppressChangeNotifications = SuppressChangeNotifications;
			this.SuppressChangeNotifications = true;  // Hard-coded performance optimization!

			// Setting the template ID here also clears the cached print template.
			this.PrintTemplateID = printConfiguration.PrintTemplateID;
			this.Delegate = printConfiguration.Delegate;
			this.Vehicle = printConfiguration.Vehicle;
			this.RegistrationNo = printConfiguration.RegistrationNo;
			this.ICSerial = printConfiguration.ICSerial;
			this.ICNumber = printConfiguration.ICNumber;
			this.ICIssuedBy = printConfiguration.ICIssuedBy;
			this.PersonalCode = printConfiguration.PersonalCode;

			this.SuppressChangeNotifications = originalSuppressChangeNotifications;
		}

		/// <summary>
		/// Copies a header into a new, unsaved note for another management unit. The date is
		/// shifted by delayedSeconds, for example 30 moves 10:00:00 to 10:00:30. Details are not
		/// copied.
		/// </summary>
		public static UnloadingNote GenerateFrom(UnloadingNote instance, int managementUnitID, int delayedSeconds)
		{
			// CreateNew marks the target as New and dirty, so saving it inserts a row with a fresh
			// ID instead of updating the source.
			var targetInstance = UnloadingNote.CreateNew();

			targetInstance.LinkID = instance.LinkID;
			targetInstance.Type = instance.Type;
			targetInstance.Date = instance.Date.AddSeconds(delayedSeconds);
			targetInstance.Series = instance.Series;
			targetInstance.EmployeeDayID = instance.EmployeeDayID;
			targetInstance.ManagementUnitID = managementUnitID;
			targetInstance.Comment = instance.Comment;
			targetInstance.Status = instance.Status;
			targetInstance.PrintTemplateID = instance.PrintTemplateID;
			targetInstance.Delegate = instance.Delegate;
			targetInstance.Vehicle = instance.Vehicle;
			targetInstance.RegistrationNo = instance.RegistrationNo;
			targetInstance.ICSerial = instance.ICSerial;
			targetInstance.ICNumber = instance.ICNumber;
			targetInstance.ICIssuedBy = instance.ICIssuedBy;
			targetInstance.PersonalCode = instance.PersonalCode;
			targetInstance.Copies = instance.Copies;
			targetInstance.PrintDate = instance.PrintDate;

			return targetInstance;
		}

		#endregion


	}
}
