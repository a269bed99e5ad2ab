/*
 * List fragment variant that inflates the grid layout and exposes its list control as a
 * DataGridView.
 */
using Android.OS;
using Android.Views;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class GridFragment<P> : ListFragment<P>, IGridView where P : class, IGridPresenter
    {
        #region Properties

        protected override int FragmentLayoutId => Resource.Layout.GridFragment;

        protected DataGridView GridView
        {
            get
            {
                // The cast requires the GridFragment layout's list control to be a DataGridView.
                return (DataGridView)ListView;
            }
        }

        #endregion
    }
}
