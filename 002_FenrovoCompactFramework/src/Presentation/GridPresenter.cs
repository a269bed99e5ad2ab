/*
 * Grid presenters add no members; they only narrow row and view types to grid-capable ones.
 */
namespace Fenrovo.CompactFramework.Presentation
{
	public abstract class GridPresenter<R,V>:ListPresenter<R,V>,IGridPresenter where R:RowItem<R>,new() where V:class,IGridView
	{

	}

	public abstract class GridPresenter<T,R,V>:GridPresenter<R,V> where T:BusinessObjects.BusinessObject<T> where R:RowItem<R,T>,new() where V:class,IGridView
	{

	}
}
