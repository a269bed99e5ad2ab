using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Pictures;

namespace Fenrovo.Taltedex.Presenters.Pictures
{
    /// <summary>
    /// List of pictures for one context.
    /// </summary>
    public interface IPicturesView : IListView
    {
        #region Proprietati

        /// <summary>
        /// Informatiile de context pentru pozele afisate.
        /// </summary>
        IPictureContextInfo PictureContextInfo { get; set; }
        #endregion
    }
}
