using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Preview screen. It needs Operation, and Permissions decides what the user may do from it.
    /// </summary>
    public interface IPreviewOperationView : IBaseOperationView
    {
        #region Proprietati

        /// <summary>
        /// Pentru a putea deschide un presenter de editing al headerului,
        /// avem nevoie de operatia cu care se lucreaza.
        /// </summary>
        Business.Model.Operation Operation { get; set; }


        /// <summary>
        /// Set before loading, so the actions offered match what the user is allowed to do.
        /// </summary>
        OperationPermissions Permissions { get; set; }
        #endregion
    }
}
