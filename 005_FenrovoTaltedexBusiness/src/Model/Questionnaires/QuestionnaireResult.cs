/*
 * Represents one filled-in questionnaire for a customer, with an optional visit and employee,
 * stored in _QuestionnaireResults. Setters raise change notifications only when a value really
 * changes. The create methods set the starting ObjectState, and Save uses that state to insert,
 * update or cascade a delete, then reloads the row. Deleting removes question results, then group
 * results, then the result row. The relation methods read or create child group and question
 * results keyed by this ID. DeleteLeafGroupResults removes child rows outright or only flags them,
 * depending on the IDs involved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;


namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{

	public class QuestionnaireResult : TaltedexBusinessObject<QuestionnaireResult>
	{
		#region Fields
		/// <summary>
		/// Null when the result has no visit; Initialize maps a DB null column to this empty value.
		/// </summary>
		private Nullable<Int32> _visitID;
		private Int32 _customerID;
		private DateTime _resultDate;
		private Int32 _questionnaireID;
		/// <summary>
		/// Filled on first read of the Questionnaire property and reused on later reads.
		/// </summary>
		private Questionnaire _questionnaire;
		private Nullable<Int32> _employeeID;
		/// <summary>
		/// Stored in and read from the Details column.
		/// </summary>
		private Int32 _nrDetails;
		#endregion

		#region Properties

		/// <summary>
		/// These names also serve as SQL parameter names. GetByCustomerID also uses
		/// CustomerIDProperty as a column name, and the filter methods use these names as property
		/// names.
		/// </summary>
		public const String VisitIDProperty = "VisitID";
		public const String CustomerIDProperty = "CustomerID";
        public const String EmployeeIDProperty = "EmployeeID";
		public const String ResultDateProperty = "ResultDate";
		public const String QuestionnaireIDProperty = "QuestionnaireID";
		public const String NrDetailsProperty = "NrDetails";

		#endregion

		#region Constructors

		protected QuestionnaireResult() : base()
		{
		}

		#endregion

		#region Properties
		public Nullable<Int32> VisitID
		{
			get { return _visitID; }
			set
			{
                // Comparing nullables is lifted, so null against null raises nothing, while null
                // against a value, in either direction, raises a change.
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
			}
		}

		public Int32 CustomerID
		{
			get { return _customerID; }
			set
			{
				if (_customerID != value )
				{
					_customerID = value;
					OnPropertyChanged(CustomerIDProperty);
				}
			}
		}

		public Nullable<Int32> EmployeeID
		{
			get { return _employeeID; }
			set
			{
                if (_employeeID != value)
                {
				    _employeeID = value;
				    OnPropertyChanged(EmployeeIDProperty);
                }
			}
		}

		public Questionnaire Questionnaire
		{
			// Loads once through Questionnaire.GetByID. A null lookup is not remembered, so the
			// next read tries again.
			get { return _questionnaire ?? (_questionnaire = Questionnaire.GetByID(this.QuestionnaireID)); }
        }

		public CustomerInfo CustomerInfo
		{
			// Not cached: each access calls CustomerInfo.GetByID with the current customer ID.
			get { return CustomerInfo.GetByID(this._customerID, true); }
		}

		/// <summary>
		/// Returns an empty string when no employee ID is set or when the lookup returns null.
		/// </summary>
		public String GetEmployeeName()
		{
        	Employee employee = null;
        	if (_employeeID.HasValue)
        	{
        		employee = Employee.GetByID(_employeeID.Value);
        	}
        	return employee == null ? String.Empty : employee.Name;
        }

		public DateTime ResultDate
		{
			get { return _resultDate; }
			set
			{
				if (_resultDate != value )
				{
					_resultDate = value;
					OnPropertyChanged(ResultDateProperty);
				}
			}
		}

		public Int32 QuestionnaireID
		{
			get { return _questionnaireID; }
			set
			{
				if (_questionnaireID != value )
				{
					_questionnaireID = value;
					OnPropertyChanged(QuestionnaireIDProperty);
				}
			}
		}


		public Int32 NrDetails
		{
			get
			{
				return _nrDetails;
			}
			set
			{
				if (_nrDetails != value)
				{
					_nrDetails = value;
					OnPropertyChanged(NrDetailsProperty);
				}
			}
		}
		#endregion

		#region Create methods

		public static QuestionnaireResult CreateNew()
		{
			// The New state makes Save insert the object under a freshly drawn counter ID.
			return new QuestionnaireResult { OriginalState = ObjectState.New };
		}

		public static QuestionnaireResult CreateNew(IDataReader reader)
		{
			// Marked Unchanged because the values come from a stored row, so Save returns the
			// instance untouched while its state stays that way.
			var instance = new QuestionnaireResult { OriginalState = ObjectState.Unchanged };
			instance.Initialize(reader);
			return instance;
		}

		/// <summary>
		/// Starts as New, stamped with the local current time, with no employee and zero details.
		/// Each assignment goes through a setter, so changes are notified as they are made.
		/// </summary>
		public static QuestionnaireResult CreateNew(Int32 visitID, Int32 customerID, Int32 questionnaireID)
		{
			var instance = CreateNew();
			instance.VisitID = visitID;
			instance.CustomerID = customerID;
			instance.QuestionnaireID = questionnaireID;
			instance.ResultDate = System.DateTime.Now;
			instance.EmployeeID = null;
			instance.NrDetails = 0;

			return instance;
		}

		#endregion

		#region GetByID methods
		public static QuestionnaireResult GetByID(int id)
		{
			return QuestionnaireResult.GetByID(id, () => {
				return new QuestionnaireResult();
			}, GetSelectQuery, false);
		}
		#endregion

		#region GetByCustomerID methods
		public static BindingList<QuestionnaireResult> GetByCustomerID(Int32 customerId)
		{
			var results = new BindingList<QuestionnaireResult>();

			var query = string.Format("{0} WHERE {1} = @{1}", GetSelectQuery(), CustomerIDProperty);
			using (var reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter(CustomerIDProperty, DbType.Int32, customerId)))
			{
				while (reader.Read())
				{
					var instance = new QuestionnaireResult();
					instance.Initialize(reader);
					results.Add(instance);
				}
			}

			return results;
		}
		#endregion

		#region GetList methods

		public static List<QuestionnaireResult> GetList(IFilterSpecification<QuestionnaireResult> filterSpecification)
        {
			return QuestionnaireResult.GetList(filterSpecification, () => {
				return new QuestionnaireResult();
			}, GetSelectQuery);
		}

		public static BindingList<QuestionnaireResult> GetByFilter(IFilterSpecification<QuestionnaireResult> filterSpecification)
		{
			return TaltedexBusinessObject<QuestionnaireResult>.GetByFilter(filterSpecification, () => {
				return new QuestionnaireResult();
			}, GetSelectQuery);
		}

		public static QuestionnaireResult GetByVisitIDAndQuestionnaireID(Int32 visitID, Int32 questionnaireID)
		{
		    // Combines two equality filters with And and returns the first match. It returns null
		    // when the list is null or empty, and any further matches are ignored.
		    var result = QuestionnaireResult.GetList(QuestionnaireResult.PropertyEquals(VisitIDProperty, visitID).And(QuestionnaireResult.PropertyEquals(QuestionnaireIDProperty, questionnaireID)));
            return result == null ? null : result.FirstOrDefault();
		}

		public static BindingList<QuestionnaireResult> GetAll()
		{
			return GetByFilter(null);
		}

		#endregion

        #region Delete

        public static void Delete(Int32 questionnaireResultID)
        {
            // delete result
            string query = GetDeleteQueryQuestionResults();
            DataContext.Database.ExecuteNonQuery(query, DataContext.Database.CreateParameter("ID", DbType.Int32, questionnaireResultID));

            // delete group results
            query = GetDeleteQueryGroupResults();
            DataContext.Database.ExecuteNonQuery(query, DataContext.Database.CreateParameter("ID", DbType.Int32, questionnaireResultID));

            // delete questionnaire result
            query = GetDeleteQuery();
            DataContext.Database.ExecuteNonQuery(query, DataContext.Database.CreateParameter("ID", DbType.Int32, questionnaireResultID));
        }

        #endregion

        #region Save

        public static QuestionnaireResult Save(QuestionnaireResult instance)
        {
            if (instance == null)
                throw new System.ArgumentNullException("instance");

            // Nothing to write, so the same instance comes back without a reload.
            if (instance.State == ObjectState.Unchanged)
                return instance;

            // Closes any open edit before the field values are read into parameters.
            if (instance.IsEdit)
                instance.EndEdit();

            // The row ID used for the write and the reload. It is the current ID for modified or
            // deleted instances, and new instances replace it with a counter value.
            var instanceExists = instance.ID;
            string query = null;
            if (instance.State == ObjectState.New)
            {
                // New rows take their ID from DbCounter before the insert, so the reload below can
                // find them.
                instanceExists = DbCounter.Current.GetNextValue();
                query = GetInsertQuery();
            }
            else if (instance.State == ObjectState.Modified)
            {
                query = GetUpdateQuery();
            }
            else if (instance.State == ObjectState.Deleted)
            {
                // A deleted instance cascades through Delete, and Save returns null instead of an
                // instance.
                QuestionnaireResult.Delete(instanceExists);
                return null;
            }

            // One list serves both insert and update, since the update query also uses @ID in its
            // WHERE clause. NrDetails is bound under the name Details to match the column
            // placeholder.
            IList <DbParameter> parameters = new List<DbParameter>
                                                          {
                                                              DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                                                              DataContext.Database.CreateParameter("ID", DbType.Int32, instanceExists),
                                                              DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID),
                                                              DataContext.Database.CreateParameter(CustomerIDProperty, DbType.Int32, instance.CustomerID),
                                                              DataContext.Database.CreateParameter(EmployeeIDProperty, DbType.Int32, instance.EmployeeID),
                                                              DataContext.Database.CreateParameter(ResultDateProperty, DbType.DateTime, instance.ResultDate),
                                                              DataContext.Database.CreateParameter(QuestionnaireIDProperty, DbType.Int32, instance.QuestionnaireID),
                                                              DataContext.Database.CreateParameter("Details", DbType.Int32, instance.NrDetails)
                                                              
                                                          };

            DataContext.Database.ExecuteNonQuery(
                query,
                parameters.ToArray());

            // The caller gets the reloaded row, carrying the new ID for inserts. The object passed
            // in is not updated, so callers must use the return value.
            instance = QuestionnaireResult.GetByID(instanceExists);

            return instance;
        }

        #endregion

        #region Initialize from record

        /// <summary>
        /// Ordinals 0 to 7 follow GetSelectQuery's column order. VisitID and EmployeeID map DB null
        /// to an empty nullable, and no status mask column is read here.
        /// </summary>
        protected override void Initialize(System.Data.IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _visitID = record.IsDBNull(2) ? new Nullable<Int32>() : record.GetInt32(2);
            _customerID = record.GetInt32(3);
            _employeeID = record.IsDBNull(4) ? new Nullable<Int32>() : record.GetInt32(4);
            _resultDate = record.GetDateTime(5);
            _questionnaireID = record.GetInt32(6);
            _nrDetails = record.GetInt32(7);
        }

        #endregion

        #region Queries

        internal static string GetSelectQuery()
		{
			return @"SELECT [_Dirty], [ID], [VisitID], [CustomerID], [EmployeeID], [ResultDate], [QuestionnaireID], [Details] FROM [_QuestionnaireResults]";
		}

		/// <summary>
		/// The same columns in the same order as GetSelectQuery, qualified with the table name. A
		/// query that joins other tables can select them unambiguously while keeping the ordinals
		/// Initialize expects.
		/// </summary>
		internal static string GetSelectFields()
		{
			return @"_QuestionnaireResults.[_Dirty], _QuestionnaireResults.[ID], _QuestionnaireResults.[VisitID], _QuestionnaireResults.[CustomerID], _QuestionnaireResults.[EmployeeID], _QuestionnaireResults.[ResultDate], _QuestionnaireResults.[QuestionnaireID], _QuestionnaireResults.Details";
		}

		private static string GetInsertQuery()
		{
            return @"INSERT INTO [_QuestionnaireResults]([_Dirty], [ID], [VisitID], [CustomerID], [EmployeeID], [ResultDate], [QuestionnaireID], [Details]) VALUES (@Dirty, @ID, @VisitID, @CustomerID, @employeeID, @ResultDate, @QuestionnaireID, @Details)";
		}

		private static string GetUpdateQuery()
		{
            return @"UPDATE [_QuestionnaireResults] SET [_Dirty] = @Dirty, [VisitID] = @VisitID, [CustomerID] = @CustomerID, EmployeeID = @employeeID, [ResultDate] = @ResultDate, [QuestionnaireID] = @QuestionnaireID, [Details] = @Details WHERE [ID] = @ID";
		}

        private static string GetDeleteQueryGroupResults()
        {
            return @"DELETE FROM [_GroupResults] where QuestionnaireResultID = @ID";
        }

        private static string GetDeleteQueryQuestionResults()
        {
            return @"DELETE FROM [_QuestionResults] where QuestionnaireResultID = @ID";
        }

        private static string GetDeleteQuery()
		{
			return @"DELETE FROM [_QuestionnaireResults] WHERE [ID] = @ID";
		}

		#endregion

		#region Relations

		public List<GroupResult> GetGroupResults()
		{
			return GroupResult.GetList(GroupResult.PropertyEquals("QuestionnaireResultID", this.ID));
		}

		public List<QuestionResult> GetQuestionResults()
		{
			return QuestionResult.GetList(QuestionResult.PropertyEquals("QuestionnaireResultID", this.ID));
		}

        /// <summary>
        /// Drops the flag that tells whether a save took place.
        /// </summary>
        public GroupResult GetOrCreateGroupResult(int groupID)
        {
        	bool isSavedNow;
        	return GetOrCreateGroupResult(groupID, out isSavedNow);
        }

        public GroupResult GetOrCreateGroupResult(int groupID, out bool isSavedNow)
        {
            var questionnaireResultID = this.ID;
            isSavedNow = true;
            
            //  Group already exists
            var groupResult = GroupResult.GetByGroupID(questionnaireResultID, groupID);
            // There are three cases. No row yet: a fresh group result with no pictures is created
            // and saved. A row flagged Delete: it is revived by clearing the flag, then saved. An
            // active row: it is returned as loaded, with isSavedNow false.
            if (groupResult == null)
            {
                groupResult = GroupResult.CreateNew();
                groupResult.QuestionnaireResultID = questionnaireResultID;
                groupResult.QuestionnaireGroupID = groupID;
                groupResult.Delete = false;
                groupResult.Pictures = 0;
            }
            else if (groupResult.Delete)
            {
                groupResult.Delete = false;
            }
            else
            {
                isSavedNow = false;
            }

            if (isSavedNow)
                groupResult = GroupResult.Save(groupResult);
            return groupResult;
        }

        /// <summary>
        /// Filters by result, group and question. As an iterator, it runs the query when
        /// enumeration begins, not when the method is called.
        /// </summary>
        public IEnumerable<QuestionResult> GetQuestionResults(int groupID, int questionID)
        {
            foreach (QuestionResult qr in QuestionResult.GetList(
                QuestionResult.PropertyEquals("QuestionnaireResultID", this.ID).
                And(QuestionResult.PropertyEquals("QuestionnaireGroupID", groupID).
                And(QuestionResult.PropertyEquals("QuestionID", questionID)))))
                yield return qr;
        }

        /// <summary>
        /// Counts group result rows, not question results, for this result and group that are not
        /// flagged Delete. For example, one live row and one flagged row give a count of 1, so the
        /// method returns true.
        /// </summary>
        public bool HasQuestionResults(int groupID)
        {
            var dbParams = new DbParameter[] { DataContext.Database.CreateParameter("questionnaireResultID", DbType.Int32, ID), DataContext.Database.CreateParameter("questionnaireGroupID", DbType.Int32, groupID) };

            int count = Convert.ToInt32(DataContext.Database.ExecuteScalar(
                @"
				SELECT COUNT(*)
				FROM _GroupResults
				WHERE   QuestionnaireResultID = @questionnaireResultID AND 
                        QuestionnaireGroupID = @questionnaireGroupID AND 
                        [Delete] = 0

			",
                dbParams));

            return count > 0;
        }

        public bool HasQuestionResults()
        {
            // Same check as above across all groups of this result: true if any group result row
            // is not flagged Delete.
            int count = Convert.ToInt32(DataContext.Database.ExecuteScalar(
                 @"
				SELECT COUNT(*)
				FROM _GroupResults
				WHERE QuestionnaireResultID = @questionnaireResultID AND [Delete] =  0
			"
            , DataContext.Database.CreateParameter("questionnaireResultID", DbType.Int32, ID)));

            return count > 0;
        }

        public bool HasGroupPhotoTaken()
        {
            // The sum is converted to a nullable int, and only a value above zero gives true. A
            // missing or zero sum gives false.
            int? sum = (Int32?)Fenrovo.CompactFramework.Utils.TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT SUM(Pictures) FROM _GroupResults WHERE QuestionnaireResultID = @questionnaireResultID", DataContext.Database.CreateParameter("@questionnaireResultID", DbType.Int32, ID)), typeof(Int32));
            return sum.HasValue && sum.Value > 0;
        }

        #endregion

        #region JSON
        /// <summary>
        /// Each name written here must match a case in OnReadJson so that the fields round-trip.
        /// The cached Questionnaire is not written, so it is loaded again after reading.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_customerID", _customerID, default(int));
            writer.WritePropertyValue("_visitID", _visitID, default(int?));
            writer.WritePropertyValue("_employeeID", _employeeID, default(int?));
            writer.WritePropertyObject("_resultDate", _resultDate);
            writer.WritePropertyValue("_questionnaireID", _questionnaireID, default(int));
			writer.WritePropertyValue("_nrDetails", _nrDetails, default(int));
			writer.WritePropertyValue("_statusMask", _statusMask, StatusMaskFlags.None);
        }

        /// <summary>
        /// Unknown names go to the base class, which handles the fields that base.OnWriteJson
        /// writes.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_customerID": reader.ReadPropertyValue(ref _customerID); break;
                case "_visitID": reader.ReadPropertyValue(ref _visitID); break;
                case "_employeeID": reader.ReadPropertyValue(ref _employeeID); break;
                case "_questionnaireID": reader.ReadPropertyValue(ref _questionnaireID); break;
                case "_resultDate": reader.ReadPropertyValue(ref _resultDate); break;
				case "_nrDetails": reader.ReadPropertyValue(ref _nrDetails); break;
				case "_statusMask": reader.ReadPropertyValue(ref _statusMask); break;

                default: base.OnReadJson(reader, currentProperty); break;
            }
        }

        #endregion

    	internal void DeleteLeafGroupResults(int questionnaireGroupID)
    	{
    		// When this result's own ID is negative, all question results and group results for
    		// the group are deleted outright, question results first.
    		if (ID < 0)
    		{
				DataContext.Database.ExecuteNonQuery(
							   @"DELETE FROM [_QuestionResults] where QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID",
							   DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, this.ID)
							   , DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, questionnaireGroupID)
							   );

				DataContext.Database.ExecuteNonQuery(
					   @"DELETE FROM [_GroupResults] where QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID",
					   DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, this.ID)
					   , DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, questionnaireGroupID)
					   );

    			return;
    		}

    		// Otherwise, child rows with negative IDs are deleted and the remaining rows are only
    		// flagged Delete = 1. Question results are handled before group results.
    		DataContext.Database.ExecuteNonQuery(
    			@"DELETE FROM [_QuestionResults] where QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID AND ID < 0"
    			, DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, this.ID)
    			, DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, questionnaireGroupID)
    			);

    		DataContext.Database.ExecuteNonQuery(
    			@"UPDATE [_QuestionResults] SET [Delete] = 1 WHERE QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID"
    			, DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, this.ID)
    			, DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, questionnaireGroupID)
    			);

    		DataContext.Database.ExecuteNonQuery(
    			@"DELETE FROM [_GroupResults] where QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID AND ID < 0"
    			, DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, this.ID)
    			, DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, questionnaireGroupID)
    			);

    		DataContext.Database.ExecuteNonQuery(
    			@"UPDATE [_GroupResults] SET [Delete] = 1 WHERE QuestionnaireResultID = @QuestionnaireResultID AND QuestionnaireGroupID = @QuestionnaireGroupID"
    			, DataContext.Database.CreateParameter("QuestionnaireResultID", DbType.Int32, this.ID)
    			, DataContext.Database.CreateParameter("QuestionnaireGroupID", DbType.Int32, questionnaireGroupID)
    			);
    	}

    
    }
}
