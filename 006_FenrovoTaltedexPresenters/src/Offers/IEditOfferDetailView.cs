using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Offers
{
    /// <summary>
    /// Editor of an offer detail.
    /// </summary>
    public interface IEditOfferDetailView : IDetailView
    {
    }
}
