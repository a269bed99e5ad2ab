using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// List of undelivered proposals for one customer and depot.
    /// </summary>
    public interface IUndeliveredProposalsView : IListView
    {
        #region Proprietati

        /// <summary>
        /// ID-ul clientului cu care se lucreaza (destinatar propunere).
        /// </summary>
        int CustomerID { get; set; }

        /// <summary>
        /// ID-ul depozitului clientului cu care se lucreaza (partener de raportare propunere).
        /// </summary>
        int DepotID { get; set; }

        /// <summary>
        /// When true, the user is warned that the chosen proposal replaces an existing order.
        /// </summary>
        bool DisplayOrderReplaceMessage { get; set; }

        #endregion
    }
}
