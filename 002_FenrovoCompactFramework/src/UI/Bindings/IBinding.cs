namespace Fenrovo.CompactFramework.UI.Bindings {

    /// <summary>
    /// A link between a value and the object that shows it (the target).
    /// </summary>
    public interface IBinding {
        object Target { get; }
    }
}
