using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Sales;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Presenters.Sales
{
    /// <summary>
    /// Lets the user pick sale proposals of one type to load into a sale.
    /// </summary>
    public interface ISaleProposalsView: IListView, ITabView
    {
        /// <summary>
        /// Tipos de propuestas disponibles
        /// </summary>
        List<SaleProposalType> AvailableProposalTypes { get; set; }

        /// <summary>
        /// ID del cliente cuyas propuestas desean consultarse
        /// </summary>
        int CustomerID { get; set; }

        /// <summary>
        /// ID del almacén del que se han de extraer las propuestas. Esta prop. sólo se usa cuando
        /// ProposalType es PickingList
        /// </summary>
        int DepotID { get; set; }

        /// <summary>
        /// Tipo de propuestas a recuperar
        /// </summary>
        SaleProposalType ProposalType { get; }

        /// <summary>
        /// Flag para que se muestre aviso si la venta ya tiene líneas 
        /// </summary>
        bool DisplaySaleReplaceMessage { get; set; }


        /// <summary>
        /// Read-only; the presenter reads the user's selection from here.
        /// </summary>
        IList<SaleProposalRowItem> SelectedProposals { get; }
    }
}
