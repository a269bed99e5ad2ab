/*
 * Models a stock note document stored in the _StockNotes table. It has header fields with length
 * checks, a lazily loaded collection of StockNoteDetail lines, and static methods that load,
 * filter and save notes. Reads go through GetSelectQuery and Initialize, whose column orders must
 * match. Writes go through the IDatabaseObject members: ProvideUpdateableProperties names the
 * parameters, and ProvideParameterValue supplies each value, handing unlisted names such as ID,
 * Date and EmployeeDayID to the base document. SaveComplete saves the header and the lines
 * together, optionally inside one database transaction, and always clears cached commands
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	public class StockNote : StockDocumentBase<StockNote>
	{
		private string _linkID;
		private string _type;
		private int? _number;
		private string _series;
		private DateTime? _loadingDate;
		private DocumentStatus _status;
		/// <summary>
		/// Null until Details is first read or SaveComplete assigns it.
		/// </summary>
		private StockNoteDetailCollection _details;

		public const string LinkIDProperty = "LinkID";
		public const string TypeProperty = "Type";
		public const string NumberProperty = "Number";
		public const string LoadingDateProperty = "LoadingDate";
		public const string StatusProperty = "Status";
		/// <summary>
		/// Length limits checked by the LinkID and Type setters. Series uses a literal limit of 30.
		/// </summary>
		public const int LinkIDMaxLength = 25;
		public const int TypeMaxLength = 10;

		protected StockNote()
		{}

		protected StockNote(StockNote instance) : base(instance)
		{
			_linkID = instance._linkID;
			_type = instance._type;
			_number = instance._number;
			_series = instance._series;
			_loadingDate = instance._loadingDate;
			_status = instance._status;
			// Details are cloned only if they were already loaded; the clone's copy is re-attached
			// to the new note. Otherwise the clone loads its lines lazily like any other instance.
			if (instance._details != null)
			{
				this._details = instance._details.DeepClone();
				this._details.SetParent(this);
			}
		}

		public override StockDocumentTypes DocumentType {
			get { return StockDocumentTypes.StockNote; }
		}

		public string LinkID
		{
			get { return _linkID; }
			set
			{
				if (_linkID != value && OnPropertyChanging(LinkIDProperty, ref value))
				{
					_linkID = value;
					// Null and empty are both accepted. Only a value longer than LinkIDMaxLength
					// sets an error, and the value is stored either way; for example, a
					// 26-character link ID is kept but flagged.
					if (!string.IsNullOrEmpty(_linkID) && _linkID.Length > LinkIDMaxLength)
					{
						SetPropertyError(LinkIDProperty,
						                 string.Format(Resources.BusinessObject_InvalidPropertyLength,
						                               TaltedexBusinessObject<UnloadingNote>.GetFriendlyName(LinkIDProperty),
						                               LinkIDMaxLength));
					}
					else
					{
						SetPropertyError(LinkIDProperty, string.Empty);
					}
					OnPropertyChanged(LinkIDProperty);
				}
			}
		}

		public string Series
		{
			get { return _series; }
			set
			{
				if (_series != value && OnPropertyChanging(SeriesProperty, ref value))
				{
					_series = value;
					// Same rule as LinkID, with a limit of 30 characters.
					if (!string.IsNullOrEmpty(_series) && _series.Length > 30)
					{
						SetPropertyError(SeriesProperty,
						                 string.Format(Resources.BusinessObject_InvalidPropertyLength,
						                               TaltedexBusinessObject<UnloadingNote>.GetFriendlyName(SeriesProperty),
						                               30));
					}
					else
					{
						SetPropertyError(SeriesProperty, string.Empty);
					}
					OnPropertyChanged(SeriesProperty);
				}
			}
		}

		public override string DocumentSeries
		{
			get { return Series; }
		}

		public override DocumentStatus Status
		{
			get { return _status; }
			set
			{
				if (_status != value && OnPropertyChanging(StatusProperty, ref value))
				{
					_status = value;
					OnPropertyChanged(StatusProperty);
				}
			}
		}

		public string Type
		{
			get { return _type; }
			set
			{
				if (_type != value && OnPropertyChanging(TypeProperty, ref value))
				{
					_type = value;
					if (! String.IsNullOrEmpty(_type) && _type.Length > TypeMaxLength)
					{
						SetPropertyError(TypeProperty,
						                 string.Format(Resources.BusinessObject_InvalidPropertyLength,
						                               TaltedexBusinessObject<UnloadingNote>.GetFriendlyName(TypeProperty),
						                               TypeMaxLength));
					}
					else
					{
						SetPropertyError(TypeProperty, string.Empty);
					}
					OnPropertyChanged(TypeProperty);
				}
			}
		}

		public int? Number
		{
			get { return _number; }
			set
			{
				if (_number != value && OnPropertyChanging(NumberProperty, ref value))
				{
					_number = value;
					OnPropertyChanged(NumberProperty);
				}
			}
		}

		public DateTime? LoadingDate
		{
			get { return _loadingDate; }
			set
			{
				if (_loadingDate != value && OnPropertyChanging(LoadingDateProperty, ref value))
				{
					_loadingDate = value;
					OnPropertyChanged(LoadingDateProperty);
				}
			}
		}

		public StockNoteDetailCollection Details
		{
			get {
				// Built on first read. A note in the Created state has no saved lines, so it gets
				// an empty collection. A note in any other state loads its lines by this note's
				// ID.
				return _details ??
				       (_details = State == ObjectState.Created
				                   	? new StockNoteDetailCollection(this)
				                   	: new StockNoteDetailCollection(this, StockNoteDetail.GetByStockDocumentID(ID)));
			}
		}

		public bool IsLoaded {
			// True only when all three hold: the status is Loaded, an employee day is set and a
			// loading date is set.
			get { return Status == DocumentStatus.Loaded && EmployeeDayID.HasValue && LoadingDate.HasValue; }
		}

		public override System.Collections.Generic.IEnumerable<IStockDocumentDetail> GetDetails() {
			return Details;
		}

		protected override void OnAcceptChanges()
		{
			base.OnAcceptChanges();
			// Reading Details here can trigger the lazy database load for a note whose lines were
			// never read.
			Details.AcceptChanges();
		}

		protected override void OnRejectChanges()
		{
			base.OnRejectChanges();
			Details.RejectChanges();
		}

		protected override StockNote CreateClone()
		{
			return new StockNote(this);
		}

		protected override string ProvideSelectQuery()
		{
			return GetSelectQuery();
		}

		protected override string ProvideUpdateQuery()
		{
			return GetUpdateQuery();
		}

		protected override string ProvideInsertQuery()
		{
			return GetInsertQuery();
		}

		protected override string ProvideDeleteQuery()
		{
			return GetDeleteQuery();
		}

		protected override string[] ProvideUpdateableProperties()
		{
			// Each name is resolved through ProvideParameterValue and matches an @ parameter in
			// the update and insert statements. For example, Status fills the DocumentStatusID
			// column.
			return new[] {DirtyProperty, "ID", LinkIDProperty, TypeProperty, NumberProperty, SeriesProperty, DateProperty, EmployeeDayIDProperty, LoadingDateProperty, StatusProperty};
		}

		protected override object ProvideParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case LinkIDProperty:
					return LinkID;
				case TypeProperty:
					return Type;
				case NumberProperty:
					return Number;
				case SeriesProperty:
					return Series;
				case LoadingDateProperty:
					return LoadingDate;
				case StatusProperty:
					return Status;
			}

			// Names not handled above, such as ID, Date and EmployeeDayID, are passed to the base
			// document.
			return base.ProvideParameterValue(propertyName);
		}

		public static StockNote GetByID(int id)
		{
			return GetByID(id, () => new StockNote(), GetSelectQuery, false);
		}

		public static BindingList<StockNote> GetByFilter(IFilterSpecification<StockNote> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new StockNote(), GetSelectQuery);
		}

		public static BindingList<StockNote> GetAll()
		{
			return GetByFilter(null, () => new StockNote(), GetSelectQuery);
		}

		public static StockNote Save(StockNote instance)
		{
			// An Unchanged note skips the database entirely, and the same instance is returned.
			if (instance.State == ObjectState.Unchanged)
			{
				return instance;
			}

            // New IDs come from DbCounter.Current.GetNextValue. When an ID is returned, the note
            // is reloaded by it, so callers get a new object rather than the one they passed in.
            // When no ID is returned, the result is null.
            int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
			return id.HasValue
			       	? GetByID(id.Value)
			       	: null;
		}

		public static StockNote SaveComplete(StockNote instance, bool inTransaction)
		{
			try
			{
				if (inTransaction)
				{
					DataContext.Database.BeginTransaction();
				}

				if (instance.State != ObjectState.Deleted)
				{
					// The lines are captured before Save, because Save returns a reloaded note
					// whose Details would otherwise be rebuilt from the database.
					StockNoteDetailCollection detailCollection = instance.Details;
					instance = Save(instance);
					// The header is saved first so that it has its ID. SetParent then passes that
					// ID to the lines before they are saved. The lines are saved only if the
					// collection has changes.
					if (detailCollection.HasChanges())
					{
						detailCollection.SetParent(instance);
						detailCollection.Save();
					}
					// Puts the captured collection back on the reloaded note.
					instance._details = detailCollection;
				}
				else
				{
					// For a deleted note, the lines are cleared and their deletions saved before
					// the header itself is deleted.
					instance.Details.Clear();
					instance.Details.Save();
					instance = Save(instance);
				}

				if (inTransaction)
				{
					DataContext.Database.CommitTransaction();
				}
				return instance;
			}
			catch (Exception)
			{
				// The rollback runs only when this call opened the transaction. The exception is
				// rethrown either way.
				if (inTransaction)
				{
					DataContext.Database.RollbackTransaction();
				}
				throw;
			}
			finally
			{
				// Runs on success and on failure alike.
				DataContext.Database.ClearCachedCommands();
			}
		}

		protected static string GetSelectQuery()
		{
			// The column order here fixes the ordinals that Initialize reads.
			return "SELECT [LUID], [_DIRTY], [ID], [LinkID], [Type], [Number], [Series], [Date], [EmployeeDayID], [LoadingDate], [DocumentStatusID] FROM [_StockNotes]";
		}

		public static string GetUpdateQuery()
		{
			return "UPDATE [_StockNotes] SET [_DIRTY] = @Dirty, [LinkID] = @LinkID, [Type] = @Type, [Number] = @Number, [Series] = @Series, [Date] = @Date, [EmployeeDayID] = @EmployeeDayID, [LoadingDate] = @LoadingDate, [DocumentStatusID] = @Status WHERE [ID] = @ID";
		}

		protected static string GetInsertQuery()
		{
			return "INSERT INTO [_StockNotes] ([_DIRTY], [ID], [LinkID], [Type], [Number], [Series], [Date], [EmployeeDayID], [LoadingDate], [DocumentStatusID]) VALUES (@Dirty, @ID, @LinkID, @Type, @Number, @Series, @Date, @EmployeeDayID, @LoadingDate, @Status)";
		}

		protected static string GetDeleteQuery()
		{
			return "DELETE FROM [_StockNotes] WHERE [ID] = @ID";
		}

		protected override void Initialize(IDataRecord record)
		{
			// Ordinals follow GetSelectQuery: 0 is LUID, 1 is _DIRTY, 2 is ID, then the header
			// columns. Date is read without a null check. DocumentStatusID is read as a byte and
			// cast to DocumentStatus.
			_luid = record.GetInt32(0);
			_dirty = record.GetBoolean(1);
			_id = record.GetInt32(2);
			_linkID = record.IsDBNull(3) ? null : record.GetString(3);
			_type = record.IsDBNull(4) ? null : record.GetString(4);
			_number = record.IsDBNull(5) ? (int?)null : record.GetInt32(5);
			_series = record.IsDBNull(6) ? null : record.GetString(6);
			_date = record.GetDateTime(7);
			_employeeDayID = record.IsDBNull(8) ? (int?)null : record.GetInt32(8);
			_loadingDate = record.IsDBNull(9) ? (DateTime?)null : record.GetDateTime(9);
			_status = (DocumentStatus)record.GetByte(10);
		}
	}
}
