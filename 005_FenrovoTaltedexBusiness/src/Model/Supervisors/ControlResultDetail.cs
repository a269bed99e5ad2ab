/*
 * Holds one _ControlResultDetails row, which links a ControlResult to a questionnaire result, a
 * questionnaire, a controlled date and a control type. Reads go through GetSelectQuery, GetList or
 * GetByID, and Initialize fills fields by ordinal. Save hands the object to
 * DataContext.Database.SaveBusinessObject along with DbCounter's next-value method, then reloads
 * the row by the returned ID. The IDatabaseObject members supply the insert, update and delete SQL
 * and map parameter names to property values. SetParent copies the parent's ID into
 * ControlResultID.
 */
using System;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Supervisors
{
	public class ControlResultDetail : TaltedexBusinessObject<ControlResultDetail>, IDatabaseObject, IChildBusinessObject<ControlResult>, IChildBusinessObject
	{
		private int _controlResultID;
		private int _questionnaireResultID;
		private int _questionnaireID;
		private DateTime? _controlledDate;
		private ControlTypes _controlType;

		public const string ControlResultIDProperty = "ControlResultID";
		public const string QuestionnaireResultIDProperty = "QuestionnaireResultID";
		public const string QuestionnaireIDProperty = "QuestionnaireID";
		public const string ControlledDateProperty = "ControlledDate";
		public const string ControlTypeProperty = "ControlType";

		protected ControlResultDetail()
		{
		}
		
		#region Properties

		public int ControlResultID
		{
			get { return _controlResultID; }
			set
			{
				// These setters raise PropertyChanged only when the value differs; there is no
				// changing hook that could veto the change.
				if (_controlResultID != value)
				{
					_controlResultID = value;

					OnPropertyChanged(ControlResultIDProperty);
				}
			}
		}

		public int QuestionnaireResultID
		{
			get { return _questionnaireResultID; }
			set
			{
				if (_questionnaireResultID != value)
				{
					_questionnaireResultID = value;

					OnPropertyChanged(QuestionnaireResultIDProperty);
				}
			}
		}

		public int QuestionnaireID
		{
			get { return _questionnaireID; }
			set
			{
				if (_questionnaireID != value)
				{
					_questionnaireID = value;

					OnPropertyChanged(QuestionnaireIDProperty);
				}
			}
		}
		
		public DateTime? ControlledDate
		{
			get { return _controlledDate; }
			set
			{
				if (_controlledDate != value)
				{
					_controlledDate = value;

					OnPropertyChanged(ControlledDateProperty);
				}
			}
		}
		
		

		public ControlTypes ControlType
		{
			get { return _controlType; }
			set
			{
				if (_controlType != value)
				{
					_controlType = value;

					OnPropertyChanged(ControlTypeProperty);
				}
			}
		}
		#endregion

		public static ControlResultDetail GetByID(Int32 id)
		{
			return GetByID(id, () => new ControlResultDetail(), GetSelectQuery, false);
		}

		public static ControlResultDetail GetByResultIDAndQuestionnaireResultIDAndQuestionnaireID(int controlResultID,
			int questionnaireResultID, int questionnaireID)
		{
			// The three conditions are ANDed; the result is the first match, or null when none
			// match.
			return GetList(
				PropertyEquals(ControlResultIDProperty, controlResultID)
					.And(PropertyEquals(QuestionnaireResultIDProperty, questionnaireResultID))
					.And(PropertyEquals(QuestionnaireIDProperty, questionnaireID)))
				.FirstOrDefault();
		}

		public static System.Collections.Generic.List<ControlResultDetail> GetList(
			IFilterSpecification<ControlResultDetail> filterSpecification)
		{
			return GetList(filterSpecification, () => new ControlResultDetail(), GetSelectQuery);
		}
		
		public static int GetResultDetailsCount(int controlResultID, ControlTypes type)
		{
			const string query = "SELECT COUNT(*) FROM _ControlResultDetails WHERE ControlResultID = @ControlResultID AND ControlType = @ControlType";
			
			// The parameter names match @ControlResultID and @ControlType. The type is sent as
			// Int16, matching how Initialize reads it.
			var result = DataContext.Database.ExecuteScalar(query, DataContext.Database.CreateParameter(ControlResultIDProperty, DbType.Int32, controlResultID),
				DataContext.Database.CreateParameter(ControlTypeProperty, DbType.Int16, type));

			// An empty scalar result counts as 0.
			if (TypeHelper.IsEmptyValue(result))
				return 0;

			return Convert.ToInt32(result);
		}

		public static ControlResultDetail Save(ControlResultDetail instance)
		{
			// An unchanged object is returned as is, without touching the database.
			if (instance.State == ObjectState.Unchanged)
				return instance;

			// DbCounter.Current.GetNextValue is passed as a method, for the save to call when it
			// needs a new ID.
			var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

			// A failed save, reported as no ID, returns null.
			if (!id.HasValue)
				return null;

			// Returns a freshly loaded instance rather than the one passed in.
			return GetByID(id.Value);
		}

		protected override void Initialize(IDataRecord record)
		{
			// The ordinals follow GetSelectQuery's column order. Only ControlledDate may be NULL,
			// and ControlType is read as Int16.
			_luid = record.GetInt32(0);
			_dirty = record.GetBoolean(1);
			_id = record.GetInt32(2);
			_controlResultID = record.GetInt32(3);
			_questionnaireResultID = record.GetInt32(4);
			_questionnaireID = record.GetInt32(5);
			_controlledDate = record.IsDBNull(6) ? null : (DateTime?) record.GetDateTime(6);
			_controlType = (ControlTypes) record.GetInt16(7);
		}
		#region BusinessObject Static Members

		public static ControlResultDetail CreateNew()
		{
			// ControlledDate is already null here, so its setter changes nothing and raises no
			// event.
			return new ControlResultDetail
			       {
				       OriginalState = ObjectState.New,
					   Dirty = true,
					   ControlledDate = null
			       };
		}

		protected static string GetSelectQuery()
		{
			const string query =
				"SELECT [LUID], [_DIRTY], [ID], [ControlResultID], [QuestionnaireResultID], [QuestionnaireID], [ControlledDate], [ControlType] FROM [_ControlResultDetails]";
			return query;
		}

		protected static string GetInsertQuery()
		{
			// LUID is not inserted. Each @ name must be a name from GetUpdateableProperties so
			// that GetParameterValue can supply it.
			const string query = "INSERT INTO [_ControlResultDetails] ([_DIRTY], [ID], [ControlResultID], [QuestionnaireResultID], [QuestionnaireID], [ControlledDate], [ControlType]) " +
			                     "VALUES " +
			                     "(@Dirty, @ID, @ControlResultID, @QuestionnaireResultID, @QuestionnaireID, @ControlledDate, @ControlType)";
			return query;
		}

		protected static string GetUpdateQuery()
		{
			// Keyed on ID, which is also written back to itself.
			const string query = "UPDATE [_ControlResultDetails] SET [_DIRTY] = @Dirty, [ID] = @ID, " +
			                     "[ControlResultID] = @ControlResultID, [QuestionnaireResultID] = @QuestionnaireResultID, [QuestionnaireID] = @QuestionnaireID, [ControlledDate] = @ControlledDate, [ControlType] = @ControlType "+
			                     "WHERE [ID] = @ID";
			return query;
		}

		protected static string GetDeleteQuery()
		{
			const string query = "DELETE FROM [_ControlResultDetails] WHERE [ID] = @ID";
			return query;
		}
		#endregion
		#region IDatabaseObject Members

		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			// Known names are answered directly; any other name falls back to GetPropertyValue.
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case "ID":
					return ID;
				case ControlResultIDProperty:
					return ControlResultID;
				case QuestionnaireResultIDProperty:
					return QuestionnaireResultID;
				case QuestionnaireIDProperty:
					return QuestionnaireID;
				case ControlledDateProperty:
					return ControlledDate;
				case ControlTypeProperty:
					return ControlType;
				default:
					return GetPropertyValue(propertyName);
			}
		}

		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		/// <summary>
		/// Returns an array with the name of the updateable properties.
		/// </summary>
		/// <returns>An array of strings.</returns>
		string[] IDatabaseObject.GetUpdateableProperties()
		{
			// These names double as parameter names in the insert and update SQL, so adding a
			// column means adding it here, to the SQL and to GetParameterValue.
			return new[]
			       {
				       DirtyProperty,
				       "ID",
					   ControlResultIDProperty,
					   QuestionnaireResultIDProperty,
					   QuestionnaireIDProperty,
					   ControlledDateProperty,
					   ControlTypeProperty
			       };
		}
		#endregion
		#region IChildBusinessObject<ControlResult> Members

		void IChildBusinessObject<ControlResult>.SetParent(ControlResult parent)
		{
			// Both SetParent overloads only copy the parent's ID into ControlResultID, which
			// raises PropertyChanged when the value differs.
			ControlResultID = parent.ID;
		}
		#endregion
		#region IChildBusinessObject Members

		public void SetParent(ITaltedexBusinessObject parent)
		{
			ControlResultID = parent.ID;
		}
		#endregion
	}
}
