/*
 * Whether a time period covers date and time, date only or time only.
 */
namespace Fenrovo.CompactFramework.Utils {
    public enum TimePeriodKind {
        DateTime,
        Date,
        Time
    }
}
