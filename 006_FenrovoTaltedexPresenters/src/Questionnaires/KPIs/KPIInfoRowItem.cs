/*
 * Wraps a KPIInfo as a list row, pairs it with a measured result and turns target, achieved value,
 * bonus and raw counts into display strings. The constructors take the result in different shapes:
 * none, a ratio already computed, or a numerator and denominator to divide. After construction
 * Value, TotalValue and ValueAchieved are fixed, since only the constructors set them.
 * BonusAchieved is derived from ValueAchieved and the KPI's target and bonus, and the format
 * properties render each value by KPI type.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.KPIs
{
    public class KPIInfoRowItem : RowItem<KPIInfoRowItem, KPIInfo>
    {
        /// <summary>
        /// Five of the bindable property names as string constants; ValueFormat and
        /// TotalValueFormat have none.
        /// </summary>
        public const string NameProperty = "Name";
        public const string TargetFormatProperty = "TargetFormat";
        public const string PointsFormatProperty = "PointsFormat";
        public const string ValueAchievedFormatProperty = "ValueAchievedFormat";
        public const string BonusAchievedFormatProperty = "BonusAchievedFormat";

        public KPIInfoRowItem() { }

        /// <summary>
        /// Row for a KPI with no result: ValueAchieved stays null, so the achieved and bonus
        /// columns are empty strings, while Value and TotalValue stay null and their formats show
        /// 0.
        /// </summary>
        public KPIInfoRowItem(KPIInfo kpiResult)
            : base(kpiResult)
        {
            this.ValueAchieved = null;
            this.ValueNoDecimals = 0;
        }

        /// <summary>
        /// Takes an already computed achievement ratio as it is; Value and TotalValue are set to
        /// zero rather than null.
        /// </summary>
        public KPIInfoRowItem(KPIInfo kpiResult, decimal? valueAchieved)
            : base(kpiResult)
        {
            this.ValueAchieved = valueAchieved;
            this.Value = decimal.Zero;
            this.TotalValue = decimal.Zero;
            this.ValueNoDecimals = 0;
        }

        /// <summary>
        /// Divides value by totalValue, e.g. 3 and 4 give 0.75; a missing part or a zero total
        /// gives null instead of a DivideByZeroException. Only the ratio is kept, so Value and
        /// TotalValue stay null.
        /// </summary>
        public KPIInfoRowItem(KPIInfo kpiResult, decimal? value, decimal? totalValue)
            : base(kpiResult)
        {
            if (value.HasValue && totalValue.HasValue && totalValue.Value != decimal.Zero)
                this.ValueAchieved = value.Value / totalValue.Value;
            else
                this.ValueAchieved = null;
        }

        /// <summary>
        /// Keeps both parts of the fraction for the count columns and derives the ratio by the same
        /// rule as the constructor above; a null pair clears all three values.
        /// </summary>
        public KPIInfoRowItem(KPIInfo kpiResult, Pair<decimal?, decimal?> fraction) : base(kpiResult)
        {
            if (fraction != null)
            {
                this.Value = fraction.First;
                this.TotalValue = fraction.Second;
                if (Value.HasValue && TotalValue.HasValue && TotalValue.Value != decimal.Zero)
                    ValueAchieved = Value.Value / TotalValue.Value;
                else
                    ValueAchieved = null;
            }
            else
            {
                this.Value = null;
                this.TotalValue = null;
                ValueAchieved = null;
            }
            this.ValueNoDecimals = 0;
        }

        public decimal? Value { get; private set; }

        public decimal? TotalValue { get; private set; }

        /// <summary>
        /// ValueLabel, TotalValueLabel and ValueNoDecimals are set by the caller after
        /// construction; VisitSummaryPresenter fills them for some KPIs.
        /// </summary>
        public string ValueLabel { get; set; }

        public string TotalValueLabel { get; set; }

        public int ValueNoDecimals { get; set; }

        public decimal? ValueAchieved { get; private set; }

        /// <summary>
        /// Null unless the KPI has both a target and a bonus and the row has an achieved value. A
        /// value exactly on target takes the prorated branch and still gives the full bonus, e.g.
        /// 0.8 against 0.8 with bonus 10 gives 10.00.
        /// </summary>
        public decimal? BonusAchieved
        {
            get
            {
                // Above target the full bonus is awarded; otherwise it is prorated and rounded to
                // 2 decimals. For example, achieved 0.6, target 0.8 and bonus 10 give 7.50. A zero
                // target with an achieved value not above it gives no bonus value.
                if (this.BusinessObject.Target.HasValue && this.BusinessObject.Bonus.HasValue && ValueAchieved.HasValue)
                    return ValueAchieved > this.BusinessObject.Target && ValueAchieved.HasValue && this.BusinessObject.Target.HasValue
                        ? (decimal)this.BusinessObject.Bonus.Value
                        : this.BusinessObject.Target.Value == decimal.Zero
                            ? (decimal?)null
                            : decimal.Round(ValueAchieved.Value * (decimal)this.BusinessObject.Bonus.Value / this.BusinessObject.Target.Value, 2);
                return null;
            }
        }

        public string Name { get { return this.BusinessObject.Name; } }

        /// <summary>
        /// Percent targets get 2 decimals, integer targets none and real targets 2; a missing
        /// target or any other type gives an empty string.
        /// </summary>
        public string TargetFormat
        {
            get
            {
                if (!this.BusinessObject.Target.HasValue) return string.Empty;
                switch (this.BusinessObject.Type)
                {
                    case KPIType.Percent: return Utilities.FormatPercentValue(this.BusinessObject.Target.Value, 2, true);
                    case KPIType.Integer: return Utilities.FormatDecimalValue(this.BusinessObject.Target.Value, 0);
                    case KPIType.Real: return Utilities.FormatDecimalValue(this.BusinessObject.Target.Value, 2);
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Uses the same per-type formatting as TargetFormat, applied to the achieved ratio.
        /// </summary>
        public string ValueAchievedFormat
        {
            get
            {
                if (!this.ValueAchieved.HasValue) return string.Empty;
                switch (this.BusinessObject.Type)
                {
                    case KPIType.Percent: return Utilities.FormatPercentValue(ValueAchieved.Value, 2, true);
                    case KPIType.Integer: return Utilities.FormatDecimalValue(ValueAchieved.Value, 0);
                    case KPIType.Real: return Utilities.FormatDecimalValue(ValueAchieved.Value, 2);
                    default: return string.Empty;
                }
            }
        }

        /// <summary>
        /// Uses the bonus's own ToString rather than the Utilities formatters used by the other
        /// columns; no bonus gives an empty string.
        /// </summary>
        public string PointsFormat
        {
            get {
                if (!this.BusinessObject.Bonus.HasValue) return string.Empty;
                return this.BusinessObject.Bonus.ToString();
            }
        }

        /// <summary>
        /// Two decimals, or empty whenever BonusAchieved is null.
        /// </summary>
        public string BonusAchievedFormat
        {
            get
            {
                if (!this.BonusAchieved.HasValue) return string.Empty;
                return Utilities.FormatDecimalValue(BonusAchieved.Value, 2);
            }
        }

        /// <summary>
        /// A null Value shows as 0 with ValueNoDecimals digits, not as an empty string;
        /// TotalValueFormat does the same.
        /// </summary>
        public string ValueFormat
        {
            get { return Utilities.FormatDecimalValue(this.Value.GetValueOrDefault(), this.ValueNoDecimals); }
        }

        public string TotalValueFormat
        {
            get { return Utilities.FormatDecimalValue(this.TotalValue.GetValueOrDefault(), this.ValueNoDecimals); }
        }
    }
}
