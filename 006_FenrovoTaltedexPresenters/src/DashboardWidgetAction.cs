namespace Fenrovo.Taltedex.Presenters
{
    /// <summary>
    /// Names of the dashboard items that the main screen reloads after an action changes their
    /// data; the member names are the item names.
    /// </summary>
    public enum DashboardWidgetAction
    {
        ActivityReport,
        VisitsReport,
        Orders,
        Sales,
        Returns,
        Receipts,
        StockDocuments,
        Stocks,
        Totals,
        Cylerex,
        Messages
    }
}
