namespace Fenrovo.Taltedex.Presenters.Organization
{
    /// <summary>
    /// The levels of the cities hierarchy, numbered as CitiesPresenter builds them: counties,
    /// then their cities.
    /// </summary>
    public enum FileLevel : byte
    {
        County = 1,
        City = 2
    }
}
