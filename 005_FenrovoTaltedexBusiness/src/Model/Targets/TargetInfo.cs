/*
 * Reads sales target rows from the _Targets table into read-only objects, and answers per-target
 * achievement questions with direct SQL. CreateFromRecord, GetByID and GetByFilter all build
 * instances with new TargetInfo(), and all rely on SELECT_QUERY listing its columns in the order
 * Initialize reads them by ordinal. The static helpers GetDailyAchieved1, GetCountProducts3 and
 * GetTargetAchieved3Info query the _Target1AchievedValues, _Target3AchievedValues and
 * _TargetAchievedInfo tables by target ID and share no state with instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Data.Common;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Expressions;

namespace Fenrovo.Taltedex.Business.Model.Targets
{
	/// <summary>
	/// BusinessObject for Targets
	/// </summary>
	public class TargetInfo : NamedBusinessObject<TargetInfo>
	{
		#region Fields
		
		private TargetType _type;
		private DateTime _startDate;
		private DateTime _endDate;
		private int _customerExpressionID;
		private int _productExpressionID;
		/// <summary>
		/// Null when the MeasureUnitID column is NULL. Initialize checks IsDBNull only for this
		/// column and the two group values, and reads every other column as non-null.
		/// </summary>
		private int? _measureUnitID;
		private int _remainingDays;
		private decimal _target;
		private int _products;
		private int _missingSalesDays;
		private decimal _achieved;
		private decimal _sales;
		private int _weight;
		private decimal _bonus;
		private decimal _todayAchieved;
		private decimal? _groupTarget;
		private decimal? _groupAchieved;
		#endregion
		
		#region Properties
		
		public const string TypeProperty = "Type";
		public const string StartDateProperty = "StartDate";
		public const string EndDateProperty = "EndDate";
		public const string CustomerExpressionIDProperty = "CustomerExpressionID";
		public const string ProductExpressionIDProperty = "ProductExpressionID";
		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public const string RemainingDaysProperty = "RemainingDays";
		public const string TargetProperty = "Target";
		public const string ProductsProperty = "Products";
		public const string MissingSalesDaysProperty = "MissingSalesDays";
		public const string AchievedProperty = "Achieved";
		public const string SalesProperty = "Sales";
		public const string WeightProperty = "Weight";
		public const string BonusProperty = "Bonus";
		public const string TodayAchievedProperty = "TodayAchieved";
		public const string GroupTargetProperty = "GroupTarget";
		public const string GroupAchievedProperty = "GroupAchieved";

		public TargetType Type
		{
			get { return _type; }
		}

		public DateTime StartDate
		{
			get { return _startDate; }
		}

		public DateTime EndDate
		{
			get { return _endDate; }
		}

		public int CustomerExpressionID
		{
			get { return _customerExpressionID; }
		}

		/// <summary>
		/// Looked up on every read through ExpressionInfo.GetByID with the Customers expression
		/// type, because the instance stores only the ID.
		/// </summary>
		public ExpressionInfo CustomerExpression
		{
			get { return ExpressionInfo.GetByID(CustomerExpressionID, ExpressionType.Customers); }
		}

		public int ProductExpressionID
		{
			get { return _productExpressionID; }
		}

		/// <summary>
		/// Uses the same lookup as CustomerExpression but with the Products expression type, so the
		/// two IDs are resolved against different expression kinds.
		/// </summary>
		public ExpressionInfo ProductExpression
		{
			get { return ExpressionInfo.GetByID(ProductExpressionID, ExpressionType.Products); }
		}

		public int? MeasureUnitID
		{
			get { return _measureUnitID; }
		}

		public int RemainingDays
		{
			get { return _remainingDays; }
		}

		public decimal Target
		{
			get { return _target; }
		}

		public int Products
		{
			get { return _products; }
		}

		public int MissingSalesDays
		{
			get { return _missingSalesDays; }
		}

		public decimal Achieved
		{
			get { return _achieved; }
		}

		public decimal Sales
		{
			get { return _sales; }
		}

		public int Weight
		{
			get { return _weight; }
		}

		public decimal Bonus
		{
			get { return _bonus; }
		}

		public decimal TodayAchieved
		{
			get { return _todayAchieved; }
		}


		public decimal? GroupTarget
		{
			get { return _groupTarget; }
		}

		public decimal? GroupAchieved
		{
			get { return _groupAchieved; }
		}

		#endregion

      /// <summary>
      /// Sums Value over the target's _Target1AchievedValues rows. SUM over no matching rows yields
      /// NULL, which the null and DBNull check turns into 0. A target with rows of 2.5 and 4
      /// returns 6.5.
      /// </summary>
      public static decimal GetDailyAchieved1(int targetID)
      {
         object value = DataContext.Database.ExecuteScalar("SELECT SUM(Value) FROM _Target1AchievedValues WHERE TargetID = @targetID",
                                                            DataContext.Database.CreateParameter("@targetID", DbType.Int32, targetID));
         decimal retVal = 0;
         if (value != null && value != DBNull.Value)
         {
            retVal = Convert.ToDecimal(value);
         }

         return retVal;
      }

      /// <summary>
      /// Maps customer ID to the number of distinct products counted for that customer.
      /// _Target3AchievedValues products are taken only for customers with no _TargetAchievedInfo
      /// row whose ProductID is 0 or -1, and every _TargetAchievedInfo product other than 0 and -1
      /// is added. Example: customer 7 with achieved products 10 and 11 and an info row for 12 maps
      /// to 3. If customer 7 also had an info row with ProductID 0, its achieved values would be
      /// dropped and it would map to 1.
      /// </summary>
      public static IDictionary<int, int> GetCountProducts3(int targetID)
      {
         string query = "SELECT AllAchieved.CustomerID, COUNT(DISTINCT AllAchieved.ProductID) AS CountProducts " +
                     "FROM " +
                     "(SELECT CustomerID, ProductID FROM _Target3AchievedValues WHERE TargetID = @targetID AND " +
                     "          CustomerID NOT IN (SELECT CustomerID FROM _TargetAchievedInfo WHERE TargetID = @targetID AND ProductID IN (0, -1 )) " +
                     "UNION " +
                     "SELECT CustomerID, ProductID FROM _TargetAchievedInfo WHERE TargetID = @targetID AND ProductID NOT IN (0, -1) " +
                     ") AllAchieved GROUP BY AllAchieved.CustomerID";

         return DataContext.Database.ExecuteDictionary<int, int>(query, DataContext.Database.CreateParameter("@targetID", DbType.Int32, targetID));
      }

      /// <summary>
      /// Looks up the customer's _TargetAchievedInfo row for this target whose ProductID is 0 or
      /// -1. These are the same two values that make GetCountProducts3 ignore that customer's
      /// _Target3AchievedValues rows.
      /// </summary>
      public static int? GetTargetAchieved3Info(int targetID, int customerID)
      {
         string query = "SELECT ProductID FROM _TargetAchievedInfo WHERE CustomerID = @customerID AND TargetID = @targetID AND ProductID IN (0, -1)";
         return DataContext.Database.ExecuteScalar<int?>(query, DataContext.Database.CreateParameter("@customerID", DbType.Int32, customerID),
                                                                DataContext.Database.CreateParameter("@targetID", DbType.Int32, targetID));
      }



		/// <summary>
		/// Constructor for internal use
		/// </summary>
		protected TargetInfo()
		{
		}
		
		
		/// <summary>
		/// The caller must already have positioned the record, and it must have SELECT_QUERY's
		/// column layout, because Initialize reads by ordinal.
		/// </summary>
		public static TargetInfo CreateFromRecord(IDataRecord record)
		{
			var instance = new TargetInfo();
			instance.Initialize(record);

			return instance;
		}
		
		public static TargetInfo GetByID(int id)
		{
			return GetByID(id, () => new TargetInfo(), GetSelectQuery, false);
		}
		
		public static BindingList<TargetInfo> GetByFilter(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<TargetInfo> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new TargetInfo(), GetSelectQuery);
		}

		private static string GetSelectQuery()
		{
			return SELECT_QUERY;
		}

		#region ISyncableRecord methods
		
		/// <summary>
		/// Column order is the contract with Initialize: ordinal 0 is _DIRTY, 1 is ID, and so on up
		/// to 19 for GroupAchieved. Inserting or reordering a column here means renumbering every
		/// read in Initialize.
		/// </summary>
		private const string SELECT_QUERY = "SELECT [_DIRTY], [ID], [Type], [Name], [StartDate], [EndDate], [CustomerExpressionID], [ProductExpressionID], [MeasureUnitID], [RemainingDays], [Target], [Products], [MissingSalesDays], [Achieved], [Sales], [Weight], [Bonus], [TodayAchieved], [GroupTarget], [GroupAchieved] FROM [_Targets]";
		
		/// <summary>
		/// Initializes the instance based on the values of the DataReader record.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			// Columns 8, 18 and 19 are the only ones tested for DBNull, so a NULL in any other
			// column makes its typed getter fail.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			// Type is stored as a byte and cast straight to TargetType. A byte with no matching
			// enum member still casts and yields an unnamed value.
			_type = (TargetType)record.GetByte(2);
			_name = record.GetString(3);
			_startDate = record.GetDateTime(4);
			_endDate = record.GetDateTime(5);
			_customerExpressionID = record.GetInt32(6);
			_productExpressionID = record.GetInt32(7);
			_measureUnitID = record.IsDBNull(8) ? default(int?) : record.GetInt32(8);
			_remainingDays = record.GetInt32(9);
			_target = record.GetDecimal(10);
			_products = record.GetInt32(11);
			_missingSalesDays = record.GetInt32(12);
			_achieved = record.GetDecimal(13);
			_sales = record.GetDecimal(14);
			_weight = record.GetInt32(15);
			_bonus = record.GetDecimal(16);
			_todayAchieved = record.GetDecimal(17);
			_groupTarget = record.IsDBNull(18) ? default(decimal?) : record.GetDecimal(18);
			_groupAchieved = record.IsDBNull(19) ? default(decimal?) : record.GetDecimal(19);
		}
		
		#endregion
	}
}
