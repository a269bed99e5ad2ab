/*
 * Whether targets are shown as a total or daily, numbered from 1.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum TargetDisplayOption {
        Total = 1,
        Daily = 2
    }
}
