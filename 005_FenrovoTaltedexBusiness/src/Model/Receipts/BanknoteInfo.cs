/*
 * Read-only banknote denominations are loaded from the _Banknotes table, each with a name, a face
 * value and a row position. GetByID and GetAll share GetSelectQuery. Every loaded instance is
 * filled by Initialize, which reads the columns by ordinal in the query's order.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
    /// <summary>
    /// Tipo di banconota
    /// </summary>
    public class BanknoteInfo : NamedBusinessObject<BanknoteInfo>
    {
        private decimal _value;
        private int _position;

        #region Properties

        /// <summary>
        /// Face value of one note of this type; CashRegisterItem multiplies it by a count of notes.
        /// </summary>
        public decimal Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Gets the row position.
        /// </summary>
        public int Position
        {
            get { return _position; }
        }
        #endregion

        protected BanknoteInfo() { }

        /// <summary>
        /// Returns the name, so the object can be shown directly in lists.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #region Operazioni

        public static BanknoteInfo GetByID(int id)
        {
            return GetByID(id, () => new BanknoteInfo(), GetSelectQuery, true);
        }

        public static List<BanknoteInfo> GetAll()
        {
            var list = new List<BanknoteInfo>();
            using (var reader = DataContext.Database.ExecuteReader(GetSelectQuery()))
            {
                while (reader.Read())
                {
                    var item = new BanknoteInfo();
                    item.Initialize(reader);
                    list.Add(item);
                }
            }
            return list;
        }
        #endregion

        /// <summary>
        /// Ordinals 0 to 4 must match the column order in GetSelectQuery; reordering either side
        /// shifts values into the wrong fields or breaks the typed Get calls.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _value = record.GetDecimal(3);
            _position = record.GetInt32(4);
        }

        private static string GetSelectQuery()
        {
            const string query = @"SELECT [_Dirty], [ID], [Name], [Value], [Position] FROM [_Banknotes]";
            return query;
        }
    }

}
