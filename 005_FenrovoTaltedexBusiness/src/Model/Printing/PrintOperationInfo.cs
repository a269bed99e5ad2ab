using System.Data;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// The name of a print operation (what a template prints), from the _PrintOperations table;
    /// the ID is the PrintOperation value.
    /// </summary>
    public class PrintOperationInfo : NamedBusinessObject<PrintOperationInfo>
    {
        protected PrintOperationInfo()
        {
        }

        /// <summary>
        /// Null for an operation the table does not name.
        /// </summary>
        public static PrintOperationInfo GetByID(int id)
        {
            return GetByID(id, () => new PrintOperationInfo(), GetSelectQuery, true);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [Name] FROM [_PrintOperations]";
        }

        /// <summary>
        /// Column ordinals follow GetSelectQuery.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.IsDBNull(2) ? string.Empty : record.GetString(2);
        }
    }
}
