/*
 * Builds and runs SQL against the customer tables through DataContext.Database to list customers
 * and owners, save a customer, check fiscal codes and fill counter tables. The two customer list
 * methods start from the CustomerInfo base query, add a join to employee links, let
 * CustomersFilterInfo append more joins and conditions, and add an ORDER BY. They then bind only
 * the parameters those conditions can use and wrap the command in a connector. SaveCustomer and
 * PrepareCylerexCustomersCounters run several statements in one transaction and roll back and
 * rethrow on any exception. Static internal helpers delete rows with negative IDs and read
 * validation values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Every member here reaches the database through DataContext.Database, which the static
    /// members also use.
    /// </summary>
    internal class CustomerManager : TaltedexManager, Interfaces.ICustomerManager
    {
        #region ICustomerManager Members

        /// <summary>
        /// Returns the customers linked to the employee, with last-visit data, optionally filtered
        /// and sorted. The join and condition lists are seeded here, extended by the filter and
        /// then assembled in the order SELECT, joins, WHERE, ORDER BY.
        /// </summary>
        public BusinessObjectConnector<CustomerInfo> GetAllCustomers(int employeeID, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            // The ORDER BY on [_LastVisitInfo].[Date] below relies on that name being reachable in
            // the statement built from this base query.
            StringBuilder sql = new StringBuilder(CustomerInfo.GetSelectWithLastVisitInfoQuery());            
            // The employee link join is always first, so any joins the filter adds come after it.
            List<string> joins = new List<string> {" INNER JOIN [_CustomerEmployeeLinks] ON [_CustomerEmployeeLinks].[CustomerID] = [_Customers].[ID]" };            
            // This condition is always present, so the WHERE clause is never empty, even with a
            // null filter.
            List<string> clauses = new List<string> { "[_CustomerEmployeeLinks].[EmployeeID] = @EmployeeID" };
            
            // AddClauses gets both lists by ref and may append to either. The @CustomerID and
            // @searchText placeholders it can emit must match the parameters that are
            // conditionally bound below.
            if (filterInfo != null)
                filterInfo.AddClauses(ref joins, ref clauses);                        

            foreach (string join in joins)
            {
                sql.AppendLine(join);
            }
            // With no filter this adds " WHERE [_CustomerEmployeeLinks].[EmployeeID] =
            // @EmployeeID". With one extra condition X it adds "... = @EmployeeID AND X".
            sql.AppendFormat(" WHERE {0}", string.Join(" AND ", clauses.ToArray()));

            string sortClause = string.Empty;
            string sortDirection = string.Empty;
            // A null descriptor or a direction of None falls back to name, ascending.
            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.None)
            {
                sortClause = "[_Customers].[Name]";
                sortDirection = "ASC";
            }
            else
            {
                // Only LastVisitDate and Name map to columns. Any other property leaves sortClause
                // empty, so no ORDER BY is added, even though a direction is still computed.
                switch (sortDescriptor.PropertyName)
                {
                    case "LastVisitDate":
                        sortClause = "[_LastVisitInfo].[Date]";
                        break;
                    case "Name":
                        sortClause = "[_Customers].[Name]";
                        break;
                }
                // Every direction other than Descending yields ASC.
                sortDirection = sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC";
            }
            if (!string.IsNullOrEmpty(sortClause))
                sql.Append(" ORDER BY " + sortClause + " " + sortDirection + " ");

            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(sql.ToString());
            // @EmployeeID is always bound because the employee condition is always in the WHERE
            // clause.
            DataContext.Database.AddParameter(cmd, "EmployeeID", DbType.Int32, employeeID);

            if (filterInfo != null)
            {
                // @CustomerID is bound only when the filter carries an excluded customer.
                if (filterInfo.ExcludedCustomerID.HasValue)
                    DataContext.Database.AddParameter(cmd, "CustomerID", DbType.Int32, filterInfo.ExcludedCustomerID.Value);
            }

            // The null-conditional makes a null filter count as having no search text. The text
            // passes through PrepareFilterText before it is bound.
            if (!string.IsNullOrEmpty(filterInfo?.SearchText))
                DataContext.Database.AddParameter(cmd, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));

            return DataContext.Database.GetConnector<CustomerInfo>(cmd);
        }

        /// <summary>
        /// Works the same way as GetAllCustomers but keeps only customers not visited since
        /// fromDate.
        /// </summary>
        public BusinessObjectConnector<CustomerInfo> GetUnvisitedCustomers(int employeeID, DateTime fromDate, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            StringBuilder sql = new StringBuilder(CustomerInfo.GetSelectWithLastVisitInfoQuery());
            List<string> joins = new List<string> { " INNER JOIN [_CustomerEmployeeLinks] ON [_CustomerEmployeeLinks].[CustomerID] = [_Customers].[ID]" };
            List<string> clauses = new List<string> { "[_CustomerEmployeeLinks].[EmployeeID] = @EmployeeID" };
            // A customer qualifies when it has no last-visit row or its last visit is strictly
            // earlier than @FromDate. A visit exactly at fromDate excludes the customer.
            clauses.Add("( ([_LastVisitInfo].CustomerID IS NULL) OR ([_LastVisitInfo].Date < @FromDate) )");

            if (filterInfo != null)
                filterInfo.AddClauses(ref joins, ref clauses);

            foreach (string join in joins)
            {
                sql.AppendLine(join);
            }
            sql.AppendFormat(" WHERE {0}", string.Join(" AND ", clauses.ToArray()));


            string sortClause = string.Empty;
            string sortDirection = string.Empty;
            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.None)
            {
                sortClause = "[_Customers].[Name]";
                sortDirection = "ASC";
            }
            else
            {
                switch (sortDescriptor.PropertyName)
                {
                    case "LastVisitDate":
                        sortClause = "[_LastVisitInfo].[Date]";
                        break;
                    case "Name":
                        sortClause = "[_Customers].[Name]";
                        break;
                }
                sortDirection = sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC";
            }
            if (!string.IsNullOrEmpty(sortClause))
                sql.Append(" ORDER BY " + sortClause + " " + sortDirection + " ");

            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(sql.ToString());
            DataContext.Database.AddParameter(cmd, "EmployeeID", DbType.Int32, employeeID);
            // @FromDate is always bound because the visit condition above is always added.
            DataContext.Database.AddParameter(cmd, "FromDate", DbType.DateTime, fromDate);

            // This single condition has the same effect as the nested check in GetAllCustomers.
            if (filterInfo != null && filterInfo.ExcludedCustomerID.HasValue)
                DataContext.Database.AddParameter(cmd, "CustomerID", DbType.Int32, filterInfo.ExcludedCustomerID.Value);

            if (!string.IsNullOrEmpty(filterInfo?.SearchText))
                DataContext.Database.AddParameter(cmd, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));

            return DataContext.Database.GetConnector<CustomerInfo>(cmd);
        }

        /// <summary>
        /// Saves the customer and, when its owner owns other customers, carries a changed owner
        /// name and changed fiscal data over to them. It then removes orphaned negative-ID owners
        /// and commits. The out value sums the rows touched beyond the save itself.
        /// </summary>
        public Customer SaveCustomer(Customer customer, out int otherAffectedCustomers)
        {            
            try
            {
                otherAffectedCustomers = 0;
                // Every step up to CommitTransaction shares this transaction. An exception at any
                // point rolls all of it back.
                DataContext.Database.BeginTransaction();

                // These are read before SaveComplete runs, so the comparisons below use the values
                // as they stood before this save.
                string originalOwnerName = customer.OriginalOwnerName;
                Customer.FiscalInformation originalOwnerFiscalInfo = customer.OriginalOwnerFiscalInfo;

                Customer savedCustomer = Customer.SaveComplete(customer, false);

                // Nothing is carried over when the saved customer's owner is not an owner for
                // other customers.
                if (savedCustomer.Owner.IsOwnerForOtherCustomers)
                {
                    // The comparison is culture-sensitive and case-sensitive, so a change that
                    // only alters letter case still triggers renaming.
                    if (String.Compare(originalOwnerName, savedCustomer.OwnerName, StringComparison.CurrentCulture) != 0)
                    {
                        //handle other customers with the same owner                
                        //update customer name only for specific system types
                        ERPSystemType erpSystem = ApplicationContext.Current.GetSetting<ERPSystemType>("ERPSystem", false);
                        // For other ERP settings the renaming is skipped, but the fiscal update
                        // further down can still run.
                        if (erpSystem == ERPSystemType.None || erpSystem == ERPSystemType.Neomanager)
                        {
                            // One command is reused for every row. Its parameters are declared
                            // once without values and filled for each customer.
                            using (DbCommand cmdUpdateCustomerName = DataContext.Database.CreateSqlStringCommand("UPDATE [_Customers] SET [Name] = @Name WHERE [ID] = @ID"))
                            {
                                DataContext.Database.AddParameter(cmdUpdateCustomerName, "Name", DbType.String);
                                DataContext.Database.AddParameter(cmdUpdateCustomerName, "ID", DbType.Int32);

                                foreach (CustomerInfo customerInfo in CustomerInfo.GetByOwner(savedCustomer.OwnerID))
                                {
                                    // The saved customer itself adds one to the count and is not
                                    // renamed.
                                    if (customerInfo.ID == savedCustomer.ID)
                                    {
                                        otherAffectedCustomers += 1;
                                    }
                                    else if (customerInfo.ID != savedCustomer.OwnerID && customerInfo.Name.StartsWith(originalOwnerName))
                                    {
                                        // Renaming applies only to other customers of the owner,
                                        // excludes the owner's own record (ID equal to OwnerID)
                                        // and needs the name to start with the old owner name.
                                        cmdUpdateCustomerName.Parameters["@ID"].Value = customerInfo.ID;
                                        // Replace swaps every occurrence, not just the prefix. For
                                        // example, with old name "Alfa" and new name "Beta", "Alfa
                                        // Shop Alfa" becomes "Beta Shop Beta".
                                        cmdUpdateCustomerName.Parameters["@Name"].Value = customerInfo.Name.Replace(originalOwnerName, savedCustomer.OwnerName);
                                        otherAffectedCustomers += DataContext.Database.ExecuteNonQuery(cmdUpdateCustomerName);
                                        // The cached entry for that ID is dropped after the row is
                                        // rewritten, so the cache does not keep the old name.
                                        CustomerInfo.DeleteFromCache(customerInfo.ID);
                                    }
                                }
                            }
                        }
                    }

                    // This runs whenever the owner has other customers and the country is Romania,
                    // whether or not the name changed.
                    if (ApplicationContext.Current.DefaultCountry == Country.Romania)
                        otherAffectedCustomers += this.UpdateCustomersFiscalInformation(savedCustomer.Owner, originalOwnerFiscalInfo);
                }

                // Deletes negative-ID owners that no customer with a negative OwnerID still
                // references. It runs on every save, including saves where nothing above ran.
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_Owners] WHERE [ID] < 0 AND [ID] NOT IN (SELECT DISTINCT [OwnerID] FROM [_Customers] WHERE [OwnerID] < 0)");

                DataContext.Database.CommitTransaction();
                
                return savedCustomer;
            }
            catch (Exception)
            {
                // Rolls back every statement issued since BeginTransaction. The bare throw then
                // keeps the original exception and stack.
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// dataMember names the column to check, with "]" doubled so the name stays inside its
        /// brackets. Only owner rows (ID equal to OwnerID) other than customerID are searched, for
        /// values ending in code.
        /// </summary>
        public bool IsFiscalInformationUnique(int customerID, string code, string dataMember)
        {
            IEnumerable<string> codes = DataContext.Database.ExecuteList<string>(string.Format("SELECT DISTINCT [{0}] FROM [_Customers] WHERE [ID] = [OwnerID] AND [{0}] LIKE @code AND [ID] <> @customerID", dataMember?.Replace("]", "]]")),
                DataContext.Database.CreateParameter("code", DbType.String, "%" + code),
                DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID));
            // Each candidate is trimmed and loses a leading "RO" in any case before an exact,
            // case-insensitive comparison. For code "123", a stored " RO123 " becomes "123" and
            // the method returns false. A stored "9123" matches the LIKE but differs after
            // trimming, so it does not count.
            foreach (string dbCode in codes)
            {
                string fixCode = dbCode.Trim();
                if (fixCode.StartsWith("RO", StringComparison.CurrentCultureIgnoreCase))
                    fixCode = fixCode.Substring(2);
                if (string.Compare(code, fixCode, StringComparison.CurrentCultureIgnoreCase) == 0)
                    return false;
            }

            return true;
        }
        
        /// <summary>
        /// Lists owners with an optional filter, always ordered by Name. The filter clause is
        /// joined with AND, so the base owner query must already contain a WHERE clause.
        /// </summary>
        public BusinessObjectConnector<OwnerInfo> GetOwnersList(CustomersFilterInfo filterInfo)
        {
            StringBuilder sql = new StringBuilder(OwnerInfo.GetSelectQuery());
            string filterClause = filterInfo?.BuildWhereClause();
            if (!string.IsNullOrEmpty(filterClause))
                sql.AppendFormat(" AND {0}", filterClause);
            sql.AppendLine(" ORDER BY [Name]");
            
            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(sql.ToString());            

            // @searchText is bound only when the filter has search text, matching the placeholder
            // BuildWhereClause can emit.
            if (!string.IsNullOrEmpty(filterInfo?.SearchText))
                DataContext.Database.AddParameter(cmd, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));

            return DataContext.Database.GetConnector<OwnerInfo>(cmd);
        }

        public byte? GetCustomerHistoryValue(int customerID, CustomerHistoryValue valueName)
        {
            // The enum value's string form becomes the bracketed column name that is read for the
            // customer.
            return DataContext.Database.ExecuteScalar<byte?>(string.Format("SELECT [{0}] FROM [_CustomerHistory] WHERE [CustomerID] = @customerID", valueName), 
                DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID));
        }

        /// <summary>
        /// Load customers number of Cylerex Big Event
        /// </summary>
        public int GetCylerexBigEventCustomersCount(int attributeID, int listItemID)
        {
            // COUNT([CustomerID]) counts link rows, so a customer linked twice to the same
            // attribute and item is counted twice.
            StringBuilder sql = new StringBuilder(@"SELECT COUNT([CustomerID]) 
                FROM [_CustomerListItemLinks] WHERE [AttributeID] = @AttributeID AND [ListItemID] = @ListItemID");

            // The StringBuilder holds only fixed text; the two IDs go in as parameters.
            return DataContext.Database.ExecuteScalar<int>(sql.ToString(),
                        DataContext.Database.CreateParameter("AttributeID", DbType.Int32, attributeID),
                        DataContext.Database.CreateParameter("ListItemID", DbType.Int32, listItemID));
        }

        /// <summary>
        /// Rebuilds four tables as a chain inside one transaction. Each INSERT reads the table
        /// filled by the one before it, so the statements must keep this order.
        /// </summary>
        public void PrepareCylerexCustomersCounters(int BEAttributeID, int IAttributeID, int GAttributeID)
        {
            try
            {
                DataContext.Database.BeginTransaction();

                // All four tables are emptied first so the rebuild never adds to earlier results.
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_CylerexDetails]");
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_CylerexGrouped1]");
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_CylerexGrouped2]");
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_CylerexResults]");

                // Counts customers for each combination of group item, insegna item and big-event
                // item. The inner joins drop any customer that lacks a link for one of the three
                // attributes. A customer with two items under one attribute adds to each
                // combination.
                DataContext.Database.ExecuteNonQuery(@"
                INSERT INTO [_CylerexDetails]([GruppoID], [InsegnaID], [BigEventID], [Nr])
                   select gl.ListItemID, il.ListItemID, bl.ListItemID, count(*)
                   from [_CustomerListItemLinks] bl
                   inner join [_CustomerListItemLinks] il on bl.CustomerID = il.CustomerID and il.AttributeID = @IAttributeID
                   inner join [_CustomerListItemLinks] gl on bl.CustomerID = gl.CustomerID and gl.AttributeID = @GAttributeID
                   where bl.AttributeID = @BEAttributeID
                   group by gl.ListItemID, il.ListItemID, bl.ListItemID",
                            DataContext.Database.CreateParameter("BEAttributeID", DbType.Int32, BEAttributeID),
                            DataContext.Database.CreateParameter("IAttributeID", DbType.Int32, IAttributeID),
                            DataContext.Database.CreateParameter("GAttributeID", DbType.Int32, GAttributeID));

                // Spreads each detail row over four columns. Nr goes into the column whose fixed
                // BigEventID matches and the other three get 0. Rows with any other BigEventID get
                // zeros in all four.
                DataContext.Database.ExecuteNonQuery(@"
                INSERT INTO [_CylerexGrouped1]([GruppoID], [InsegnaID], Potenziale, Concordato, Allestito, ExecutionOK)
                    select 
                            GruppoID,
                            InsegnaID, 
                            case when BigEventID = 258 then Nr else 0 end as Potenziale,
                            case when BigEventID = 259 then Nr else 0 end as Concordato,
                            case when BigEventID = 260 then Nr else 0 end as Allestito,
                            case when BigEventID = 261 then Nr else 0 end as ExecutionOK
                    from [_CylerexDetails]");

                // Collapses the spread rows into one row per GruppoID and InsegnaID. For example,
                // a row of 5 in the first column and a row of 3 in the second, for the same pair,
                // sum to one row with 5 and 3 and zeros elsewhere.
                DataContext.Database.ExecuteNonQuery(@"
                INSERT INTO [_CylerexGrouped2]([GruppoID], [InsegnaID], Potenziale, Concordato, Allestito, ExecutionOK)
                    select
                            GruppoID,
                            InsegnaID,
                            sum(Potenziale) as Potenziale,
                            sum(Concordato) as Concordato,
                            sum(Allestito) as Allestito,
                            sum(ExecutionOK) as ExecutionOK
                    from [_CylerexGrouped1]
                    group by GruppoID, InsegnaID");

                // Adds the names of both list items. The joins keep only rows whose insegna item
                // belongs to IAttributeID and whose group item belongs to GAttributeID.
                DataContext.Database.ExecuteNonQuery(@"
                INSERT INTO [_CylerexResults](ID, Name, InsegnaID, Insegna, Potenziale, Concordato, Allestito, ExecutionOK)
                   select gg.ID,
                          gg.Name,
                          i.ID,
                          i.Name,
                          g.Potenziale, g.Concordato, g.Allestito, g.ExecutionOK 
                   from 
                          [_CustomerListItems] i
                          inner join [_CylerexGrouped2] g
                                 on i.ID = g.InsegnaID
                          inner join [_CustomerListItems] gg
                                 on gg.ID = g.GruppoID and gg.AttributeID = @GAttributeID
                    where i.AttributeID = @IAttributeID 
                    order by InsegnaID",
                                DataContext.Database.CreateParameter("IAttributeID", DbType.Int32, IAttributeID),
                                DataContext.Database.CreateParameter("GAttributeID", DbType.Int32, GAttributeID));

                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        #endregion
        
        #region Internal Methods

        /// <summary>
        /// Does nothing when no positively numbered row has a SyncTime. Otherwise it removes
        /// negative-CustomerID rows older than two hours before the latest such SyncTime. If that
        /// latest time is T, a negative row stamped at T minus three hours is deleted, while one at
        /// T minus one hour is kept.
        /// </summary>
        internal static void DeleteSynchronizedCreditController()
        {            
            DateTime? lastSynchronizedCreditControllerTime = DataContext.Database.ExecuteScalar<DateTime?>("SELECT MAX([SyncTime]) FROM [_CreditController] WHERE [CustomerID] > 0");
            if (lastSynchronizedCreditControllerTime.HasValue)
            {
                lastSynchronizedCreditControllerTime = lastSynchronizedCreditControllerTime.Value.AddHours(-2);
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_CreditController] WHERE [CustomerID] < 0 AND [SyncTime] < @syncTime", DataContext.Database.CreateParameter("syncTime", DbType.DateTime, lastSynchronizedCreditControllerTime.Value));
            }
        }

        /// <summary>
        /// Removes employee links for negative customer IDs that no longer exist in [_Customers].
        /// Links to positive IDs are never touched.
        /// </summary>
        internal static void DeleteSynchronizedEmployeeLinks()
        {
            DataContext.Database.ExecuteNonQuery(@"DELETE FROM [_CustomerEmployeeLinks] 
                  WHERE [CustomerID] < 0 AND [CustomerID] NOT IN (SELECT [ID] FROM [_Customers])");            
        }

        /// <summary>
        /// SettingNames.GetSettingName picks the column. Only rows with a matching customer
        /// expression and the requested Main flag count, and ordering by Position decides which row
        /// the scalar read returns when several match.
        /// </summary>
        internal static int GetUnpaidValidationValue(UnpaidValidationMode validationMode, UnpaidValidationType validationType, bool main)
        {
            string query = string.Format(@"
                SELECT [_UnpaidValidation].[{0}] FROM [_UnpaidValidation]
                INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_UnpaidValidation].[CustomerExpressionID]
                WHERE [_UnpaidValidation].[Main] = @main
                ORDER BY [_UnpaidValidation].[Position]", SettingNames.GetSettingName(validationMode, validationType));
            return DataContext.Database.ExecuteScalar<int>(query, DataContext.Database.CreateParameter("main", DbType.Boolean, main));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies changed fiscal fields from the owner to every customer with that OwnerID, sets
        /// [_Dirty] on the updated rows and returns the total rows affected. One customer can be
        /// counted up to three times, once per updated field.
        /// </summary>
        private int UpdateCustomersFiscalInformation(Customer owner, Customer.FiscalInformation originalOwnerFiscalInfo)
        {
            int count = 0;

            // RegistrationNo is copied only when the CustomerCodeValidation setting is true. Even
            // then, only rows that still hold the owner's old registration number are changed.
            if (owner.RegistrationNo != originalOwnerFiscalInfo.RegistrationNo && ApplicationContext.Current.GetSetting<bool>("CustomerCodeValidation", false))
            {
                using (DbCommand cmdUpdate = DataContext.Database.CreateSqlStringCommand(@"UPDATE [_Customers] SET [_Dirty] = 1, [RegistrationNo] = @RegistrationNo WHERE [OwnerID] = @OwnerID AND [RegistrationNo] = @OriginalRegistrationNo"))
                {
                    count += DataContext.Database.ExecuteNonQuery(cmdUpdate,
                        DataContext.Database.CreateParameter("RegistrationNo", DbType.String, owner.RegistrationNo),
                        DataContext.Database.CreateParameter("OwnerID", DbType.Int32, owner.ID),
                        DataContext.Database.CreateParameter("OriginalRegistrationNo", DbType.String, originalOwnerFiscalInfo.RegistrationNo));
                }
            }

            // UniqueCode overwrites every customer of the owner, whatever value each one currently
            // holds.
            if (owner.UniqueCode != originalOwnerFiscalInfo.UniqueCode)
            {
                using (DbCommand cmdUpdate = DataContext.Database.CreateSqlStringCommand(@"UPDATE [_Customers] SET [_Dirty] = 1, [UniqueCode] = @UniqueCode WHERE [OwnerID] = @OwnerID"))
                {
                    count += DataContext.Database.ExecuteNonQuery(cmdUpdate,
                        DataContext.Database.CreateParameter("UniqueCode", DbType.String, owner.UniqueCode),
                        DataContext.Database.CreateParameter("OwnerID", DbType.Int32, owner.ID));
                }
            }

            // FiscalCode follows the same rule as UniqueCode. The != test compares string values,
            // so a change in letter case counts as a change.
            if (owner.FiscalCode != originalOwnerFiscalInfo.FiscalCode)
            {
                using (DbCommand cmdUpdate = DataContext.Database.CreateSqlStringCommand(@"UPDATE [_Customers] SET [_Dirty] = 1, [FiscalCode] = @FiscalCode WHERE [OwnerID] = @OwnerID"))
                {
                    count += DataContext.Database.ExecuteNonQuery(cmdUpdate,
                        DataContext.Database.CreateParameter("FiscalCode", DbType.String, owner.FiscalCode),
                        DataContext.Database.CreateParameter("OwnerID", DbType.Int32, owner.ID));
                }
            }

            return count;
        }
        #endregion
    }
}
