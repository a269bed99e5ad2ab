/*
 * Binds the generic operation preview presenter to the order preview view type and hands the
 * operation service to its base.
 */
using Fenrovo.CompactFramework;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    public class PreviewOrderPresenter : PreviewOperationPresenter<IPreviewOrderView>
    {
        public PreviewOrderPresenter(IOperationService operationService)
            : base(operationService)
        { }
    }
}
