using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    /// <summary>
    /// Cash register list.
    /// </summary>
    public interface ICashRegisterView : IListView
    {
    }
}
