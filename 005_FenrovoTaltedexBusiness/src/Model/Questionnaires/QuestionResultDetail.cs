/*
 * Stores the long form of an answer, up to 500 characters, in _QuestionResultDetails, linked to a
 * question result through QuestionResultID. QuestionResult.BigResponse reads it through
 * GetByQuestionResultID and falls back to the short answer when no row exists. Save works as an
 * upsert keyed by QuestionResultID: it tries an UPDATE, inserts when no row changed, then reloads
 * the row. Setters route through OnPropertyChanging and store a value only when that call allows
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
    public class QuestionResultDetail : TaltedexBusinessObject<QuestionResultDetail>
    {
        #region FIELDS/PROPERTY NAMES/CONSTANTS
        /// <summary>
        /// Acts as the row key: lookups, updates and deletes all match on it, and these queries use
        /// no separate ID column.
        /// </summary>
        private int _questionResultID;
        private string _response;

        public const string QuestionResultIDProperty = "QuestionResultID";
        public const string ResponseProperty = "Response";

        /// <summary>
        /// Longer text is still stored; the setter only records a property error.
        /// </summary>
        public const int ResponseMaxLength = 500;

        #endregion
        #region PUBLIC CONSTRUCTORS

        /// <summary>
        /// Creates a new QuestionResultDetail instance.
        /// </summary>
        protected QuestionResultDetail()
        {
        }

        #endregion
        #region PUBLIC PROPERTIES
        /// <summary>
        /// Kérdés válaszára utaló id.
        /// </summary>
        public int QuestionResultID
        {
            get { return _questionResultID; }
            set
            {
                if (_questionResultID != value)
                {
                    // The value is passed by reference, so whatever OnPropertyChanging leaves in
                    // it is what gets stored. A false return leaves the field untouched and raises
                    // no event.
                    if (OnPropertyChanging(QuestionResultIDProperty, ref value))
                    {
                        _questionResultID = value;
                        OnPropertyChanged(QuestionResultIDProperty);
                    }
                }
            }
        }

        /// <summary>
        /// A kérdésre adott válasz nagyméretű variánsa.
        /// </summary>
        public string Response
        {
            get { return _response; }
            set
            {
                if (_response != value)
                {
                    // Same gate as QuestionResultID: a refused change skips both validation and
                    // the change event.
                    if (OnPropertyChanging(ResponseProperty, ref value))
                    {
                        _response = value;
                        // Example: 501 characters sets the length error naming 500, while null or
                        // empty text clears it.
                        if (!string.IsNullOrEmpty(_response) && _response.Length > ResponseMaxLength)
                        {
                            SetPropertyError(ResponseProperty,
                                             string.Format(Resources.BusinessObject_InvalidPropertyLength,
                                                           GetFriendlyName(ResponseProperty), ResponseMaxLength));
                        }
                        else
                        {
                            SetPropertyError(ResponseProperty, string.Empty);
                        }
                        OnPropertyChanged(ResponseProperty);
                    }
                }
            }
        }
        #endregion
        #region PUBLIC METHODS
        public static QuestionResultDetail CreateNew()
        {
            // Starts with Dirty set, which Save writes into the _Dirty column.
            return new QuestionResultDetail
            {
                OriginalState = ObjectState.New,
                Dirty = true
            };
        }

        public static QuestionResultDetail CreateNew(int questionResultID, string response)
        {
            // Values are assigned through the setters, so a response over 500 characters has its
            // error recorded at creation.
            return new QuestionResultDetail
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                QuestionResultID = questionResultID,
                Response = response
            };
        }
        #endregion

        #region STATIC METHODS
        public static BindingList<QuestionResultDetail> GetByFilter(IFilterSpecification<QuestionResultDetail> filterSpecification)
        {
            return GetByFilter(filterSpecification, delegate { return new QuestionResultDetail(); }, GetSelectQuery);
        }

        public static QuestionResultDetail GetByQuestionResultID(int questionResultID)
        {
            QuestionResultDetail instance = null;
            // Appends the key condition to the shared SELECT. Only the first matching row is read,
            // and null is returned when none exists.
            string query = string.Format("{0} WHERE QuestionResultID = @questionResultID", GetSelectQuery());
            using (IDataReader dr = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("questionResultID", DbType.Int32, questionResultID)))
            {
                if (dr.Read())
                {
                    instance = new QuestionResultDetail();
                    instance.Initialize(dr);
                }
            }

            return instance;
        }

        public static void DeleteByQuestionResultID(int questionResultID)
        {
            // Removes every detail row for the question result. Finding no row is not an error.
            string  query = "DELETE FROM  [_QuestionResultDetails] WHERE QuestionResultID = @questionResultID";
            DataContext.Database.ExecuteNonQuery(query,
                DataContext.Database.CreateParameter("questionResultID", DbType.Int32, questionResultID));
        }

        public static QuestionResultDetail Save(QuestionResultDetail instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            // The same three parameters serve both the UPDATE and the INSERT, whose statements use
            // exactly these names.
            IList<DbParameter> parameters = new List<DbParameter>
                        {
                           DataContext.Database.CreateParameter(QuestionResultDetail.DirtyProperty, DbType.Int32, instance.Dirty),
                           DataContext.Database.CreateParameter(QuestionResultDetail.QuestionResultIDProperty, DbType.Int32, instance.QuestionResultID),
                           DataContext.Database.CreateParameter(QuestionResultDetail.ResponseProperty, DbType.String, instance.Response),
                       };

            // Zero affected rows means no detail exists yet for this QuestionResultID, so the row
            // is inserted instead. Object state is not consulted, so every call writes.
            if (DataContext.Database.ExecuteNonQuery(GetUpdateQuery(), parameters.ToArray()) == 0)
            {
                DataContext.Database.ExecuteNonQuery(GetInsertQuery(), parameters.ToArray());
            }

            // Returns a freshly read copy; callers should use the result rather than the instance
            // they passed in.
            instance = GetByQuestionResultID(instance.QuestionResultID);
            return instance;
        }
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [QuestionResultID], [Response] FROM [_QuestionResultDetails]";
        }
        private static string GetUpdateQuery()
        {
            return "UPDATE [_QuestionResultDetails] SET [_Dirty] = @Dirty, [Response] = @Response WHERE [QuestionResultID] = @QuestionResultID";
        }
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_QuestionResultDetails] ([_Dirty], [QuestionResultID], [Response]) VALUES (@Dirty, @QuestionResultID, @Response)";
        }
        /// <summary>
        /// Initializes the current instance from a record.
        /// </summary>
        /// <param name="record">
        /// <see cref="Fenrovo.CompactFramework.BusinessObjects.BusinessObjectBase{T}"/>.
        /// </param>
        protected override void Initialize(IDataRecord record)
        {
            // Indexes follow the column order of GetSelectQuery.
            _dirty = record.GetBoolean(0);
            _questionResultID = record.GetInt32(1);
            // Unlike QuestionResult, a NULL response stays null here.
            _response = record.IsDBNull(2) ? null : record.GetString(2);
        }
        #endregion
    }
}
