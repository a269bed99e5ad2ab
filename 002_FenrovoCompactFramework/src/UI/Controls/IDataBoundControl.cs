/*
 * A control bound to one data source object that can rebind and reports whether binding is in
 * progress.
 */
namespace Fenrovo.CompactFramework.UI.Controls {

    public interface IDataBoundControl {
        object DataSource { get; }

        void SetDataBinding(object dataSource);
        void Rebind();
        bool IsBindingInProgress { get; }

    }
}
