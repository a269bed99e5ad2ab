/*
 * Reads and updates employee, control and distributor-customer data by running SQL strings and
 * business-object helpers on the shared DataContext.Database. Scalar query results are turned into
 * strings or ints with TypeHelper.ConvertValue. StartControl and SaveMappings each wrap several
 * saves in one transaction that is committed at the end, or rolled back with the exception
 * rethrown. GetDistributorsForMapping builds a selection list headed by a zero-ID "all" item, and
 * GetDistributorCustomers treats a distributor ID of zero as no distributor filter.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Supervisors;
using Fenrovo.Taltedex.Business.Properties;


namespace Fenrovo.Taltedex.Business.Data
{
    internal class OrganizationManager : TaltedexManager, IOrganizationManager
    {
        #region Public Methods

        public EmployeeInfo GetCurrentEmployeeInfo()
        {
            return EmployeeInfo.GetInstance();
        }

        public string GetEmployeeName(int employeeID)
        {
            string query = "SELECT [Name] FROM [_Employees] WHERE [ID] = @employeeID";
            return (string)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar(query,
                                                        DataContext.Database.CreateParameter("@employeeID", System.Data.DbType.Int32, employeeID)), typeof(string));
        }
        /// <summary>
        /// Counts employees whose PropertiesMask has all three lowest bits set, so a mask of 15
        /// matches but a mask of 5 does not; any such row gives true.
        /// </summary>
        public static bool HasSubordinates()
        {
            string query = "SELECT COUNT([ID]) FROM [_Employees] WHERE [PropertiesMask] & 7 = 7";
            return (int)TypeHelper.ConvertValue(DataContext.Database.ExecuteScalar(query), typeof(int)) > 0;
        }

        public int GetOpenControlsNumber()
        {
            string query = @"SELECT COUNT([_Controls].[ID]) 
                    FROM [_Employees] 
                    INNER JOIN [_Controls] ON [_Employees].[ID] = [_Controls].[EmployeeID] 
                    WHERE [_Controls].[ControlStatusID] <> @ControlStatusID";
            // Only controls joined to an existing employee row and not in the Finished status are
            // counted; a null scalar result gives 0.
            object value = DataContext.Database.ExecuteScalar(query, DataContext.Database.CreateParameter("@ControlStatusID", System.Data.DbType.Int32, ControlStatus.Finished));
            if (value != null)
            {
                return (int)TypeHelper.ConvertValue(value, typeof(int));
            }
            return 0;
        }

        /// <summary>
        /// With the inner join, controls whose EmployeeID matches no employee row are left out of
        /// the count.
        /// </summary>
        public int GetControlsNumber()
        {
            string query = @"SELECT COUNT([_Controls].[ID]) 
                    FROM [_Employees] 
                    INNER JOIN [_Controls] ON [_Employees].[ID] = [_Controls].[EmployeeID]";
            object value = DataContext.Database.ExecuteScalar(query);
            if (value != null)
            {
                return (int)TypeHelper.ConvertValue(value, typeof(int));
            }
            return 0;
        }

        public void StartControl(int employeeID)
        {
            try
            {
                // Both status changes below run in one transaction, so either both are stored or,
                // on an exception, neither is.
                DataContext.Database.BeginTransaction();
                // The first Started control of any other employee found here is set to status 4
                // before this employee's control is touched; only that one match is changed.
                Control control = Control.GetList(
                    Control.PropertyEquals("ControlStatusID", ControlStatus.Started)
                    .And(Control.PropertyNotEquals("EmployeeID", employeeID))).FirstOrDefault();
                if (control != null)
                {
                    control.ControlStatusID = 4;
                    Control.Save(control);
                }
                // The employee's first control with status 2 or 4 is moved to status 3; if none
                // exists, nothing is saved and the commit is empty.
                control = Control.GetList(Control.PropertyEquals("EmployeeID", employeeID)
                        .And(Control.PropertyIn("ControlStatusID", new int[] { 2, 4 })))
                    .FirstOrDefault();
                if (control != null)
                {
                    control.ControlStatusID = 3;
                    Control.Save(control);
                }
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        public List<NamedItem> GetDistributorsForMapping()
        {
            // The zero-ID "all" entry always sits at index 0, ahead of the distributors read
            // below.
            List<NamedItem> result = new List<NamedItem>
            {
                new NamedItem(0, Resources.CommonTexts_AllM)
            };
            // The inner join with DISTINCT keeps only distributors that have at least one
            // distributor customer, each listed once and sorted by name.
            string queryDistributors = @"SELECT DISTINCT [_Distributors].[ID], [_Distributors].[Name], [_Distributors].[StatusMask] FROM [_Distributors]
                                    INNER JOIN [_DistributorCustomers] ON [_DistributorCustomers].[DistributorID] = [_Distributors].[ID] ORDER BY [_Distributors].[Name] ASC";
            using (DbCommand cmd = DataContext.Database.CreateSqlStringCommand(queryDistributors))
            {
                using (System.Data.IDataReader dr = DataContext.Database.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        NamedItem distributorInfo = new NamedItem(dr.GetInt32(0), dr.GetString(1));
                        result.Add(distributorInfo);
                    }
                }
            }
            // A count of 1 means no distributor rows were read, so the lone "all" entry is removed
            // and an empty list is returned.
            if (result.Count > 1)
            {
                return result;
            }
            result.Clear();
            return result;
        }

        public BusinessObjectConnector<DistributorCustomer> GetDistributorCustomers(int distributorID, bool mapped, string name, bool searchByAddress)
        {
            StringBuilder query = new StringBuilder(DistributorCustomer.GetSelectQuery());
            // mapped picks rows already linked to a customer (CustomerID NOT NULL) or rows not yet
            // linked.
            query.AppendFormat(" WHERE [_DistributorCustomers].[CustomerID] IS {0}NULL", mapped ? "NOT " : "");
            // A distributorID of 0 (the "all" entry) or less adds no distributor condition.
            if (distributorID > 0)
            {
                query.Append(" AND [_DistributorCustomers].[DistributorID] = @distributorID");
            }
            if (!String.IsNullOrEmpty(name))
            {
                // One @name parameter is matched against the row name and owners.[Name], and also
                // against address and city when searchByAddress is set.
                query.AppendFormat(" AND ([_DistributorCustomers].[Name] LIKE @name OR owners.[Name] LIKE @name{0})"
                    , searchByAddress ? " OR [_DistributorCustomers].[Address] LIKE @name OR [_DistributorCustomers].[City] LIKE @name" : "");
            }
            DbCommand cmd = DataContext.Database.CreateSqlStringCommand(query.ToString());
            // Parameters are added under the same conditions as their clauses, so each placeholder
            // in the SQL has a matching parameter.
            if (distributorID > 0)
            {
                DataContext.Database.AddParameter(cmd, "distributorID", System.Data.DbType.Int32, distributorID);
            }
            if (!String.IsNullOrEmpty(name))
            {
                DataContext.Database.AddParameter(cmd, "name", System.Data.DbType.String, DataContext.Database.PrepareFilterText(name, false, true));
            }
            return DataContext.Database.GetConnector<DistributorCustomer>(cmd, true);
        }

        public void SaveMappings(List<int> distributorCustomerIDs, int? customerID)
        {
            // Every listed mapping is stored in one transaction; a failure on any ID rolls back
            // all earlier saves and rethrows. An empty list commits without changes.
            DataContext.Database.BeginTransaction();
            try
            {
                foreach (int distributorCustomerID in distributorCustomerIDs)
                {
                    DistributorCustomer dc = DistributorCustomer.GetByID(distributorCustomerID);
                    // Rows are skipped when there is nothing to change: both values null, or both
                    // equal, e.g. 7 and 7 hits continue, while 7 and null unlinks the row.
                    if (dc.CustomerID != null || customerID != null)
                    {
                        if (dc.CustomerID != null && customerID != null)
                        {
                            if ((int)dc.CustomerID == (int)customerID)
                            {
                                continue;
                            }
                        }
                        dc.CustomerID = customerID;
                        // When the link is being removed, Dirty is cleared before the record is
                        // passed to Save.
                        if (dc.CustomerID == null)
                        {
                            dc.Dirty = false;
                        }
                        DistributorCustomer.Save(dc);
                    }
                }
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }
        #endregion

    }
}
