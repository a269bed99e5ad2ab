/*
 * Represents one answer to a question within a questionnaire result and group, and persists it in
 * the _QuestionResults table. An emptied response is kept internally as a marker string, so it can
 * be stored and told apart from a missing value. The Response getter hides the marker and returns
 * null for answers flagged Delete. Save chooses insert or update from the object's state, takes
 * new IDs from DbCounter, removes Delete-flagged rows whose ID is negative, and otherwise re-reads
 * the written row. BigResponse prefers a longer text held by QuestionResultDetail under this
 * answer's ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class QuestionResult : TaltedexBusinessObject<QuestionResult>
    {
        #region FIELDS/PROPERTY NAMES/CONSTANTS
        //TRS-1041 spec. karakter hiteltelen válasz fogadáshoz
        private static readonly string _deletedAnswer = new string(Encoding.ASCII.GetChars(new byte[] 
                                                                    {0x01, 0x02, 0x03, 0x04, 0x05}));

        private int _questionnaireResultID;
        private int _questionnaireGroupID;
        private int _questionID;
        /// <summary>
        /// Holds either the real answer text or the marker from DeletedResponseValue when the
        /// response was set to null or empty. Save writes this raw field, so the marker reaches the
        /// database.
        /// </summary>
        private string _response;
        private bool _ir;
        /// <summary>
        /// When true, the Response getter returns null whatever text is stored. Save then skips a
        /// new object or removes a row with a negative ID.
        /// </summary>
        private bool _delete;

        public const string QuestionnaireResultIDProperty = "QuestionnaireResultID";
        public const string QuestionnaireGroupIDProperty = "QuestionnaireGroupID";
        public const string QuestionIDProperty = "QuestionID";
        public const string ResponseProperty = "Response";
        public const string IRProperty = "IR";
        public const string DeleteProperty = "Delete";

        /// <summary>
        /// Limit checked by the Response setter. Longer text is still stored, but an error is
        /// recorded for Response.
        /// </summary>
        public const int  ResponseMaxLength = 60;

        #endregion
        #region PUBLIC CONSTRUCTORS
        /// <summary>
        /// Creates a new QuestionResult instance.
        /// </summary>
        protected QuestionResult()
        {
        }
        #endregion
        #region PUBLIC PROPERTIES
        /// <summary>
        /// Spec. karakterrel jelöltt value, mellyel "töröltnek" tekintetik az alkérdést.
        /// </summary>
        public static string DeletedResponseValue
        {
            // The marker is five characters long, so storing it never exceeds ResponseMaxLength.
            get { return QuestionResult._deletedAnswer; }
        }
        /// <summary>
        /// Gets or sets the element's QuestionnaireResultID property.
        /// </summary>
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

        /// <summary>
        /// Gets or sets the element's QuestionnaireGroupID property.
        /// </summary>
        public int QuestionnaireGroupID
        {
            get { return _questionnaireGroupID; }
            set
            {
                if (_questionnaireGroupID != value)
                {
                        _questionnaireGroupID = value;
                        OnPropertyChanged(QuestionnaireGroupIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the element's QuestionID property.
        /// </summary>
        public int QuestionID
        {
            get { return _questionID; }
            set
            {
                if (_questionID != value)
                {
                        _questionID = value;
                        OnPropertyChanged(QuestionIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the element's Response property.
        /// </summary>
        public string Response
        {
            // TRS-1030
            get { return ((_delete)? null : _response == _deletedAnswer ? string.Empty : _response); }
            // Getter precedence: Delete wins and yields null, then the marker is shown as an empty
            // string, otherwise the stored text is returned.
            set
            {
                // Null or empty always passes this check, even when the marker is already stored,
                // so clearing a response reruns validation and raises the change every time.
                if (_response != value  || String.IsNullOrEmpty(value))
                {
                        // Example: setting "" or null stores the marker. A later get returns ""
                        // (or null if Delete is true), and IsDeletedResponseValue reports true.
                        _response = (string.IsNullOrEmpty(value) ? _deletedAnswer : value );
                    // TRS-1030
                    if (!String.IsNullOrEmpty(_response) && _response.Length > ResponseMaxLength)
                        {
                            // A 61-character answer is still stored; only a property error naming
                            // the limit of 60 is recorded.
                            SetPropertyError(ResponseProperty,
                                             string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                           GetFriendlyName(ResponseProperty), ResponseMaxLength));
                        }
                        else
                        {
                            // An empty message replaces any earlier length error for Response once
                            // the text fits.
                            SetPropertyError(ResponseProperty, string.Empty);
                        }
                        OnPropertyChanged(ResponseProperty);
                }
            }
        }

        /// <summary>
        /// True only when the stored field holds the marker. A row read with a NULL Response is
        /// loaded as string.Empty and does not count.
        /// </summary>
        internal bool IsDeletedResponseValue()
        {
            return _deletedAnswer == _response;
        }

        public string BigResponse
        {
            get
            {
                // Queries _QuestionResultDetails on every read, keyed by this object's ID. With no
                // detail row, the ordinary Response is returned, including its marker and Delete
                // handling.
                QuestionResultDetail instance = QuestionResultDetail.GetByQuestionResultID(ID);
                if (instance != null)
                    return instance.Response;

                return Response;
            }
        }

        /// <summary>
        /// Gets or sets the element's IR property.
        /// </summary>
        public bool IR
        {
            get { return _ir; }
            set
            {
                if (_ir != value)
                {
                        _ir = value;
                        OnPropertyChanged(IRProperty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the element's Delete property.
        /// </summary>
        public bool Delete
        {
            get { return _delete; }
            set
            {
                if (_delete != value)
                {
                        _delete = value;
                        OnPropertyChanged(DeleteProperty);
                }
            }
        }
        #endregion
        #region PUBLIC METHODS
        public static QuestionResult CreateNew()
        {
            // Marks the object as new so Save takes the insert path. No field is set, so the IDs
            // are zero and Response reads as null.
            return new QuestionResult() { OriginalState = ObjectState.New };
        }
        public static QuestionResult CreateNew(int questionnaireResultID, int groupID, int questionID, string response)
        {
            // Properties go through their setters, so a null or empty response becomes the marker
            // here. IR and Delete are assigned false, which equals their defaults and raises no
            // change.
            return new QuestionResult
                       {
                           OriginalState = ObjectState.New,
                           QuestionnaireResultID = questionnaireResultID,
                           QuestionnaireGroupID = groupID,
                           QuestionID = questionID,
                           Response = response,
                           IR = false,
                           Delete = false
                       };
        }
        /// <summary>
        /// Creates a new QuestionResult instance by reading a record.
        /// </summary>
        public static QuestionResult CreateNew(IDataRecord record)
        {
            // No OriginalState is set. Initialize fills the fields directly from the record,
            // bypassing the setters and their validation.
            QuestionResult instance = new QuestionResult();
            instance.Initialize(record);

            return instance;
        }
        public static QuestionResult GetByID(int id)
        {
            // The delegate supplies empty instances for the base lookup, which uses GetSelectQuery
            // for its columns.
            return GetByID(id, delegate { return new QuestionResult(); }, GetSelectQuery, false);
        }
        public static List<QuestionResult> GetList(IFilterSpecification<QuestionResult> filterSpecification)
        {
            return GetList(filterSpecification, delegate { return new QuestionResult(); }, GetSelectQuery);
        }

        public static List<QuestionResult> GetByGroupAndQuestionID(int questionnaireResultID, int groupID, int questionID)
        {
            // All three IDs must match. The result is a list and may be empty or hold several
            // rows.
            return GetList(PropertyEquals(QuestionnaireResultIDProperty, questionnaireResultID).And(
                PropertyEquals(QuestionnaireGroupIDProperty, groupID).And(
                PropertyEquals(QuestionIDProperty, questionID))));
        }

        public static List<QuestionResult> GetByQuestionID(GroupResult groupResult, int questionID)
        {
            // Same filter as GetByGroupAndQuestionID, with the result and group IDs taken from the
            // GroupResult. A null groupResult throws when its properties are read.
            return GetList(PropertyEquals(QuestionnaireResultIDProperty, groupResult.QuestionnaireResultID).And(
                PropertyEquals(QuestionnaireGroupIDProperty, groupResult.QuestionnaireGroupID).And(
                PropertyEquals(QuestionIDProperty, questionID))));
        }

        public static QuestionResult Save(QuestionResult instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            // nincs dirty
            if (instance.State == ObjectState.None)
                return instance;

            // Any open edit is ended before the values are read into the parameters.
            if (instance.IsEdit)
                instance.EndEdit();

            int id = instance.ID;
            string query = null;
            
            if (instance.State == ObjectState.New)
            {
                // A new object already flagged Delete was never stored, so nothing is written and
                // null is returned.
                if (instance.Delete)  // nem voltal, törlés
                    return null;
                // New rows get their ID from the shared counter, not from the database. The same
                // id is used for the INSERT and for the reload.
                id = DbCounter.Current.GetNextValue();
                query = GetInsertQuery();
            }
            else if (instance.State == ObjectState.Edit)
            {
                // Edited rows keep their existing ID, which the UPDATE uses in its WHERE clause.
                query = GetUpdateQuery();
            }

            // ha csak a DB-ben vannak itt a dolgok, akkor tényleges törlés
            if (instance.Delete && instance.ID < 0)
            {
                // Rows flagged Delete with a negative ID are physically removed, and null is
                // returned. For other IDs, the Delete flag is written as an ordinary column value.
                DataContext.Database.ExecuteNonQuery("DELETE FROM _QuestionResults WHERE ID = @id", 
                    DataContext.Database.CreateParameter("ID", DbType.Int32, instance.ID));
                return null;
            }

            // The raw _response field is sent, not the Response getter. An emptied answer is
            // therefore saved as the marker, and a Delete-flagged answer keeps its text instead of
            // becoming null.
            IList<DbParameter> parameters = new List<DbParameter>
                        {
                           DataContext.Database.CreateParameter(QuestionResult.DirtyProperty, DbType.Boolean, instance.Dirty),
                           DataContext.Database.CreateParameter("ID", DbType.Int32, id),
                           DataContext.Database.CreateParameter(QuestionResult.QuestionnaireResultIDProperty, DbType.Int32, instance.QuestionnaireResultID),
                           DataContext.Database.CreateParameter(QuestionResult.QuestionnaireGroupIDProperty, DbType.Int32, instance.QuestionnaireGroupID),
                           DataContext.Database.CreateParameter(QuestionResult.QuestionIDProperty, DbType.Int32, instance.QuestionID),
                           DataContext.Database.CreateParameter(QuestionResult.ResponseProperty, DbType.String, instance._response), // TRS-1041
                           DataContext.Database.CreateParameter(QuestionResult.IRProperty, DbType.Boolean, instance.IR),
                           DataContext.Database.CreateParameter(QuestionResult.DeleteProperty, DbType.Boolean, instance.Delete),
                       };

            DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());

            // Re-reading by id returns a fresh instance that reflects the stored row; callers
            // should continue with the returned object.
            instance = GetByID(id);

            return instance;
        }
        #endregion
        #region OVERRIDEN FUNCTIONS

        /// <summary>
        /// Initializes the current instance from a record.
        /// </summary>
        /// <param name="record">
        /// <see cref="Fenrovo.CompactFramework.BusinessObjects.BusinessObjectBase{T}"/>.
        /// </param>
        protected override void Initialize(IDataRecord record)
        {
            // Column indexes follow the column order of GetSelectQuery, so both must change
            // together. Fields are set directly, so no change events or length checks run.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _questionnaireResultID = record.GetInt32(2);
            _questionnaireGroupID = record.GetInt32(3);
            _questionID = record.GetInt32(4);
            // A NULL Response becomes string.Empty, not the marker. It reads back as empty, but
            // IsDeletedResponseValue stays false.
            _response = record.IsDBNull(5) ? string.Empty : record.GetString(5);
            _ir = record.GetBoolean(6);
            _delete = record.GetBoolean(7);
        }
        #endregion
        #region STATIC METHODS
        public static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [QuestionID], [Response], [IR], [Delete] FROM [_QuestionResults]";
        }
        private static string GetInsertQuery()
        {
            // The ID is supplied explicitly, using the counter value chosen in Save.
            return "INSERT INTO [_QuestionResults]([_Dirty], [ID], [QuestionnaireResultID], [QuestionnaireGroupID], [QuestionID], [Response], [IR], [Delete]) VALUES (@Dirty, @ID, @QuestionnaireResultID, @QuestionnaireGroupID, @QuestionID, @Response, @IR, @Delete)";
        }
        private static string GetUpdateQuery()
        {
            return "UPDATE [_QuestionResults] SET [_Dirty] = @Dirty, [QuestionnaireResultID] = @QuestionnaireResultID, [QuestionnaireGroupID] = @QuestionnaireGroupID, [QuestionID] = @QuestionID, [Response] = @Response, [IR] = @IR, [Delete] = @Delete WHERE [ID] = @ID";
        }
        #endregion
    }
}
