using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    /// <summary>Spatiul in care adaugam un oras si il raportam la un county anume.</summary>
    public interface IAddCityView : IDetailView
    {
        /// <summary>
        /// ID-ul judetului selectat.
        /// </summary>
        int? SelectedCountyID { get; set; }
    }
}
