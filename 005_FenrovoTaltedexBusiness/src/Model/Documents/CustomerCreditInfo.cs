/*
 * Represents one customer's credit state, stored as a single row of the _CreditController table
 * keyed by customer ID, and adds invoice and overdue counts and a sync time to the inherited
 * balances. New rows start from CreateNew. Lookups go through GetByCustomerID, which checks the
 * shared cache before querying and caches what it reads. Save writes an insert or update and then
 * reloads the row through that same lookup. Initialize reads columns by position, so it depends on
 * the column order built in GetSelectQuery.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class CustomerCreditInfo : CreditInfo<CustomerCreditInfo>
    {
        protected CustomerCreditInfo()
            :base()
        {
        }

        /// <summary>
        /// Clone constructor: the base copies the eight balances, then the customer ID, counts and
        /// sync time are copied here.
        /// </summary>
        protected CustomerCreditInfo(CustomerCreditInfo instance)
            :base(instance)
        {
            this._customerID = instance._customerID;
            this._unpaidInvoices = instance._unpaidInvoices;
            this._overdues = instance._overdues;
            this._maxOverdueDays = instance._maxOverdueDays;
            this._syncTime = instance._syncTime;
        }

        private int _customerID;
        private int _unpaidInvoices;
        private int _overdues;
        private int _maxOverdueDays;
        private DateTime _syncTime;

        public const string CustomerIDProperty = "CustomerID";
        public const string UnpaidInvoicesProperty = "UnpaidInvoices";
        public const string OverduesProperty = "Overdues";
        public const string MaxOverdueDaysProperty = "MaxOverdueDays";
        public const string SyncTimeProperty = "SyncTime";

        /// <summary>
        /// ID always mirrors CustomerID and anything assigned to it is discarded, so GetFromCache
        /// and RemoveFromCache are both keyed by the customer ID in this class.
        /// </summary>
        public override int ID
        {
            get
            {
                return this.CustomerID;
            }
            set
            {
            }
        }

        public int CustomerID
        {
            get
            {
                return this._customerID;
            }
            // The setter is protected: outside code fixes the customer only through CreateNew, and
            // loaded rows set the field directly in Initialize.
            protected set
            {
                if (this._customerID != value)
                {
                    this._customerID = value;
                    this.OnPropertyChanged(CustomerCreditInfo.CustomerIDProperty);
                }
            }
        }

        /// <summary>
        /// Fatture non saldate
        /// </summary>
        public int UnpaidInvoices
        {
            get
            {
                return this._unpaidInvoices;
            }
            set
            {
                if (this._unpaidInvoices != value)
                {
                    this._unpaidInvoices = value;
                    this.OnPropertyChanged(CustomerCreditInfo.UnpaidInvoicesProperty);
                }
            }
        }

        /// <summary>
        /// Partite scadute
        /// </summary>
        public int Overdues
        {
            get
            {
                return this._overdues;
            }
            set
            {
                if (this._overdues != value)
                {
                    this._overdues = value;
                    this.OnPropertyChanged(CustomerCreditInfo.OverduesProperty);
                }
            }
        }

        /// <summary>
        /// Giorni di scaduto massimo
        /// </summary>
        public int MaxOverdueDays
        {
            get
            {
                return this._maxOverdueDays;
            }
            set
            {
                if (this._maxOverdueDays != value)
                {
                    this._maxOverdueDays = value;
                    this.OnPropertyChanged(CustomerCreditInfo.MaxOverdueDaysProperty);
                }
            }
        }

        /// <summary>
        /// Orario utilizzato per l'aggiornamento dei valori creditizi del cliente
        /// </summary>
        public DateTime SyncTime
        {
            get
            {
                return this._syncTime;
            }
            // CreateNew stamps this with the local DateTime.Now, and Save writes whatever value it
            // holds.
            set
            {
                if (this._syncTime != value)
                {
                    this._syncTime = value;
                    this.OnPropertyChanged(CustomerCreditInfo.SyncTimeProperty);
                }
            }
        }

        protected override CustomerCreditInfo CreateClone()
        {
            return new CustomerCreditInfo(this);
        }

        /// <summary>
        /// Builds an unsaved record for a customer, marked as inserted and dirty; throws
        /// ArgumentNullException when customer is null.
        /// </summary>
        public static CustomerCreditInfo CreateNew(Customers.Customer customer)
        {
            if (customer == null)
            {
                throw new ArgumentNullException("customer");
            }
            var newItem = new CustomerCreditInfo()
            {
                OriginalState = ObjectState.Inserted,
                Dirty = true,
                CustomerID = customer.ID,
            };
            // A customer without a credit value gets -1 here rather than zero, while the other
            // balances and counts keep their default of 0.
            newItem.CreditValue = customer.CreditValue ?? -1M;
            newItem.SyncTime = DateTime.Now;
            return newItem;
        }

        public static CustomerCreditInfo GetByCustomerID(int customerID)
        {
            var item = GetFromCache(customerID);
            if (item == null)
            {
                string query = GetSelectQuery() + " WHERE [" + CustomerIDProperty + "] = @" + CustomerIDProperty;
                using (IDataReader @record = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter(CustomerIDProperty, DbType.Int32, customerID)))
                { 
                    if (@record.Read())
                    {
                        item = new CustomerCreditInfo();
                        item.Initialize(@record);
                        // Only rows that are actually found get cached, so a customer with no row
                        // is queried again on every call.
                        AddToCache(item);
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Persists the record and returns a freshly loaded object rather than the instance passed
        /// in, so callers must use the return value. Throws on null, and returns the instance
        /// untouched when its state is None.
        /// </summary>
        public static CustomerCreditInfo Save(CustomerCreditInfo instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            if (instance.State == ObjectState.None)
            {
                return instance;
            }
            // Any open edit is ended before the state is read again and the property values are
            // copied into parameters.
            if (instance.IsEdit)
            {
                instance.EndEdit();
            }
            string query = null;
            if (instance.State == ObjectState.Inserted)
            {
                query = GetInsertQuery();
            }
            else if (instance.State == ObjectState.Modified)
            {
                query = GetUpdateQuery();
            }
            // The list holds fourteen parameters, one for each column of the insert; the update
            // binds CustomerID only in its WHERE clause, so the customer of an existing row is
            // never changed.
            IList<System.Data.Common.DbParameter> parameters = new List<System.Data.Common.DbParameter>
            {
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter(CustomerIDProperty, DbType.Int32, instance.CustomerID),
                DataContext.Database.CreateParameter(CreditValueProperty, DbType.Decimal, instance.CreditValue),
                DataContext.Database.CreateParameter(UnpaidProperty, DbType.Decimal, instance.Unpaid),
                DataContext.Database.CreateParameter(UnconfirmedProperty, DbType.Decimal, instance.Unconfirmed),
                DataContext.Database.CreateParameter(UnpaidInvoicesProperty, DbType.Decimal, instance.UnpaidInvoices),
                DataContext.Database.CreateParameter(OverduesProperty, DbType.Decimal, instance.Overdues),
                DataContext.Database.CreateParameter(MaxOverdueDaysProperty, DbType.Decimal, instance.MaxOverdueDays),
                DataContext.Database.CreateParameter(OrdersProperty, DbType.Decimal, instance.Orders),
                DataContext.Database.CreateParameter(ProformaInvoicesProperty, DbType.Decimal, instance.ProformaInvoices),
                DataContext.Database.CreateParameter(SalesProperty, DbType.Decimal, instance.Sales),
                DataContext.Database.CreateParameter(AdvanceReceiptsEffectsProperty, DbType.Decimal, instance.AdvanceReceiptsEffects),
                DataContext.Database.CreateParameter(AdvanceReceiptsNoEffectsProperty, DbType.Decimal, instance.AdvanceReceiptsNoEffects),
                DataContext.Database.CreateParameter(SyncTimeProperty, DbType.DateTime, instance.SyncTime),
            };
            DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());
            // The cache entry is dropped before reloading; otherwise GetByCustomerID would return
            // the cached object instead of reading the row just written.
            RemoveFromCache(instance.ID);
            instance = GetByCustomerID(instance.CustomerID);
            return instance;
        }

        /// <summary>
        /// The column order here defines the positions Initialize reads: 0 is _Dirty, 1 is
        /// CustomerID, and so on through 13, which is SyncTime.
        /// </summary>
        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [" + CustomerIDProperty + "], [" + CreditValueProperty + "], [" + UnpaidProperty + "], [" + UnconfirmedProperty + "], [" + UnpaidInvoicesProperty + "], [" + OverduesProperty + "], [" + MaxOverdueDaysProperty + "], [" + OrdersProperty + "], [" + ProformaInvoicesProperty + "], [" + SalesProperty + "], [" + AdvanceReceiptsEffectsProperty + "], [" + AdvanceReceiptsNoEffectsProperty + "], [" + SyncTimeProperty + @"] FROM [_CreditController]";
        }
        
        private static string GetInsertQuery()
        {
            return @"INSERT INTO [_CreditController]([_Dirty], [" + CustomerIDProperty + "], [" + CreditValueProperty + "], [" + UnpaidProperty + "], [" + UnconfirmedProperty + "], [" + UnpaidInvoicesProperty + "], [" + OverduesProperty + "], [" + MaxOverdueDaysProperty + "], [" + OrdersProperty + "], [" + ProformaInvoicesProperty + "], [" + SalesProperty + "], [" + AdvanceReceiptsEffectsProperty + "], [" + AdvanceReceiptsNoEffectsProperty + "], [" + SyncTimeProperty + @"]) VALUES (@Dirty, @" + CustomerIDProperty + ", @" + CreditValueProperty + ", @" + UnpaidProperty + ", @" + UnconfirmedProperty + ", @" + UnpaidInvoicesProperty + ", @" + OverduesProperty + ", @" + MaxOverdueDaysProperty + ", @" + OrdersProperty + ", @" + ProformaInvoicesProperty + ", @" + SalesProperty + ", @" + AdvanceReceiptsEffectsProperty + ", @" + AdvanceReceiptsNoEffectsProperty + ", @" + SyncTimeProperty + ")";
        }

        private static string GetUpdateQuery()
        {
            return @"UPDATE [_CreditController] SET [_Dirty] = @Dirty, [" + CreditValueProperty + "] = @" + CreditValueProperty + ", [" + UnpaidProperty + "] = @" + UnpaidProperty + ", [" + UnconfirmedProperty + "] = @" + UnconfirmedProperty + ", [" + UnpaidInvoicesProperty + "] = @" + UnpaidInvoicesProperty + ", [" + OverduesProperty + "] = @" + OverduesProperty + ", [" + MaxOverdueDaysProperty + "] = @" + MaxOverdueDaysProperty + ", [" + OrdersProperty + "] = @" + OrdersProperty + ", [" + ProformaInvoicesProperty + "] = @" + ProformaInvoicesProperty + ", [" + SalesProperty + "] = @" + SalesProperty + ", [" + AdvanceReceiptsEffectsProperty + "] = @" + AdvanceReceiptsEffectsProperty + ", [" + AdvanceReceiptsNoEffectsProperty + "] = @" + AdvanceReceiptsNoEffectsProperty + ", [" + SyncTimeProperty + "] = @" + SyncTimeProperty + " WHERE [" + CustomerIDProperty + "] = @" + CustomerIDProperty;
        }
        
        /// <summary>
        /// Fills the fields straight from a reader positioned on a row of GetSelectQuery, bypassing
        /// the setters so no change notifications fire. The three counts are read with GetInt32 and
        /// the balances with GetDecimal.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            this._dirty = record.GetBoolean(0);
            this._customerID = record.GetInt32(1);
            this._creditValue = record.GetDecimal(2);
            this._unpaid = record.GetDecimal(3);
            this._unconfirmed = record.GetDecimal(4);
            this._unpaidInvoices = record.GetInt32(5);
            this._overdues = record.GetInt32(6);
            this._maxOverdueDays = record.GetInt32(7);
            this._orders = record.GetDecimal(8);
            this._proformaInvoices = record.GetDecimal(9);
            this._sales = record.GetDecimal(10);
            this._advanceReceiptsEffects = record.GetDecimal(11);
            this._advanceReceiptsNoEffects = record.GetDecimal(12);
            this._syncTime = record.GetDateTime(13);
        }
    }
}
