using System.Data;
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Campaigns
{
	/// <summary>
	/// Class CampaignTypeInfo
	/// </summary>
	public class CampaignTypeInfo : NamedBusinessObject<CampaignTypeInfo>
	{
		#region --- Fields ----

		private string _linkID;

		#endregion

		#region --- Constants ----

		/// <summary>
		/// Specifies the max length of LinkID - public constant. Its value is current value of [_CampaignTypes].[LinkID] field
		/// </summary>
		public const int LinkIDMaxLength = 25;


		/// <summary>
		/// Specifies the max length of Name - public constant. Its value is current value of [_CampaignTypes].[Name] field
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
		/// Initializes a new instance of <see cref="CampaignTypeInfo"/> class.
		/// </summary>
		protected CampaignTypeInfo()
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


		public static CampaignTypeInfo GetByID(int id)
		{
			// Used by CampaignInfo.CampaignType on every read of that property.
			return GetByID(id, () => new CampaignTypeInfo(), () => GetSelectQuery(), true);
		}

		public static List<CampaignTypeInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<CampaignTypeInfo> filterSpecification)
		{
			return GetList(filterSpecification, () => new CampaignTypeInfo(), () => GetSelectQuery());
		}


		public static List<CampaignTypeInfo> GetListAll()
		{
			return GetList(null, () => new CampaignTypeInfo(), () => GetSelectQuery());
		}


		/// <summary>
		/// Column order must match Initialize: ID, then Name, then LinkID.
		/// </summary>
		private static string GetSelectQuery()
		{
			// [ID] [int] NOT NULL,[Name] [nvarchar](50) NOT NULL,[LinkID] [nvarchar](25) NULL

			return "SELECT [ID], [Name], [LinkID] FROM [_CampaignTypes]";
		}
		#endregion

		#region --- Overriden Methods ---
		/// <summary>
		/// Initializes this instance using provided data reader.
		/// </summary>
		/// <param name="record">The data record instance</param>
		protected override void Initialize(IDataRecord record)
		{
			// LinkID is the only nullable column. Name NULL would throw.
			_id = record.GetInt32(0);
			_name = record.GetString(1);
			_linkID = record.IsDBNull(2) ? null : record.GetString(2);
		}
		#endregion
	}
}
