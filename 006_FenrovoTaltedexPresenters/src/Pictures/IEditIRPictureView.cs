using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    /// <summary>
    /// Editor for one shelf-recognition picture. It keeps the context, the item and the storage
    /// options the file is saved with.
    /// </summary>
    public interface IEditIRPictureView : IPresentationView
    {
        #region Proprietati

        /// <summary>
        /// Din cine vin informatiile de context.
        /// </summary>
        IRPictureContextInfo PictureContextInfo { get; set; }

        /// <summary>
        /// Poza cu care se lucreaza.
        /// </summary>
        IRPictureInfoRowItem PictureItem { get; set; }

        /// <summary>
        /// Setarile de stocare ale fisierului.
        /// </summary>
        CompactFramework.Media.MediaStorageOptions StorageOptions { get; set; }

        /// <summary>
        /// Înseamna ca atunci cand viewul editorului de poze va covor, va 
        /// avea posibilitatea de a se expandand, sau nu.
        /// </summary>
        bool AutoDisplayInfo { get; set; }
        #endregion
        #region Metode

        /// <summary>
        /// Daca imaginea asociata cu poza exista, se va afisa.
        /// </summary>
        void LoadImage();
        #endregion
    }
}
