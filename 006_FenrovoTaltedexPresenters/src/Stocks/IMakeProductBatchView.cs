using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    /// <summary>
    /// Editor of a product batch.
    /// </summary>
    public interface IMakeProductBatchView : IDetailView
    {
    }
}
