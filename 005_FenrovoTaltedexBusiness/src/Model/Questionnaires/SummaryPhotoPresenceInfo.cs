/*
 * Read-only rows from _SummaryPhotoPresences, one per questionnaire within a group, with the
 * question, the response, a presence flag and a picture count. The inherited ID and name hold the
 * group ID and group name, exposed as QuestionnaireGroupID and GroupName. Loading goes through the
 * base class with a factory and the select query.
 */
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using System.Collections.Generic;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class SummaryPhotoPresenceInfo : NamedBusinessObject<SummaryPhotoPresenceInfo>
	{
		private int _questionnaireID;
        public const string QuestionnaireIDProperty = "QuestionnaireID";

        /// <summary>
        /// There is no separate field behind this name, because the group ID lives in the inherited
        /// ID.
        /// </summary>
        public const string QuestionnaireGroupIDProperty = "QuestionnaireGroupID";

        private string _question;

        private string _response;

        private bool _presence;
        public const string PresenceProperty = "Presence";

        private int _pictures;
        public const string PicturesProperty = "Pictures";
		
		protected SummaryPhotoPresenceInfo() {}

        public int QuestionnaireGroupID 
		{
			get { return this._id; }
        }

        public string GroupName 
		{
			get { return this._name; }
        }
		
		public int QuestionnaireID 
		{
			get { return _questionnaireID; }
		}
		
		public string QuestionLabel 
		{
			get { return _question; }
        }
		
		public string Response 
		{
			get { return _response; }
        }
		
		public bool Presence 
		{
			get { return _presence; }
		}
		
		public int Pictures 
		{
			get { return _pictures; }
        }

        /// <summary>
        /// A new instance starts as NewCreated and dirty, with every field at its default.
        /// </summary>
        public static SummaryPhotoPresenceInfo CreateNew()
        {
            return new SummaryPhotoPresenceInfo { OriginalState = ObjectState.NewCreated, Dirty = true };
        }

        public static List<SummaryPhotoPresenceInfo> GetList(IFilterSpecification<SummaryPhotoPresenceInfo> filterSpecification)
        {
            return GetList(filterSpecification, () => new SummaryPhotoPresenceInfo(), GetSelectQuery);
        }

        public static List<SummaryPhotoPresenceInfo> GetListAll()
        {
            IFilterSpecification<SummaryPhotoPresenceInfo> filter = null;
            // A null filter returns every row.
            return GetList(filter);
        }

		private static string GetSelectQuery() {
            return "SELECT [QuestionnaireGroupID], [GroupName], [QuestionnaireID], [Question], [Response], [Presence], [Pictures] FROM [_SummaryPhotoPresences]";
		}
		
		/// <summary>
		/// Columns are read by position in the order of GetSelectQuery. Only Response is checked
		/// for NULL, so every other column must hold a value.
		/// </summary>
		protected override void Initialize(IDataRecord record) {
			_id = record.GetInt32(0);
			_name = record.GetString(1);
			_questionnaireID= record.GetInt32(2);
			_question = record.GetString(3);
            _response = record.IsDBNull(4) ? null : record.GetString(4);
			_presence = record.GetBoolean(5);
			_pictures = record.GetInt32(6);
		}
	}
}
