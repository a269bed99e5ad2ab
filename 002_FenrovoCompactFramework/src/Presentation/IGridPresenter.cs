namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// A list presenter whose view shows the rows as a grid.
    /// </summary>
    public interface IGridPresenter : IListPresenter {
    }

}
