/*
 * Calendar helpers that number weekdays Monday-first from 1 to 7, look up localized day and month
 * names by resource key, and compute target dates. GetDayID is the basis for the GetNextDay
 * weekday overload and for both business-week bounds, so changing its numbering shifts all three
 * results. The friendly-name and today-or-yesterday checks compare against DateTime.Today, so
 * their output depends on the device clock at the moment of the call.
 */
using System;
using System.Text;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Properties;


namespace Fenrovo.Taltedex.Business.Common
{
    public static class DateTimeUtils
    {
        /// <summary>
        /// Monday-first numbering: Monday is 1 and Sunday is 7, whereas DayOfWeek puts Sunday at 0.
        /// An integer cast to DayOfWeek outside 0–6 reaches the default and throws.
        /// </summary>
        public static byte GetDayID(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday: return (byte)1;
                case DayOfWeek.Tuesday: return (byte)2;
                case DayOfWeek.Wednesday: return (byte)3;
                case DayOfWeek.Thursday: return (byte)4;
                case DayOfWeek.Friday: return (byte)5;
                case DayOfWeek.Saturday: return (byte)6;
                case DayOfWeek.Sunday: return (byte)7;
                default: throw new ArgumentException("dayOfWeek");
            }
        }

        /// <summary>
        /// Only the date part is compared. Today and yesterday get their special texts; any other
        /// date, including a future one, gets its weekday name.
        /// </summary>
        public static string GetFriendlyDayName(this DateTime date, bool shortName = false)
        {
            string friendlyDayName = null;
            if (date.Date == DateTime.Today)
            {
                friendlyDayName = Resources.CommonTexts_Today;
            }
            else if (date.Date.AddDays(1) == DateTime.Today)
            {
                friendlyDayName = Resources.CommonTexts_Yesterday;
            }

            // IsNullOrEmpty also catches a Today or Yesterday resource that resolves to an empty
            // string, so that case falls back to the weekday name.
            if (String.IsNullOrEmpty(friendlyDayName))
            {
                friendlyDayName = shortName ? GetShortDayName(date) : GetDayName(date);
            }

            return friendlyDayName;
        }

        public static string GetDayName(DateTime date)
        {
            return GetDayName(date.DayOfWeek);
        }

        public static string GetDayName(DayOfWeek dayOfWeek)
        {
            // The key is built from the enum member name, for example "Days_Monday".
            // ResourceManager.GetString returns null when no such key exists.
            return Resources.ResourceManager.GetString(String.Format("Days_{0}", dayOfWeek));
        }

        public static string GetShortDayName(DateTime date)
        {
            return GetShortDayName(date.DayOfWeek);
        }

        public static string GetShortDayName(DayOfWeek dayOfWeek)
        {
            // Same scheme with a "Days_Short_" prefix, for example "Days_Short_Friday".
            return Resources.ResourceManager.GetString(String.Format("Days_Short_{0}", dayOfWeek));
        }

        public static DayOfWeek GetDayOfWeek(Days day)
        {
            switch (day)
            {
                case Days.Monday: return DayOfWeek.Monday;
                case Days.Tuesday: return DayOfWeek.Tuesday;
                case Days.Wednesday: return DayOfWeek.Wednesday;
                case Days.Thursday: return DayOfWeek.Thursday;
                case Days.Friday: return DayOfWeek.Friday;
                case Days.Saturday: return DayOfWeek.Saturday;
                case Days.Sunday: return DayOfWeek.Sunday;
                // The return after the Guard call gives every switch path a value. Sunday comes
                // back only if that call returns.
                default: Guard.ThrowInvalidArgument(day, "day"); return DayOfWeek.Sunday;
            }
        }

        public static string GetMonthName(MonthOfYear monthOfYear)
        {
            // Key from the MonthOfYear member name, for example "Months_" followed by the month
            // member's name.
            return Resources.ResourceManager.GetString(String.Format("Months_{0}", monthOfYear));
        }

        public static string GetDaysText(this Days days)
        {
            // The zero value gets its own "none" text instead of being passed to TypeHelper.
            if (days == default(Days))
            {
                return Resources.Days_None;
            }

            return TypeHelper.GetValuesList(typeof(Days), Convert.ToInt32(days));
        }

        /// <summary>
        /// Starts from the difference inside the current Monday-first week (−6 to 6), then adds
        /// whole weeks until it reaches minDaysDifference. Example: a Wednesday reference (3), a
        /// Monday target (1) and a minimum of 1 give −2, then 7 − 2 = 5, which is the following
        /// Monday. With a minimum of 0 and the same weekday, it returns referenceDate unchanged.
        /// The time of day is kept.
        /// </summary>
        public static DateTime GetNextDay(DateTime referenceDate, DayOfWeek dayOfWeek, int minDaysDifference)
        {
            byte referenceDay = DateTimeUtils.GetDayID(referenceDate.DayOfWeek);
            byte anDay = DateTimeUtils.GetDayID(dayOfWeek);

            int weeks = 0;
            int daysDif = anDay - referenceDay;
            while (daysDif < minDaysDifference)
            {
                weeks++;
                daysDif = (weeks * 7) + (anDay - referenceDay);
            }

            return referenceDate.AddDays(daysDif);
        }

        /// <summary>
        /// dayOfMonth is checked against the reference month's length only. The candidate is at
        /// midnight, and Convert.ToInt32 rounds TotalDays to the nearest whole number. Example: 10
        /// March 15:00, day 5, minimum 0 gives −5.625, rounded to −6; the next month gives 25.375,
        /// rounded to 25, so it returns 5 April 00:00. AddMonths clamps the day to shorter months,
        /// and later months keep the clamped day.
        /// </summary>
        public static DateTime GetNextDay(DateTime referenceDate, int dayOfMonth, int minDaysDifference)
        {
            int daysInMonth = DateTime.DaysInMonth(referenceDate.Year, referenceDate.Month);
            Guard.ArgumentOutOfRange(dayOfMonth, "dayOfMonth", 1, daysInMonth);

            var anDate = new DateTime(referenceDate.Year, referenceDate.Month, dayOfMonth);
            int daysDif = Convert.ToInt32((anDate - referenceDate).TotalDays);

            while (daysDif < minDaysDifference)
            {
                anDate = anDate.AddMonths(1);
                daysDif = Convert.ToInt32((anDate - referenceDate).TotalDays);
            }
            return anDate;
        }

        /// <summary>
        /// Monday of the same Monday-first week, so a Sunday goes back 7 − 1 = 6 days. The time of
        /// day is kept.
        /// </summary>
        public static DateTime GetFirstBusinessDayOfWeek(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Monday)
            {
                return date;
            }

            int daysDif = DateTimeUtils.GetDayID(date.DayOfWeek) - DateTimeUtils.GetDayID(DayOfWeek.Monday);
            return date.AddDays(-daysDif);
        }

        /// <summary>
        /// Saturday of the same week. For a Sunday the difference is 6 − 7 = −1, so it returns the
        /// previous day.
        /// </summary>
        public static DateTime GetLastBusinessDayOfWeek(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday)
            {
                return date;
            }

            int daysDif = DateTimeUtils.GetDayID(DayOfWeek.Saturday) - DateTimeUtils.GetDayID(date.DayOfWeek);
            return date.AddDays(daysDif);
        }

        public static DateTime GetStandardTime(DateTime time)
        {
            // Rebuilding from its parts drops sub-second ticks. Without a Kind argument, the
            // result's Kind is Unspecified.
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
        }

        /// <summary>
        /// Same today-or-yesterday test that GetFriendlyDayName uses.
        /// </summary>
        internal static bool IsTodayOrYesterday(this DateTime date)
        {
            return date.Date == DateTime.Today || date.Date.AddDays(1) == DateTime.Today;
        }
    }
}
