/*
 * Presenter contract with flags for showing customer names and allowing selection, plus an
 * asynchronous more-info call per unpaid document.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    public interface IUnpaidInvoicesPresenter : IViewPresenter
    {
        bool ShouldDisplayCustomerName { get; }

        bool ShouldAllowSelection { get; }

        Task ShowMoreInfoAsync(UnpaidDocumentRowItem unpaidDocumentRow);
    }
} 
