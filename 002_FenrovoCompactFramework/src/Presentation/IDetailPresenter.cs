namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// The presenter of a detail view: one record shown as a list of labelled fields.
    /// </summary>
    public interface IDetailPresenter : IViewPresenter {
    }

}
