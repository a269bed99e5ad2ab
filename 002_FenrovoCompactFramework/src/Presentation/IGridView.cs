namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// A list view that shows its rows as a grid.
    /// </summary>
    public interface IGridView : IListView {
    }

}
