namespace Fenrovo.CompactFramework.Funq
{
    /// <summary>
    /// A module that puts its registrations into a container.
    /// </summary>
    public interface IFunqlet
    {
        void Configure(Container container);
    }
}
