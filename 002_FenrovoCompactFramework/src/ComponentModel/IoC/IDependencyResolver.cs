namespace Fenrovo.CompactFramework.ComponentModel.IoC
{
    /// <summary>
    /// Gives the registered instance of a service type.
    /// </summary>
    public interface IDependencyResolver
    {
        T Resolve<T>();
    }
}
