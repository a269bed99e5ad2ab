/*
 * Wraps one out-of-stock row read from a data reader: the item value id (which also becomes the
 * object id), the item filter id and an optional decimal value. Instances are built only through
 * CreateFromRecord, which calls Initialize on the reader's current row.
 */
using System.Data;
using System.Data.Common;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    public class OutOfStockInfo : TaltedexBusinessObject<OutOfStockInfo>
    {
        #region Private Variables

        private int _itemValueId;
        private int _itemFilterId;
        private decimal? _value;

        #endregion

        #region Constructor

        protected OutOfStockInfo()
        { }

        #endregion

        #region Public Properties

        public int ItemValueId { get { return (_itemValueId); } }

        public int ItemFilterId { get { return (_itemFilterId); } }

        public decimal? Value { get { return (_value); } }

        #endregion

        #region Overrided Methods

        protected override void Initialize(IDataRecord record)
        {
            // Columns are read by position. Columns 0 and 1 must hold non-null integers, and a
            // DBNull in column 2 gives a null Value.
            _itemValueId = _id = record.GetInt32(0);

            _itemFilterId = record.GetInt32(1);
            _value = !record.IsDBNull(2) ? (decimal?)record.GetDecimal(2) : null;
        }

        #endregion


        internal static OutOfStockInfo CreateFromRecord(DbDataReader reader)
        {
            OutOfStockInfo osi = new OutOfStockInfo();
            osi.Initialize(reader);
            return (osi);
        }

    }
}
