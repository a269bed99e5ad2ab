/*
 * Presenter for a dashboard view, with data preparation kept apart from data binding.
 */
namespace Fenrovo.CompactFramework.Presentation {

    public interface IDashboardViewPresenter : IPresenter {

        void PrepareData();
        void BindData();

    }

}
