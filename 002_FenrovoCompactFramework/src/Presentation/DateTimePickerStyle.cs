/*
 * Three picker styles. Every other name is an alias with the same value as one of them, so Full
 * equals DateTime and ShortDate equals Date.
 */
namespace Fenrovo.CompactFramework.Presentation {

    public enum DateTimePickerStyle {
        DateTime,
        Date,
        Time,
        Default = DateTime,
        DateAndTime = DateTime,
        Full = DateTime,
        DateOnly = Date,
        ShortDate = Date,
        LargeDate = Date,
        CalendarDate = Date,
        TimeOnly = Time
    }

}
