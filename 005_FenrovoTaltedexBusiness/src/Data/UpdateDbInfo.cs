/*
 * Runs an ordered chain of local database schema migrations, each keyed by an application version.
 * A static table of UpdateDbInfo entries pairs a target version with a migration function and a
 * progress weight. UpdateDatabase skips the entries below the starting version and adds the
 * remaining weights into a progress total. It then calls each remaining migration in array order
 * through ApplyUpdate, passing the running step offset. Status and progress text go through a
 * static notifier, which UpdateDatabase stores before the first migration runs. Most migrations
 * inspect the schema first and change it only when a marker table or column is missing, so running
 * one again leaves the database as it is.
 */
using System;
using System.Linq;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.DataAccess;
using System.Threading;

namespace Fenrovo.Taltedex.Business.Data
{
    /// <summary>
    /// Describes one migration step: the version it brings the database to, the function that does
    /// the work, and how many progress units it occupies within the whole run.
    /// </summary>
    internal class UpdateDbInfo
    {
        /// <summary>
        /// Shared by all entries and assigned only in UpdateDatabase. ApplyUpdate and the older
        /// migrations call it without a null check, so it must be set before any of them run. The
        /// later migrations use Notifier?. and skip the message when it is null.
        /// </summary>
        static INexusNotifier Notifier { get; set; }
        /// <summary>
        /// Compared in UpdateDatabase with System.Version operators, which compare component by
        /// component as numbers. Because of that, 7.1.21.10110 sorts after 7.1.21.9240 even though
        /// it would sort before it as text.
        /// </summary>
        public Version ToVersion { get; private set; }
        /// <summary>
        /// The migration body, called with the offset already used by earlier entries and the total
        /// for the whole run. Its bool result is what ApplyUpdate returns.
        /// </summary>
        public Func<int, int, bool> UpdateFunc { get; private set; }
        /// <summary>
        /// Progress weight of this entry. UpdateDatabase adds it to the total and advances the
        /// offset by it after the entry runs, however many progress messages the function sends
        /// itself.
        /// </summary>
        public int Steps { get; private set; }

        /// <summary>
        /// Every instance is built in the static Updates initializer, so an exception thrown here
        /// surfaces when the class is first used, not when UpdateDatabase runs.
        /// </summary>
        public UpdateDbInfo(string version, Func<int, int, bool> updateFunc, int steps)
        {
            // Version.Parse accepts two to four numeric components and throws for a malformed
            // string; every string in Updates has four, read as major, minor, build and revision.
            this.ToVersion = Version.Parse(version);
            this.UpdateFunc = updateFunc;
            this.Steps = steps;
        }

        /// <summary>
        /// Posts a status line naming the target version, then runs the migration with the
        /// arguments passed through unchanged. The function therefore chooses where its own
        /// progress messages fall, starting from currentStep.
        /// </summary>
        public bool ApplyUpdate(int currentStep, int totalSteps)
        {
            Notifier.NotifyStatus("Versiunea " + ToVersion.ToString());
            return this.UpdateFunc(currentStep, totalSteps);
        }

        //--------------------------------------------------
        internal static bool UpdateDatabase(INexusNotifier nexusNotifier, System.Version fromVersion, System.Version toVersion)
        {
            // Stores the notifier in the shared static before anything else, because ApplyUpdate
            // and the migrations read it from there. Each call replaces whatever an earlier call
            // stored.
            Notifier = nexusNotifier;

            // The search depends on Updates being in ascending version order. It stops at the
            // first entry whose ToVersion is at least fromVersion, so an entry equal to
            // fromVersion runs again. Example: fromVersion 7.1.21.5250 passes 5240 and stops at
            // 7.1.21.5260, index 5. If fromVersion is above every entry, fromIndex ends at
            // Updates.Length and nothing runs.
            int fromIndex;
            //ma plasez la primul update cu versiunea mai mare sau egala cu fromversion
            for (fromIndex = 0; fromIndex < Updates.Length; fromIndex++)
                if (fromVersion <= Updates[fromIndex].ToVersion)
                    break;

            // Determinarea numarului total de pasi intre versiunile precizate
            int totalSteps = 0;
            // Adds the weights of the entries that will run. From index 5 that is nine entries of
            // 60 (540), then 800, three of 10 and 600, which gives 1970. From index 0 the total is
            // 120 + 13 × 60 + 800 + 30 + 600 = 2330.
            for (int i = fromIndex; i < Updates.Length; i++)
                totalSteps += Updates[i].Steps;

            //aplicare update-uri cu fiecare trecere
            bool rez = true;
            // Running offset handed to each migration. It grows by the entry's Steps only after
            // the call. With fromIndex 0, the 7.1.21.11180 entry starts at 900 and the entry after
            // it at 1700.
            int currentStep = 0;
            for (int i = fromIndex; i < Updates.Length; i++)
            {
                // rez is overwritten on each pass, so the method returns the result of the last
                // entry run, or true when none runs. Every registered function returns true. An
                // exception thrown by a migration leaves this loop and stops the entries after it.
                rez = Updates[i].ApplyUpdate(currentStep, totalSteps);
                currentStep += Updates[i].Steps;
            }
            return rez;
        }

        /// <summary>
        /// Inserts a nullable Code column between ID and Name in _SyncTable by rebuilding the
        /// table. Nothing happens when the table is missing or already has Code. Only LUID, _DIRTY,
        /// ID and Name are copied across.
        /// </summary>
        private static bool UpdateTo_7_1_21_4231(int currentStep, int totalSteps)
        {
            bool rez = true;

            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);

                // The presence of Code marks this step as done, so running it again does not
                // repeat the rebuild.
                if (!Array.Exists(DataContext.Database.GetTableColumns("_SyncTable"), p => p.Name == "Code"))
                {
                    // This is the rebuild pattern used throughout: create the new layout under a
                    // temporary name, copy the rows, drop the old table, then rename the copy.
                    // LUID is copied so existing keys survive. The copy must come before the drop
                    // because it reads the old table. The rename must come after the drop because
                    // the name has to be free.
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _SyncTable_NewTemp (LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, ID int NOT NULL, Code nvarchar(5), Name nvarchar(50) NOT NULL)");
                    // Existing rows get NULL for Code, which the column allows because it has no
                    // NOT NULL constraint.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _SyncTable_NewTemp (LUID, _DIRTY, ID, Code, Name) " +
                                "SELECT LUID, _DIRTY, ID, null, Name " +
                                "FROM _SyncTable ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SyncTable_NewTemp RENAME TO _SyncTable");
                }
            }
            return rez;
        }

        /// <summary>
        /// Registered in Updates under 7.1.21.4275; ordering uses that string, not this method's
        /// name. It appends [Date] to _SyncTable with ADD COLUMN, which is enough here because the
        /// column goes at the end and has no constraint. It then stamps every row.
        /// </summary>
        private static bool UpdateTo_7_1_21_4274(int currentStep, int totalSteps)
        {
            bool rez = true;

            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);

                if (!Array.Exists(DataContext.Database.GetTableColumns("_SyncTable"), p => p.Name == "Date"))
                {
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE _SyncTable ADD COLUMN [Date] DateTime");
                    // DateTime.Now is read once into the parameter, so every existing row gets the
                    // same timestamp. Setting _Dirty to 1 flags every row. _Dirty and the _DIRTY
                    // column are the same column, because unquoted SQL identifiers ignore case.
                    DataContext.Database.ExecuteNonQuery("UPDATE _SyncTable SET _Dirty = 1, [Date] = @Date",
                        DataContext.Database.CreateParameter("Date", System.Data.DbType.DateTime, DateTime.Now));
                }
            }
            return rez;
        }

        private static bool UpdateTo_7_1_21_4251(int currentStep, int totalSteps)
        {
            Notifier.NotifyProgress("Modificare Orders ", currentStep, totalSteps);
            currentStep += 20;
            Thread.Sleep(500);
            Notifier.NotifyProgress("Modificare Sales", currentStep, totalSteps);
            currentStep += 20;
            Thread.Sleep(1000);
            Notifier.NotifyProgress("Modificare Questionnaires", currentStep, totalSteps);
            currentStep += 10;
            Thread.Sleep(500);
            Notifier.NotifyProgress("Modificare Visits", currentStep, totalSteps);
            Thread.Sleep(1000);
            return true;
        }

        private static bool UpdateTo_7_1_21_4261(int currentStep, int totalSteps)
        {
            Notifier.NotifyProgress("Modificare Promotions ...", currentStep, totalSteps);
            currentStep += 10;
            Thread.Sleep(500);
            Notifier.NotifyProgress("Modificare Products ...", currentStep, totalSteps);
            currentStep += 20;
            Thread.Sleep(2000);
            Notifier.NotifyProgress("Modificare Orders ", currentStep, totalSteps);
            currentStep += 20;
            Thread.Sleep(500);
            Notifier.NotifyProgress("Modificare Sales", currentStep, totalSteps);
            currentStep += 20;
            Thread.Sleep(1000);
            Notifier.NotifyProgress("Modificare Questionnaires", currentStep, totalSteps);
            currentStep += 10;
            Thread.Sleep(500);
            Notifier.NotifyProgress("Modificare Questions", currentStep, totalSteps);
            currentStep += 20;
            Thread.Sleep(500);
            Notifier.NotifyProgress("Modificare Visits", currentStep, totalSteps);
            Thread.Sleep(1000);
            return true;
        }

        /// <summary>
        /// Rebuilds _SyncTable so it carries Quantity, Price and Verified. The new layout has no
        /// Code column, so the Code added by the 7.1.21.4231 step is dropped here along with its
        /// values. [Date] is copied, so the source table needs it; the 7.1.21.4275 step adds it.
        /// </summary>
        private static bool UpdateTo_7_1_21_5061(int currentStep, int totalSteps)
        {
            bool rez = true;

            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);

                // A table cannot hold two columns with the same name, so the count is 3 only when
                // all three exist. Example: if only Quantity is present, the count is 1 and the
                // rebuild runs. Quantity's values are then replaced by 0, because the SELECT uses
                // literals instead of the old column.
                if (DataContext.Database.GetTableColumns("_SyncTable").Count(p => p.Name == "Quantity"
                                                              || p.Name == "Price"
                                                              || p.Name == "Verified") != 3)
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _SyncTable_NewTemp " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, ID int NOT NULL, Name nvarchar(50) NOT NULL" +
                                                         ", [Date] DateTime, Quantity int, Price decimal(19, 6), Verified bit) ");
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _SyncTable_NewTemp (LUID, _DIRTY, ID, Name, [Date], Quantity, Price, Verified) " +
                                "SELECT LUID, _DIRTY, ID, Name, [Date], 0 as Quantity, 0 as Price, 0 as Verified FROM _SyncTable ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SyncTable_NewTemp RENAME TO _SyncTable");
                }
            }
            return rez;
        }

        /// <summary>
        /// Creates _VisitDocumentLinks if it is missing and adds PropertiesMask to _Documents. The
        /// progress message is sent unconditionally, before either check.
        /// </summary>
        private static bool UpdateTo_7_1_21_5120(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region IR pe document
            Notifier.NotifyProgress("_VisitDocumentLinks ...", currentStep, totalSteps);
            if (!DataContext.Database.TableExists("_VisitDocumentLinks"))
            {

                DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitDocumentLinks " +
                    "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                    ", VisitID int NOT NULL, DocumentID int NOT NULL, CustomerID int NOT NULL, StartTime datetime NOT NULL" +
                    ", EndTime datetime, [Delete] bit, [GUID] int)");
            }
            if (DataContext.Database.TableExists("_Documents"))
            {
                TableColumn[] columns = DataContext.Database.GetTableColumns("_Documents");
                // The column is added only when _Documents has exactly five columns. Any other
                // count leaves the table untouched, even if PropertiesMask is missing.
                if (columns.Length == 5)
                {

                    if (!Array.Exists(columns, p => p.Name == "PropertiesMask"))
                    {
                        // ADD COLUMN appends the column at the end. NOT NULL is allowed here
                        // because of DEFAULT 0, and that default also becomes the value in every
                        // existing row.
                        DataContext.Database.ExecuteNonQuery("ALTER TABLE _Documents ADD COLUMN PropertiesMask tinyint NOT NULL DEFAULT 0 ");
                    }
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Removes Verified from _SyncTable by rebuilding it while keeping [Date], Quantity and
        /// Price. It also creates _VisitSyncTableLinks, which has its own NOT NULL Verified column.
        /// No old Verified values are copied into the new table.
        /// </summary>
        private static bool UpdateTo_7_1_21_5240(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region _SyncTable
            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);
                TableColumn[] columns = DataContext.Database.GetTableColumns("_SyncTable");
                // After the 7.1.21.5061 step the table has eight columns, which meets this
                // threshold. A narrower table, or one without Verified, is left alone, so running
                // the step again changes nothing.
                if (columns.Length >= 8)
                {
                    if (Array.Exists(columns, p => p.Name == "Verified"))
                    {
                        DataContext.Database.ExecuteNonQuery("CREATE TABLE _SyncTable_NewTemp " +
                                                             "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                                                             ", ID int NOT NULL, Name nvarchar(50) NOT NULL" +
                                                             ", [Date] DateTime, Quantity int, Price decimal(19, 6)) ");
                        // Quantity and Price values come across unchanged; only Verified is lost.
                        DataContext.Database.ExecuteNonQuery("INSERT INTO _SyncTable_NewTemp (LUID, _DIRTY, ID, Name, [Date], Quantity, Price) " +
                                    "SELECT LUID, _DIRTY, ID, Name, [Date], [Quantity], [Price] FROM _SyncTable ");
                        DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                        DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SyncTable_NewTemp RENAME TO _SyncTable");
                    }
                }
            }
            #endregion
            #region _VisitSyncTableLinks
            // Progress is reported only when the table is actually created.
            if (!DataContext.Database.TableExists("_VisitSyncTableLinks"))
            {
                Notifier.NotifyProgress("Creare _VisitSyncTableLinks ...", currentStep, totalSteps);
                DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitSyncTableLinks " +
                    "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                    ", VisitID int NOT NULL, SyncTableID int NOT NULL, Verified bit NOT NULL, Comments nvarchar(50) COLLATE NOCASE, GUID int)");
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// In _SyncTable, replaces Price with MainValue and keeps Quantity. In
        /// _VisitSyncTableLinks, adds VisitValue between Comments and GUID.
        /// </summary>
        private static bool UpdateTo_7_1_21_5260(int currentStep, int totalSteps)
        {
            bool rez = true;
            
            #region _SyncTable
            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);
                TableColumn[] columns = DataContext.Database.GetTableColumns("_SyncTable");
                // After the 7.1.21.5240 step _SyncTable has seven columns: LUID, _DIRTY, ID, Name,
                // [Date], Quantity and Price. It passes this check. Once Price is gone the check
                // fails and the rebuild is skipped.
                if (columns.Length >= 7)
                {
                    if (Array.Exists(columns, p => p.Name == "Price"))
                    {
                        DataContext.Database.ExecuteNonQuery("CREATE TABLE _SyncTable_NewTemp " +
                                                             "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                                                             ", ID int NOT NULL, Name nvarchar(50) NOT NULL" +
                                                             ", [Date] DateTime, Quantity int, MainValue decimal(19, 6) NOT NULL DEFAULT 0)");

                        // MainValue is left out of the column list, so each copied row takes
                        // DEFAULT 0 and the old Price values are discarded.
                        DataContext.Database.ExecuteNonQuery("INSERT INTO _SyncTable_NewTemp (LUID, _DIRTY, ID, Name, [Date], Quantity) " +
                                    "SELECT LUID, _DIRTY, ID, Name, [Date], [Quantity] FROM _SyncTable ");
                        DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                        DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SyncTable_NewTemp RENAME TO _SyncTable");
                    }
                }
            }
            #endregion
            #region _VisitSyncTableLinks
            if (DataContext.Database.TableExists("_VisitSyncTableLinks"))
            {
                if (!Array.Exists(DataContext.Database.GetTableColumns("_VisitSyncTableLinks"), p => p.Name == "VisitValue"))
                {
                    Notifier.NotifyProgress("Modificare _VisitSyncTableLinks ...", currentStep, totalSteps);
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitSyncTableLinks_NewTemp (LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                                                         ", VisitID int NOT NULL, SyncTableID int NOT NULL, Verified bit NOT NULL, Comments nvarchar (50) COLLATE NOCASE, VisitValue decimal (19, 6), GUID int)");

                    // VisitValue is not in the column list and has no default, so existing link
                    // rows get NULL.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _VisitSyncTableLinks_NewTemp (LUID, _DIRTY, VisitID, SyncTableID, [Verified], Comments, GUID) " +
                                "SELECT LUID, _DIRTY, VisitID, SyncTableID, [Verified], Comments, GUID FROM _VisitSyncTableLinks ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _VisitSyncTableLinks");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _VisitSyncTableLinks_NewTemp RENAME TO _VisitSyncTableLinks");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Drops Quantity from _SyncTable and keeps MainValue. Rebuilds _VisitSyncTableLinks to add
        /// LinkDate and [Number] and to drop Comments.
        /// </summary>
        private static bool UpdateTo_7_1_21_5263(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region _SyncTable
            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);
                TableColumn[] columns = DataContext.Database.GetTableColumns("_SyncTable");
                // Runs while Quantity is still present, which after the 7.1.21.5260 step means
                // seven columns. The SELECT reads MainValue, so this step depends on the earlier
                // step having added it.
                if (columns.Length >= 7)
                {
                    if (Array.Exists(columns, p => p.Name == "Quantity"))
                    {
                        DataContext.Database.ExecuteNonQuery("CREATE TABLE _SyncTable_NewTemp " +
                                                             "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                                                             ", ID int NOT NULL, Name nvarchar(50) NOT NULL" +
                                                             ", [Date] DateTime, MainValue decimal(19, 6) NOT NULL DEFAULT 0)");

                        // Quantity is not selected, so its values are discarded; MainValue and
                        // [Date] are copied.
                        DataContext.Database.ExecuteNonQuery("INSERT INTO _SyncTable_NewTemp (LUID, _DIRTY, ID, Name, [Date], [MainValue]) " +
                                    "SELECT LUID, _DIRTY, ID, Name, [Date], [MainValue] FROM _SyncTable ");
                        DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                        DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SyncTable_NewTemp RENAME TO _SyncTable");
                    }
                }
            }
            #endregion
            #region _VisitSyncTableLinks
            if (DataContext.Database.TableExists("_VisitSyncTableLinks"))
            {
                // The rebuild runs only when neither Number nor LinkDate exists. If either one is
                // already present, the table is left unchanged.
                if (!Array.Exists(DataContext.Database.GetTableColumns("_VisitSyncTableLinks"), 
                                  p => p.Name == "Number" || p.Name == "LinkDate"))
                {
                    Notifier.NotifyProgress("Modificare _VisitSyncTableLinks ...", currentStep, totalSteps);
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitSyncTableLinks_NewTemp (LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                         ", _DIRTY bit DEFAULT 0, VisitID int NOT NULL, SyncTableID int NOT NULL" +
                                                         ", [LinkDate] DateTime, Verified bit NOT NULL, VisitValue decimal (19, 6)" +
                                                         ", [Number] int, GUID int)");

                    // Every existing link row gets the same fixed literal LinkDate, and [Number],
                    // which is left out, becomes NULL. Comments is not copied, so its values are
                    // lost.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _VisitSyncTableLinks_NewTemp (LUID, _DIRTY, VisitID, SyncTableID" +
                                                         ", LinkDate, [Verified], VisitValue, GUID) " +
                                "SELECT LUID, _DIRTY, VisitID, SyncTableID, '2021-05-26 00:00:00', [Verified], VisitValue, GUID FROM _VisitSyncTableLinks");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _VisitSyncTableLinks");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _VisitSyncTableLinks_NewTemp RENAME TO _VisitSyncTableLinks");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Adds Number to _SyncTable and removes [Date]. Adds Info to _VisitSyncTableLinks. The new
        /// _VisitSyncTableLinks layout has no [Number] column, so the one added by the 7.1.21.5263
        /// step is dropped here.
        /// </summary>
        private static bool UpdateTo_7_1_21_5270(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region _SyncTable
            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Modificare _SyncTable ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_SyncTable"), p => p.Name == "Number"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _SyncTable_NewTemp " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0" +
                                                         ", ID int NOT NULL, Name nvarchar(50) NOT NULL" +
                                                         ", MainValue decimal(19, 6) NOT NULL DEFAULT 0" +
                                                         ", Number int NOT NULL DEFAULT 0)");

                    // Only MainValue and the key columns come across. Number takes its DEFAULT 0,
                    // and the [Date] values are discarded because the new layout has no such
                    // column.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _SyncTable_NewTemp (LUID, _DIRTY, ID, Name, [MainValue]) " +
                                "SELECT LUID, _DIRTY, ID, Name, [MainValue] FROM _SyncTable ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SyncTable_NewTemp RENAME TO _SyncTable");
                }
            }
            #endregion
            #region _VisitSyncTableLinks
            if (DataContext.Database.TableExists("_VisitSyncTableLinks"))
            {
                if (!Array.Exists(DataContext.Database.GetTableColumns("_VisitSyncTableLinks"), p => p.Name == "Info"))
                {
                    Notifier.NotifyProgress("Modificare _VisitSyncTableLinks ...", currentStep, totalSteps);
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitSyncTableLinks_NewTemp (LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                         ", _DIRTY bit DEFAULT 0, VisitID int NOT NULL, SyncTableID int NOT NULL" +
                                                         ", [LinkDate] DateTime, Verified bit NOT NULL, VisitValue decimal (19, 6)" +
                                                         ", [Info] nvarchar(50), GUID int)");

                    // LinkDate is copied from the old table, which gets it in the previous step.
                    // Info is left out and comes out NULL.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _VisitSyncTableLinks_NewTemp (LUID, _DIRTY, VisitID, SyncTableID" +
                                                         ", LinkDate, [Verified], VisitValue, GUID) " +
                                "SELECT LUID, _DIRTY, VisitID, SyncTableID, LinkDate, [Verified], VisitValue, GUID FROM _VisitSyncTableLinks");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _VisitSyncTableLinks");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _VisitSyncTableLinks_NewTemp RENAME TO _VisitSyncTableLinks");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Drops _SyncTable and _VisitSyncTableLinks when they exist. When a run starts below this
        /// entry, the earlier rebuilds of these two tables still run first, and their results are
        /// then removed here.
        /// </summary>
        private static bool UpdateTo_7_1_21_6010(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region _SyncTable
            if (DataContext.Database.TableExists("_SyncTable"))
            {
                Notifier.NotifyProgress("Stergere _SyncTable ...", currentStep, totalSteps);
                DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
            }
            #endregion
            #region _VisitSyncTableLinks
            if (DataContext.Database.TableExists("_VisitSyncTableLinks"))
            {
                Notifier.NotifyProgress("Stergere _VisitSyncTableLinks ...", currentStep, totalSteps);
                DataContext.Database.ExecuteNonQuery("DROP TABLE _VisitSyncTableLinks");
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Rebuilds _Receipts to insert a nullable IssueDate after ReceiptDate, NULL for every
        /// existing row. Checking for IssueDate keeps a second run from repeating the rebuild.
        /// </summary>
        private static bool UpdateTo_7_1_21_6230(int currentStep, int totalSteps)
        {
            bool rez = true;
            #region _Receipts
            if (DataContext.Database.TableExists("_Receipts"))
            {
                Notifier.NotifyProgress("Modificare _Receipts ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_Receipts"), p => p.Name == "IssueDate"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _Receipts_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, ID int NOT NULL" +
                                                         ", VisitID int, CustomerID int NOT NULL, EmployeeID int NOT NULL" +
                                                         ", ReceiptDate datetime NOT NULL, IssueDate datetime, DueDate datetime" +
                                                         ", PaymentModeID int NOT NULL" +
                                                         ", Series nvarchar (30) COLLATE NOCASE" +
                                                         ", Value decimal (19, 6) NOT NULL, Advance bit NOT NULL, DocumentStatusID tinyint NOT NULL" +
                                                         ", PrintTemplateID int, Delegate nvarchar(50) COLLATE NOCASE, Vehicle nvarchar(30) COLLATE NOCASE" +
                                                         ", RegistrationNo nvarchar(10) COLLATE NOCASE" +
                                                         ", ICSerial nvarchar(10) COLLATE NOCASE, ICNumber nvarchar(20) COLLATE NOCASE" +
                                                         ", ICIssuedBy nvarchar(50) COLLATE NOCASE, CNP nvarchar(13) COLLATE NOCASE" +
                                                         ", ContactName nvarchar(50) COLLATE NOCASE, ContactICSerial nvarchar(10) COLLATE NOCASE" +
                                                         ", ContactICNumber nvarchar(20) COLLATE NOCASE, ContactICIssuedBy nvarchar(50) COLLATE NOCASE" +
                                                         ", ContactCNP nvarchar(13) COLLATE NOCASE" +
                                                          ", Copies tinyint NOT NULL, PrintDate datetime, Details int NOT NULL)");
                    // Every other column is copied by name, so the old _Receipts must already
                    // contain all of them.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _Receipts_New (LUID, _DIRTY, ID" +
                                                        ", VisitID, CustomerID, EmployeeID, ReceiptDate, IssueDate, DueDate" +
                                                        ", PaymentModeID, Series, Value, Advance, DocumentStatusID, PrintTemplateID" +
                                                        ", Delegate, Vehicle, RegistrationNo" +
                                                        ", ICSerial, ICNumber, ICIssuedBy, CNP" +
                                                        ", ContactName, ContactICSerial, ContactICNumber, ContactICIssuedBy, ContactCNP" +
                                                        ", Copies, PrintDate, Details) " +
                                                        "SELECT LUID, _DIRTY, ID" +
                                                        ", VisitID, CustomerID, EmployeeID, ReceiptDate, NULL AS IssueDate, DueDate" +
                                                        ", PaymentModeID, Series, Value, Advance, DocumentStatusID, PrintTemplateID" +
                                                        ", Delegate, Vehicle, RegistrationNo" +
                                                        ", ICSerial, ICNumber, ICIssuedBy, CNP" +
                                                        ", ContactName, ContactICSerial, ContactICNumber, ContactICIssuedBy, ContactCNP" +
                                                        ", Copies, PrintDate, Details FROM _Receipts ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _Receipts");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _Receipts_New RENAME TO _Receipts");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Adds a NOT NULL Type column to _OrderProposals and _SaleProposals. Existing rows are
        /// filled with the value of an application setting.
        /// </summary>
        private static bool UpdateTo_7_1_21_9010(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region _OrderProposals
            if (DataContext.Database.TableExists("_OrderProposals"))
            {
                // The setting is read whenever the table exists, even when Type is already present
                // and the rebuild is skipped.
                byte defaultCalcType = ApplicationContext.Current.GetSetting<byte>("OrderProposalType");
                Notifier.NotifyProgress("Modificare _OrderProposals ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_OrderProposals"), p => p.Name == "Type"))
                {
                    // Type is declared NOT NULL with no default, so existing rows cannot gain it
                    // without a value. The INSERT below supplies one for each row.
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _OrderProposals_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, Type tinyint NOT NULL" +
                                                         ", CustomerID int NOT NULL, ProductID int NOT NULL, Quantity decimal (19, 6) NOT NULL" +
                                                         ", GUID int)");
                    // The setting goes in as a parameter selected as a constant, so every copied
                    // row receives the same Type.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _OrderProposals_New (LUID, _DIRTY, Type, CustomerID, ProductID, Quantity, GUID) " +
                                                        "SELECT LUID, _DIRTY, @type AS Type, CustomerID, ProductID, Quantity, GUID FROM _OrderProposals "
                        , DataContext.Database.CreateParameter("type", System.Data.DbType.Byte, defaultCalcType));
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _OrderProposals");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _OrderProposals_New RENAME TO _OrderProposals");
                }
            }
            #endregion
            #region _SaleProposals
            if (DataContext.Database.TableExists("_SaleProposals"))
            {
                // Same rebuild as for _OrderProposals, but the value comes from the
                // SaleProposalType setting.
                byte defaultCalcType = ApplicationContext.Current.GetSetting<byte>("SaleProposalType");
                Notifier.NotifyProgress("Modificare _SaleProposals ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_SaleProposals"), p => p.Name == "Type"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _SaleProposals_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, Type tinyint NOT NULL" +
                                                         ", CustomerID int NOT NULL, ProductID int NOT NULL, Quantity decimal (19, 6) NOT NULL" +
                                                         ", GUID int) ");
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _SaleProposals_New (LUID, _DIRTY, Type, CustomerID, ProductID, Quantity, GUID) " +
                                                         "SELECT LUID, _DIRTY, @type AS Type, CustomerID, ProductID, Quantity, GUID FROM _SaleProposals "
                        , DataContext.Database.CreateParameter("type", System.Data.DbType.Byte, defaultCalcType));
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _SaleProposals");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _SaleProposals_New RENAME TO _SaleProposals");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Adds Login and Password to _EmployeeDetails, then drops the two sync tables again if
        /// they still exist. Progress goes through Notifier?., so a null notifier skips the message
        /// instead of throwing.
        /// </summary>
        private static bool UpdateTo_7_1_21_9240(int currentStep, int totalSteps)
        {
            bool rez = true;
            #region _EmployeeDetails
            if (DataContext.Database.TableExists("_EmployeeDetails"))
            {
                Notifier?.NotifyProgress("Modificare _EmployeeDetails ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_EmployeeDetails"), p => p.Name == "Login"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _EmployeeDetails_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, ID int NOT NULL" +
                                                         ", UserID int NOT NULL" +
                                                         ", Name nvarchar (50) COLLATE NOCASE NOT NULL, TypeID int NOT NULL" +
                                                         ", ICSerial nvarchar (10) COLLATE NOCASE, ICNumber nvarchar (20) COLLATE NOCASE" +
                                                         ", ICIssuedBy nvarchar (50) COLLATE NOCASE, Code nvarchar (14) COLLATE NOCASE" +
                                                         ", Phone nvarchar (50) COLLATE NOCASE, Mobile nvarchar (15) COLLATE NOCASE" +
                                                         ", Email nvarchar (255) COLLATE NOCASE, Vehicle nvarchar (30) COLLATE NOCASE" +
                                                         ", RegistrationNo nvarchar (10) COLLATE NOCASE" +
                                                         ", CreditValue decimal (19, 6) NOT NULL, Unpaid decimal (19, 6) NOT NULL" +
                                                         ", Unconfirmed decimal (19, 6) NOT NULL, Orders decimal (19, 6) NOT NULL" +
                                                         ", ProformaInvoices decimal (19, 6) NOT NULL, Sales decimal (19, 6) NOT NULL" +
                                                         ", AdvanceReceiptsEffects decimal (19, 6) NOT NULL, AdvanceReceiptsNoEffects decimal (19, 6) NOT NULL" +
                                                         ", SyncTime datetime NOT NULL, Login nvarchar (25) COLLATE NOCASE NOT NULL, Password nvarchar (32) COLLATE NOCASE NOT NULL)");
                    // Both new columns are NOT NULL with no default, so existing rows are given
                    // empty strings explicitly.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _EmployeeDetails_New (LUID, _DIRTY, ID,     " +
                                                        "UserID, Name, TypeID, ICSerial, ICNumber, ICIssuedBy, Code, Phone, Mobile, Email, Vehicle, RegistrationNo,     " +
                                                        "CreditValue, Unpaid, Unconfirmed, Orders, ProformaInvoices, Sales, AdvanceReceiptsEffects, AdvanceReceiptsNoEffects,     " +
                                                        "SyncTime, Login, Password) " +
                                                        "SELECT LUID, _DIRTY, ID,     " +
                                                        "UserID, Name, TypeID, ICSerial, ICNumber, ICIssuedBy, Code, Phone, Mobile, Email, Vehicle, RegistrationNo,     " +
                                                        "CreditValue, Unpaid, Unconfirmed, Orders, ProformaInvoices, Sales, AdvanceReceiptsEffects, AdvanceReceiptsNoEffects,     " +
                                                        "SyncTime, '' AS Login, '' AS Password FROM _EmployeeDetails ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _EmployeeDetails");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _EmployeeDetails_New RENAME TO _EmployeeDetails");
                }
            }
            #endregion
            #region IgnoreTable
            // Any exception from these drops is caught and ignored, so the migration still returns
            // true. Each table is checked for existence first, so this repeats the 7.1.21.6010
            // cleanup for a database that still has them.
            try
            {
                if (DataContext.Database.TableExists("_SyncTable"))
                {
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _SyncTable");
                }
                if (DataContext.Database.TableExists("_VisitSyncTableLinks"))
                {
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _VisitSyncTableLinks");
                }
            }
            catch { }
            #endregion
            return rez;
        }

        /// <summary>
        /// Rebuilds _Products to add a nullable LinkID right after ID, NULL for every existing row.
        /// The presence of LinkID marks the step as done.
        /// </summary>
        private static bool UpdateTo_7_1_21_10110(int currentStep, int totalSteps)
        {
            bool rez = true;
            #region _Products
            if (DataContext.Database.TableExists("_Products"))
            {
                Notifier?.NotifyProgress("Modificare _Products ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_Products"), p => p.Name == "LinkID"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _Products_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT, _DIRTY bit DEFAULT 0, ID int NOT NULL" +
                                                         ", LinkID nvarchar (25) COLLATE NOCASE" +
                                                         ", Code nvarchar (50) COLLATE NOCASE NOT NULL" +
                                                         ", Name nvarchar (250) COLLATE NOCASE NOT NULL" +
                                                         ", ShortName nvarchar (50) COLLATE NOCASE" +
                                                         ", Filter1ID int, Filter2ID int, Filter3ID int" +
                                                         ", MeasureUnitID int NOT NULL, DefaultMeasureUnitID int, ManagementUnitID int" +
                                                         ", Weight int NOT NULL, SortCode nvarchar (50) COLLATE NOCASE NOT NULL" +
                                                         ", PropertiesMask tinyint NOT NULL, ProductType tinyint NOT NULL)");
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _Products_New (LUID, _DIRTY, ID, " +
                                                        "LinkID, Code, Name, ShortName, Filter1ID, Filter2ID, Filter3ID, " +
                                                        "MeasureUnitID, DefaultMeasureUnitID, ManagementUnitID, Weight, SortCode, PropertiesMask, ProductType) " +
                                                        "SELECT LUID, _DIRTY, ID, " +
                                                        "NULL AS LinkID, Code, Name, ShortName, Filter1ID, Filter2ID, Filter3ID, " +
                                                        "MeasureUnitID, DefaultMeasureUnitID, ManagementUnitID, Weight, SortCode, PropertiesMask, ProductType FROM _Products ");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _Products");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE  _Products_New RENAME TO _Products");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Rebuilds _VisitHistory to add OrderProductRank and SaleProductRank. Only
        /// OrderProductRank is checked, so a table that lacks it is rebuilt whatever it holds for
        /// SaleProductRank.
        /// </summary>
        private static bool UpdateTo_7_1_21_10270(int currentStep, int totalSteps)
        {
            bool rez = true;
            #region _VisitHistory
            if (DataContext.Database.TableExists("_VisitHistory"))
            {
                Notifier?.NotifyProgress("Modificare _VisitHistory ...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_VisitHistory"), p => p.Name == "OrderProductRank"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitHistory_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                         ", _DIRTY bit DEFAULT 0" +
                                                         ", CustomerID int NOT NULL" +
                                                         ", ProductID int NOT NULL" +
                                                         ", Date datetime NOT NULL" +
                                                         ", StockRank int NOT NULL" +
                                                         ", Stock decimal (19, 6) NOT NULL" +
                                                         ", OrderRank int NOT NULL" +
                                                         ", OrderProductRank int NOT NULL" +
                                                         ", Ordered decimal (19, 6) NOT NULL" +
                                                         ", Delivered decimal (19, 6) NOT NULL" +
                                                         ", OrderPrice decimal (19, 6) NOT NULL" +
                                                         ", OrderDiscount decimal (19, 6) NOT NULL" +
                                                         ", SaleRank int NOT NULL" +
                                                         ", SaleProductRank int NOT NULL" +
                                                         ", Sold decimal (19, 6) NOT NULL" +
                                                         ", SalePrice decimal (19, 6) NOT NULL" +
                                                         ", SaleDiscount decimal (19, 6) NOT NULL" +
                                                         ", VisitRank int NOT NULL" +
                                                         ", GUID int)");
                    // Both rank columns start at 0. OrderDiscount and SaleDiscount are set to
                    // -1000 in every row instead of being copied, so the old table's values in
                    // those columns do not carry over.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _VisitHistory_New " +
                                                        "(LUID, _DIRTY, CustomerID, ProductID, [Date], StockRank, Stock, OrderRank" +
                                                        ", OrderProductRank, Ordered, Delivered, OrderPrice, OrderDiscount" +
                                                        ", SaleRank, SaleProductRank, Sold, SalePrice, SaleDiscount, VisitRank, GUID)" +
                                                        "SELECT LUID, _DIRTY, CustomerID, ProductID, [Date], StockRank, Stock, OrderRank, " +
                                                        "0 AS OrderProductRank, Ordered, Delivered, OrderPrice, -1000 AS OrderDiscount" +
                                                        ", SaleRank, 0 AS SaleProductRank" +
                                                        ", Sold, SalePrice, -1000 AS SaleDiscount" +
                                                        ", VisitRank, GUID FROM _VisitHistory");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _VisitHistory");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE _VisitHistory_New RENAME TO _VisitHistory");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Adds IRComment to _Visits and an IR flag to _QuestionResults, each by a rebuild guarded
        /// by a column check. Its entry in Updates has weight 800, the largest there, so it takes
        /// that share of the progress range.
        /// </summary>
        private static bool UpdateTo_7_1_21_11180(int currentStep, int totalSteps)
        {
            bool rez = true;
            #region _Visits
            if (DataContext.Database.TableExists("_Visits"))
            {
                Notifier?.NotifyProgress("Modificare _Visits...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_Visits"), p => p.Name == "IRComment"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _Visits_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                         ", _DIRTY bit DEFAULT 0" +
                                                         ", ID int NOT NULL" +
                                                         ", EmployeeDayID int NOT NULL" +
                                                         ", Date datetime NOT NULL" +
                                                         ", CustomerID int NOT NULL" +
                                                         ", ReasonID int" +
                                                         ", Pictures tinyint NOT NULL, IRPictures tinyint NOT NULL" +
                                                         ", IRComment nvarchar (255) COLLATE NOCASE" +
                                                         ", Agenda nvarchar (1000) COLLATE NOCASE" +
                                                         ", NextVisit datetime" +
                                                         ", PropertiesMask tinyint NOT NULL" +
                                                         ", VisitID int)");
                    // IRComment starts as NULL for every existing visit.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _Visits_New " +
                                                        "(LUID, _DIRTY, ID, EmployeeDayID, [Date], CustomerID, ReasonID, Pictures" +
                                                        ", IRPictures, IRComment, Agenda, NextVisit, PropertiesMask, VisitID) " +
                                                        "SELECT LUID, _DIRTY, ID, EmployeeDayID, [Date], CustomerID, ReasonID, Pictures" +
                                                        ", IRPictures, NULL, Agenda, NextVisit, PropertiesMask, VisitID FROM _Visits");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _Visits");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE _Visits_New RENAME TO _Visits");
                }
            }
            #endregion
            #region _QuestionResults
            if (DataContext.Database.TableExists("_QuestionResults"))
            {
                Notifier?.NotifyProgress("Modificare _QuestionResults...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_QuestionResults"), p => p.Name == "IR"))
                {
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _QuestionResults_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                         ", _DIRTY bit DEFAULT 0" +
                                                         ", ID int NOT NULL" +
                                                         ", QuestionnaireResultID int NOT NULL" +
                                                         ", QuestionnaireGroupID int NOT NULL" +
                                                         ", QuestionID int NOT NULL" +
                                                         ", Response nvarchar (60) COLLATE NOCASE NOT NULL" +
                                                         ", IR bit NOT NULL" +
                                                         ", [Delete] bit NOT NULL)");
                    // IR is NOT NULL with no default, so the SELECT supplies 0 for every existing
                    // result.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _QuestionResults_New (LUID, _DIRTY, ID, " +
                                                        "QuestionnaireResultID, QuestionnaireGroupID, QuestionID, Response, IR, [Delete]) " +
                                                        "SELECT LUID, _DIRTY, ID, " +
                                                        "QuestionnaireResultID, QuestionnaireGroupID, QuestionID, Response, 0, [Delete] FROM " +
                                                        " _QuestionResults");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _QuestionResults");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE _QuestionResults_New RENAME TO _QuestionResults");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Creates _VisitIRScenes only when it is missing, and sends progress only in that case, so
        /// a second run does nothing.
        /// </summary>
        private static bool UpdateTo_7_1_21_12160(int currentStep, int totalSteps)
        {
            bool rez = true;

            #region _VisitIRScenes
            if (!DataContext.Database.TableExists("_VisitIRScenes"))
            {
                Notifier?.NotifyProgress("Create _VisitIRScenes ...", currentStep, totalSteps);
                DataContext.Database.ExecuteNonQuery("CREATE TABLE _VisitIRScenes " +
                                                        "(LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                        ", _DIRTY bit DEFAULT 0" +
                                                        ", VisitID int NOT NULL" +
                                                        ", PictureNo tinyint NOT NULL" +
                                                        ", [LineNo] tinyint NOT NULL" +
                                                        ", [ColumnNo] tinyint NOT NULL" +
                                                        ", [Delete] bit NOT NULL" +
                                                        ", GUID int)");
            };
            #endregion
            return rez;
        }

        /// <summary>
        /// Drops _UProducts and _ProductsPriceStock without any check and has
        /// DatabaseManager.CreateLocalTable create them again. Rows they held before the drop are
        /// gone after every run, including repeat runs. No progress message is sent.
        /// </summary>
        private static bool UpdateTo_7_1_22_5170(int currentStep, int totalSteps)
        {
            bool rez = true;

            //sterg tabelul _UProducts si il recreez
            DataContext.Database.ExecuteNonQuery("DROP TABLE IF EXISTS _UProducts");
            DatabaseManager.CreateLocalTable("_UProducts");

            //recreare _ProductsPriceStock
            DataContext.Database.ExecuteNonQuery("DROP TABLE IF EXISTS _ProductsPriceStock");
            DatabaseManager.CreateLocalTable("_ProductsPriceStock");

            return rez;
        }

        /// <summary>
        /// Drops and recreates three tables through RecreateLocalTable with no existence or column
        /// check, so each run starts them over.
        /// </summary>
        private static bool UpdateTo_7_1_22_7200(int currentStep, int totalSteps)
        {
            bool rez = true;

            //recreare _TJSONResultsIR
            RecreateLocalTable("_TJSONResultsIR");
            //recreare _TLeafGroupCountResponses
            RecreateLocalTable("_TLeafGroupCountResponses");
            //recreare _TLeafGroupResultInfo
            RecreateLocalTable("_TLeafGroupResultInfo");
            return rez;
        }

        /// <summary>
        /// Drops the named table if it exists, then passes the name to
        /// DatabaseManager.CreateLocalTable. The name is concatenated into the SQL, and every
        /// caller here passes a literal table name.
        /// </summary>
        private static void RecreateLocalTable(string localTable)
        {
            DataContext.Database.ExecuteNonQuery("DROP TABLE IF EXISTS " + localTable);
            DatabaseManager.CreateLocalTable(localTable);
        }

        /// <summary>
        /// Public, unlike the other migrations, so it can be called outside UpdateDatabase. It uses
        /// Notifier?., so it also works when no notifier has been stored. It adds IRReasonID to
        /// _Visits between IRPictures and IRComment.
        /// </summary>
        public static bool UpdateTo_7_1_22_9220(int currentStep, int totalSteps)
        {
            bool rez = true;
            #region _Visits
            if (DataContext.Database.TableExists("_Visits"))
            {
                Notifier?.NotifyProgress("Modificare _Visits...", currentStep, totalSteps);
                if (!Array.Exists(DataContext.Database.GetTableColumns("_Visits"), p => p.Name == "IRReasonID"))
                {
                    // The rebuilt layout repeats the one from the 7.1.21.11180 step with
                    // IRReasonID inserted, so every other column, IRComment included, must exist
                    // in the source table.
                    DataContext.Database.ExecuteNonQuery("CREATE TABLE _Visits_New " +
                                                         "(LUID INTEGER PRIMARY KEY AUTOINCREMENT" +
                                                         ", _DIRTY bit DEFAULT 0" +
                                                         ", ID int NOT NULL" +
                                                         ", EmployeeDayID int NOT NULL" +
                                                         ", Date datetime NOT NULL" +
                                                         ", CustomerID int NOT NULL" +
                                                         ", ReasonID int" +
                                                         ", Pictures tinyint NOT NULL, IRPictures tinyint NOT NULL" +
                                                         ", IRReasonID tinyint" +
                                                         ", IRComment nvarchar (255) COLLATE NOCASE" +
                                                         ", Agenda nvarchar (1000) COLLATE NOCASE" +
                                                         ", NextVisit datetime" +
                                                         ", PropertiesMask tinyint NOT NULL" +
                                                         ", VisitID int)");
                    // IRReasonID is worked out per row: NULL when IRComment is NULL or empty,
                    // otherwise 255. Example: a visit whose IRComment is 'late' gets 255, while
                    // one with '' or NULL gets NULL.
                    DataContext.Database.ExecuteNonQuery("INSERT INTO _Visits_New " +
                                                        "(LUID, _DIRTY, ID, EmployeeDayID, [Date], CustomerID, ReasonID, Pictures" +
                                                        ", IRPictures, IRReasonID, IRComment, Agenda, NextVisit, PropertiesMask, VisitID) " +
                                                        "SELECT LUID, _DIRTY, ID, EmployeeDayID, [Date], CustomerID, ReasonID, Pictures" +
                                                        ", IRPictures" +
                                                        ", CASE WHEN IRComment IS NULL OR IRComment = '' THEN NULL ELSE 255 END AS IRReasonID" +
                                                        ", IRComment, Agenda, NextVisit, PropertiesMask, VisitID FROM _Visits");
                    DataContext.Database.ExecuteNonQuery("DROP TABLE _Visits");
                    DataContext.Database.ExecuteNonQuery("ALTER TABLE _Visits_New RENAME TO _Visits");
                }
            }
            #endregion
            return rez;
        }

        /// <summary>
        /// Must stay in ascending version order, because UpdateDatabase starts at the first entry
        /// not below the starting version and runs every entry after it. The third argument is the
        /// progress weight; when every entry runs, the weights add up to 2330. An entry appended
        /// with a higher version runs for every starting version up to its own.
        /// </summary>
        private static UpdateDbInfo[] Updates =
        {
            new UpdateDbInfo("7.1.21.4231", UpdateTo_7_1_21_4231, 120),
            new UpdateDbInfo("7.1.21.4275", UpdateTo_7_1_21_4274, 60),
            new UpdateDbInfo("7.1.21.5061", UpdateTo_7_1_21_5061, 60),
            new UpdateDbInfo("7.1.21.5120", UpdateTo_7_1_21_5120, 60),
            new UpdateDbInfo("7.1.21.5240", UpdateTo_7_1_21_5240, 60),
            new UpdateDbInfo("7.1.21.5260", UpdateTo_7_1_21_5260, 60),
            new UpdateDbInfo("7.1.21.5263", UpdateTo_7_1_21_5263, 60),
            new UpdateDbInfo("7.1.21.5270", UpdateTo_7_1_21_5270, 60),
            new UpdateDbInfo("7.1.21.6010", UpdateTo_7_1_21_6010, 60),
            new UpdateDbInfo("7.1.21.6230", UpdateTo_7_1_21_6230, 60),
            new UpdateDbInfo("7.1.21.9010", UpdateTo_7_1_21_9010, 60),
            new UpdateDbInfo("7.1.21.9240", UpdateTo_7_1_21_9240, 60),
            new UpdateDbInfo("7.1.21.10110", UpdateTo_7_1_21_10110, 60),
            new UpdateDbInfo("7.1.21.10270", UpdateTo_7_1_21_10270, 60),
            new UpdateDbInfo("7.1.21.11180", UpdateTo_7_1_21_11180, 800),
            new UpdateDbInfo("7.1.21.12160", UpdateTo_7_1_21_12160, 10),
            new UpdateDbInfo("7.1.22.5170", UpdateTo_7_1_22_5170, 10),
            new UpdateDbInfo("7.1.22.7200", UpdateTo_7_1_22_7200, 10),
            new UpdateDbInfo("7.1.22.9220", UpdateTo_7_1_22_9220, 600),
        };
    }

}
