/*
 * Severity levels for log entries, ordered from least to most severe.
 */
namespace Fenrovo.CompactFramework.Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }
}
