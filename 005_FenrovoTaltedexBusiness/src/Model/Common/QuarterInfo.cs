using System.Data;
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Common

{
	/// <summary>
	/// Class QuarterInfo
	/// </summary>
	public class QuarterInfo : NamedBusinessObject<QuarterInfo>
	{
		#region --- Constructors ----
		/// <summary>
		/// Initializes a new instance of <see cref="QuarterInfo"/> class.
		/// </summary>
		protected QuarterInfo()
		{
		}
		#endregion

		#region --- Static Methods ---


		public static QuarterInfo GetByID(int id)
		{
			// The last argument differs from CampaignInfo and CampaignDetailInfo, which pass
			// false. Quarters use the same setting as the other lookup tables.
			return GetByID(id, () => new QuarterInfo(), () => GetSelectQuery(), true);
		}

		public static List<QuarterInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<QuarterInfo> filterSpecification)
		{
			return GetList(filterSpecification, () => new QuarterInfo(), () => GetSelectQuery());
		}

		/// <summary>
		/// Column order must match the ordinals read in Initialize.
		/// </summary>
		private static string GetSelectQuery()
		{
			return "SELECT [ID], [Name] FROM [_Quarters]";
		}
		#endregion

		#region --- Overriden Methods ---
		/// <summary>
		/// Initializes this instance using provided data reader.
		/// </summary>
		/// <param name="record">The data record instance</param>
		protected override void Initialize(IDataRecord record)
		{
			// The ID column is read as a byte. Values above 255 or of another column type fail
			// here.
			_id = record.GetByte(0);
			// Name must be non-NULL, because GetString throws on DBNull.
			_name = record.GetString(1);
		}
		#endregion
	}
}
