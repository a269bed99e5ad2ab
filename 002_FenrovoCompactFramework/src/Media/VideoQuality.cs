/*
 * Three video quality levels, valued 0 to 2 in the order declared.
 */
namespace Fenrovo.CompactFramework.Media {
    public enum VideoQuality {
        Low,
        Medium,
        High
    }
}
