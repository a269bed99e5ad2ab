/*
 * Whether and when the next visit is planned; No is 0.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PlanNextVisit {
        No = 0,
        Option = 1,
        EndOfVisit = 2
    }
}
