namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record that gives the SQL to read and write it. The queries name their values as
    /// parameters, and GetParameterValue gives the value for each of them.
    /// </summary>
    public interface IDatabaseObject
    {
        string GetSelectQuery();

        string GetInsertQuery();

        string GetUpdateQuery();

        string GetDeleteQuery();

        /// <summary>
        /// The properties whose values an update writes.
        /// </summary>
        string[] GetUpdateableProperties();

        object GetParameterValue(string propertyName);
    }
}
