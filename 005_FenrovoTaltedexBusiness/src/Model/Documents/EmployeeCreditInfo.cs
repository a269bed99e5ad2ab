/*
 * Holds the credit figures of one employee from the _EmployeeDetails table. These are the credit
 * value plus unpaid, unconfirmed, order, proforma, sales and advance receipt amounts. Reads go
 * through a cache keyed by employee ID: GetByEmployeeID returns a cached instance if there is one,
 * otherwise loads the row and caches it. Save writes every amount with one UPDATE, then drops the
 * cache entry and reloads, so the cache and the returned object reflect the stored row. The ID
 * property is tied to EmployeeID and ignores assignments.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Organization;
using System.Linq;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class EmployeeCreditInfo : CreditInfo<EmployeeCreditInfo>
    {
        #region Constants

        public const string EmployeeIDProperty = "EmployeeID";

        #endregion

        #region Fields

        private int _employeeID;

        #endregion

        #region Construction

        protected EmployeeCreditInfo() { }

        /// <summary>
        /// Copy constructor used by CreateClone; the base class copies the shared credit fields and
        /// this one adds the employee ID.
        /// </summary>
        protected EmployeeCreditInfo(EmployeeCreditInfo instance)
            : base(instance)
        {
            _employeeID = instance._employeeID;
        }

        #endregion

        #region Properties

        public int EmployeeID
        {
            get { return _employeeID; }
            protected set
            {
                if (_employeeID != value)
                {
                    _employeeID = value;
                    OnPropertyChanged(EmployeeIDProperty);
                }
            }
        }

        /// <summary>
        /// The identity is always the employee ID, and the setter is left empty so nothing can
        /// change it apart from EmployeeID.
        /// </summary>
        public override int ID
        {
            get { return EmployeeID; }
            set { }
        }

        #endregion

        #region Methods

        protected override EmployeeCreditInfo CreateClone()
        {
            return new EmployeeCreditInfo(this);
        }

        #region Get & Set methods

        public static EmployeeCreditInfo GetByCurrentEmployeeID()
        {
            // Uses the ID of the employee held in the current application context.
            return GetByEmployeeID(ApplicationContext.Current.CurrentEmployeeInfo.ID);
        }

        public static EmployeeCreditInfo GetByEmployeeID(int employeeID)
        {
            // A cached instance is returned without querying.
            EmployeeCreditInfo creditInfo = GetFromCache(employeeID);
            if (creditInfo == null)
            {
                string query = $"{GetSelectQuery()} WHERE [ID] = @employeeID";

                using (IDataReader reader = DataContext.Database.ExecuteReader(query,
                    DataContext.Database.CreateParameter(EmployeeIDProperty, DbType.Int32, employeeID)))
                {
                    // Only a found row is cached. When no row exists the result is null, and the
                    // next call queries again.
                    if (reader.Read())
                    {
                        creditInfo = new EmployeeCreditInfo();
                        creditInfo.Initialize(reader);

                        AddToCache(creditInfo);
                    }
                }
            }

            return creditInfo;
        }

        public static EmployeeCreditInfo Save(EmployeeCreditInfo instance)
        {
            // A null instance throws rather than returning null.
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            if (instance.State == ObjectState.Unchanged)
                return instance;

            // Ends a pending edit before the values are read into parameters.
            if (instance.IsEdit)
                instance.EndEdit();

            // Parameter names come from the property constants so they line up with the
            // placeholders in the update query. The "ID" parameter carries EmployeeID.
            IList<DbParameter> parameters = new List<DbParameter>
            {
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter("ID", DbType.Int32, instance.EmployeeID),
                DataContext.Database.CreateParameter(CreditValueProperty, DbType.Decimal, instance.CreditValue),
                DataContext.Database.CreateParameter(UnpaidProperty, DbType.Decimal, instance.Unpaid),
                DataContext.Database.CreateParameter(UnconfirmedProperty, DbType.Decimal, instance.Unconfirmed),
                DataContext.Database.CreateParameter(OrdersProperty, DbType.Decimal, instance.Orders),
                DataContext.Database.CreateParameter(ProformaInvoicesProperty, DbType.Decimal, instance.ProformaInvoices),
                DataContext.Database.CreateParameter(SalesProperty, DbType.Decimal, instance.Sales),
                DataContext.Database.CreateParameter(AdvanceReceiptsEffectsProperty, DbType.Decimal, instance.AdvanceReceiptsEffects),
                DataContext.Database.CreateParameter(AdvanceReceiptsNoEffectsProperty, DbType.Decimal, instance.AdvanceReceiptsNoEffects)
            };

            DataContext.Database.ExecuteNonQuery(GetUpdateQuery(), parameters.ToArray());

            // The entry must be removed first; otherwise the reload below would return the same
            // cached object instead of reading the stored row.
            RemoveFromCache(instance.EmployeeID);
            instance = GetByEmployeeID(instance.EmployeeID);

            return instance;
        }

        #endregion

        #endregion

        #region SQL

        private static string GetSelectQuery()
        {
            // The column order must match the indexes read in Initialize.
            return @"SELECT [_Dirty], [ID], [CreditValue], [Unpaid], [Unconfirmed], [Orders], [ProformaInvoices], [Sales], [AdvanceReceiptsEffects], [AdvanceReceiptsNoEffects] FROM [_EmployeeDetails]";
        }

        private static string GetUpdateQuery()
        {
            return @"UPDATE [_EmployeeDetails] SET [_Dirty] = @Dirty, [CreditValue] = @CreditValue, [Unpaid] = @Unpaid, [Unconfirmed] = @Unconfirmed, [Orders] = @Orders, [ProformaInvoices] = @ProformaInvoices, [Sales] = @Sales, [AdvanceReceiptsEffects] = @AdvanceReceiptsEffects, [AdvanceReceiptsNoEffects] = @AdvanceReceiptsNoEffects WHERE [ID] = @ID";
        }

        #endregion

        #region Base class overrides

        /// <summary>
        /// Setta i campi della classe a partire da una riga del dataset.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            // Fills the backing fields directly, so no change notifications are raised during
            // loading.
            _dirty = record.GetBoolean(0);
            _employeeID = record.GetInt32(1);
            _creditValue = record.GetDecimal(2);
            _unpaid = record.GetDecimal(3);
            _unconfirmed = record.GetDecimal(4);
            _orders = record.GetDecimal(5);
            _proformaInvoices = record.GetDecimal(6);
            _sales = record.GetDecimal(7);
            _advanceReceiptsEffects = record.GetDecimal(8);
            _advanceReceiptsNoEffects = record.GetDecimal(9);
        }

        #endregion
    }
}
