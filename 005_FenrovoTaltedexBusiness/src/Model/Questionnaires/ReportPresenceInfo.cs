/*
 * Read-only report rows that combine a _ReportPresence entry with the names of its attribute, list
 * item value, customer, question and answer. Instances are built only from query results through
 * Initialize, and the properties have no setters. Rows can be listed through the base GetByFilter
 * or fetched by questionnaire plus attribute or customer. Two aggregate queries count contracted
 * rows whose presence or picture count is missing or zero, grouped per customer or per attribute.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class ReportPresenceInfo : TaltedexBusinessObject<ReportPresenceInfo>
    {
        #region FIELDS/PROPERTY NAMES/CONSTANTS
        private int _questionnaireID;
        private int _customerID;
        private int _attributeID;
        private int _listItemID;
        /// <summary>
        /// Only contracted rows can count as warnings in the aggregate queries.
        /// </summary>
        private bool _contracted;
        private DateTime? _resultDate;
        private int? _questionID;
        private int? _responseAnswerID;
        /// <summary>
        /// Null when the column is NULL; the warning queries treat NULL like false.
        /// </summary>
        private bool? _present;
        /// <summary>
        /// Null when the column is NULL; the warning queries treat NULL like zero.
        /// </summary>
        private int? _pictures;
        /// <summary>
        /// Read from the custom data entry joined by customer, not from a customer table.
        /// </summary>
        private string _customerName;
        private string _attributeName;
        private string _attributeValue;
        private string _questionName;
        private string _answerText;

        public const string QuestionnaireIDProperty = "QuestionnaireID";
        public const string CustomerIDProperty = "CustomerID";
        public const string AttributeIDProperty = "AttributeID";
        public const string ListItemIDProperty = "ListItemID";
        public const string ContractedProperty = "Contracted";
        public const string ResultDateProperty = "ResultDate"; 
        public const string QuestionIDProperty = "QuestionID"; 
        public const string ResponseAnswerIDProperty = "ResponseAnswerID"; 
        public const string PresentProperty = "Present"; 
        public const string PicturesProperty = "Pictures"; 

        public const string AttributeNameProperty = "AttributeName";
        public const string AttributeValueProperty = "AttributeValue";
        public const string QuestionNameProperty = "QuestionName";
        public const string AnswerTextProperty = "AnswerText";
        #endregion
        #region PUBLIC CONSTRUCTORS

        /// <summary>
        /// Creates a new ReportPresenceInfo instance.
        /// </summary>
        protected ReportPresenceInfo()
        {
        }
        #endregion

        #region PUBLIC PROPERTIES
        public int QuestionnaireID
        { get { return _questionnaireID; } }
        public int CustomerID
        { get { return _customerID; } }
        public int AttributeID
        { get { return _attributeID; } }
        public int ListItemID
        { get { return _listItemID;} }
        public bool Contracted
        { get { return _contracted; } }
        public DateTime? ResultDate
        { get { return _resultDate; } }
        public int? QuestionID
        { get { return _questionID; } }
        public int? ResponseAnswerID
        { get { return _responseAnswerID; } }

        public bool? Present
        {  get { return _present; }}
        public int? Pictures
        {  get { return _pictures; }}
        public string CustomerName
        { get { return _customerName; } }
        public string AttributeName
        { get { return _attributeName; } }
        public string AttributeValue
        { get { return _attributeValue; } }
        public string QuestionName
        { get { return _questionName; } }
        public string AnswerText
        { get { return _answerText; } }
        #endregion

        #region STATIC METHODS
        public static BindingList<ReportPresenceInfo> GetByFilter(IFilterSpecification<ReportPresenceInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, delegate { return new ReportPresenceInfo(); }, GetSelectQuery);
        }
        public static BindingList<ReportPresenceInfo> GetAll()
        {
            // Passes a null filter specification, so the base lookup receives no filter.
            return GetByFilter(null, delegate { return new ReportPresenceInfo(); }, GetSelectQuery);
        }
        public static IList<ReportPresenceInfo> GetByAttributeID(int questionnaireID, int attributeID)
        {
            // Appends conditions on the RP alias used by GetSelectQuery. Because of the INNER
            // JOINs there, rows without a matching attribute, list item or customer data entry
            // never appear.
            string query = string.Format("{0} WHERE RP.QuestionnaireID = @questionnaireID AND RP.AttributeID = @attributeID", GetSelectQuery()); 
            List<ReportPresenceInfo> list = new List<ReportPresenceInfo>();
            using (IDataReader dr = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, questionnaireID),
                DataContext.Database.CreateParameter("@attributeID", DbType.Int32, attributeID)))
            {
                // Each row becomes its own instance; an empty list is returned when nothing
                // matches.
                while (dr.Read())
                {
                    ReportPresenceInfo instance = new ReportPresenceInfo();
                    instance.Initialize(dr);
                    list.Add(instance);
                }
            }

            return list;
        }

        public static IList<ReportPresenceInfo> GetByCustomerID(int questionnaireID, int customerID)
        {
            // Same pattern as GetByAttributeID, filtered by customer instead of attribute.
            string query = string.Format("{0} WHERE RP.QuestionnaireID = @questionnaireID AND RP.CustomerID = @customerID", GetSelectQuery());
            List<ReportPresenceInfo> list = new List<ReportPresenceInfo>();
            using (IDataReader dr = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@questionnaireID", DbType.Int32, questionnaireID),
                DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID)))
            {
                while (dr.Read())
                {
                    ReportPresenceInfo instance = new ReportPresenceInfo();
                    instance.Initialize(dr);
                    list.Add(instance);
                }
            }

            return list;
        }

        public static IDictionary<int, int> GetCustomerWarningDictionary(int questionnaireID)
        {
            // Example for one customer: a contracted row with Present 1 and Pictures 2 adds 0, a
            // contracted row with Present NULL adds 1, and an uncontracted row with Present 0 adds
            // 0, giving 2. Customers with no rows for the questionnaire are absent, and a count of
            // zero means no warnings.
            string query = @"SELECT 
CustomerID,
SUM(case when Contracted == 1 and (coalesce(Present, 0)==0 or coalesce(Pictures, 0) ==0 )then 1
   else 0 
end) AS IsWarning
FROM _ReportPresence
WHERE QuestionnaireID = @questionnaireID
Group by CustomerID";
            // The query yields each CustomerID with its warning count, handed back through
            // ExecuteDictionary.
            return DataContext.Database.ExecuteDictionary<int, int>(query, 
                DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, questionnaireID));
        }

        public static IDictionary<int, int> GetAttributeWarningDictionary(int questionnaireID)
        {
            // Same rule as GetCustomerWarningDictionary, grouped by AttributeID, so each
            // attribute's count sums warnings across all its customers.
            string query = @"SELECT 
AttributeID,
SUM(case when Contracted == 1 and (coalesce(Present, 0)==0 or coalesce(Pictures, 0) ==0 )then 1
   else 0 
end) AS IsWarning
FROM _ReportPresence
WHERE QuestionnaireID = @questionnaireID
Group by AttributeID";
            return DataContext.Database.ExecuteDictionary<int, int>(query,
                DataContext.Database.CreateParameter("questionnaireID", DbType.Int32, questionnaireID));
        }
        private static string GetInsertQuery()
        {
            return "INSERT INTO _ReportPresence ([QuestionnaireID], [CustomerID], [AttributeID], [ListItemID], [Contracted], [ResultDate], [QuestionID], [ResponseAnswerID], [Present], [Pictures] VALUES (@QuestionnaireID, @CustomerID, @AttributeID, @ListItemID, @Contracted, @ResultDate, @QuestionID, @ResponseAnswerID, @Present, @Pictures)";
        }
        private static string GetSelectQuery()
        {
            // The customer name comes from the _CustomData entry whose Property equals
            // 'ReportPresenceCustomer_' joined with the ID by || concatenation, so customer 42
            // matches 'ReportPresenceCustomer_42'. List items must match both ID and attribute.
            // Question and answer use LEFT JOINs, so rows without them are kept with NULL names.
            return @"SELECT RP.[QuestionnaireID], RP.[CustomerID], RP.[AttributeID], RP.[ListItemID], RP.[Contracted], RP.[ResultDate], RP.[QuestionID], RP.[ResponseAnswerID], RP.[Present], RP.[Pictures],
  CD.Value AS CustomerName,
  Attr.Name as AttributeName,  
  ListItem.Name as AttributeValue,
  Q.Name as QuestionName,
  A.Name as AnswerText,
  CD.Value AS CustomerName
FROM _ReportPresence RP
INNER JOIN _Attributes  Attr ON Attr.ID = RP.AttributeID 
INNER JOIN _CustomerListItems ListItem ON ListItem.ID = RP.ListItemID AND ListItem.AttributeID = RP.AttributeID 
INNER JOIN _CustomData CD ON CD.Property = 'ReportPresenceCustomer_' || RP.CustomerID 
LEFT JOIN _Questions Q ON Q.ID = RP.QuestionID
LEFT JOIN _Answers A ON RP.ResponseAnswerID = A.ID ";
        }
        /// <summary>
        /// Initializes the current instance from a record.
        /// </summary>
        /// <param name="record">
        /// <see cref="Fenrovo.CompactFramework.BusinessObjects.BusinessObjectBase{T}"/>.
        /// </param>
        protected override void Initialize(IDataRecord record)
        {
            // Indexes follow the first fifteen columns of GetSelectQuery: 0 to 9 from
            // _ReportPresence, then customer name, attribute name, list item name, question name
            // and answer text.
            _questionnaireID = record.GetInt32(0);
            _customerID = record.GetInt32(1);
            _attributeID = record.GetInt32(2);
            _listItemID = record.GetInt32(3);
            _contracted = record.GetBoolean(4);
            // The nullable columns 5 to 9 map NULL to a null value rather than to a default.
            _resultDate = record.IsDBNull(5) ? null : new DateTime?(record.GetDateTime(5));
            _questionID = record.IsDBNull(6) ? (int?)null : new int?(record.GetInt32(6));
            _responseAnswerID = record.IsDBNull(7) ? (int?)null : new int?(record.GetInt32(7));
            _present = record.IsDBNull(8) ? (bool?)null : new bool?(record.GetBoolean(8));
            _pictures = record.IsDBNull(9) ? (int?)null : new int?(record.GetInt32(9));
            // Columns 10 to 12 come from INNER JOINs and are read directly. Columns 13 and 14 come
            // from LEFT JOINs and become null when no question or answer matched.
            _customerName = record.GetString(10);
            _attributeName = record.GetString(11);
            _attributeValue = record.GetString(12);
            _questionName = record.IsDBNull(13) ? null :record.GetString(13);
            _answerText = record.IsDBNull(14) ? null : record.GetString(14);
        }
        #endregion
    }
}
