/*
 * Loads read-only target ranking rows from _TargetRanks, each holding target ID, employee ID,
 * employee name, rank number and bonus. GetList, GetTargetTop and GetByTargetIDAndEmployeeID pass
 * a factory lambda and GetSelectQuery to the base class. Initialize then reads each record by
 * ordinal in SELECT_QUERY's column order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.Common;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Targets
{
	/// <summary>
	/// BusinessObject for TargetRanks
	/// </summary>
	public class TargetRankInfo : TaltedexBusinessObject<TargetRankInfo>
	{
		#region Fields
		
		private int _targetID;
		private int _employeeID;
		private string _employeeName;
		private int _rankNo;
		private decimal _bonus;
		#endregion
		
		#region Properties
		
		public const string TargetIDProperty = "TargetID";
		public const string EmployeeIDProperty = "EmployeeID";
		public const string EmployeeProperty = "Employee";
		public const string RankNoProperty = "RankNo";
		public const string BonusProperty = "Bonus";

		public const int EmployeeMaxLength = 50;

		public int TargetID
		{
			get { return _targetID; }
		}

		public int EmployeeID
		{
			get { return _employeeID; }
		}

		public string Employee
		{
			get { return _employeeName; }
		}

		public int RankNo
		{
			get { return _rankNo; }
		}

		public decimal Bonus
		{
			get { return _bonus; }
		}

		#endregion

		/// <summary>
		/// Constructor for internal use
		/// </summary>
		protected TargetRankInfo()
		{
		}

		public static List<TargetRankInfo> GetList(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<TargetRankInfo> filterSpecification, IEnumerable<Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor> sortDescriptor)
		{
			return GetList(filterSpecification, () => new TargetRankInfo(), GetSelectQuery, sortDescriptor);
		}

		public static IList<TargetRankInfo> GetTargetTop(int targetID)
		{
			// Returns the ranks for one target ordered by RankNo ascending, with employees who
			// share a rank ordered by name ascending.
			return GetList(PropertyEquals(TargetIDProperty, targetID), new[] { new Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor(RankNoProperty, Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending), new Fenrovo.CompactFramework.ComponentModel.PropertySortDescriptor(EmployeeProperty, Fenrovo.CompactFramework.ComponentModel.SortDirection.Ascending) });
		}

		public static TargetRankInfo GetByTargetIDAndEmployeeID(int targetID, int employeeID)
		{
			// Filters on both IDs and takes the first match with FirstOrDefault, so it returns
			// null when the employee has no rank row for the target.
			return GetByFilter(PropertyEquals(TargetIDProperty, targetID).And(PropertyEquals(EmployeeIDProperty, employeeID)), () => new TargetRankInfo(), GetSelectQuery).FirstOrDefault();
		}

		private static string GetSelectQuery()
		{
			return SELECT_QUERY;
		}

		#region ISyncableRecord methods
		
		/// <summary>
		/// Column order must match the ordinals in Initialize. The Employee column fills
		/// _employeeName, which the Employee property exposes.
		/// </summary>
		private const string SELECT_QUERY = "SELECT [_DIRTY], [TargetID], [EmployeeID], [Employee], [RankNo], [Bonus] FROM [_TargetRanks]";
		
		/// <summary>
		/// Initializes the instance based on the values of the DataReader record.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_targetID = record.GetInt32(1);
			_employeeID = record.GetInt32(2);
			_employeeName = record.GetString(3);
			_rankNo = record.GetInt32(4);
			_bonus = record.GetDecimal(5);
		}
		#endregion
	}
}
