using System.Data;
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Campaigns
{
	/// <summary>
	/// Class CampaignDetailTypeInfo
	/// </summary>
	public class CampaignDetailTypeInfo : NamedBusinessObject<CampaignDetailTypeInfo>
	{
		#region --- Fields ----

		private string _linkID;

		#endregion

		#region --- Constants ----

		/// <summary>
		/// Specifies the max length of LinkID - public constant. Its value is current value of [_CampaignDetailTypes].[LinkID] field
		/// </summary>
		public const int LinkIDMaxLength = 25;


		/// <summary>
		/// Specifies the max length of Name - public constant. Its value is current value of [_CampaignDetailTypes].[Name] field
		/// </summary>
		public const int NameMaxLength = 50;


		#region --- Property - Names ----

		/// <summary>
		/// Name of <see cref="LinkID"/> property, for use in collection filters.
		/// </summary>
		public const string LinkIDProperty = "LinkID";

		#endregion

		#endregion

		#region --- Constructors ----
		/// <summary>
		/// Initializes a new instance of <see cref="CampaignDetailTypeInfo"/> class.
		/// </summary>
		protected CampaignDetailTypeInfo()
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

		#endregion

		#region --- Static Methods ---


		public static CampaignDetailTypeInfo GetByID(int id)
		{
			// Used by CampaignDetailInfo.CampaignDetailType on every read, and again on every sort
			// comparison.
			return GetByID(id, () => new CampaignDetailTypeInfo(), () => GetSelectQuery(), true);
		}

		public static List<CampaignDetailTypeInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<CampaignDetailTypeInfo> filterSpecification)
		{
			return GetList(filterSpecification, () => new CampaignDetailTypeInfo(), () => GetSelectQuery());
		}


		public static List<CampaignDetailTypeInfo> GetListAll()
		{
			return GetList(null, () => new CampaignDetailTypeInfo(), () => GetSelectQuery());
		}


		/// <summary>
		/// Column order must match Initialize: ID, then Name, then LinkID.
		/// </summary>
		private static string GetSelectQuery()
		{
			// [ID] [int] NOT NULL,[Name] [nvarchar](50) NOT NULL,[LinkID] [nvarchar](25) NULL

			return "SELECT [ID], [Name], [LinkID] FROM [_CampaignDetailTypes]";
		}
		#endregion

		#region --- Overriden Methods ---
		/// <summary>
		/// Initializes this instance using provided data reader.
		/// </summary>
		/// <param name="record">The data record instance</param>
		protected override void Initialize(IDataRecord record)
		{
			// ID and Name are NOT NULL by schema. Only LinkID is checked for DBNull.
			_id = record.GetInt32(0);
			_name = record.GetString(1);
			_linkID = record.IsDBNull(2) ? null : record.GetString(2);
		}
		#endregion
	}
}
