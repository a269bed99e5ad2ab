using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;
using dc = Fenrovo.Taltedex.Business.Data.DataContext;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Campaigns
{
	/// <summary>
	/// Class CampaignInfo
	/// </summary>
	public class CampaignInfo : TaltedexBusinessObject<CampaignInfo>
	{
		#region --- Fields ----

		private string _linkID;
		private string _code;
		private int _campaignTypeID;
		private DateTime _startDate;
		private DateTime _endDate;
		private CampaignDetailCollection _details;

		#endregion

		#region --- Constants ----

		/// <summary>
		/// Specifies the max length of LinkID - public constant. Its value is current value of [_Campaigns].[LinkID] field
		/// </summary>
		public const int LinkIDMaxLength = 25;


		/// <summary>
		/// Specifies the max length of Code - public constant. Its value is current value of [_Campaigns].[Code] field
		/// </summary>
		public const int CodeMaxLength = 25;


		#region --- Property - Names ----

		/// <summary>
		/// Name of <see cref="LinkID"/> property, for use in collection filters.
		/// </summary>
		public const string LinkIDProperty = "LinkID";


		/// <summary>
		/// Name of <see cref="Code"/> property, for use in collection filters.
		/// </summary>
		public const string CodeProperty = "Code";


		/// <summary>
		/// Name of <see cref="CampaignTypeID"/> property, for use in collection filters.
		/// </summary>
		public const string CampaignTypeIDProperty = "CampaignTypeID";


		/// <summary>
		/// Name of <see cref="StartDate"/> property, for use in collection filters.
		/// </summary>
		public const string StartDateProperty = "StartDate";


		/// <summary>
		/// Name of <see cref="EndDate"/> property, for use in collection filters.
		/// </summary>
		public const string EndDateProperty = "EndDate";

		#endregion

		#endregion

		#region --- Constructors ----
		/// <summary>
		/// Initializes a new instance of <see cref="CampaignInfo"/> class.
		/// </summary>
		protected CampaignInfo()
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


		public string Code
		{
			get
			{
				return _code;
			}
		}


		public int CampaignTypeID
		{
			get
			{
				return _campaignTypeID;
			}
		}


		/// <summary>
		/// Gets the Name of CampaignType. 
		/// </summary>
		public string CampaignType
		{
			get
			{
				var info = CampaignTypeInfo.GetByID(_campaignTypeID);
				return info?.Name;
			}
		}


		public DateTime StartDate
		{
			get
			{
				return _startDate;
			}
		}


		public DateTime EndDate
		{
			get
			{
				return _endDate;
			}
		}

		public CampaignDetailCollection Details
		{
			get
			{
				// Loaded from the database on first access, then kept for the object's lifetime.
				// Later changes to the data are not seen.
				return _details ?? (_details = new CampaignDetailCollection(ID));
			}
		}
		#endregion

		#region --- Static Methods ---

		/// <summary>
		/// Fills from a reader positioned on a row shaped like GetSelectQuery. Used by the
		/// hand-built queries below.
		/// </summary>
		internal static CampaignInfo CreateNew(IDataReader reader)
		{
			CampaignInfo result = new CampaignInfo();
			result.Initialize(reader);
			return result;
		}

		public static CampaignInfo GetByID(int id)
		{
			return GetByID(id, () => new CampaignInfo(), () => GetSelectQuery(), false);
		}

		public static List<CampaignInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<CampaignInfo> filterSpecification)
		{
			return GetList(filterSpecification, () => new CampaignInfo(), () => GetSelectQuery());
		}


		public static List<CampaignInfo> GetListAll()
		{
			return GetList(null, () => new CampaignInfo(), () => GetSelectQuery());
		}

		public static List<CampaignInfo> GetListAll(IEnumerable<PropertySortDescriptor> sortInfo)
		{
			return GetList(null, () => new CampaignInfo(), () => GetSelectQuery(), sortInfo);
		}
		/// <summary>
		/// Returns campaigns that have provided attribute/list_item value (selects campaigns with customers that have specific attribute/list_item set).
		/// </summary>
		/// <param name="attributeInfo"></param>
		/// <param name="listItemID">Null or 0 selects all campaigns</param>
		/// <returns></returns>
		public static List<CampaignInfo> GetCampaignsByCustomerAttributeValue(CustomAttributeInfo attributeInfo, int? listItemID)
		{
			DbParameter attrPar = null;
			DbParameter listItemPar = null;

			StringBuilder sb;

			sb = new StringBuilder(GetSelectQuery());

			// Null or 0 adds no WHERE clause, so every campaign is returned and attributeInfo is
			// not read.
			if (listItemID.HasValue && listItemID.Value != 0)
			{
				sb.AppendLine(" WHERE ID IN (SELECT CampaignID FROM _CampaignCustomerLinks WHERE CustomerID IN (SELECT CustomerID FROM _CustomerListItemLinks WHERE AttributeID = @AttributeID AND ListItemID=@ListItemID )) ");

				// attributeInfo must be non-null when a list item is given.
				attrPar = dc.Database.CreateParameter("@AttributeID", System.Data.DbType.Int32, attributeInfo.ID);
				listItemPar = dc.Database.CreateParameter("@ListItemID", System.Data.DbType.Int32, listItemID);
			}

			// The WHERE clause, when present, must be added before ORDER BY.
			sb.AppendLine(" ORDER BY StartDate ASC ");

			var result = new List<CampaignInfo>();

			// The parameters stay null when there is no filter. The query then contains no
			// placeholders.
			using (var reader = dc.Database.ExecuteReader(sb.ToString(), attrPar, listItemPar))
			{
				while (reader.Read())
				{
					result.Add(CampaignInfo.CreateNew(reader));
				}
			}
			return result;
		}

		/// <summary>
		/// Returns campaigns with chosen customer, sorted by date
		/// </summary>
		/// <param name="customerID"></param>
		/// <returns></returns>
		public static List<CampaignInfo> GetCampaignsByCustomer(int? customerID)
		{
			StringBuilder sb;

			sb = new StringBuilder(GetSelectQuery());

			// A null customer returns every campaign, ordered by start date.
			if (customerID.HasValue)
			{
				sb.AppendLine(" WHERE ID IN (SELECT CampaignID FROM _CampaignCustomerLinks WHERE CustomerID = @customerID) ");
			}

			sb.AppendLine(" ORDER BY StartDate ASC ");

			DbParameter parCustomerID = null;
			if (customerID.HasValue)
			{
				parCustomerID = dc.Database.CreateParameter("@customerID", System.Data.DbType.Int32, customerID.Value);
			}

			var result = new List<CampaignInfo>();

			using (var reader = dc.Database.ExecuteReader(sb.ToString(), parCustomerID))
			{
				while (reader.Read())
				{
					result.Add(CampaignInfo.CreateNew(reader));
				}
			}
			return result;
		}

		public static IList<CustomAttributeListItem> GetFilterData(CustomAttributeInfo attributeInfo)
		{
			// The attribute ID is formatted into the SQL text as a number. Only list items used by
			// customers linked to some campaign are offered.
			var subquery = 
				string.Format
					("SELECT DISTINCT ListItemID  FROM _CustomerListItemLinks WHERE AttributeID = {0} AND ", attributeInfo.ID) + 
					" CustomerID IN (SELECT DISTINCT CustomerID FROM _CampaignCustomerLinks)";

			return CustomAttributeListItem.GetBySubquery(attributeInfo, subquery, true);
		}

		public static List<ProductFilterItem> GetFilter1Data()
		{
			// The "all" item always comes first, so the list is never empty even with no
			// campaigns.
			var result = new List<ProductFilterItem>() { ProductFilterItem.CreateAllItem(ProductFilterProperties.Normal) };

			StringBuilder sb = new StringBuilder();

			sb.Append(ProductFilterItem.GetSelectQuery(1, false));
			// Keeps only Filter1 values of products linked to any campaign detail.
			sb.Append
				(" WHERE [ID] IN (SELECT DISTINCT Filter1ID FROM _Products P " +
				" INNER JOIN _CampaignDetailProductLinks CDPL ON P.ID = CDPL.ProductID) ");

			using (IDataReader reader = dc.Database.ExecuteReader(sb.ToString()))
			{
				while (reader.Read())
				{
					result.Add(ProductFilterItem.CreateFromRecord(reader));
				}
			}

			return result;
		}

		public static bool HasCampaigns()
		{
			// True when at least one campaign row exists.
			return dc.Database.ExecuteScalar<int>("SELECT COUNT(ID) FROM [_Campaigns]")>0;
		}



		/// <summary>
		/// Internal and shared with the custom queries above. WHERE and ORDER BY are appended to
		/// this text, so it must stay free of those clauses.
		/// </summary>
		internal static string GetSelectQuery()
		{
			// [ID] [int] NOT NULL,[LinkID] [nvarchar](25) NULL,[Code] [nvarchar](25) NOT NULL,[CampaignTypeID] [int] NOT NULL,[StartDate] [datetime] NOT NULL,[EndDate] [datetime] NOT NULL

			return "SELECT [ID], [LinkID], [Code], [CampaignTypeID], [StartDate], [EndDate] FROM [_Campaigns]";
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
			_linkID = record.IsDBNull(1) ? null : record.GetString(1);
			_code = record.GetString(2);
			_campaignTypeID = record.GetInt32(3);
			// Start and end dates are NOT NULL by schema and are read without a DBNull check.
			_startDate = record.GetDateTime(4);
			_endDate = record.GetDateTime(5);
		}
		#endregion
	}
}
