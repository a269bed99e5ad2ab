using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    /// <summary>
    /// Picture info screen. AllowUpdate and AllowComment decide what the tabs let the user change.
    /// </summary>
    public interface IPictureInfoView : IPresentationView, ITabView
    {
        #region Proprietati

        /// <summary>
        /// Defineste daca avem drepturi de modificare.
        /// </summary>
        bool AllowUpdate { get; set; }

        /// <summary>
        /// Defineste daca avem drepturi de comentariu.
        /// </summary>
        bool AllowComment { get; set; }

        /// <summary>
        /// Tagurile predefinite anterior (background/typebackground).
        /// </summary>
        IList<PictureTag> AvailableTags { get; set; }
        /// <summary>
        /// The data of the picture being shown.
        /// </summary>
        PictureData PictureData { get; set; }
        #endregion
        #region Metode

        /// <summary>
        /// Metoda de a adauga itemul de comentariu
        /// </summary>
        /// <param name="descriptor"></param>
        void AddCommentItem(DetailTextItemDescriptor descriptor);

        /// <summary>
        /// Atribuirea sursei de date pentru taguri.
        /// </summary>
        /// <param name="dataSource"></param>
        void SetTagsDataSource(object dataSource);

        /// <summary>
        /// Returnarea comentariului.
        /// </summary>
        /// <returns></returns>
        string GetComment();
        #endregion
    }

    /// <summary>
    /// Categoriile taburilor.
    /// </summary>
    /// <remarks>
    /// Acest enum foloseste pentru activarea sau disactivarea tabului
    /// de informatii suplimentare.
    /// </remarks>
    [System.Flags]
    public enum PictureInfoCategory
    {
        /// <summary>
        /// Daca avem drepturile de comentariu si in tipul de poza si in clientul aferent lui.
        /// </summary>
        Comment = 1,

        /// <summary>
        /// Daca avem drepturi de bifare a unei poze comerciale.
        /// </summary>
        /// <remarks>
        /// Eventual daca tipul de poza permite acest lucru.
        /// </remarks>
        Tags = 2,
    }
}
