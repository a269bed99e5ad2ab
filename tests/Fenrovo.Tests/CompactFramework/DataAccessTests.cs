/*
 * Runs the data access layer against a SQLite file that each test class instance creates in its
 * own temp folder. The constructor builds the customer table, and Insert saves records through
 * SaveBusinessObject, with a counter that supplies new keys. Select turns a filter specification
 * into a parameterized WHERE clause and reads the rows back through a connector. Each filter's SQL
 * result is compared with its in-memory IsSatisfiedBy, so translation and object rules must agree.
 * Other tests cover transactions, errors, backup, object state, collections, expressions and value
 * lists. Dispose closes the database before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Utils;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 002's data access as the application joins it: DatabaseFactory gives the SQLite
    /// Database (Mono.Data.Sqlite stand-in over Microsoft.Data.Sqlite) on a real file in a temp
    /// folder; records are saved through DatabaseExtensions.SaveBusinessObject, read back through
    /// GetConnector and filtered through TranslateFilterSpecification; plus the state and filter
    /// rules of the business objects these paths rest on.
    /// </summary>
    public class DataAccessTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name gives each test class instance its own folder and database
        /// file.
        /// </summary>
        private readonly string _folder;
        private readonly Database _database;

        public DataAccessTests()
        {
            _folder = Path.Combine(Path.GetTempPath(), "fenrovo-dataaccess-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            _database = new DatabaseFactory(ProviderType.SQLite).CreateDatabase(Path.Combine(_folder, "local.db"), "local");
            // Lengths, precision and scale are declared here so that
            // FactoryOpensTheFileAndCreatesTables can read them back through GetTableColumns.
            _database.CreateTable(TestCustomer.TableName, new[]
            {
                new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true },
                new TableColumn("Name", DbType.String) { MaxLength = 50 },
                new TableColumn("City", DbType.String) { MaxLength = 50, IsNullable = true },
                new TableColumn("Balance", DbType.Decimal) { Precision = 19, Scale = 4 },
                new TableColumn("StatusMask", DbType.Int32)
            });
        }

        public void Dispose()
        {
            // The database is disposed first so the file is closed before the folder is removed;
            // an IOException from the delete is swallowed so cleanup cannot fail a test.
            _database.Dispose();
            try
            {
                Directory.Delete(_folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// NextId pre-increments from 100, so the first key handed out is 101, the value
        /// SaveInsertsUpdatesAndDeletesByState expects.
        /// </summary>
        private int _nextId = 100;

        private int NextId()
        {
            return ++_nextId;
        }

        private TestCustomer Insert(string name, string city, decimal balance, int statusMask = 1)
        {
            var customer = new TestCustomer { Name = name, City = city, Balance = balance, StatusMask = statusMask };
            // Marked Added with no ID set, the record is inserted and takes its key from NextId; a
            // null return would mean nothing was saved.
            customer.SetAdded();
            int? id = _database.SaveBusinessObject(customer, NextId);
            Assert.NotNull(id);
            return customer;
        }

        private List<TestCustomer> Select(IFilterSpecification<TestCustomer> filter)
        {
            IList<DbParameter> parameters = new List<DbParameter>();
            // The method appends each bound value to parameters and returns only the condition
            // text; for a null filter it returns nothing, and no WHERE is added.
            string where = _database.TranslateFilterSpecification(filter, ref parameters);
            // Ordering by ID keeps rows in insert order, matching the order of the in-memory array
            // the filter test compares against.
            string sql = TestCustomer.SelectQuery + (string.IsNullOrEmpty(where) ? string.Empty : " WHERE " + where) + " ORDER BY [ID]";
            DbCommand command = _database.CreateSqlStringCommand(sql);
            foreach (var parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            var result = new List<TestCustomer>();
            // The using block disposes the connector once every row has been copied into the list.
            using (var connector = _database.GetConnector<TestCustomer>(command))
            {
                while (connector.MoveNext())
                {
                    result.Add(connector.Current);
                }
            }

            return result;
        }

        [Fact]
        public void FactoryOpensTheFileAndCreatesTables()
        {
            Assert.Equal(ProviderType.SQLite, _database.ProviderType);
            Assert.Equal(Path.Combine(_folder, "local.db"), _database.DataSource);
            Assert.True(_database.TableExists(TestCustomer.TableName));
            Assert.False(_database.TableExists("_Missing"));
            Assert.Equal(new[] { TestCustomer.TableName }, _database.GetExistingTables(new[] { TestCustomer.TableName, "_Missing" }));

            var columns = _database.GetTableColumns(TestCustomer.TableName);
            Assert.Equal(new[] { "ID", "Name", "City", "Balance", "StatusMask" }, columns.Select(c => c.Name));
            Assert.Equal(DbType.String, columns[1].Type);
            Assert.Equal(50, columns[1].MaxLength);
            Assert.Equal(19, columns[3].Precision);
            Assert.Equal(4, columns[3].Scale);
            Assert.True(File.Exists(Path.Combine(_folder, "local.db")));
        }

        [Fact]
        public void SaveInsertsUpdatesAndDeletesByState()
        {
            var customer = Insert("Alpha Srl", "Torino", 12.5m);

            // The generated key is given to the new record, and the save makes it unchanged.
            Assert.Equal(101, customer.ID);
            Assert.Equal(ObjectState.Unchanged, customer.State);
            // The parameter is built separately with CreateParameter and passed to ExecuteScalar,
            // which binds it to @id.
            Assert.Equal("Alpha Srl", _database.ExecuteScalar<string>("SELECT [Name] FROM [_TestCustomers] WHERE [ID] = @id",
                _database.CreateParameter("id", DbType.Int32, 101)));

            customer.Balance = 20m;
            Assert.Equal(ObjectState.Modified, customer.State);
            // A Modified record is updated under its existing key 101, and the count staying at 1
            // shows no second row was inserted.
            Assert.Equal(101, _database.SaveBusinessObject(customer, NextId));
            Assert.Equal(20m, _database.ExecuteScalar<decimal>("SELECT [Balance] FROM [_TestCustomers] WHERE [ID] = 101"));
            Assert.Equal(1, _database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_TestCustomers]"));

            // An unchanged record is not written again.
            Assert.Equal(101, _database.SaveBusinessObject(customer, NextId));
            Assert.Equal(1, _database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_TestCustomers]"));

            customer.SetDeleted();
            // Saving a deleted record removes its row and returns null instead of a key.
            Assert.Null(_database.SaveBusinessObject(customer, NextId));
            Assert.Equal(0, _database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_TestCustomers]"));
        }

        [Fact]
        public void AnExistingKeyIsKeptOnInsert()
        {
            var customer = new TestCustomer { ID = 7, Name = "Fixed", Balance = 1m, StatusMask = 1 };
            customer.SetAdded();

            // The record already had key 7, so the save kept it and never called NextId, leaving
            // the counter at 100.
            Assert.Equal(7, _database.SaveBusinessObject(customer, NextId));
            Assert.Equal(100, _nextId);
        }

        [Fact]
        public void ConnectorCountsThenStreamsTheRows()
        {
            Insert("Alpha", "Torino", 1m);
            Insert("Beta", "Milano", 2m);
            Insert("Gamma", "Torino", 3m);

            DbCommand command = _database.CreateSqlStringCommand(TestCustomer.SelectQuery + " WHERE [City] = @city ORDER BY [Name]");
            _database.AddParameter(command, "city", DbType.String, "Torino");
            using (var connector = _database.GetConnector<TestCustomer>(command))
            {
                // The count is known before any row is read: two of the three rows have City
                // Torino.
                Assert.Equal(2L, connector.ExpectedRows);
                Assert.Equal(2, connector.ExpectedCount);
                Assert.Equal("Alpha", connector.GetNextItem().Name);
                Assert.Equal("Gamma", connector.GetNextItem().Name);
                // Once the rows run out, GetNextItem returns null and MoveNext returns false.
                Assert.Null(connector.GetNextItem());
                Assert.False(connector.MoveNext());

                // Reset reads the query again, with rows added meanwhile.
                Insert("Delta", "Torino", 4m);
                connector.Reset();
                Assert.Equal(3L, connector.ExpectedRows);
                var names = new List<string>();
                while (connector.MoveNext())
                {
                    names.Add(connector.Current.Name);
                }

                Assert.Equal(new[] { "Alpha", "Delta", "Gamma" }, names);
            }
        }

        [Fact]
        public void FiltersBecomeParameterizedSqlThatMatchesTheInMemoryRules()
        {
            // The values test SQL wildcards and accents: alpha holds a percent sign and an accent,
            // beta an underscore and a null City, and the masks 3, 1 and 2 split on the value 2.
            var alpha = Insert("Álpha 100%", "Torino", 10m, 3);
            var beta = Insert("beta_one", null, -5m, 1);
            var gamma = Insert("Gamma", "Milano", 0m, 2);
            var all = new[] { alpha, beta, gamma };

            // The list covers each comparison, an empty IN list, combined filters and a null
            // filter; every expected ID list comes from the filter itself.
            var filters = new[]
            {
                TestCustomer.PropertyEquals("City", "Torino"),
                TestCustomer.PropertyEquals("City", null),
                TestCustomer.PropertyNotEquals("City", "Torino"),
                TestCustomer.PropertyGreaterThan("Balance", 0m),
                TestCustomer.PropertyLessOrEqualThan("Balance", 0m),
                TestCustomer.PropertyContains("Name", "ALPHA", true),
                TestCustomer.PropertyContains("Name", "0%"),
                TestCustomer.PropertyContains("Name", "a_o"),
                TestCustomer.PropertyStartsWith("Name", "BETA", false),
                TestCustomer.PropertyEndsWith("Name", "MMA"),
                TestCustomer.PropertyIn("ID", new List<int> { alpha.ID, gamma.ID }),
                TestCustomer.PropertyIn("ID", new List<int>()),
                TestCustomer.PropertyMatchMask("StatusMask", 2),
                TestCustomer.PropertyDoesNotMatchMask("StatusMask", 2),
                TestCustomer.PropertyIsNull("City"),
                TestCustomer.PropertyIsNotNull("City"),
                TestCustomer.PropertyEquals("City", "Torino").Or(TestCustomer.PropertyIsNull("City")),
                TestCustomer.PropertyGreaterOrEqualThan("Balance", 0m).And(TestCustomer.PropertyEquals("City", "Milano").Not()),
                null
            };

            foreach (var filter in filters)
            {
                // A null filter counts as matching every record, the same as Select leaving out
                // the WHERE clause.
                var expected = all.Where(c => filter == null || filter.IsSatisfiedBy(c)).Select(c => c.ID).ToList();
                var actual = Select(filter).Select(c => c.ID).ToList();
                Assert.Equal(expected, actual);
            }

            // The wildcards in a value match themselves only.
            Assert.Equal(new[] { alpha.ID }, Select(TestCustomer.PropertyContains("Name", "0%")).Select(c => c.ID));
            Assert.Equal(new[] { beta.ID }, Select(TestCustomer.PropertyContains("Name", "a_o")).Select(c => c.ID));
            // Accents are ignored only when asked.
            Assert.Single(Select(TestCustomer.PropertyStartsWith("Name", "alpha", true)));
            Assert.Empty(Select(TestCustomer.PropertyStartsWith("Name", "alpha", false)));
        }

        [Fact]
        public void TranslationAddsOneParameterPerValueAndRefusesCodeFilters()
        {
            // Passing a null list shows that the method creates the parameter list itself when it
            // is given none.
            IList<DbParameter> parameters = null;
            string where = _database.TranslateFilterSpecification(
                TestCustomer.PropertyIn("ID", new List<int> { 1, 2, 3 }).And(TestCustomer.PropertyEquals("Name", "x")),
                ref parameters);

            // A parameter takes its column's name, as select queries that filter by it expect; a name taken is numbered.
            Assert.Equal("([ID] IN (@ID, @filter1, @filter2) AND [Name] = @Name)", where);
            // Values are bound in order of appearance: the three IN values first, then the Name
            // value.
            Assert.Equal(new object[] { 1, 2, 3, "x" }, parameters.Select(p => p.Value));

            IList<DbParameter> more = new List<DbParameter>();
            // A filter built from a code expression has no SQL translation, so asking for one
            // throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() =>
                _database.TranslateFilterSpecification(new ExpressionFilterSpecification<TestCustomer>(c => c.ID > 0), ref more));
        }

        [Fact]
        public void RegisteredSqlFunctionsCompareWithoutCaseAndAccents()
        {
            Insert("Çaffè Torinèse", "Torino", 1m);

            // ToLowerIgnoreDiacritics and SearchIgnoreCaseDiacritics are functions the database
            // makes callable from plain SQL on its connection.
            Assert.Equal("caffe torinese", _database.ExecuteScalar<string>("SELECT ToLowerIgnoreDiacritics([Name]) FROM [_TestCustomers]"));
            // The search still matches with the words reversed and in another case, returning 1;
            // text with no match returns 0.
            Assert.Equal(1, _database.ExecuteScalar<int>("SELECT SearchIgnoreCaseDiacritics([Name], 'torinese CAFFE') FROM [_TestCustomers]"));
            Assert.Equal(0, _database.ExecuteScalar<int>("SELECT SearchIgnoreCaseDiacritics([Name], 'milano') FROM [_TestCustomers]"));

            DbCommand command = _database.CreateSqlStringCommand(
                TestCustomer.SelectQuery + " WHERE " + _database.PrepareComparison("[Name]") + " LIKE @text");
            // PrepareComparison wraps the column in the lowering function, and PrepareFilterText
            // makes "TORINÈSE" into a %...% pattern that LIKE matches against the one stored row.
            _database.AddParameter(command, "text", DbType.String, _database.PrepareFilterText("TORINÈSE"));
            using (var connector = _database.GetConnector<TestCustomer>(command))
            {
                Assert.Equal(1L, connector.ExpectedRows);
            }
        }

        [Fact]
        public void FilterTextRulesFollowStrictModeAndTheLeadingStar()
        {
            // Plain text becomes a contains pattern. Strict mode (second argument true) drops the
            // leading %, giving a starts-with match, unless the text begins with *, which restores
            // it. Null gives %, matching everything.
            Assert.Equal("%abc%", _database.PrepareFilterText("abc"));
            Assert.Equal("abc%", _database.PrepareFilterText("abc", true));
            Assert.Equal("%abc%", _database.PrepareFilterText("*abc", true));
            Assert.Equal("%", _database.PrepareFilterText(null));
            // With the third argument false, the text keeps its case and accents as typed.
            Assert.Equal("%ÀBC%", _database.PrepareFilterText("ÀBC", false, false));
            Assert.Equal("ToLowerIgnoreDiacritics([Name])", _database.PrepareComparison("[Name]"));
            // With false, plain ToLower is used and accents are kept.
            Assert.Equal("ToLower([Name])", _database.PrepareComparison("[Name]", false));
        }

        [Fact]
        public void TransactionsCommitOrRollBack()
        {
            _database.BeginTransaction();
            Insert("Kept", "Torino", 1m);
            _database.CommitTransaction();

            _database.BeginTransaction();
            // This insert runs inside the open transaction, so the rollback discards the Dropped
            // row.
            Insert("Dropped", "Torino", 1m);
            _database.RollbackTransaction();

            Assert.Equal(new[] { "Kept" }, _database.ExecuteList<string>("SELECT [Name] FROM [_TestCustomers]"));
            // With no transaction open, committing throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => _database.CommitTransaction());
        }

        [Fact]
        public void FailuresComeAsDataAccessExceptions()
        {
            // The SQLite error for the missing table comes wrapped, with the provider's exception
            // kept as InnerException.
            var error = Assert.Throws<DataAccessException>(() => _database.ExecuteNonQuery("INSERT INTO [_Nowhere] VALUES (1)"));
            Assert.NotNull(error.InnerException);
            // Both rows have key 1, so building the dictionary fails, and that failure is also
            // wrapped as DataAccessException.
            Assert.Throws<DataAccessException>(() =>
                _database.ExecuteDictionary<int, string>("SELECT 1, 'a' UNION ALL SELECT 1, 'b'"));
            // An unknown type name throws ArgumentException or a subclass of it.
            Assert.ThrowsAny<ArgumentException>(() => _database.ParseDbType("geometry"));
        }

        [Fact]
        public void BackupCopiesTheDatabaseFile()
        {
            Insert("Alpha", "Torino", 1m);
            string backupFolder = Path.Combine(_folder, "backup");
            Directory.CreateDirectory(backupFolder);

            // The copy is named from the file name with _bak added, so local.db becomes
            // local_bak.db, and it opens as a working database holding the saved row.
            _database.Backup(backupFolder);

            string copy = Path.Combine(backupFolder, "local_bak.db");
            Assert.True(File.Exists(copy));
            using (var other = new DatabaseFactory(ProviderType.SQLite).CreateDatabase(copy))
            {
                Assert.Equal(1, other.ExecuteScalar<int>("SELECT COUNT(*) FROM [_TestCustomers]"));
            }

            // A missing target folder is not created; the backup throws
            // DirectoryNotFoundException.
            Assert.Throws<DirectoryNotFoundException>(() => _database.Backup(Path.Combine(_folder, "missing")));
        }

        [Fact]
        public void StateRulesOfBusinessObjects()
        {
            var added = new TestCustomer();
            added.SetAdded();
            added.Name = "New";
            // A new record stays new when it is edited.
            Assert.Equal(ObjectState.Added, added.State);

            var stored = new TestCustomer();
            stored.Name = "Stored";
            // A record never marked Added or accepted becomes Modified on its first edit.
            Assert.Equal(ObjectState.Modified, stored.State);
            // AcceptChanges sets the record to Unchanged, the state that RejectChanges later
            // brings back.
            stored.AcceptChanges();
            stored.SetDeleted();
            // Deleted is final for edits, but RejectChanges brings the record back.
            stored.Name = "Edited";
            Assert.Equal(ObjectState.Deleted, stored.State);
            stored.RejectChanges();
            Assert.Equal(ObjectState.Unchanged, stored.State);

            // CancelEdit puts back the values and the state from BeginEdit.
            stored.BeginEdit();
            stored.City = "Roma";
            stored.CancelEdit();
            Assert.Null(stored.City);
            Assert.Equal(ObjectState.Unchanged, stored.State);

            // A handler of PropertyChanging can replace the proposed value.
            stored.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == "Name")
                {
                    e.ProposedValue = ((string)e.ProposedValue).Trim();
                }
            };
            stored.Name = "  Trimmed  ";
            Assert.Equal("Trimmed", stored.Name);
        }

        [Fact]
        public void CollectionsTrackChangesAndFilterByText()
        {
            var first = new TestCustomer { ID = 1, Name = "Alpha" };
            var second = new TestCustomer { ID = 2, Name = "Beta" };
            // Both records are accepted first so the collection starts with no changes.
            first.AcceptChanges();
            second.AcceptChanges();
            var list = new BusinessObjectCollection<TestCustomer>(new BindingList<TestCustomer>(new List<TestCustomer> { first, second }));
            // With tracking on, removed records are kept, so HasChanges sees the removal and
            // RejectChanges can restore it.
            list.TrackDeletedItems = true;

            Assert.False(list.HasChanges());
            Assert.Same(second, list.GetByID(2));
            Assert.Null(list.GetByID(3));

            // The text filter matches regardless of case: "ALP" keeps only Alpha, and a null text
            // shows every row again.
            list.ApplyTextFilter("Name", "ALP");
            Assert.Equal(new[] { first }, list.ToList());
            list.ApplyTextFilter("Name", null);
            Assert.Equal(2, list.Count);

            list.Remove(second);
            Assert.True(list.HasChanges());
            list.RejectChanges();
            Assert.Equal(2, list.Count);
            Assert.False(list.HasChanges());

            var added = new TestCustomer { ID = 3, Name = "Gamma" };
            added.SetAdded();
            list.Add(added);
            Assert.True(list.HasChanges());
            list.RejectChanges();
            // A record added and rejected never existed.
            Assert.Equal(2, list.Count);
        }

        [Fact]
        public void QuantityExpressionsFollowArithmeticRules()
        {
            // Multiplication binds before addition, so 2+3*4 is 14. A trailing = is accepted, and
            // a comma works as the decimal point, so 2,5 / 2 is 1.25.
            Assert.Equal(14m, MathExpression.Compute("2+3*4"));
            Assert.Equal(20m, MathExpression.Compute("(2+3)*4="));
            Assert.Equal(1.25m, MathExpression.Compute("2,5 / 2"));
            Assert.Equal(-3m, MathExpression.Compute("-(1.5*2)"));
            // A dangling operator, an unclosed bracket or a second decimal point throws
            // FormatException; division by zero throws DivideByZeroException.
            Assert.Throws<FormatException>(() => MathExpression.Compute("2+"));
            Assert.Throws<FormatException>(() => MathExpression.Compute("(2+3"));
            Assert.Throws<FormatException>(() => MathExpression.Compute("1.2.3"));
            Assert.Throws<DivideByZeroException>(() => MathExpression.Compute("1/(2-2)"));
        }

        [Fact]
        public void ValueListsForSqlInListEnumsAsNumbers()
        {
            // Enum values are written as their numbers, so Added and Deleted give "1, 3".
            Assert.Equal("1, 3", TypeHelper.GetValuesList(ObjectState.Added, ObjectState.Deleted));
            // The argument is used only for an empty list, which then gives "-1"; without it, an
            // empty list gives an empty string.
            Assert.Equal("4, 5", new[] { 4, 5 }.GetValuesList(-1));
            Assert.Equal("-1", new int[0].GetValuesList(-1));
            Assert.Equal(string.Empty, new int[0].GetValuesList());

            // The list fits straight into SQL IN: of 1, 3 and 5 it matches 1 and 3, so the count
            // is 2.
            int count = _database.ExecuteScalar<int>("SELECT COUNT(*) FROM (SELECT 1 AS v UNION ALL SELECT 3 UNION ALL SELECT 5) WHERE v IN ("
                + TypeHelper.GetValuesList(ObjectState.Added, ObjectState.Deleted) + ")");
            Assert.Equal(2, count);
        }

        [Fact]
        public void ColumnsWithoutLengthOrPrecisionCanBeCreated()
        {
            // Columns declared without a length, precision or scale are still created, and
            // GetTableColumns reports no MaxLength for the text column.
            _database.CreateTable("_Notes",
                new TableColumn("ID", DbType.Int32) { IsPrimaryKey = true },
                new TableColumn("Text", DbType.String),
                new TableColumn("Amount", DbType.Decimal));

            _database.ExecuteNonQuery("INSERT INTO [_Notes] ([ID], [Text], [Amount]) VALUES (1, 'free text', 2.5)");
            Assert.Equal("free text", _database.ExecuteScalar<string>("SELECT [Text] FROM [_Notes] WHERE [ID] = 1"));
            var columns = _database.GetTableColumns("_Notes");
            Assert.Equal(new[] { DbType.Int32, DbType.String, DbType.Decimal }, columns.Select(c => c.Type));
            Assert.Null(columns[1].MaxLength);
        }

        /// <summary>
        /// A record of the kind 005's model has: the SQL it gives, its fields read from a row.
        /// </summary>
        public class TestCustomer : BusinessObject<TestCustomer>, IDatabaseObject
        {
            public const string TableName = "_TestCustomers";
            /// <summary>
            /// The column order here is the order Initialize reads by position.
            /// </summary>
            public const string SelectQuery = "SELECT [ID], [Name], [City], [Balance], [StatusMask] FROM [_TestCustomers]";

            private string _name;
            private string _city;
            private decimal _balance;
            private int _statusMask;

            public string Name
            {
                get { return _name; }
                set
                {
                    // Only Name passes through OnPropertyChanging, with the value by ref, so a
                    // PropertyChanging handler can replace what is stored; the other setters raise
                    // only PropertyChanged.
                    if (_name != value && OnPropertyChanging("Name", ref value))
                    {
                        _name = value;
                        OnPropertyChanged("Name");
                    }
                }
            }

            public string City
            {
                get { return _city; }
                set
                {
                    if (_city != value)
                    {
                        _city = value;
                        OnPropertyChanged("City");
                    }
                }
            }

            public decimal Balance
            {
                get { return _balance; }
                set
                {
                    if (_balance != value)
                    {
                        _balance = value;
                        OnPropertyChanged("Balance");
                    }
                }
            }

            public int StatusMask
            {
                get { return _statusMask; }
                set
                {
                    if (_statusMask != value)
                    {
                        _statusMask = value;
                        OnPropertyChanged("StatusMask");
                    }
                }
            }

            /// <summary>
            /// Reads columns by position in SelectQuery's order, so the two must change together.
            /// City alone is read as NULL-able. Fields are set directly, bypassing the setters and
            /// their change notifications.
            /// </summary>
            protected override void Initialize(IDataRecord record)
            {
                _id = record.GetInt32(0);
                _name = record.GetString(1);
                _city = record.IsDBNull(2) ? null : record.GetString(2);
                _balance = record.GetDecimal(3);
                _statusMask = record.GetInt32(4);
            }

            string IDatabaseObject.GetSelectQuery()
            {
                return SelectQuery;
            }

            string IDatabaseObject.GetInsertQuery()
            {
                // The @ names match the property names, which GetParameterValue resolves when the
                // values are bound.
                return "INSERT INTO [_TestCustomers] ([ID], [Name], [City], [Balance], [StatusMask]) VALUES (@ID, @Name, @City, @Balance, @StatusMask)";
            }

            string IDatabaseObject.GetUpdateQuery()
            {
                return "UPDATE [_TestCustomers] SET [Name] = @Name, [City] = @City, [Balance] = @Balance, [StatusMask] = @StatusMask WHERE [ID] = @ID";
            }

            string IDatabaseObject.GetDeleteQuery()
            {
                return "DELETE FROM [_TestCustomers] WHERE [ID] = @ID";
            }

            string[] IDatabaseObject.GetUpdateableProperties()
            {
                // These are the four non-key columns written by the insert and update queries.
                return new[] { "Name", "City", "Balance", "StatusMask" };
            }

            object IDatabaseObject.GetParameterValue(string propertyName)
            {
                // Reads the named property through the base class's GetPropertyValue.
                return GetPropertyValue(propertyName);
            }
        }
    }
}
