/*
 * Shows the promotions for an operation, optionally for a single product. The screen has a
 * two-column header detail view, a header list and a searchable promotions list below. The
 * operation and product ID come from the fragment arguments built by OperationPromotionsActivity.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Operations
{
    public abstract class OperationPromotionsFragment<P> : BaseOperationFragment<P>,
        IOperationPromotionsView where P : class, IOperationPromotionsPresenter, IPreviewOperationPresenter
    {
        #region Constructors
        protected OperationPromotionsFragment() : base()
        {
            SavingConfirmationMessage = Properties.Resources.PromotionsView_ConfirmSaving;
            CloseButtonDefaultViewResult = CompactFramework.Presentation.ViewResult.Cancel;
            ShouldAutoSizeHeaderDetailView = true;
        }
        #endregion
        #region Protected & Overriden methods
        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            Operation = (Operation)args.GetInt("Operation");
            int productId = args.GetInt("ProductID");

            // Bundle.GetInt gives 0 for a missing key, so 0 is treated as no product, and
            // ProductID stays null.
            if(productId != 0)
                ProductID = productId;
        }

        protected override int HeaderLayoutId => Resource.Layout.OrderHeaderView;

        /// <summary>
        /// The details area is a list layout with search, and PromotionsListConfigurator fills it.
        /// </summary>
        protected override int DetailsLayoutId => Resource.Layout.ListControlWithSearch_Loader;

        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();

            HeaderDetailView.ColumnsCount = 2;
            HeaderFloatingButton.SetVisible(false);
        }

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            // Header rows come from UDetailsListConfigurator, while the promotion rows below come
            // from PromotionsListConfigurator.
            return new UDetailsListConfigurator(Presenter);
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            return new PromotionsListConfigurator(Presenter);
        }

        #endregion
        #region IOperationPromotionsView implementation
        public Operation Operation { get; set; }
        public int? ProductID { get; set; }
        #endregion
    }
}
