using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Campaigns
{
    /// <summary>
    /// Class CampaignDetailInfo
    /// </summary>
    public class CampaignDetailInfo : TaltedexBusinessObject<CampaignDetailInfo>
    {
        #region --- Fields ----

        private string _linkID;
        private int _campaignID;
        private int _campaignDetailTypeID;
        private string _description;

        #endregion

        #region --- Constants ----

        /// <summary>
        /// Specifies the max length of LinkID - public constant. Its value is current value of [_CampaignDetails].[LinkID] field
        /// </summary>
        public const int LinkIDMaxLength = 25;


        /// <summary>
        /// Specifies the max length of Description - public constant. Its value is current value of [_CampaignDetails].[Description] field
        /// </summary>
        public const int DescriptionMaxLength = 1000;


        #region --- Property - Names ----

        /// <summary>
        /// Name of <see cref="LinkID"/> property, for use in collection filters.
        /// </summary>
        public const string LinkIDProperty = "LinkID";


        /// <summary>
        /// Name of <see cref="CampaignID"/> property, for use in collection filters.
        /// </summary>
        public const string CampaignIDProperty = "CampaignID";


        /// <summary>
        /// Name of <see cref="CampaignDetailTypeID"/> property, for use in collection filters.
        /// </summary>
        public const string CampaignDetailTypeIDProperty = "CampaignDetailTypeID";


        /// <summary>
        /// Name of <see cref="Description"/> property, for use in collection filters.
        /// </summary>
        public const string DescriptionProperty = "Description";

        #endregion

        #endregion

        #region --- Constructors ----
        /// <summary>
        /// Initializes a new instance of <see cref="CampaignDetailInfo"/> class.
        /// </summary>
        protected CampaignDetailInfo()
        {
        }
        #endregion

        #region --- Properties ----
        public string LinkID
        {
            get
            {
                return _linkID;
            }
        }


        public int CampaignID
        {
            get
            {
                return _campaignID;
            }
        }


        /// <summary>
        /// Gets the Name of CampaignDetailType. 
        /// </summary>
        public string CampaignDetailType
        {
            get
            {
                // The type is looked up on each read rather than kept. Returns null when no type
                // row has this ID.
                var info = CampaignDetailTypeInfo.GetByID(_campaignDetailTypeID);
                return info?.Name;
            }
        }


        public int CampaignDetailTypeID
        {
            get
            {
                return _campaignDetailTypeID;
            }
        }


        public string Description
        {
            get
            {
                return _description;
            }
        }

        #endregion

        #region --- Json Serialization Overrides ---

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // The JSON property names must stay equal to the cases in OnReadJson, or the values
            // are lost on a round trip.
            writer.WritePropertyValue("_linkID", _linkID);
			writer.WritePropertyValue("_campaignID", _campaignID);
			writer.WritePropertyValue("_campaignDetailTypeID", _campaignDetailTypeID);
			writer.WritePropertyValue("_description", _description);
		}

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
			// Names not handled here go to the base reader, so base fields keep round-tripping.
			switch (currentProperty) {
			case "_linkID": reader.ReadPropertyValue(ref _linkID); break;
			case "_campaignID": reader.ReadPropertyValue(ref _campaignID); break;
			case "_campaignDetailTypeID": reader.ReadPropertyValue(ref _campaignDetailTypeID); break;
			case "_description": reader.ReadPropertyValue(ref _description); break;
			default: base.OnReadJson(reader, currentProperty); break;
			}
		}

		#endregion

		#region --- Static Methods ---
		public static CampaignDetailInfo GetByID(int id)
        {
            // Passes false where the lookup types pass true.
            return GetByID(id, () => new CampaignDetailInfo(), () => GetSelectQuery(), false);
        }


        /// <summary>
        /// Loaded unsorted. CampaignDetailCollection applies the type and description order.
        /// </summary>
        public static List<CampaignDetailInfo> GetByCampaignID(int campaignID)
        {
            return GetList(PropertyEquals(CampaignIDProperty, campaignID));
        }

        public static List<CampaignDetailInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<CampaignDetailInfo> filterSpecification)
        {
            return GetList(filterSpecification, () => new CampaignDetailInfo(), () => GetSelectQuery());
        }


        public static List<CampaignDetailInfo> GetListAll()
        {
            return GetList(null, () => new CampaignDetailInfo(), () => GetSelectQuery());
        }


        private static string GetSelectQuery()
        {
            // Column order must match the ordinals read in Initialize.
            return "SELECT [ID], [LinkID], [CampaignID], [CampaignDetailTypeID], [Description] FROM [_CampaignDetails]";
        }
        #endregion

        #region --- Overriden Methods ---
        /// <summary>
        /// Initializes this instance using provided data reader.
        /// </summary>
        /// <param name="record">The data record instance</param>
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            // LinkID and Description may be NULL and come back as null. The other columns must be
            // non-NULL.
            _linkID = record.IsDBNull(1) ? null : record.GetString(1);
            _campaignID = record.GetInt32(2);
            _campaignDetailTypeID = record.GetInt32(3);
            _description = record.IsDBNull(4) ? null : record.GetString(4);
        }
        #endregion
    }
}
