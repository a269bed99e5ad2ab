using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// Detail screen for one product collected by QR code, opened by product ID.
    /// </summary>
    public  interface IProductCollectQRDetailsView:IDetailView
    {
        int ProductID { get; set; }

        bool IsReadOnly { get; set; }

        /// <summary>
        /// IsHistory and IsReadOnly are separate settings and are set independently.
        /// </summary>
        bool IsHistory { get; set; }

        /// <summary>
        /// Muestra una página web con información del producto seleccionado
        /// </summary>
        void OpenProductLink(string url);
    }
}
