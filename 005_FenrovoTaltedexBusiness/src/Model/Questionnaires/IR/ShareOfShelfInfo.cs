/*
 * Wraps one share-of-shelf row read from a data reader: the item value id (which also becomes the
 * object id), the item report id and an optional decimal value. Instances are built only through
 * CreateFromRecord, which calls Initialize on the reader's current row.
 */
using System.Data;
using System.Data.Common;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    public class ShareOfShelfInfo : TaltedexBusinessObject<ShareOfShelfInfo>
    {
        #region Private Variables

        private int _itemValueId;
        private int _itemReportId;
        private decimal? _value;

        #endregion

        #region Constructor

        protected ShareOfShelfInfo()
        { }

        #endregion

        #region Public Properties

        public int ItemValueId { get { return (_itemValueId); } }

        public int ItemReportId { get { return (_itemReportId); } }

        public decimal? Value { get { return (_value); } }

        #endregion

        #region Overrided Methods

        protected override void Initialize(IDataRecord record)
        {
            // Columns are read by position. Columns 0 and 1 must hold non-null integers, and a
            // DBNull in column 2 gives a null Value.
            _itemValueId = _id = record.GetInt32(0);

            _itemReportId = record.GetInt32(1);
            _value = !record.IsDBNull(2) ? (decimal?)record.GetDecimal(2) : null;
        }

        #endregion


        internal static ShareOfShelfInfo CreateFromRecord(DbDataReader reader)
        {
            ShareOfShelfInfo osi = new ShareOfShelfInfo();
            osi.Initialize(reader);
            return (osi);
        }

    }
}
