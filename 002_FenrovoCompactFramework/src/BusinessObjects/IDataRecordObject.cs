using System.Data;

namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record that fills itself from a row of a query result.
    /// </summary>
    public interface IDataRecordObject
    {
        void LoadFrom(IDataRecord record);
    }
}
