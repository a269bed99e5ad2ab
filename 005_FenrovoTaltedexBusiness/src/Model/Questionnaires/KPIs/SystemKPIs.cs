namespace Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs
{
    /// <summary>
    /// IDs of the KPIs the application computes itself.
    /// </summary>
    public enum SystemKPIs
    {
        /// <summary>
        /// On-shelf availability.
        /// </summary>
        KPI_OSA = 1
    }
}
