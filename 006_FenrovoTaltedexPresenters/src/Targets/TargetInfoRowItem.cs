/*
 * Wraps a TargetInfo as a list row and exposes its totals, percentages and per-day values, both
 * raw and formatted. Totals are read from the business object on each access. Daily values are
 * cached in fields that stay 0 until LoadDailyAchieved or UpdateDailyValues runs. Every formatted
 * amount goes through FormatTargetValue, which picks a count, measure unit or currency format. The
 * string constants match property names and are what TargetsPresenter passes to its sort
 * descriptors.
 */
using System;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Targets;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Targets
{
    public class TargetInfoRowItem : RowItem<TargetInfoRowItem, TargetInfo>
    {
        /// <summary>
        /// Resolved once in the constructor; it stays null when the target has no MeasureUnitID or
        /// the parameterless constructor is used, and FormatTargetValue then falls back to
        /// currency.
        /// </summary>
        private MeasureUnitInfo _measureUnit;
        /// <summary>
        /// Written only by UpdateDailyValues; _dailyAchievedPercent holds -1 when there is no
        /// positive daily target.
        /// </summary>
        private decimal _dailyTarget;
        private decimal _dailyAchieved;
        private decimal _dailyAchievedPercent;

        /// <summary>
        /// Each value must equal the name of a property below, because callers sort by these
        /// strings.
        /// </summary>
        public const string NameProperty = "Name";
        public const string TargetProperty = "Target";
        public const string FormattedTargetProperty = "FormattedTarget";
        public const string AchievedProperty = "Achieved";
        public const string FormattedAchievedProperty = "FormattedAchieved";
        public const string RankNoProperty = "RankNo";
        public const string DailyTargetProperty = "DailyTarget";
        public const string FormattedDailyTargetProperty = "FormattedDailyTarget";
        public const string DailyAchievedProperty = "DailyAchieved";
        public const string FormattedDailyAchievedProperty = "FormattedDailyAchieved";
        public const string FormattedDailyAchievedPercentProperty = "FormattedDailyAchievedPercent";
        public const string AchievedPercentProperty = "AchievedPercent";
        public const string FormattedAchievedPercentProperty = "FormattedAchievedPercent";
        public const string DailyAchievedPercentProperty = "DailyAchievedPercent";
        public const string RemainingTargetProperty = "RemainingTarget";
        public const string EndDateProperty = "EndDate";
        public const string FormattedEndDateProperty = "FormattedEndDate";
        public const string FormattedStartDateProperty = "FormattedStartDate";
        public const string CustomerExpressionNameProperty = "CustomerExpressionName";
        public const string ProductsExpressionNameProperty = "ProductsExpressionName";
        public const string ProductsSoldProperty = "ProductsSold";
        public const string ProductsSoldInfoProperty = "ProductsSoldInfo";
        public const string MissingSalesDaysProperty = "MissingSalesDays";

        public TargetInfoRowItem() { }

        public TargetInfoRowItem(TargetInfo targetInfo) : base(targetInfo) 
        {
            _measureUnit =
                BusinessObject.MeasureUnitID.HasValue ?
                MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID.Value) :
                null;
        }

        #region Public properties
        public string Name
        { 
            get { return BusinessObject.Name; } 
        }

        public string RankNo
        {
            get
            {
                // Looked up on every read for the current employee; "-" is returned when no rank
                // exists.
                var rank = TargetRankInfo.GetByTargetIDAndEmployeeID(this.BusinessObject.ID, ApplicationContext.Current.CurrentEmployeeInfo.ID);
                return rank == null ? "-" : rank.RankNo.ToString();
            }
        }

        #region "Total values"

        public decimal Target 
        { 
            get { return BusinessObject.Target; } 
        }

        public decimal? GroupTarget
        {
            get { return BusinessObject.GroupTarget; }
        }

        public string FormattedTarget
        {
            get
            {
                return FormatTargetValue(BusinessObject.Target);
            }
        }

        public string FormattedGroupTarget
        {
            get
            {
                return
                    BusinessObject.GroupTarget.HasValue ?
                    FormatTargetValue(BusinessObject.GroupTarget.Value) :
                    string.Empty;
            }
        }

        public decimal Achieved 
        { 
            get { return BusinessObject.Achieved; } 
        }

        public decimal? GroupAchieved
        {
            get { return BusinessObject.GroupAchieved; }
        }

        public string FormattedAchieved
        {
            get
            {
                return FormatTargetValue(BusinessObject.Achieved);
            }
        }

        public string FormattedGroupAchieved
        {
            get
            {
                return
                    BusinessObject.GroupAchieved.HasValue ?
                    FormatTargetValue(BusinessObject.GroupAchieved.Value) :
                    string.Empty;
            }
        }

        /// <summary>
        /// A fraction, not a scaled percentage: Target 200 and Achieved 50 give 0.25. A zero or
        /// negative target gives 0 rather than dividing.
        /// </summary>
        public decimal AchievedPercent
        {
            get
            {
                return
                    BusinessObject.Target <= 0 ?
                    0 :
                    BusinessObject.Achieved / BusinessObject.Target;
            }
        }

        public decimal GroupAchievedPercent
        {
            get
            {
                // Any missing or non-positive group value gives 0, so a group that has achieved
                // nothing shows 0 and no division is attempted.
                return
                    (!BusinessObject.GroupTarget.HasValue || !BusinessObject.GroupAchieved.HasValue || BusinessObject.GroupAchieved.Value <= 0 || BusinessObject.GroupTarget.Value <= 0) ?
                    0 :
                    BusinessObject.GroupAchieved.Value / BusinessObject.GroupTarget.Value;
            }
        }

        public string FormattedAchievedPercent
        {
            get
            {
                // The same ratio as AchievedPercent, but a non-positive target shows "-" instead
                // of a formatted 0.
                return
                    BusinessObject.Target <= 0 ?
                    "-" :
                    Utilities.FormatPercentValue(BusinessObject.Achieved / BusinessObject.Target, 2, true);
            }
        }

        public string FormattedGroupAchievedPercent
        {
            get
            {
                return Utilities.FormatPercentValue(GroupAchievedPercent, 2, true);
            }
        }

        public string FormattedStartDate
        {
            get
            {
                return Utilities.FormatShortDate(BusinessObject.StartDate);
            }
        }

        public string FormattedEndDate
        {
            get
            {
                return Utilities.FormatShortDate(BusinessObject.EndDate);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return BusinessObject.EndDate;
            }
        }

        public string RemainingTarget 
        { 
            get
            {
                // Clamped at zero: Target 100 and Achieved 130 show a formatted 0, not -30.
                return  FormatTargetValue(
                    BusinessObject.Target > BusinessObject.Achieved ?
                    (BusinessObject.Target - BusinessObject.Achieved) :
                    0
                );
            } 
        }
        #endregion

        #region "Daily values"
        public decimal DailyTarget
        { 
            get 
            {
                return _dailyTarget;
            } 
        }

        public string FormattedDailyTarget
        {
            get
            {
                return FormatTargetValue(_dailyTarget);
            }
        }

        public string FormattedDailyAchieved
        {
            get
            {
                return FormatTargetValue(_dailyAchieved);
            }
        }

        
        public decimal DailyAchieved
        {
            get
            {
                return _dailyAchieved;
            }
        }

        public decimal DailyAchievedPercent
        {
            get
            {
                return _dailyAchievedPercent;
            }
        }

        public string FormattedDailyAchievedPercent
        {
            get
            {
                // The -1 sentinel set by UpdateDailyValues shows as "-".
                return
                    (_dailyAchievedPercent == decimal.MinusOne)?
                    "-" : Utilities.FormatPercentValue(_dailyAchievedPercent, 2, true);
            }
        }

        #endregion

        public int Products
        {
            get { return BusinessObject.Products; }
        }

        public int MissingSalesDays
        {
            get
            {
                return BusinessObject.MissingSalesDays;
            }
        }

        public string CustomerExpressionName
        {
            get { return BusinessObject.CustomerExpression?.Name; }
        }

        public string ProductsExpressionName
        {
            get { return BusinessObject.ProductExpression?.Name; }
        }
        #endregion

        #region Helper properties
        #region "Target"
        /// <summary>
        /// Set by LoadDailyAchieved; false when no customer is given or the target has no
        /// CustomerExpression.
        /// </summary>
        public bool IsApplyOnCurrentCustomer { get; private set; }

        public bool IsSkippedOnCurrentCustomer
        {
            get
            {
                // A null TargetAchieved3Info gives false here.
                return (TargetAchieved3Info == -1);
            }
        }

        public bool IsTarget3AchievedOnCurrentCustomer
        {
            get
            {
                // Compares ProductsSold with Products. A null ProductsSold makes that comparison
                // false, so the result is then true only if TargetAchieved3Info is 0.
                return
                    (TargetAchieved3Info == 0 || ProductsSold >= Products);
            }
        }

        /// <summary>
        /// Filled only for CustomerNumberPerEmployee targets with a customer. It is not cleared at
        /// the start of LoadDailyAchieved, so it keeps an earlier value when a later call skips
        /// that branch.
        /// </summary>
        private int? TargetAchieved3Info { get; set; }

        public int? ProductsSold { get; private set; }

        public string ProductsSoldInfo
        {
            get
            {
                // With ProductsSold null the text is "/" followed by Products, for example "/5".
                return (TargetAchieved3Info == 0)?
                    Presenters.Properties.Resources.Targets_Achieved : 
                    $"{this.ProductsSold}/{Products}";
            }
        }

        /// <summary>
        /// Computes today's achieved value according to the target type, then hands it to
        /// UpdateDailyValues with the same day count. For any type other than the two handled here,
        /// _dailyAchieved keeps its previous value, which is 0 on a new row.
        /// </summary>
        public void LoadDailyAchieved(int dayPassedAfterServerDate, int? customerID)
        {
            // A target without a CustomerExpression is treated as not applying to the given
            // customer.
            this.IsApplyOnCurrentCustomer = customerID.HasValue ? (this.BusinessObject.CustomerExpression?.ContainsElement(customerID.Value) ?? false) : false;
            // Cleared first, so it stays null unless the CustomerNumberPerEmployee branch finds no
            // achieved info for the customer.
            this.ProductsSold = null;
            switch (this.BusinessObject.Type)
            {
                case TargetType.SalesPerAgent:
                    // The stored daily figure gets TodayAchieved added only when no days have
                    // passed since the server date.
                    _dailyAchieved = TargetInfo.GetDailyAchieved1(this.ID);
                    if (dayPassedAfterServerDate == 0)
                        _dailyAchieved += this.BusinessObject.TodayAchieved;
                    break;
                case TargetType.CustomerNumberPerEmployee:
                    _dailyAchieved = 0;
                    var productsInfo = TargetInfo.GetCountProducts3(this.ID);
                    // Counts the customers whose product count reaches Products: with counts {A:
                    // 3, B: 5} and Products 4 the result is 1.
                    _dailyAchieved = productsInfo.Count(p => p.Value >= this.Products);
                    if (customerID.HasValue)
                    {
                        // ProductsSold is filled only when no achieved info exists for the
                        // customer; TryGetValue leaves 0 when the customer has no count.
                        TargetAchieved3Info = TargetInfo.GetTargetAchieved3Info(this.ID, customerID.Value);
                        if(!TargetAchieved3Info.HasValue)
                        {
                            int productSold = 0;
                            productsInfo.TryGetValue(customerID.Value, out productSold);
                            ProductsSold = productSold;
                        }
                    }

                    break;
            }

            // A negative result is clamped to 0 before the daily ratios are derived.
            if (_dailyAchieved < 0)
                _dailyAchieved = 0;

            UpdateDailyValues(dayPassedAfterServerDate, _dailyAchieved);
        }

        /// <summary>
        /// Spreads the remaining target over the days left after discounting days not yet
        /// synchronised, with at least one day. For example, Target 1000, Achieved 400,
        /// RemainingDays 5 and 2 unsynchronised days give 600 / 3 = 200 per day; a daily achieved
        /// value of 50 then gives 0.25. If RemainingDays is not greater than the day count, the
        /// whole remainder falls on one day.
        /// </summary>
        public void UpdateDailyValues(int notSynchronizedEmployeeDaysNo, decimal dailyAchieved)
        {
            int todayPassed = 1;
            decimal remainingTarget = 0;

            if (this.BusinessObject.RemainingDays > notSynchronizedEmployeeDaysNo)
                todayPassed = this.BusinessObject.RemainingDays - notSynchronizedEmployeeDaysNo;
            if (this.BusinessObject.Target > this.BusinessObject.Achieved)
                remainingTarget = this.BusinessObject.Target - this.BusinessObject.Achieved;
            _dailyTarget = remainingTarget / todayPassed;
            _dailyAchieved = dailyAchieved;
            _dailyAchievedPercent = 
                _dailyTarget > 0 ? 
                decimal.Divide(_dailyAchieved, _dailyTarget) :
                decimal.MinusOne;

            // A SalesPerAgent target that is already met reports 0 instead of a ratio or -1.
            if(BusinessObject.Type == TargetType.SalesPerAgent && this.BusinessObject.Target <= this.BusinessObject.Achieved)
                _dailyAchievedPercent = 0;
        }
        #endregion
        #endregion

        #region Helper methods

        /// <summary>
        /// A CustomerNumberPerEmployee target is rounded to a whole number with "#"; Math.Round's
        /// default to-even rounding turns 2.5 into 2. Otherwise the value is formatted with the
        /// measure unit's precision and name, or with the default currency's precision and code.
        /// </summary>
        private string FormatTargetValue(decimal targetValue)
        {
            if (BusinessObject.Type == TargetType.CustomerNumberPerEmployee)
                return $"{Math.Round(targetValue , 0)} #";

            if (_measureUnit != null)
            {
                string countFormat = targetValue.ToString(CompactFramework.Utils.FormattingHelper.GetDecimalFormat(_measureUnit.Precision, true, true));
                return string.Format("{0} {1}", countFormat, _measureUnit.Name);
            }
            else
            {
                var currency = ApplicationContext.Current.DefaultCurrency;
                string countFormat = targetValue.ToString(CompactFramework.Utils.FormattingHelper.GetDecimalFormat(currency.Precision, true, true));
                return string.Format("{0} {1}", countFormat, currency.Code);
            }
        }
        #endregion
    }
}
