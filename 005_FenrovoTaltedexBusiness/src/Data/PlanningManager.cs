/*
 * Reads and maintains an employee's weekly visit planning, stored as one _Plannings row per week
 * and one _PlanningItems row per customer and day. GetOrCreatePlanningID finds the planning that
 * covers a date, inserting one when none exists, and returns int.MaxValue when it inserts nothing;
 * every other entry point works on that planning ID plus a day ID. GetUnvisitedCustomers collects
 * the previous day's open visits, and CopyUnvisitedCustomers moves them to today, flagging both
 * rows. Customer lists are built from a base select plus joins, filter clauses and a fixed ORDER
 * BY. AddPlanningInfo and RemovePlanningInfo set or clear ExplicitNextVisit on a single item and
 * renumber positions after a deletion.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Implements IPlanningManager by sending every query through the static DataContext.Database;
    /// the class declares no fields, so calls share state only through the database.
    /// </summary>
    internal class PlanningManager : TaltedexManager, IPlanningManager
    {



        #region IPlanningManager members

        public int GetCurrentPlanningID(int employeeID)
        {
            // Resolves or creates the planning whose week contains today; callers must treat
            // int.MaxValue as meaning that no planning exists.
            return GetOrCreatePlanningID(employeeID, DateTime.Today);
        }

        public int GetUnvisitedCustomersCount(int planningID)
        {
            // On Mondays nothing is reported, which matches CopyUnvisitedCustomers skipping
            // Mondays, so the count never promises a copy that will not happen.
            if (DateTime.Today.DayOfWeek == DayOfWeek.Monday) {
                return 0;
            }

            var unvisitedCustomers = GetUnvisitedCustomers(planningID);
            return unvisitedCustomers.Count;
        }


        public void CopyUnvisitedCustomers(int planningID, int employeeID)
        {
            // Pas le lundi
            if (DateTime.Today.DayOfWeek == DayOfWeek.Monday) {
                return;
            }

            // The previous day is taken as currentDayID minus one inside the same planning, so
            // only days after the first one can have a predecessor here.
            byte currentDayID = DateTimeUtils.GetDayID(DateTime.Today.DayOfWeek);
            var unvisitedCustomers = GetUnvisitedCustomers(planningID);
            if (unvisitedCustomers.Count == 0) {
                return;
            }

            // Si un client non visité existe dans le planning du jour, on met simplement à jour son masque,
            // sinon on copie son planning
            var command = DataContext.Database.CreateSqlStringCommand(
                @"
                UPDATE [_PlanningItems] SET [_Dirty] = @dirty, [VisitedMask] = @previousVisitedMask
                WHERE [PlanningID] = @currentPlanningID AND [DayID] = @previousDayID AND [CustomerID] = @customerID;

                INSERT INTO [_PlanningItems]([_Dirty], [PlanningID], [DayID], [CustomerID], [EmployeeID], [Position], [VisitedMask])
                VALUES(@dirty, @currentPlanningID, @currentDayID, @customerID, @employeeID, @position, @currentVisitedMask)
            ");
            DataContext.Database.AddParameter(command, "dirty", DbType.Boolean, true);
            DataContext.Database.AddParameter(command, "currentPlanningID", DbType.Int32, planningID);
            DataContext.Database.AddParameter(command, "previousDayID", DbType.Byte, currentDayID - 1);
            DataContext.Database.AddParameter(command, "currentDayID", DbType.Byte, currentDayID);
            // These five parameters are declared without values and filled in for each customer
            // inside the loop, so the same command is reused.
            DataContext.Database.AddParameter(command, "customerID", DbType.Int32);
            DataContext.Database.AddParameter(command, "employeeID", DbType.Int32);
            DataContext.Database.AddParameter(command, "position", DbType.Int32);
            DataContext.Database.AddParameter(command, "previousVisitedMask", DbType.Int16);
            DataContext.Database.AddParameter(command, "currentVisitedMask", DbType.Int16);

            try {
                // New items are appended after today's existing ones: with 4 items already planned
                // today and 2 carried customers, the carried customers get positions 5 and 6.
                int position = DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_PlanningItems] WHERE [PlanningID] = @PlanningID AND [DayID] = @DayID", 
                    DataContext.Database.CreateParameter("PlanningID", DbType.Int32, planningID),
                    DataContext.Database.CreateParameter("DayID", DbType.Byte, currentDayID));
                // The whole batch runs in one transaction, so a failure partway through leaves
                // neither the moved flags nor the new rows from earlier iterations in place.
                DataContext.Database.BeginTransaction();
                foreach (var customer in unvisitedCustomers) {
                    command.Parameters["@customerID"].Value = customer.Key;
                    command.Parameters["@employeeID"].Value = employeeID;
                    command.Parameters["@position"].Value = ++position;
                    // Each row keeps the flags it already had and gains a direction flag: the old
                    // row gains MovedToNextDay, which also keeps it out of later
                    // GetUnvisitedCustomers calls, and the new row gains MovedFromPrevDay.
                    command.Parameters["@previousVisitedMask"].Value = Convert.ToInt16(customer.Value | VisitedMask.MovedToNextDay);
                    command.Parameters["@currentVisitedMask"].Value = Convert.ToInt16(customer.Value | VisitedMask.MovedFromPrevDay);
                    DataContext.Database.ExecuteNonQuery(command);
                }
                DataContext.Database.CommitTransaction();
            }
            catch (Exception) {
                // The exception is rethrown after the rollback, so callers still see the failure.
                DataContext.Database.RollbackTransaction();
                throw;
            }
            finally {
                command.Dispose();
            }
        }


        /// <summary>
        /// Returns fully loaded Customer objects planned for the given day and planning, limited to
        /// customers linked to the employee, in their stored visit order.
        /// </summary>
        public List<Customer> GetPlannedCustomers(byte dayID, int planningID, int employeeID)
        {
            List<Customer> result = new List<Customer>();

            StringBuilder sql = new StringBuilder(Customer.GetSelectQuery());
            sql.AppendLine(" INNER JOIN [_PlanningItems] ON [_PlanningItems].[CustomerID] = [_Customers].[ID]");
            sql.AppendLine(" INNER JOIN [_CustomerEmployeeLinks] ON [_CustomerEmployeeLinks].[CustomerID] = [_Customers].[ID]");
            sql.AppendLine(" WHERE [_PlanningItems].[PlanningID] = @CurrentPlanningID AND [_PlanningItems].[DayID] = @DayID AND [_CustomerEmployeeLinks].[EmployeeID] = @EmployeeID");
            sql.AppendLine(" ORDER BY [_PlanningItems].[Position]");
            using (DbCommand command = DataContext.Database.CreateSqlStringCommand(sql.ToString())) {
                DataContext.Database.AddParameter(command, "CurrentPlanningID", DbType.Int32, planningID);
                DataContext.Database.AddParameter(command, "DayID", DbType.Byte, dayID);
                DataContext.Database.AddParameter(command, "EmployeeID", DbType.Int32, employeeID);
                using (IDataReader reader = DataContext.Database.ExecuteReader(command)) {
                    while (reader.Read()) {
                        result.Add(Customer.CreateFromRecord(reader));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns customers linked to the employee whose PropertiesMask lacks the
        /// PlannedOnCurrentWeek bit. The optional filter may append its own joins and WHERE
        /// clauses, and the result is sorted through a fixed set of column names.
        /// </summary>
        public BusinessObjectConnector<CustomerInfo> GetUnplannedCustomers(int employeeID, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            // Clients non-planifiés et dont l'employé est responsable
            var sql = new StringBuilder(CustomerInfo.GetSelectWithLastVisitInfoQuery());
            var tables = new List<string>(new[] { " INNER JOIN [_CustomerEmployeeLinks] ON [_CustomerEmployeeLinks].[CustomerID] = [_Customers].[ID]" });
            var clauses = new List<string>(new[] {
                "[_CustomerEmployeeLinks].[EmployeeID] = @employeeID",
                "([_Customers].[PropertiesMask] & @unplannedMask <> @unplannedMask)" });
            // The lists are passed by ref so that AddClauses can add to them, and also replace
            // them; with a null filter only the two base clauses apply.
            filterInfo?.AddClauses(ref tables, ref clauses);
            foreach (string table in tables) {
                sql.AppendLine(table);
            }
            sql.AppendFormat(" WHERE {0}", string.Join(" AND ", clauses.ToArray()));

            // Tri
            string sortExpression = string.Empty;
            string sortDirection = string.Empty;
            // With no sort, or an Unknown direction, the order falls back to name ascending.
            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.Unknown) {
                sortExpression = "[_Customers].[Name]";
                sortDirection = "ASC";
            }
            else {
                // Only the two known property names produce SQL text, so the caller's property
                // name never reaches the query. Any other name leaves sortExpression empty, and no
                // ORDER BY is added.
                switch (sortDescriptor.PropertyName) {
                    case "LastVisitDate":
                        sortExpression = "[_LastVisitInfo].[Date]";
                        break;
                    case "Name":
                        sortExpression = "[_Customers].[Name]";
                        break;
                }
                sortDirection = sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC";
            }
            if (!string.IsNullOrEmpty(sortExpression)) {
                sql.Append(" ORDER BY " + sortExpression + " " + sortDirection + " ");
            }

            DbCommand command = DataContext.Database.CreateSqlStringCommand(sql.ToString());
            DataContext.Database.AddParameter(command, "employeeID", DbType.Int32, employeeID);
            // The flag enum is narrowed to Int16 to match the type used for the PropertiesMask
            // comparison.
            DataContext.Database.AddParameter(command, "unplannedMask", DbType.Int16, Convert.ToInt16(CustomerProperties.PlannedOnCurrentWeek));
            // Filter parameters are bound only when their value is set; their names must match the
            // placeholders in the clauses that AddClauses added, or the query will fail to bind.
            if (filterInfo != null) {
                if (filterInfo.ExcludedCustomerID != null) {
                    DataContext.Database.AddParameter(command, "CustomerID", DbType.Int32, filterInfo.ExcludedCustomerID.Value);
                }
            }
            if (!string.IsNullOrEmpty(filterInfo?.SearchText)) {
                DataContext.Database.AddParameter(command, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));
            }
            // The command is handed to GetConnector and is not disposed here.
            return DataContext.Database.GetConnector<CustomerInfo>(command);
        }

        /// <summary>
        /// Works like GetUnplannedCustomers, but joins _PlanningItems to restrict the result to one
        /// planning day. By default it keeps the planned visit order (Position ascending) rather
        /// than sorting by name.
        /// </summary>
        public BusinessObjectConnector<CustomerInfo> GetPlannedCustomers(byte dayID, int planningID, int employeeID, CustomersFilterInfo filterInfo, PropertySortDescriptor sortDescriptor)
        {
            var sql = new StringBuilder(CustomerInfo.GetSelectWithLastVisitInfoQuery());
            var tables = new List<string>(new[] { "INNER JOIN [_CustomerEmployeeLinks] ON [_CustomerEmployeeLinks].[CustomerID] = [_Customers].[ID]",
                "INNER JOIN [_PlanningItems] ON [_PlanningItems].[CustomerID] = [_Customers].[ID]" });
            var clauses = new List<string>(new[] { "[_PlanningItems].[PlanningID] = @currentPlanningID", 
                "[_PlanningItems].[DayID] = @dayID",
                "[_CustomerEmployeeLinks].[EmployeeID] = @employeeID" });
            // Filter joins and clauses are added after the planning joins, so all of them are
            // ANDed with the planning, day and employee conditions.
            filterInfo?.AddClauses(ref tables, ref clauses);

            foreach (string table in tables) {
                sql.AppendLine(table);
            }
            sql.AppendFormat(" WHERE {0}", string.Join(" AND ", clauses.ToArray()));

            // Tri
            string sortExpression = string.Empty;
            string sortDirection = string.Empty;
            if (sortDescriptor == null || sortDescriptor.Direction == SortDirection.Unknown) {
                // Unlike the unplanned list, the default order here is the planned position.
                sortExpression = "[_PlanningItems].[Position]";
                sortDirection = "ASC";
            }
            else {
                switch (sortDescriptor.PropertyName) {
                    case "LastVisitDate":
                        sortExpression = "[_LastVisitInfo].[Date]";
                        break;
                    case "Name":
                        sortExpression = "[_Customers].[Name]";
                        break;
                }
                sortDirection = sortDescriptor.Direction == SortDirection.Descending ? "DESC" : "ASC";
            }
            if (!string.IsNullOrEmpty(sortExpression)) {
                sql.Append(" ORDER BY " + sortExpression + " " + sortDirection + " ");
            }

            DbCommand command = DataContext.Database.CreateSqlStringCommand(sql.ToString());
            // Parameter names must match the @currentPlanningID, @dayID and @employeeID
            // placeholders in the base clauses above.
            DataContext.Database.AddParameter(command, "currentPlanningID", DbType.Int32, planningID);
            DataContext.Database.AddParameter(command, "dayID", DbType.Byte, dayID);
            DataContext.Database.AddParameter(command, "employeeID", DbType.Int32, employeeID);
            if (filterInfo != null) {
                if (filterInfo.ExcludedCustomerID != null) {
                    DataContext.Database.AddParameter(command, "CustomerID", DbType.Int32, filterInfo.ExcludedCustomerID.Value);
                }
            }
            if (!string.IsNullOrEmpty(filterInfo?.SearchText)) {
                DataContext.Database.AddParameter(command, "searchText", DbType.String, DataContext.Database.PrepareFilterText(filterInfo.SearchText, false, true));
            }
            return DataContext.Database.GetConnector<CustomerInfo>(command);
        }

        public int GetPlanningItemsCount(int planningID, int dayID)
        {
            // Counts every item of the day in the planning, whatever its visit flags; the result
            // is 0 when the planning ID does not exist.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_PlanningItems] WHERE [PlanningID] = @PlanningID AND [DayID] = @dayID", 
                DataContext.Database.CreateParameter("dayID", DbType.Byte, dayID),
                DataContext.Database.CreateParameter("PlanningID", DbType.Int32, planningID));
        }


        public int GetPlanningItemsCount(int planningID, int dayID, VisitedMask visitedMask)
        {
            // An item is counted only when its mask contains every bit of visitedMask. For
            // example, asking for Visited combined with MovedFromPrevDay skips items that have
            // only one of the two flags, and a zero mask matches every item of the day.
            return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_PlanningItems] WHERE [PlanningID] = @planningID AND [DayID] = @dayID AND ([VisitedMask] & @visitedMask) = @visitedMask",
                    DataContext.Database.CreateParameter("planningID", DbType.Int32, planningID),
                    DataContext.Database.CreateParameter("dayID", DbType.Int32, dayID),
                    DataContext.Database.CreateParameter("visitedMask", DbType.Int16, visitedMask));
        }
        #endregion

        private static int GetOrCreatePlanningID(int employeeID, DateTime date)
        {
            // int.MaxValue is the sentinel returned when no planning is found and none is
            // inserted.
            int planningID = int.MaxValue;

            // julianday gives the day difference between the requested date and each StartDate; a
            // planning is accepted when the date falls 0 to 6 days after its start. A StartDate
            // three days earlier gives 3 and matches, while one seven days earlier gives 7 and
            // does not. The newest StartDate is ordered first.
            int? planningIDObj = DataContext.Database.ExecuteScalar<int?>("SELECT [ID] FROM [_Plannings] WHERE [EmployeeID] = @EmployeeID AND CAST(julianday(@Date) - julianday([StartDate]) AS INTEGER) BETWEEN 0 AND 6 ORDER BY [StartDate] DESC",
                new[] {
                    DataContext.Database.CreateParameter("EmployeeID", DbType.Int32, employeeID),
                    DataContext.Database.CreateParameter("Date", DbType.Date, date.Date)
                });
            if (!planningIDObj.HasValue) {
                DateTime firstBusinessDayOfWeek = DateTimeUtils.GetFirstBusinessDayOfWeek(date);
                // A planning is inserted only when the week's first business day is at most 7 days
                // after today. Past weeks give a negative difference and are always created, while
                // a date several weeks ahead returns the sentinel without touching the database.
                if (firstBusinessDayOfWeek.Subtract(DateTime.Today).Days <= 7) {
                    // The new ID comes from DbCounter rather than from the database, so it is
                    // known before the INSERT and can be returned directly.
                    planningID = DbCounter.Current.GetNextValue();
                    DataContext.Database.ExecuteNonQuery("INSERT INTO [_Plannings]([_Dirty], [ID], [EmployeeID], [StartDate], [BOAGenerated]) VALUES (@Dirty, @ID, @EmployeeID, @StartDate, @BOAGenerated)",
                        new[] {
                            DataContext.Database.CreateParameter("Dirty", DbType.Boolean, true),
                            DataContext.Database.CreateParameter("ID", DbType.Int32, planningID),
                            DataContext.Database.CreateParameter("EmployeeID", DbType.Int32, employeeID),
                            DataContext.Database.CreateParameter("StartDate", DbType.DateTime, firstBusinessDayOfWeek.Date),
                            DataContext.Database.CreateParameter("BOAGenerated", DbType.Boolean, false)
                        });
                }
            }
            else {
                planningID = planningIDObj.Value;
            }

            return planningID;
        }


        /// <summary>
        /// Maps each customer ID to the current mask of the previous day's item that is not flagged
        /// Visited or MovedToNextDay, and whose customer has no item today. Dictionary.Add throws
        /// if the previous day holds the same customer twice.
        /// </summary>
        private static Dictionary<int, VisitedMask> GetUnvisitedCustomers(int planningID)
        {
            byte currentDayID = DateTimeUtils.GetDayID(DateTime.Today.DayOfWeek);
            var parameters = new[] {
                DataContext.Database.CreateParameter("currentPlanningID", DbType.Int32, planningID),
                DataContext.Database.CreateParameter("currentDayID", DbType.Byte, currentDayID),
                DataContext.Database.CreateParameter("previousDayID", DbType.Byte, currentDayID - 1),
                DataContext.Database.CreateParameter("maskVisited", DbType.Int16, Convert.ToInt16(VisitedMask.Visited)),
                // on exclut des clients qui ont été visités (RDV)
                DataContext.Database.CreateParameter("maskMovedToNextDay", DbType.Int16, Convert.ToInt16(VisitedMask.MovedToNextDay))
            };

            Dictionary<int, VisitedMask> result = new Dictionary<int, VisitedMask>();
            using (IDataReader reader = DataContext.Database.ExecuteReader(
                  @"SELECT [CustomerID], [VisitedMask] FROM [_PlanningItems]
                  WHERE [PlanningID] = @currentPlanningID AND [DayID] = @previousDayID
                        AND ([VisitedMask] & @maskVisited) <> @maskVisited
                        AND ([VisitedMask] & @maskMovedToNextDay) <> @maskMovedToNextDay
                        AND [CustomerID] NOT IN (SELECT [CustomerID] FROM [_PlanningItems] WHERE [PlanningID] = @currentPlanningID AND [DayID] = @currentDayID)",
                parameters)) {
                while (reader.Read()) {
                    // The raw Int16 mask is cast back to VisitedMask so that callers can OR
                    // further flags into it.
                    result.Add(reader.GetInt32(0), (VisitedMask)reader.GetInt16(1));
                }
            }

            return result;
        }


        /// <summary>
        /// Replaces the whole mask of one item, without merging with the old value, and marks the
        /// row dirty. If no item matches planning, customer and day, nothing changes.
        /// </summary>
        internal static void UpdateCustomerVisitInfo(int customerID, byte dayID, int planningID, VisitedMask visitedMask)
        {
            DataContext.Database.ExecuteNonQuery("UPDATE [_PlanningItems] SET [_Dirty] = @Dirty, [VisitedMask] = @VisitedMask " +
                "WHERE [PlanningID] = @PlanningID AND [CustomerID] = @CustomerID AND [DayID] = @DayID",
                    DataContext.Database.CreateParameter("Dirty", DbType.Boolean, true),
                    DataContext.Database.CreateParameter("PlanningID", DbType.Int32, planningID),
                    DataContext.Database.CreateParameter("CustomerID", DbType.Int32, customerID),
                    DataContext.Database.CreateParameter("DayID", DbType.Byte, dayID),
                    DataContext.Database.CreateParameter("VisitedMask", DbType.Int16, visitedMask)
                );
        }


        internal static void RemovePlanningInfo(int customerID, int employeeID, DateTime date)
        {
            // This call can insert a planning row even though the method only removes information.
            int planningID = GetOrCreatePlanningID(employeeID, date);
            if (planningID == int.MaxValue) {
                return;
            }
            byte dayID = DateTimeUtils.GetDayID(date.DayOfWeek);
            CustomerPlanningInfo planningInfo = CustomerPlanningInfo.GetPlanningInfo(customerID, dayID, planningID);
            if (planningInfo != null) {
                int position = planningInfo.Position;
                // A row that is not Dirty, or that carries flags other than ExplicitNextVisit, is
                // kept with only that flag cleared. A Dirty row whose only flag, if any, is
                // ExplicitNextVisit is deleted.
                if (!planningInfo.Dirty || (planningInfo.VisitedMask & ~VisitedMask.ExplicitNextVisit) != 0) {
                    planningInfo.VisitedMask &= ~VisitedMask.ExplicitNextVisit;
                }
                else {
                    planningInfo.SetDeleted();
                }
                // Save's return value decides the renumbering below: the code takes a null result
                // to mean the row was deleted.
                planningInfo = CustomerPlanningInfo.Save(planningInfo);

                // on réordonne les rendez-vous si besoin
                if (planningInfo == null) {
                    // Closes the gap left by the deleted item: with positions 1 to 5 and position
                    // 3 removed, items 4 and 5 become 3 and 4. The UPDATE does not touch _Dirty.
                    DataContext.Database.ExecuteNonQuery("UPDATE [_PlanningItems] SET [Position] = [Position] - 1 " +
                          "WHERE [PlanningID] = @planningID AND [DayID] = @dayID AND [EmployeeID] = @employeeID AND [Position] > @position",
                          DataContext.Database.CreateParameter("planningID", DbType.Int32, planningID),
                          DataContext.Database.CreateParameter("dayID", DbType.Byte, dayID),
                          DataContext.Database.CreateParameter("employeeID", DbType.Int32, employeeID),
                          DataContext.Database.CreateParameter("position", DbType.Int32, position));
                }
            }
        }


        /// <summary>
        /// Ensures that the customer has an item on that date's planning day carrying
        /// ExplicitNextVisit, creating the planning and the item as needed. If
        /// GetOrCreatePlanningID returns the sentinel, nothing is written.
        /// </summary>
        internal static void AddPlanningInfo(int customerID, int employeeID, DateTime date)
        {
            // Si le client à planifier existe déjà dans un planning, on le met à jour si son masque ne contient pas
            // déja ExplicitNextVisit, sinon il est créé.
            int planningID = GetOrCreatePlanningID(employeeID, date);
            if (planningID == int.MaxValue) {
                return;
            }
            byte dayID = DateTimeUtils.GetDayID(date.DayOfWeek);
            CustomerPlanningInfo planningInfo = CustomerPlanningInfo.GetOrCreatePlanningInfo(customerID, dayID, planningID, employeeID, VisitedMask.ExplicitNextVisit, false);
            // The flag is ORed in again because GetOrCreatePlanningInfo may return an existing
            // item without it; the other flags are kept, and a flag already set stays unchanged.
            planningInfo.VisitedMask |= VisitedMask.ExplicitNextVisit;
            CustomerPlanningInfo.Save(planningInfo);
        }

    }
}
