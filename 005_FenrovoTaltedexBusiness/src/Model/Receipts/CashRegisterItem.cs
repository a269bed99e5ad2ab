/*
 * Holds the count of each banknote type for one employee day, read from and written to the
 * _CashRegister table. GetByEmployeeDay loads the rows of a day, and CreateNew starts a row in
 * memory for a given denomination. Number is edited through property-change notification. Save
 * replaces the stored rows of the day in one transaction. Value turns the count into money through
 * the lazily loaded BanknoteInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
    public class CashRegisterItem : TaltedexBusinessObject<CashRegisterItem>
    {
        private int _employeeDayID;
        private int _banknoteID;
        private int _number;
        private BanknoteInfo _banknote;

        public const string NumberProperty = "Number";

        protected CashRegisterItem() { }

        #region Properties

        public int EmployeeDayID
        {
            get { return _employeeDayID; }
        }

        public int BanknoteID
        {
            get { return _banknoteID; }
        }

        public BanknoteInfo Banknote
        {
            // Loaded by ID on first access and then cached; items built with CreateNew already
            // hold the instance, so no query runs for them.
            get { return _banknote ?? (_banknote = BanknoteInfo.GetByID(_banknoteID)); }
        }

        /// <summary>
        /// Gets the number of banknotes.
        /// </summary>
        /// <value>
        /// The number.
        /// </value>
        public int Number
        {
            get { return _number; }
            set
            {
                // The notification fires only on a real change, so assigning the same count again
                // raises nothing.
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged(NumberProperty);
                }
            }
        }

        /// <summary>
        /// Gets the value of this item.
        /// </summary>
        public decimal Value
        {
            // Example: a Number of 3 for a banknote whose Value is 20 gives 60. Reading this may
            // trigger the database lookup in Banknote.
            get { return Number*Banknote.Value; }
        }
        #endregion

        /// <summary>
        /// Ordinals follow the column order of the SELECT in GetByEmployeeDay. The banknote object
        /// is not read here; Banknote fetches it later.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _employeeDayID = record.GetInt32(1);
            _banknoteID = record.GetInt32(2);
            _number = record.GetInt32(3);
        }

        /// <summary>
        /// Number starts at its default of 0. banknoteInfo must not be null, because its ID is read
        /// at once.
        /// </summary>
        public static CashRegisterItem CreateNew(int employeeDayID, BanknoteInfo banknoteInfo)
        {
            return new CashRegisterItem
            {
                _employeeDayID = employeeDayID,
                _banknoteID = banknoteInfo.ID,
                _banknote = banknoteInfo
            };
        }

        #region Operazioni

        /// <summary>
        /// Gets items by employee day identifier.
        /// </summary>
        /// <param name="employeeDayID">ID di <see cref="EmployeeDayInfo"/></param>
        public static List<CashRegisterItem> GetByEmployeeDay(int employeeDayID)
        {
            var list = new List<CashRegisterItem>();
            using (var reader = DataContext.Database.ExecuteReader(@"SELECT [_Dirty], [EmployeeDayID], [BanknoteID], [Number] FROM [_CashRegister] WHERE [EmployeeDayID] = @employeeDayID", 
                DataContext.Database.CreateParameter("employeeDayID", DbType.Int32, employeeDayID)))
            {
                while (reader.Read())
                {
                    var item = new CashRegisterItem();
                    item.Initialize(reader);
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Saves the specified items.
        /// </summary>
        public static void Save(IList<CashRegisterItem> items)
        {
            // Null or empty input returns before any transaction is opened, so nothing is deleted.
            if (items == null || items.Count == 0)
                return;

            try
            {
                DataContext.Database.BeginTransaction();
                // Only the first item's EmployeeDayID selects the rows to delete; each inserted
                // row then takes its own item's EmployeeDayID.
                int id = items[0].EmployeeDayID;

                // Deleting first and then inserting makes the list the complete new content for
                // that day, so a denomination missing from the list disappears from the table.
                DataContext.Database.ExecuteNonQuery(@"DELETE FROM [_CashRegister] WHERE [EmployeeDayID] = @employeeDayID",
                    DataContext.Database.CreateParameter("employeeDayID", DbType.Int32, id));

                var commandText = "INSERT INTO [_CashRegister] ([_Dirty], [EmployeeDayID], [BanknoteID], [Number]) VALUES (@dirty, @employeeDayID, @banknoteID, @number)";

                using (var cmd = DataContext.Database.CreateSqlStringCommand(commandText))
                {
                    // The dirty flag is fixed to true for every inserted row. The other three
                    // parameters are refilled for each item, and the one command is reused.
                    DataContext.Database.AddParameter(cmd, "dirty", DbType.Boolean, true);
                    DataContext.Database.AddParameter(cmd, "employeeDayID", DbType.Int32);
                    DataContext.Database.AddParameter(cmd, "banknoteID", DbType.Int32);
                    DataContext.Database.AddParameter(cmd, "number", DbType.Int32);

                    foreach (var item in items)
                    {
                        cmd.Parameters["@employeeDayID"].Value = item.EmployeeDayID;
                        cmd.Parameters["@banknoteID"].Value = item.BanknoteID;
                        cmd.Parameters["@number"].Value = item.Number;
                        DataContext.Database.ExecuteNonQuery(cmd);
                    }
                    DataContext.Database.CommitTransaction();
                }

            }
            catch (Exception)
            {
                // A failure in the delete, the inserts or the commit rolls the transaction back
                // and rethrows the original exception.
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion
    }
}
