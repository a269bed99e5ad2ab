using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Reports;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// Row for the customer ranking list. The property name constants must match the property names
    /// below because filtering and sorting look members up by these strings.
    /// </summary>
    public class CustomerRankRowItem : RowItem<CustomerRankRowItem, CustomerRankInfo>
    {
        // Properties
        public const String GroupIDProperty = "GroupID";
        public const String FormattedRankProperty = "FormattedRank";
        public const String RankNoProperty = "RankNo";
        public const String CustomerNameProperty = "CustomerName";
        public const String FormattedValueProperty = "FormattedValue";

        /// <summary>
        /// Initializes a new instance of the CustomerRankRowItem class.
        /// </summary>
        public CustomerRankRowItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CustomerRankRowItem class.
        /// </summary>
        /// <param name="info">An instance of the CustomerRankInfo class that represents the business object.</param>
        public CustomerRankRowItem(CustomerRankInfo info)
            : base(info)
        {
        }

        public int GroupID => BusinessObject.GroupID;

        /// <summary>
        /// RankNo is a Byte, so ranks above 255 cannot be stored.
        /// </summary>
        public Byte RankNo => BusinessObject.RankNo;

        public String FormattedRank => $"#{BusinessObject.RankNo}";

        public String CustomerName => BusinessObject.Customer.Name;

        /// <summary>
        /// Uses plain ToString with no currency or number formatting, unlike the other report rows.
        /// </summary>
        public String FormattedValue => BusinessObject.Value.ToString();
    }
}
