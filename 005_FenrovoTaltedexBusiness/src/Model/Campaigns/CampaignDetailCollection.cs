/*
 * Loads one campaign's detail rows and sorts them case-insensitively by detail type name, then by
 * description.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Campaigns
{
	public class CampaignDetailCollection : BusinessObjectCollection<CampaignDetailInfo>
	{
		#region --- Constructors ----

		public CampaignDetailCollection(int campaignID)
			: base(CampaignDetailInfo.GetByCampaignID(campaignID))
		{
			ApplySort(new CampaignDetailComparer());
		}
		#endregion

		#region --- Helper Classes ---
		public class CampaignDetailComparer : IComparer<CampaignDetailInfo>
		{

			public int Compare(CampaignDetailInfo x, CampaignDetailInfo y)
			{
				// Each call looks up the type name by ID, and a missing type yields null, which
				// string.Compare orders before any text.
				int result = string.Compare(x.CampaignDetailType, y.CampaignDetailType, true);

				if (result == 0)
				{
					result = string.Compare(x.Description, y.Description, true);
				}

				return result;
			}
		}

		#endregion
	}
}
