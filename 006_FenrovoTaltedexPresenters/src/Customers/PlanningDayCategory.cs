namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// The customer tabs of the choose-customers screen for a planning day, kept in each tab's
    /// Tag.
    /// </summary>
    public enum PlanningDayCategory
    {
        ChooseAll,
        Unplanned,
        Planned
    }
}
