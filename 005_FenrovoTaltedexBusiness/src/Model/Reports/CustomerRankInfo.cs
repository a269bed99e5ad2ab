/*
 * Loads read-only report rows from _CustomerRanks, where each row pairs a group ID and a rank
 * number with a customer ID and a decimal value. GetAll passes no filter to the base GetList,
 * which builds rows through GetSelectQuery and Initialize. Initialize reads columns by position,
 * so the column order in GetSelectQuery and the reads must stay in step. The customer is fetched
 * only when the Customer property is first read. HasRecords and GetCustomerGroups query the
 * database directly and do not go through the base loader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
	public class CustomerRankInfo : TaltedexBusinessObject<CustomerRankInfo>
	{
		private Int32 _groupID;
        private Byte _rankNo;
		private Int32 _customerID;
		private Decimal _value;
		private CustomerInfo _customer;

        public const String GroupIDProperty = "GroupID";
        public const String RankNoProperty = "RankNo";
        public const String CustomerIDProperty = "CustomerID";
        public const String ValueProperty = "Value";
		
		protected CustomerRankInfo()
		{

		}

		public Int32 GroupID
		{
			get { return this._groupID; }
		}

        public Byte RankNo
        {
            get { return this._rankNo; }
        }
        
        public Int32 CustomerID
		{
			get { return this._customerID; }
		}
		public CustomerInfo Customer
		{
            // The first read loads the customer and caches it in _customer. If the lookup returns
            // null, nothing is cached, so every later read queries the database again.
            get { return this._customer ?? (this._customer = CustomerInfo.GetByID(this._customerID, false)); } 
		}
		public Decimal Value
		{
			get { return this._value; }
		}

		#region Overrides
		
		public static List<CustomerRankInfo> GetAll()
		{
			return GetList(null, () => new CustomerRankInfo(), GetSelectQuery);
		}

		public static Boolean HasRecords()
		{
			// COUNT(RankNo) counts only rows whose RankNo is not null. The scalar is converted to
			// int before the comparison, so any row with a rank makes this true.
			return (int)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar("SELECT COUNT(RankNo) FROM _CustomerRanks "), typeof(int)) > 0;
		}

        public static List<NamedItem> GetCustomerGroups()
        {
            var list = new List<NamedItem>();
            // The subquery returns only groups that have at least one rank row. The query has no
            // ORDER BY, so the list comes back in whatever order the database returns.
            String query = @"SELECT [ID], [Name] FROM [_CustomerRankGroups] WHERE [ID] IN (SELECT GroupID FROM [_CustomerRanks])";

            using (IDataReader reader = DataContext.Database.ExecuteReader(query))
            {
                while (reader.Read())
                {
                    int id = reader.GetInt32(0);
                    String name = reader.GetString(1);
                    list.Add(new NamedItem(id, name));
                }
            }

            return list;
        }

		private static String GetSelectQuery()
		{
            return "SELECT [GroupID], [RankNo], [CustomerID], [Value] FROM [_CustomerRanks]";
		}

		/// <summary>
		/// The positions follow GetSelectQuery: GroupID, RankNo, CustomerID, Value. RankNo is read
		/// with GetByte, so that column has to hold a single-byte value.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			this._groupID = record.GetInt32(0);
			this._rankNo = record.GetByte(1);
			this._customerID = record.GetInt32(2);
			this._value = record.GetDecimal(3);
		}
		#endregion
	}
}
