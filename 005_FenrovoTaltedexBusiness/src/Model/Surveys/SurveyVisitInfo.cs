/*
 * Wraps a visit with the survey operations chosen for it, exposing the visit's ID, customer and
 * date read-only, plus a flag test for each kind of survey. One path builds it from a loaded
 * Visit, keeping that Visit and marking the object Saved. The other fills it from a record that
 * also carries the number of stored answers. JSON writing and reading cover the five value fields;
 * the Visit reference is not part of the JSON.
 */
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    /// <summary>
    /// Represents a Visit object, extended for survey purposes.
    /// </summary>
    public class SurveyVisitInfo : TaltedexBusinessObject<SurveyVisitInfo>
    {
        #region Fields

        public const string SurveyOperationsProperty = "SurveyOperations"; 
        public const string VisitProperty = "Visit";

        private int _visitID;
        private int _customerID;
        private System.DateTime _visitDate;
        private SurveyOperations _surveyOperations;
        private int _countAnswers;
        /// <summary>
        /// Set only by the public constructor, so it is null for instances made by
        /// CreateFromRecord.
        /// </summary>
        private Model.Activities.Visit _visit;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="surveyOperations">Operations to take into account when saving this instance.</param>
        public SurveyVisitInfo(Model.Activities.Visit visit, SurveyOperations surveyOperations)
        {
            _visit = visit;
            _visitID = visit.ID;
            _customerID = visit.CustomerID;
            _visitDate = visit.Date;
            // The answer count is not loaded on this path; only Initialize reads a count.
            _countAnswers = 0;
            _surveyOperations = surveyOperations;
            State = ObjectState.Saved;
        }

        protected SurveyVisitInfo()
        {
        }

        #endregion

        #region Properties

        protected Model.Activities.Visit Visit
        {
            get { return _visit; }
        }

        public int VisitID
        {
            get { return _visitID; }
        }

        public int CustomerID
        {
            get { return _customerID; }
        }

        /// <summary>
        /// Calls CustomerInfo.GetByID on every read, since nothing is cached in this class.
        /// </summary>
        public CustomerInfo CustomerInfo
        {
            get { return CustomerInfo.GetByID(_customerID, false); }
        }

        public System.DateTime VisitDate
        {
            get { return _visitDate; }
        }

        public SurveyOperations SurveyOperations
        {
            get { return _surveyOperations; }
            set
            {
                if (_surveyOperations != value)
                {
                    _surveyOperations = value;

                    OnPropertyChanged(SurveyOperationsProperty);
                }
            }
        }

        /// <summary>
        /// Gets the number of answers saved in database.
        /// </summary>
        public int CountAnswers
        {
            get { return _countAnswers; }
        }

        /// <summary>
        /// The ID is the visit's ID, so two instances for the same visit report the same ID.
        /// </summary>
        public override int ID
        {
            get { return _visitID; }
        }

        public bool IsStockSurvey
        {
            // Each flag test is true only when every bit of that flag is set in SurveyOperations.
            get { return (SurveyOperations & SurveyOperations.Stock) == SurveyOperations.Stock; }
        }

        public bool IsPriceSurvey
        {
            get { return (SurveyOperations & SurveyOperations.Price) == SurveyOperations.Price; }
        }

        public bool IsPackagingSurvey
        {
            get { return (SurveyOperations & SurveyOperations.Packaging) == SurveyOperations.Packaging; }
        }

        public bool IsGeneralSurvey
        {
            get { return (SurveyOperations & SurveyOperations.General) == SurveyOperations.General; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Ordinals must follow the caller's query: visit ID, customer ID, visit date, operations
        /// as an int, then answer count.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _visitID = record.GetInt32(0);
            _customerID = record.GetInt32(1);
            _visitDate = record.GetDateTime(2);
            _surveyOperations = (SurveyOperations)record.GetInt32(3);
            _countAnswers = record.GetInt32(4);
        }

        public static SurveyVisitInfo GetByVisitID(int visitID, SurveyOperations surveyOperations)
        {
            // If the lookup returns null, the constructor throws NullReferenceException when it
            // reads visit.ID.
            var visit = Model.Activities.Visit.GetByID(visitID);
            
            return new SurveyVisitInfo(visit, surveyOperations);
        }

        /// <summary>
        /// Internal, so only code in this assembly builds instances from records; the result has no
        /// Visit.
        /// </summary>
        internal static SurveyVisitInfo CreateFromRecord(IDataRecord record)
        {
            var instance = new SurveyVisitInfo();
            instance.Initialize(record);

            return instance;
        }

        /// <summary>
        /// Writes the value fields after the base class's own. The operations go through
        /// WritePropertyObject and the rest through WritePropertyValue.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            writer.WritePropertyValue("_visitID", _visitID);
            writer.WritePropertyValue("_customerID", _customerID);
            writer.WritePropertyValue("_visitDate", _visitDate);
            writer.WritePropertyObject("_surveyOperations", _surveyOperations);
            writer.WritePropertyValue("_countAnswers", _countAnswers);
        }

        /// <summary>
        /// Each key written by OnWriteJson has a case here, and other names go to the base class. A
        /// key renamed on only one side is no longer read into its field.
        /// </summary>
        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_visitID":
                    reader.ReadPropertyValue(ref _visitID);
                    break;
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "_visitDate":
                    reader.ReadPropertyValue(ref _visitDate);
                    break;
                case "_surveyOperations":
                    reader.ReadPropertyValue(ref _surveyOperations);
                    break;
                case "_countAnswers":
                    reader.ReadPropertyValue(ref _countAnswers);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
        #endregion
    }
}
