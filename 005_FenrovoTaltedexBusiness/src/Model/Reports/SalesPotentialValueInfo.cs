/*
 * Compares sales potential with actual sales per item for a customer. Monthly rows come from
 * _MonthlySalesPotential, quarterly rows from _QuarterlySalesPotential, and item names are joined
 * from _SalesPotentialItems. The two list methods build an equality filter on year, period and
 * customer and pass it to the base GetList with the matching select query. HasValues tells whether
 * any such data exists for a visit date, checking the month first and then its quarter.
 * CreateTotal sums a loaded list into one extra row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Reports
{
    public class SalesPotentialValueInfo : NamedBusinessObject<SalesPotentialValueInfo>
    {
        private int _year;
        /// <summary>
        /// Only one of _quarterID and _monthID is set in each row: the month query returns null for
        /// the quarter, and the quarter query returns null for the month.
        /// </summary>
        private byte? _quarterID;
        private byte? _monthID;
        private int _customerID;
        private int _itemID;
        private decimal _potential;
        private decimal _sales;

        public const string YearProperty = "Year";
        public const string QuarterIDProperty = "QuarterID";
        public const string MonthIDProperty = "MonthID";
        public const string CustomerIDProperty = "CustomerID";
        public const string ItemIDProperty = "ItemID";
        public const string PotentialProperty = "Potential";
        public const string SalesProperty = "Sales";

        protected SalesPotentialValueInfo() { }

        #region Properties

        public int Year
        {
            get { return _year; }
        }

        public byte? QuarterID
        {
            get { return _quarterID; }
        }

        public byte? MonthID
        {
            get { return _monthID; }
        }

        public int CustomerID
        {
            get { return _customerID; }
        }

        public int ItemID
        {
            get { return _itemID; }
        }

        public decimal Potential
        {
            get { return _potential; }
        }

        public decimal Sales
        {
            get { return _sales; }
        }
        #endregion

        public static List<SalesPotentialValueInfo> GetListByMonth(int year, int monthID, int customerID)
        {
            // The three equality conditions are combined with And, so a row must match year, month
            // and customer together.
            var filter = PropertyEquals(YearProperty, year).And(PropertyEquals(MonthIDProperty, monthID).And(PropertyEquals(CustomerIDProperty, customerID)));
            return GetList(filter, () => new SalesPotentialValueInfo(), GetMonthSelectQuery);
        }

        public static List<SalesPotentialValueInfo> GetListByQuarter(int year, int quarterID, int customerID)
        {
            var filter = PropertyEquals(YearProperty, year).And(PropertyEquals(QuarterIDProperty, quarterID).And(PropertyEquals(CustomerIDProperty, customerID)));
            return GetList(filter, () => new SalesPotentialValueInfo(), GetQuarterSelectQuery);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has values.
        /// </summary>
        public static bool HasValues(DateTime visitDate, int customerID)
        {
            // Count(Potential) counts rows of the visit's calendar year and month whose Potential
            // is not null. Any such row settles the answer without the quarterly query.
            var cmd = string.Format(@"SELECT Count(Potential) FROM _MonthlySalesPotential WHERE [Year] = {0} AND MonthID = {1} AND CustomerID = {2}", visitDate.Year, visitDate.Month, customerID);
            int count = DataContext.Database.ExecuteScalar<int>(cmd);
            if (count > 0) return true;

            // The quarter and its year come from MonthInfo through GetQuarterYear, not directly
            // from the visit date. If no month is found, the method returns false below, since
            // count is 0 at that point.
            var month = MonthInfo.GetByID(visitDate.Month);
            int? year = null;
            int? quarterId = null;
            if (month != null)
            {
                quarterId = month.QuarterID;
                year = month.GetQuarterYear(visitDate.Year);
            }

            if (!quarterId.HasValue || !year.HasValue) return count > 0;

            cmd = string.Format(@"SELECT Count(Potential) FROM _QuarterlySalesPotential WHERE [Year] = {0} AND QuarterID = {1} AND CustomerID = {2}", year.Value, quarterId.Value, customerID);
            count = DataContext.Database.ExecuteScalar<int>(cmd);

            return count > 0;
        }

        /// <summary>
        /// Returns null for a null or empty list. Example: potentials of 100 and 50 with sales of
        /// 80 and 20 give a row of 150 and 100. Year, quarter and month are copied from the first
        /// item, the given id fills both ID and ItemID, and CustomerID stays 0.
        /// </summary>
        public static SalesPotentialValueInfo CreateTotal(IList<SalesPotentialValueInfo> list, int id, string name)
        {
            if (list == null || list.Count == 0) return null;
            var item = new SalesPotentialValueInfo();
            decimal potential = 0;
            decimal sales = 0;
            foreach (var listItem in list)
            {
                potential = potential + listItem.Potential;
                sales = sales + listItem.Sales;
            }
            var firstItem = list[0];

            item._id = id;
            item._year = firstItem._year;
            item._quarterID = firstItem._quarterID;
            item._monthID = firstItem._monthID;
            item._itemID = id;
            item._name = name;
            item._potential = potential;
            item._sales = sales;
            return item;
        }

        private static string GetMonthSelectQuery()
        {
            return @"SELECT SP.LUID, SP.[Year], null AS QuarterID, SP.[MonthID], SP.[CustomerID], SP.[ItemID], I.Name, SP.[Potential], SP.[Sales] FROM _MonthlySalesPotential SP INNER JOIN _SalesPotentialItems I ON SP.ItemID = I.ID ";
        }

        private static string GetQuarterSelectQuery()
        {
            return @"SELECT SP.LUID, SP.[Year], SP.[QuarterID], null AS [MonthID], SP.[CustomerID], SP.[ItemID], I.Name, SP.[Potential], SP.[Sales] FROM _QuarterlySalesPotential SP INNER JOIN _SalesPotentialItems I ON SP.ItemID = I.ID ";
        }
        
        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _year = record.GetInt32(1);
            // IsDBNull guards these two columns because each query fills one of them with a
            // literal null.
            _quarterID = record.IsDBNull(2) ? (byte?)null : record.GetByte(2);
            _monthID = record.IsDBNull(3) ? (byte?)null : record.GetByte(3);
            _customerID = record.GetInt32(4);
            _itemID = record.GetInt32(5);
            _name = record.GetString(6);
            _potential = record.GetDecimal(7);
            _sales = record.GetDecimal(8);
        }
}
}
