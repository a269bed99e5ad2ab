using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    /// <summary>
    /// List of order proposals, filtered by ProposalType from AvailableProposalTypes.
    /// </summary>
    public interface IOrderProposalsView : IListView, ITabView
    {
        #region Proprietati

        /// <summary>
        /// Tipuri de propuneri disponibile pentru acest gateway.
        /// </summary>
        List<OrderProposalType> AvailableProposalTypes { get; set; }

        /// <summary>
        /// ID-ul clientului cu care se lucreaza (destinatar propunere).
        /// </summary>
        int CustomerID { get; set; }

        /// <summary>
        /// ID-ul depozitului clientului cu care se lucreaza (partener de raportare propunere).
        /// </summary>
        int DepotID { get; set; }

        /// <summary>
        /// Filtrul de tip de propunere anume.
        /// </summary>
        OrderProposalType ProposalType { get; }

        /// <summary>
        /// When true, the user is warned that the proposal replaces an existing order.
        /// </summary>
        bool DisplayOrderReplaceMessage { get; set; }

        /// <summary>
        /// Holds the proposals the user has checked; it may be empty.
        /// </summary>
        IList<OrderProposalRowItem> SelectedProposals { get; }
        #endregion
    }
}
