/*
 * Operation view contract that can also add header buttons described by a descriptor.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public interface IProductSeriesView:IBaseOperationView
    {
        void AddHeaderButtonItem(DetailButtonItemDescriptor descriptor);
    }
} 
