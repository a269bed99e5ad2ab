/*
 * Report row per questionnaire and attribute summarizing presence: how many contracted customers
 * there are, and how many of them are present with at least one picture. The query groups
 * _ReportPresence rows joined to _Attributes. Initialize reads the five columns by position and
 * uses the attribute ID as the object ID.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class ReportTotalPresenceInfo : NamedBusinessObject<ReportTotalPresenceInfo>
    {
        private int _questionnaireID;
        public const string QuestionnaireIDProperty = "QuestionnaireID";

        private int _attributeID;
        public const string AttributeIDProperty = "AttributeID";

        private string _attributeName;
        public const string AttributeNameProperty = "AttributeName";

        private int _countPhotos;
        public const string CountPhotosProperty = "CountPhotos";

        private int _countCustomers;
        public const string CountCustomersProperty = "CountCustomers";

        protected ReportTotalPresenceInfo() { }

        public int QuestionnaireID
        {
            get { return _questionnaireID; }
        }

        public int AttributeID
        {
            get { return _attributeID; }
        }

        public string AttributeName
        {
            get { return _attributeName; }
        }

        public int CountPhotos
        {
            get { return _countPhotos; }
        }

        public int CountCustomers
        {
            get { return _countCustomers; }
        }

        public static List<ReportTotalPresenceInfo> GetList(IFilterSpecification<ReportTotalPresenceInfo> filterSpecification)
        {
            return GetList(filterSpecification, () => new ReportTotalPresenceInfo(), GetSelectQuery);
        }

        /// <summary>
        /// A null filter returns every questionnaire and attribute group.
        /// </summary>
        public static List<ReportTotalPresenceInfo> GetListAll()
        {
            IFilterSpecification<ReportTotalPresenceInfo> filter = null;

            return GetList(filter);
        }

        static string GetSelectQuery()
        {
            // CountPhotos counts rows with Contracted 1, Present 1 and Pictures above 0, treating
            // NULL Present or Pictures as 0. CountCustomers is the plain sum of Contracted.
            // Example: rows with (Contracted, Present, Pictures) of (1,1,2), (1,NULL,3) and
            // (0,1,1) give CountPhotos 1 and CountCustomers 2.
            return @"SELECT 	
    QuestionnaireID, 
    AttributeID,
    A.Name AS AttributeName,
    SUM( CASE WHEN Contracted = 1 and coalesce(Present, 0) = 1 and coalesce(Pictures,0) > 0 THEN 1 ELSE 0 END) AS CountPhotos,
    SUM(Contracted) AS CountCustomers
FROM _ReportPresence RP
INNER JOIN _Attributes A ON RP.AttributeID = A.ID
GROUP BY RP.QuestionnaireID, AttributeID
";
        }

        protected override void Initialize(IDataRecord record)
        {
            _questionnaireID = record.GetInt32(0);
            _attributeID = record.GetInt32(1);
            // ID is the attribute ID, so one attribute used in two questionnaires gives two rows
            // with equal IDs.
            this._id = _attributeID;
            _attributeName = record.GetString(2);
            _countPhotos = record.GetInt32(3);
            _countCustomers = record.GetInt32(4);
        }
    }

}
