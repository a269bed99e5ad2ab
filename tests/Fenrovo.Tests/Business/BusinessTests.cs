using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.IoC;
using Fenrovo.CompactFramework.Funq;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.CompactFramework.Security;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Business.Model.Receipts;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Business.Model.Sales;
using Microsoft.Data.Sqlite;
using SyncServer;
using Xunit;

namespace Fenrovo.Tests.Business
{
    /// <summary>
    /// A device database made the way the app makes it: the sync server stand-in serves its
    /// sample data (stubs/SyncServer/data), part 003's client syncs it into the current profile's
    /// Data.db, and part 005's DatabaseManager adds its local tables. Part 005 is set up as the
    /// app sets it up (BusinessRuntimeModule in a Funq container).
    /// </summary>
    public sealed class SyncedDatabase : IDisposable
    {
        public const int EmployeeID = 1;

        private readonly HiveSyncServer _server;

        public string Folder { get; }

        public string DatabasePath { get; }

        public Container Container { get; }

        public SyncedDatabase()
        {
            Folder = Path.Combine(Path.GetTempPath(), "fenrovo-business-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // 005 keeps its profiles under the local application data folder.
            Directory.CreateDirectory(Path.Combine(Folder, "appdata"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "appdata"));
            if (Android.Hosting.Device.ResourcesFolder == null)
                Android.Hosting.Device.ResourcesFolder = Path.Combine(RepositoryRoot(), "001_FenrovoTaltedex", "Resources");

            string data = Path.Combine(Folder, "served");
            Directory.CreateDirectory(data);
            foreach (string file in Directory.GetFiles(Path.Combine(RepositoryRoot(), "stubs", "SyncServer", "data"), "*.sql"))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(data, "zz_test_user.sql"),
                "CREATE TABLE IF NOT EXISTS SyncServer_Users (UserName TEXT PRIMARY KEY, Password TEXT NOT NULL);" +
                "INSERT OR REPLACE INTO SyncServer_Users VALUES ('tester', 'secret');");
            _server = new HiveSyncServer(data, Path.Combine(Folder, "store.db"), false);
            _server.Start(0);

            Container = new Container();
            DependencyProvider.SetDependencyResolver(Container);
            BusinessRuntimeModule.Instance.Configure(Container);

            var server = new SyncServerInfo("stand-in") { Urls = new List<string> { _server.Url } };
            var profile = new SyncProfileInfo { SyncServerName = server.Name, UserName = "tester" };
            // A fixture made earlier in the process left its own server and profile of these names.
            LocalSettings.Instance.SyncServers.RemoveAll(s => s.Name == server.Name);
            LocalSettings.Instance.SyncProfiles.RemoveAll(p => p.Name == profile.Name);
            LocalSettings.Instance.SyncServers.Add(server);
            LocalSettings.Instance.SyncProfiles.Add(profile);
            LocalSettings.Instance.CurrentSyncProfile = profile.Name;

            var databaseManager = Container.Resolve<IDatabaseManager>();
            DatabasePath = databaseManager.GetDatabaseLocation(profile, false);
            var config = new NexusConfiguration
            {
                SyncUrl = _server.Url,
                UserName = "tester",
                Password = "1" + CryptEngine.GetMD5Hash("secret"),
                DatabaseLocation = DatabasePath,
                ReceiveFilesFolder = Path.Combine(Folder, "files"),
                IsRequiredSQLConnection = true,
                UseCompresion = true,
                ApplicationName = "Taltedex",
                ApplicationVersion = "1.0"
            };
            Directory.CreateDirectory(config.ReceiveFilesFolder);
            var notifier = new Notifier();
            Assert.True(new NexusService().SynchronizeData(config, notifier, null), string.Join(Environment.NewLine, notifier.Errors));

            databaseManager.Connect();
            databaseManager.EnsureDatabaseIntegrity();
        }

        private class Notifier : INexusNotifier
        {
            public readonly List<string> Errors = new List<string>();

            public void NotifyProgress(string message, int now, int total)
            {
            }

            public void NotifyStatus(string info)
            {
            }

            public void NotifyError(string error, Exception exception)
            {
                Errors.Add(error + " " + exception);
            }

            public void LogMessage(string message, bool logInErrorFile)
            {
            }
        }

        public T Resolve<T>()
        {
            return Container.Resolve<T>();
        }

        public void Execute(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        public List<object[]> Query(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new SqliteConnection("Data Source=" + DatabasePath + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        public void Dispose()
        {
            Resolve<IDatabaseManager>().Disconnect();
            _server.Dispose();
            SqliteConnection.ClearAllPools();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }

        private static string RepositoryRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs", "SyncServer", "data")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return dir.FullName;
        }
    }

    /// <summary>
    /// Part 005's managers and rules on a synced database.
    /// </summary>
    public class BusinessTests : IClassFixture<SyncedDatabase>
    {
        private readonly SyncedDatabase _db;

        public BusinessTests(SyncedDatabase db)
        {
            _db = db;
        }

        private static List<T> ReadAll<T>(BusinessObjectConnector<T> connector) where T : class, IDataRecordObject
        {
            var items = new List<T>();
            using (connector)
            {
                while (connector.MoveNext())
                    items.Add(connector.Current);
            }
            return items;
        }

        [Fact]
        public void TheCustomersListIsTheAgentsCustomersByName()
        {
            List<CustomerInfo> customers = ReadAll(_db.Resolve<ICustomerManager>().GetAllCustomers(SyncedDatabase.EmployeeID, null, null));

            List<string> expected = _db.Query(
                "SELECT [_Customers].[Name] FROM [_Customers] INNER JOIN [_CustomerEmployeeLinks] ON [_CustomerEmployeeLinks].[CustomerID] = [_Customers].[ID] " +
                "WHERE [_CustomerEmployeeLinks].[EmployeeID] = " + SyncedDatabase.EmployeeID)
                .Select(row => (string)row[0]).OrderBy(name => name, StringComparer.Ordinal).ToList();
            Assert.NotEmpty(expected);
            Assert.Equal(expected, customers.Select(c => c.Name).ToList());

            List<CustomerInfo> found = ReadAll(_db.Resolve<ICustomerManager>().GetAllCustomers(
                SyncedDatabase.EmployeeID, new CustomersFilterInfo(expected[0].Substring(0, 4), false), null));
            Assert.Contains(found, c => c.Name == expected[0]);
            Assert.All(found, c => Assert.Contains(expected[0].Substring(0, 4).ToLowerInvariant(), c.Name.ToLowerInvariant()));
        }

        [Fact]
        public void WithoutALicenceKeyOnlyTheModuleWithoutBitsPasses()
        {
            Assert.Empty(_db.Query("SELECT [Value] FROM [_hhcParameters] WHERE [Property] = 'LKey'"));
            var licensing = _db.Resolve<ILicensingService>();

            // Sales carries no module bit, so the module passes; its features need their bits.
            Assert.True(licensing.IsModuleLicensed(SalesModule.Instance));
            Assert.False(licensing.IsFeatureLicensed(SalesModule.TargetsFeature));
            Assert.False(licensing.IsFeatureLicensed(SalesModule.PromotionsFeature));
            // A feature of a module that is not licensed is refused as well.
            Assert.False(licensing.IsModuleLicensed(PreSalesModule.Instance));
            Assert.False(licensing.IsFeatureLicensed(PreSalesModule.OffersFeature));
            Assert.Throws<ArgumentNullException>(() => licensing.IsFeatureLicensed(null));
        }

        [Fact]
        public void TotalsCountTheirDaysAndLeaveInvalidatedDocumentsOutOnRequest()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 10:00:00";
            string lastMonth = DateTime.Today.AddMonths(-1).ToString("yyyy-MM-dd") + " 10:00:00";
            _db.Execute(
                "DELETE FROM [_Orders]; DELETE FROM [_Sales]; DELETE FROM [_Receipts];" +
                "INSERT INTO [_Orders] ([ID], [CustomerID], [OrderDate], [Value], [VATValue], [Weight], [DeliveredValue], [DeliveredTotalValue], [DeliveredWeight]) VALUES " +
                $"(9001, 101, '{today}', 100, 22, 5, 40, 48.8, 2), (9002, 101, '{lastMonth}', 70, 15.4, 3, 0, 0, 0);" +
                "INSERT INTO [_Sales] ([ID], [CustomerID], [SaleDate], [SaleTypeID], [DocumentStatusID], [Value], [VATValue], [Weight]) VALUES " +
                $"(9101, 101, '{today}', 1, 10, 50, 11, 1), (9102, 101, '{today}', 2, 15, 30, 6.6, 1), (9103, 102, '{today}', 4, 10, -20, -4.4, 0.5);" +
                "INSERT INTO [_Receipts] ([ID], [CustomerID], [ReceiptDate], [PaymentModeID], [Value], [DocumentStatusID]) VALUES " +
                $"(9201, 101, '{today}', 1, 25, 10), (9202, 102, '{today}', 1, 5, 15);");
            var reports = _db.Resolve<IReportManager>();
            var categories = new List<ReportCategory> { ReportCategory.Orders, ReportCategory.DeliveredOrders, ReportCategory.Sales, ReportCategory.Returns, ReportCategory.Receipts };

            List<ReportCategoryInfo> all = reports.GetTotals(categories, DateTime.Today, DateTime.Today, false);
            Assert.Equal(122m, Value(all, ReportCategory.Orders, ReportType.OrdersValue));
            Assert.Equal(100m, Value(all, ReportCategory.Orders, ReportType.OrdersValueWithoutVAT));
            Assert.Equal(48.8m, Value(all, ReportCategory.DeliveredOrders, ReportType.OrdersDeliveredValue));
            Assert.Equal(97.6m, Value(all, ReportCategory.Sales, ReportType.SalesValue));
            Assert.Equal(24.4m, Value(all, ReportCategory.Returns, ReportType.ReturnsValue));
            Assert.Equal(30m, Value(all, ReportCategory.Receipts, ReportType.ReceiptsTotalValue));

            List<ReportCategoryInfo> valid = reports.GetTotals(categories, DateTime.Today, DateTime.Today, true);
            Assert.Equal(61m, Value(valid, ReportCategory.Sales, ReportType.SalesValue));
            Assert.Equal(25m, Value(valid, ReportCategory.Receipts, ReportType.ReceiptsTotalValue));

            List<ReportCategoryInfo> month = reports.GetTotals(new List<ReportCategory> { ReportCategory.Orders }, DateTime.Today.AddMonths(-1), DateTime.Today, false);
            Assert.Equal(207.4m, Value(month, ReportCategory.Orders, ReportType.OrdersValue));
        }

        private static decimal Value(List<ReportCategoryInfo> totals, ReportCategory category, ReportType type)
        {
            return totals.Single(c => c.Category == category).GetReportInfo(type).Value;
        }

        [Fact]
        public void SaleDetailsAddUpPerProductAndConvertToTheChosenUnit()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 11:00:00";
            _db.Execute(
                "DELETE FROM [_SaleDetails] WHERE [SaleID] IN (9301, 9302); DELETE FROM [_Sales] WHERE [ID] IN (9301, 9302);" +
                "INSERT INTO [_Sales] ([ID], [CustomerID], [SaleDate], [SaleTypeID], [DocumentStatusID], [Value], [VATValue], [Weight]) VALUES " +
                $"(9301, 101, '{today}', 1, 10, 0, 0, 0), (9302, 102, '{today}', 3, 10, 0, 0, 0);" +
                "INSERT INTO [_SaleDetails] ([ID], [SaleID], [ProductID], [BasicMeasureUnitID], [BasicQuantity], [Value], [VATValue]) VALUES " +
                "(93011, 9301, 1, 1, 6, 10, 2.2), (93021, 9302, 1, 1, 6, 12, 2.64), (93022, 9302, 4, 1, 5, 8, 1.76);");
            var reports = _db.Resolve<IReportManager>();

            reports.PrepareReportDetails(ReportCategory.Sales, DateTime.Today, DateTime.Today, true);
            List<ReportDetailInfo> details = reports.GetReportDetails(ReportCategory.Sales, 0, 0, 0, 0);
            ReportDetailInfo water = details.Single(d => d.ID == 1);
            Assert.Equal(12m, water.Quantity);
            Assert.Equal(22m, water.ValueNoVAT);
            Assert.Equal(26.84m, water.ValueWithVAT);

            // Filter 1 = 2 keeps the snacks only; unit 2 of product 1 holds 6 basic units.
            Assert.All(reports.GetReportDetails(ReportCategory.Sales, 2, 0, 0, 0), d => Assert.NotEqual(1, d.ID));
            ReportDetailInfo packs = reports.GetReportDetails(ReportCategory.Sales, 1, 0, 0, 2).Single(d => d.ID == 1);
            Assert.Equal(2, packs.MeasureUnitID);
            Assert.Equal(2m, packs.Quantity);
        }

        [Fact]
        public void AchievedProductsJoinLocalSalesAndServerFiguresWithoutMarkers()
        {
            _db.Execute(
                "DELETE FROM [_Target3AchievedValues] WHERE [TargetID] = 77; DELETE FROM [_TargetAchievedInfo] WHERE [TargetID] = 77;" +
                "INSERT INTO [_Target3AchievedValues] ([TargetID], [OperationID], [Operation], [IsUnfinished], [CustomerID], [ProductID]) VALUES " +
                "(77, 1, 2, 0, 101, 1), (77, 2, 2, 0, 101, 2), (77, 3, 2, 0, 102, 1), (77, 4, 2, 0, 103, 3);" +
                "INSERT INTO [_TargetAchievedInfo] ([TargetID], [CustomerID], [ProductID]) VALUES (77, 101, 2), (77, 101, 5), (77, 102, 0), (77, 102, 4);");
            var targets = _db.Resolve<ITargetManager>();

            Assert.Equal(new[] { 1, 2, 5 }, targets.GetAchievedProducts3(77, 101).OrderBy(p => p).ToArray());

            // A customer with a marker row (product 0 or -1) counts only the server's products.
            IDictionary<int, int> counts = targets.GetCountProducts3(77);
            Assert.Equal(3, counts[101]);
            Assert.Equal(1, counts[102]);
            Assert.Equal(1, counts[103]);
        }
        [Fact]
        public void AnOrderDraftIsCutIntoDocumentsOfAtMostTheAllowedLinesInNameOrder()
        {
            var products = _db.Resolve<IProductManager>();
            UHeader header = UHeader.CreateNew();
            header.Main = true;
            header.DepotID = 1;
            header.CustomerID = 101;
            header.Date = DateTime.Today;
            products.PrepareUProducts(Operation.Order, header.DepotID, 0, 0, 0, header, null);
            List<UProduct> available = ReadAll(products.GetUProducts(new UProductsFilterInfo(null, false, UProductFilters.None, false), null));
            Assert.True(available.Count >= 3, "the sample data has too few priced products");
            decimal quantity = 1;
            foreach (UProduct product in available.Take(3))
            {
                product.Quantity = quantity++;
                header.Update(product);
            }
            header.Compute(true);
            Assert.True(header.Value > 0);

            SHeader draft = SHeader.GenerateFrom(header, ObjectState.New);
            foreach (UDetail detail in header.Details)
                draft.Details.AddRange(SDetail.GenerateFrom(detail));
            IList<SHeader> documents = draft.Process(SplitItemsType.Default, 2, SortItemsMode.ByProductName, null, null);

            Assert.Equal(2, documents.Count);
            Assert.All(documents, d => Assert.InRange(d.Details.Count, 1, 2));
            List<string> names = documents.SelectMany(d => d.Details).Select(d => d.ProductName).ToList();
            Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
            Assert.Equal(header.Value, documents.Sum(d => d.Value));
            Assert.All(documents, d => Assert.Equal(header.CustomerID, d.CustomerID));
        }

        [Fact]
        public void WhatIsAnsweredOrChosenIsStoredAndACancelGivesBackEveryDetailsCredit()
        {
            // An offer answered alone, its lines untouched, keeps the answer.
            Offer offer = Offer.GetByID(2);
            offer.OfferStatusID = 13;
            offer.Feedback = "Takes the juice";
            Offer.SaveComplete(offer);
            Assert.Equal(new object[] { 13L, "Takes the juice" }, _db.Query("SELECT [OfferStatusID], [Feedback] FROM [_Offers] WHERE [ID] = 2").Single());

            // An order keeps the payment type of its draft.
            var products = _db.Resolve<IProductManager>();
            UHeader header = UHeader.CreateNew();
            header.Main = true;
            header.DepotID = 1;
            header.CustomerID = 101;
            header.Date = DateTime.Today;
            header.DeliveryDate = DateTime.Today.AddDays(1);
            header.PaymentTypeID = (int)PaymentTypes.Advance;
            products.PrepareUProducts(Operation.Order, header.DepotID, 0, 0, 0, header, null);
            UProduct product = ReadAll(products.GetUProducts(new UProductsFilterInfo(null, false, UProductFilters.None, false), null)).First();
            product.Quantity = 2;
            header.Update(product);
            header.Compute(true);
            SHeader draft = SHeader.GenerateFrom(header, ObjectState.New);
            draft.ManagementUnitID = header.Details.Single().ManagementUnitID;
            draft.Details.AddRange(SDetail.GenerateFrom(header.Details.Single()));
            Order order = Order.SaveComplete(Order.GenerateFrom(draft.Process(SplitItemsType.Default, 10, SortItemsMode.ByProductName, null, null).Single(), 0), null);
            Assert.Equal(2L, _db.Query("SELECT [PaymentType] FROM [_Orders] WHERE [ID] = " + order.ID).Single()[0]);

            // Cancelling a receipt gives back the credit of every detail, also of those after a
            // detail whose invoice is gone.
            _db.Execute(
                "DELETE FROM [_ReceiptDetails] WHERE [ReceiptID] = 9401; DELETE FROM [_Receipts] WHERE [ID] = 9401;" +
                "INSERT INTO [_Receipts] ([ID], [CustomerID], [EmployeeID], [ReceiptDate], [PaymentModeID], [Value], [Advance], [DocumentStatusID], [Copies], [Details]) VALUES " +
                $"(9401, 101, 1, '{DateTime.Today:yyyy-MM-dd} 09:00:00', 1, 263.9, 0, 0, 0, 2);" +
                "INSERT INTO [_ReceiptDetails] ([ID], [ReceiptID], [InvoiceSeries], [InvoiceLinkID], [Date], [TotalValue], [UnpaidValue], [UnconfirmedValue], [PayedValue]) VALUES " +
                $"(94011, 9401, 'FV 77', 'INV-GONE', '{DateTime.Today:yyyy-MM-dd}', 50, 50, 0, 50), (94012, 9401, 'FV 8890', 'INV-8890', '{DateTime.Today:yyyy-MM-dd}', 310.4, 213.9, 0, 213.9);");
            decimal unpaid = CustomerCreditInfo.GetByCustomerID(101).Unpaid;
            CustomerCreditInfo credit = _db.Resolve<IReceiptManager>().GetCustomerCreditOnReceiptCancel(Receipt.GetByID(9401)).Single();
            Assert.Equal(unpaid + 213.9m, credit.Unpaid);

            // A personal code (CNP) needs a real birth date as well as its check digit; a
            // resident's (7) century is the one its date exists in (29 February 2000).
            Assert.False(ValidationHelper.IsValidPersonalCode("1991301123459", Country.Romania));
            Assert.True(ValidationHelper.IsValidPersonalCode("7000229123457", Country.Romania));
        }

        [Fact]
        public void CancellingTheSalesOfOneDraftGivesBackEachSalesPromotionUseOnce()
        {
            // Two printed sales made from one draft (9600), in two transactions, each used the
            // water promotion (1) once.
            string today = DateTime.Today.ToString("yyyy-MM-dd") + " 12:00:00";
            _db.Execute(
                "DELETE FROM [_SaleDetailBonusLinks] WHERE [SaleDetailID] IN (96011, 96021); DELETE FROM [_SaleDetails] WHERE [SaleID] IN (9601, 9602);" +
                "DELETE FROM [_Sales] WHERE [ID] IN (9601, 9602); UPDATE [_Promotions] SET [Granted] = 12 WHERE [ID] = 1;" +
                "INSERT INTO [_Sales] ([ID], [UHeaderID], [TransactionID], [SaleTypeID], [Series], [CustomerID], [EmployeeID], [BankID], [SaleDate], [DepotID], [PaymentModeID], [PaymentTerm], [PaymentType], " +
                "[Value], [VATValue], [Weight], [DocumentStatusID], [SyncDocumentStatusID], [Copies], [Details]) VALUES " +
                $"(9601, 9600, 9600, 1, 'FV 96', 101, 1, 1, '{today}', 1, 1, 0, 1, 10, 2.2, 1, 10, 10, 1, 1), (9602, 9600, 9601, 1, 'FV 97', 101, 1, 1, '{today}', 1, 1, 0, 1, 10, 2.2, 1, 10, 10, 1, 1);" +
                "INSERT INTO [_SaleDetails] ([ID], [SaleID], [GroupNo], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity], [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Damaged], [BasicDamaged], [DetailType]) VALUES " +
                "(96011, 9601, 1, 1, 1, 1, 1, 1, 0.22, 1, 10, 1, 10, 0, 10, 2.2, 0, 0, 0), (96021, 9602, 1, 1, 1, 1, 1, 1, 0.22, 1, 10, 1, 10, 0, 10, 2.2, 0, 0, 0);" +
                "INSERT INTO [_SaleDetailBonusLinks] ([SaleDetailID], [PromotionID], [PromotionBonusID], [Counter]) VALUES (96011, 1, 1, 1), (96021, 1, 1, 1);");
            var sales = _db.Resolve<ISaleManager>();

            sales.CancelSale(Sale.GetByID(9601), false, false);
            Assert.Equal(11L, _db.Query("SELECT [Granted] FROM [_Promotions] WHERE [ID] = 1").Single()[0]);
            sales.CancelSale(Sale.GetByID(9602), false, false);
            Assert.Equal(10L, _db.Query("SELECT [Granted] FROM [_Promotions] WHERE [ID] = 1").Single()[0]);
        }

        [Fact]
        public void AStockListInAUnitKeepsTheProductsTheVanHasNoneOf()
        {
            // The display stand (9) has no van stock row; listed in pieces (1) with all products,
            // not only those in stock, it stays in the list with 0.
            var stocks = _db.Resolve<IStockManager>();
            stocks.PrepareEmployeeProductsStock(0, 0, 0, 1, false, true, StockUnloadOptions.All);
            Assert.Equal(0.0, Convert.ToDouble(_db.Query("SELECT [Quantity] FROM [_EmployeeProductsStock] WHERE [ProductID] = 9").Single()[0]));
            Assert.Equal(60.0, Convert.ToDouble(_db.Query("SELECT [Quantity] FROM [_EmployeeProductsStock] WHERE [ProductID] = 1").Single()[0]));
        }

        [Fact]
        public void ARecognitionSessionsHighestPhotoNumberIsItsLastScene()
        {
            // An image-recognition session's highest photo number is its last scene (the visit's
            // picture counter and the results kept take it): scenes without photos are dropped.
            const string session = "{\"sessionId\":\"s1\",\"status\":\"completed\",\"scenes\":[" +
                "{\"photos\":[{\"row\":0,\"column\":0}]},{\"photos\":[]}," +
                "{\"photos\":[{\"row\":0,\"column\":0},{\"row\":0,\"column\":1}]}]}";
            IRTaltedexSessionResult fromFirst = JsonHelper.DeserializeObject<IRTaltedexSessionResult>(session);
            fromFirst.BuildPhotoNoAndOrder();
            Assert.Equal(2, fromFirst.SceneCount);
            Assert.Equal(2, fromFirst.MaxPhotoNo);
            IRTaltedexSessionResult fromFourth = JsonHelper.DeserializeObject<IRTaltedexSessionResult>(session);
            fromFourth.BuildPhotoNoAndOrder(4);
            Assert.Equal(5, fromFourth.MaxPhotoNo);
        }

        [Fact]
        public void ARecognitionSessionIsTakenOnlyCompletedOrEmptyAndAnswersWithItsKnownProducts()
        {
            const string scene = "\"scenes\":[{\"photos\":[{\"photoPath\":\"p.jpg\",\"horizontalIndex\":0,\"verticalIndex\":0}],\"recognizedProducts\":["
                + "{\"productId\":1,\"facingCount\":4,\"skuCount\":1},{\"productId\":9001,\"facingCount\":2,\"skuCount\":1}]}]}";
            // What the detector sends while it still counts is neither completed nor empty: the
            // list keeps nothing and asks for the pictures again.
            var inProgress = JsonHelper.DeserializeObject<IRTaltedexSessionResult>("{\"status\":\"RESULT_INPROGRESS\"," + scene);
            Assert.True(inProgress.IsResultInProgress);
            Assert.False(inProgress.IsResultCompleted || inProgress.IsResultEmpty);
            var empty = JsonHelper.DeserializeObject<IRTaltedexSessionResult>("{\"status\":\"RESULT_EMPTY\",\"scenes\":[]}");
            Assert.True(empty.IsResultEmpty);
            Assert.Equal(0, empty.SceneCount);
            Assert.False(empty.HasRecognizedProducts());

            // A completed one maps its products to the app's by product ID; one the app doesn't
            // know keeps none, is not trained and answers nothing.
            var completed = JsonHelper.DeserializeObject<IRTaltedexSessionResult>("{\"status\":\"OK\"," + scene);
            Assert.True(completed.IsResultCompleted);
            Assert.True(completed.HasRecognizedProducts());
            completed.MapToTaltedexProducts();
            var products = completed.Scenes[0].ProductResults;
            Assert.Equal(1, products[0].TaltedexProductID);
            Assert.True(products[0].Trained);
            Assert.Null(products[1].TaltedexProductID);
            Assert.False(products[1].Trained);
            // Presence (the shelf photo, 5): the water is present; facings (8): its 4 facings.
            var presence = Fenrovo.Taltedex.Business.Model.Questionnaires.Questionnaire.GetByID(5);
            var presenceAnswer = completed.ExtractResponses(presence, presence.GetIRAnswerClass()).Single();
            Assert.Equal((1, "11"), (presenceAnswer.SourceID, presenceAnswer.Response));
            var facings = Fenrovo.Taltedex.Business.Model.Questionnaires.Questionnaire.GetByID(8);
            var facingsAnswer = completed.ExtractResponses(facings, facings.GetIRAnswerClass()).Single();
            Assert.Equal((1, "4"), (facingsAnswer.SourceID, facingsAnswer.Response));
        }

        [Fact]
        public void AStoredShelfStockCountThatIsCorrectedIsSaved()
        {
            // Visit 1 counted 6 of the juice on the customer's shelf; the agent corrects it to 4.
            var stock = Fenrovo.Taltedex.Business.Model.Surveys.StockSurvey.GetByProductIDAndVisitID(2, 1);
            Assert.Equal(6m, stock.Quantity);
            stock.Quantity = 4m;
            stock = Fenrovo.Taltedex.Business.Model.Surveys.StockSurvey.Save(stock);
            Assert.Equal(4m, stock.Quantity);
            Assert.Equal(4m, Convert.ToDecimal(_db.Query("SELECT [Quantity] FROM [_StockSurvey] WHERE [VisitID] = 1 AND [ProductID] = 2").Single()[0]));
        }

        [Fact]
        public void ADecorationLinkRemovedOnTheTabletNoLongerLoadsWithItsSurveyLine()
        {
            // The survey's fridge line 1 has the water wrap (1); a second wrap (4) removed from
            // the saved line keeps its link, flagged Delete, until the sync.
            _db.Execute("INSERT INTO [_FridgeSurveyDecorationLinks] ([_DIRTY], [FridgeSurveyDetailID], [DecorationID], [Delete]) VALUES (1, 1, 4, 1)");
            try
            {
                Assert.Equal(new[] { 1 }, AssetSurveyDetailDecoration.GetBySurveyDetailID(1).Select(d => d.DecorationID));
            }
            finally
            {
                _db.Execute("DELETE FROM [_FridgeSurveyDecorationLinks] WHERE [FridgeSurveyDetailID] = 1 AND [DecorationID] = 4");
            }
        }

        [Fact]
        public void ASignInProfileIsStoredWithoutItsTypedPasswordAndSignsInAsBefore()
        {
            // A profile with a typed password and one saved from the profiles screen.
            string hash = CryptEngine.GetMD5Hash("secret");
            var profiles = new[]
            {
                new SyncProfileInfo { SyncServerName = "srv", UserName = "tester", Password = "secret" },
                new SyncProfileInfo { SyncServerName = "srv", UserName = "tester", Password = SyncProfileInfo.FakePassword, EncryptedPassword = hash, Encrypted2Password = "" }
            };
            var xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
                SerializationHelper.WriteXmlList(writer, "SyncProfiles", profiles);

            Assert.DoesNotContain("secret", xml.ToString());
            using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
                Assert.All(SerializationHelper.ReadXmlList<SyncProfileInfo>(reader), p => Assert.Equal(hash, p.EncryptedPassword));
            // A profile stored before, with its password only, still reads.
            using (XmlReader reader = XmlReader.Create(new StringReader(
                "<SyncProfiles><SyncProfile><SyncServerName>srv</SyncServerName><UserName>tester</UserName><Password>secret</Password></SyncProfile></SyncProfiles>")))
                Assert.Equal("secret", SerializationHelper.ReadXmlList<SyncProfileInfo>(reader).Single().Password);
        }

        [Fact]
        public void TheApplicationPasswordIsKeptSaltedAndOneKeptBeforeStillOpens()
        {
            // Without PasswordBasedAuthentication the password is the tablet's own.
            var configuration = _db.Resolve<IConfigurationManager>();
            MethodInfo updateSetting = typeof(ApplicationContext).GetMethod("UpdateCachedSetting", BindingFlags.NonPublic | BindingFlags.Instance);
            bool passwordBased = ApplicationContext.Current.GetSetting<bool>("PasswordBasedAuthentication");
            object before = _db.Query("SELECT [Value] FROM [_ApplicationState] WHERE [Property] = 'Password'").Single()[0];
            updateSetting.Invoke(ApplicationContext.Current, new object[] { "PasswordBasedAuthentication", false });
            try
            {
                configuration.ChangePassword("shelf42");
                string stored = (string)_db.Query("SELECT [Value] FROM [_ApplicationState] WHERE [Property] = 'Password'").Single()[0];
                Assert.NotEqual(CryptEngine.GetMD5Hash("shelf42"), stored, StringComparer.OrdinalIgnoreCase);
                Assert.True(configuration.VerifyPassword("shelf42"));
                Assert.False(configuration.VerifyPassword("shelf43"));

                _db.Execute("UPDATE [_ApplicationState] SET [Value] = '" + CryptEngine.GetMD5Hash("shelf42") + "' WHERE [Property] = 'Password'");
                Assert.True(configuration.VerifyPassword("shelf42"));
                Assert.False(configuration.VerifyPassword("shelf43"));
            }
            finally
            {
                _db.Execute("UPDATE [_ApplicationState] SET [Value] = " + (before is string text ? "'" + text + "'" : "NULL") + " WHERE [Property] = 'Password'");
                updateSetting.Invoke(ApplicationContext.Current, new object[] { "PasswordBasedAuthentication", passwordBased });
            }
        }

        [Fact]
        public void AKpiOverTheQuestionCountCountsTheQuestionsOfItsGroup()
        {
            // The shelf check of visit 1 (customer 101, a week ago): KPI 90 counts three of its
            // questions over those of the snacks shelf (group source 0/2: crackers and biscuits).
            _db.Execute(
                "DELETE FROM [_KPIFormulaItems] WHERE [KPIID] = 90; DELETE FROM [_KPIs] WHERE [ID] = 90;" +
                "INSERT INTO [_KPIs] ([ID], [Code], [Name], [Type], [QuestionnaireClassID], [Numerator], [Denominator]) VALUES (90, 'QC', 'Questions', 0, 1, 'qcount', 'qcount');" +
                "INSERT INTO [_KPIFormulaItems] ([KPIID], [SourceType], [SourceID], [GroupSourceType], [GroupSourceID], [NumeratorItem]) VALUES " +
                "(90, 255, 1, NULL, NULL, 1), (90, 255, 2, NULL, NULL, 1), (90, 255, 4, NULL, NULL, 1), (90, 255, 1, 0, 2, 0), (90, 255, 4, 0, 2, 0), (90, 255, 5, 0, 2, 0);");
            try
            {
                var kpi = Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs.KPIInfo.GetByID(90);
                var fraction = _db.Resolve<IQuestionnaireManager>().GetKPIFractionValues(kpi, 101, DateTime.Today.AddDays(-7));
                Assert.Equal(3m, fraction.First);
                Assert.Equal(2m, fraction.Second);
            }
            finally
            {
                _db.Execute("DELETE FROM [_KPIFormulaItems] WHERE [KPIID] = 90; DELETE FROM [_KPIs] WHERE [ID] = 90;");
            }
        }

        [Fact]
        public void AnAnswerListFollowsTheContextsFilter()
        {
            // The shelf positions (answer class 5) come from a table; "Bottom" (7) is inactive.
            _db.Execute("UPDATE [_Answers] SET [StatusMask] = 0 WHERE [ID] = 7");
            try
            {
                var positions = Fenrovo.Taltedex.Business.Model.Questionnaires.AnswerClass.GetByID(5);
                Fenrovo.Taltedex.Business.Model.Questionnaires.AnswerClass.SetContextCustomerID(101, true);
                Assert.DoesNotContain(positions.GetNamedItems(), item => item.Name == "Bottom");
                // The history shows inactive answers as well.
                Fenrovo.Taltedex.Business.Model.Questionnaires.AnswerClass.SetContextCustomerID(101, false);
                Assert.Contains(positions.GetNamedItems(), item => item.Name == "Bottom");
            }
            finally
            {
                Fenrovo.Taltedex.Business.Model.Questionnaires.AnswerClass.SetContextCustomerID(0, true);
                _db.Execute("UPDATE [_Answers] SET [StatusMask] = 1 WHERE [ID] = 7");
            }
        }

        [Fact]
        public void ARecognitionPhotosRowIsItsLineAndItsColumnItsColumn()
        {
            // Two photos side by side on the shelf: one row (0), columns 0 and 1.
            var session = JsonHelper.DeserializeObject<IRTaltedexSessionResult>(
                "{\"status\":\"OK\",\"scenes\":[{\"photos\":[{\"row\":0,\"column\":0},{\"row\":0,\"column\":1}]}]}");
            Assert.Equal(new[] { (0, 0), (0, 1) }, session.Scenes[0].PhotoResults.Select(p => ((int)p.LineNo, (int)p.ColumnNo)));
        }

        [Fact]
        public void AnEmptyRecognitionSessionMarksNothingOutOfStock()
        {
            // The pictures were all taken away: the session holds no scenes, so it finds no
            // product missing (answers of the IR presence class: Present, Absent).
            var empty = JsonHelper.DeserializeObject<IRTaltedexSessionResult>("{\"status\":\"RESULT_EMPTY\",\"scenes\":[]}");
            var presence = Fenrovo.Taltedex.Business.Model.Questionnaires.Questionnaire.GetByID(5);
            Assert.Empty(empty.ExtractOutOfStockResponses(presence, Fenrovo.Taltedex.Business.Model.Questionnaires.AnswerClass.GetByID(9)));
        }

        [Fact]
        public void AStockDocumentKeepsOneLinePerProductWhenItsStockItemIsNumberedApart()
        {
            // A sale line (20021: 3.6 of the dried apricots, product 6) is a stock item whose own
            // ID is not its product's; counted again, each document changes the product's one line.
            var line = (Fenrovo.Taltedex.Business.Model.Stocks.IStockItem)SaleDetail.GetByID(20021);
            var adjustment = Fenrovo.Taltedex.Business.Model.Stocks.StockAdjustment.CreateNew();
            var request = Fenrovo.Taltedex.Business.Model.Stocks.StockRequest.CreateNew();
            var unloading = Fenrovo.Taltedex.Business.Model.Stocks.UnloadingNote.CreateNew();
            foreach (decimal counted in new[] { 5.6m, 4.6m })
            {
                line.RQuantity = counted;
                adjustment.Update(line);
                request.Update(line);
                unloading.Update(line, StockUnloadOptions.All);
            }
            Assert.Equal(1m, adjustment.Details.Single().Quantity);
            Assert.Equal(4.6m, request.Details.Single().Quantity);
            Assert.Equal(4.6m, unloading.Details.Single().Quantity);
        }

        [Fact]
        public void ANewCityWithoutACountyIsNotTakenForSaved()
        {
            // No county was picked: the city cannot be stored, and the save says so.
            var city = Fenrovo.Taltedex.Business.Model.Organization.City.CreateNew();
            city.Name = "Nowhere";
            Assert.ThrowsAny<Exception>(() => Fenrovo.Taltedex.Business.Model.Organization.City.SaveComplete(city));
            Assert.Empty(_db.Query("SELECT [ID] FROM [_Cities] WHERE [Name] = 'Nowhere'"));
        }

        [Fact]
        public void TheShelfCountsOfAllTheCustomersQuestionnairesAreWorkedOutFromTheShelfSpace()
        {
            // Visit 1's price check (3) holds 59 for the water (product 1); the shelf check (1),
            // planned for the customer, counts the water's shelves in question 6 (now 4).
            _db.Execute(
                "CREATE TABLE IF NOT EXISTS _TMapShelfSpaceQuestions (QuestionnaireID INTEGER, QuestionnaireGroupID INTEGER, QuestionID INTEGER, ProductID INTEGER);" +
                "CREATE TABLE IF NOT EXISTS _TMapNoOfShelfsQuestions (QuestionnaireID INTEGER, QuestionnaireGroupID INTEGER, QuestionID INTEGER, ProductID INTEGER);" +
                "INSERT INTO _TMapShelfSpaceQuestions VALUES (3, 4, 9, 1); INSERT INTO _TMapNoOfShelfsQuestions VALUES (1, 1, 6, 1);" +
                "INSERT INTO _TVisitInfoQuestionnaires (CustomerID, QuestionnaireID, PropertiesMask) VALUES (101, 1, 0);");
            try
            {
                _db.Resolve<IQuestionnaireManager>().UpdateNoOfShelfResponses(Fenrovo.Taltedex.Business.Model.Activities.Visit.GetByID(1), null, new List<int> { 3 });
                Assert.Equal("1", _db.Query("SELECT [Response] FROM [_QuestionResults] WHERE [ID] = 4").Single()[0]);
            }
            finally
            {
                _db.Execute("DROP TABLE _TMapShelfSpaceQuestions; DROP TABLE _TMapNoOfShelfsQuestions;" +
                    "DELETE FROM _TVisitInfoQuestionnaires WHERE CustomerID = 101 AND QuestionnaireID = 1; UPDATE [_QuestionResults] SET [Response] = '4' WHERE [ID] = 4;");
            }
        }

        [Fact]
        public void AnAdvanceReceiptOfACustomerWithoutACreditRowIsSavedAndCancelled()
        {
            // The bakery (105) has no credit row on the tablet.
            _db.Execute("CREATE TABLE _SavedCredit AS SELECT * FROM [_CreditController] WHERE [CustomerID] = 105; DELETE FROM [_CreditController] WHERE [CustomerID] = 105;");
            CustomerCreditInfo.ClearCache();
            try
            {
                var receipts = _db.Resolve<IReceiptManager>();
                Receipt receipt = Receipt.CreateNew();
                receipt.CustomerID = 105;
                receipt.ReceiptTypeID = (int)ReceiptTypes.Advance;
                receipt.PaymentModeID = 1;
                receipt.ReceiptDate = DateTime.Today;
                receipt.Value = 40;
                receipt = receipts.SaveReceipt(receipt, new List<UnpaidDocument>(), true);
                Assert.Equal(40.0, Convert.ToDouble(_db.Query("SELECT [Value] FROM [_Receipts] WHERE [ID] = " + receipt.ID).Single()[0]));
                receipts.CancelReceipt(receipt, true);
                Assert.Equal((long)DocumentStatus.Invalidated, _db.Query("SELECT [DocumentStatusID] FROM [_Receipts] WHERE [ID] = " + receipt.ID).Single()[0]);
            }
            finally
            {
                _db.Execute("INSERT INTO [_CreditController] SELECT * FROM _SavedCredit; DROP TABLE _SavedCredit;");
                CustomerCreditInfo.ClearCache();
            }
        }

        [Fact]
        public void ADecorationKeptOnTheInstallRequestsOwnRowTakesItsNewQuantity()
        {
            // Install request 1 keeps the partner brand cooler wrap (4) on its own details row,
            // not as a link; the agent asks for 3 of it instead of 1.
            object dirty = _db.Query("SELECT [_DIRTY] FROM [_InstallRequestDetails] WHERE [AssetRequestID] = 1").Single()[0];
            _db.Execute("UPDATE [_InstallRequestDetails] SET [DecorationID] = 4 WHERE [AssetRequestID] = 1");
            try
            {
                var wrap = InstallRequestDecoration.GetByID(1, 4);
                wrap.Quantity = 3;
                InstallRequestDecoration.Save(wrap);
                Assert.Equal(3, InstallRequestDecoration.GetByID(1, 4).Quantity);
            }
            finally
            {
                _db.Execute("UPDATE [_InstallRequestDetails] SET [DecorationID] = 1, [Quantity] = 1, [_DIRTY] = " + (dirty is DBNull ? "NULL" : Convert.ToInt32(dirty).ToString()) + " WHERE [AssetRequestID] = 1");
            }
        }

        [Fact]
        public void ARecognitionSceneWithoutProductsAnswersNothingAloneOrMerged()
        {
            // The detector found nothing on the photo, so its scene comes without recognizedProducts.
            const string nothingFound = "{\"status\":\"OK\",\"scenes\":[{\"photos\":[{\"row\":0,\"column\":0}]}]}";
            var facings = Fenrovo.Taltedex.Business.Model.Questionnaires.Questionnaire.GetByID(8);
            var session = JsonHelper.DeserializeObject<IRTaltedexSessionResult>(nothingFound);
            session.MapToTaltedexProducts();
            Assert.Empty(session.ExtractResponses(facings, facings.GetIRAnswerClass()));
            // Two such pictures of the IR pictures screen merged into one session.
            var merged = IRTaltedexSessionResult.CreateFromMultipleResults(new[] { session, JsonHelper.DeserializeObject<IRTaltedexSessionResult>(nothingFound) });
            Assert.Equal(2, merged.SceneCount);
            Assert.Empty(merged.ExtractResponses(facings, facings.GetIRAnswerClass()));
        }

        [Fact]
        public void AGeneralSurveyAnswerMovedToAnotherQuestionIsSavedThere()
        {
            // Visit 1 answered 3 rival brands (question 2); the answer belongs to question 3.
            object dirty = _db.Query("SELECT [_DIRTY] FROM [_GeneralSurvey] WHERE [VisitID] = 1 AND [QuestionID] = 2").Single()[0];
            try
            {
                var answer = Fenrovo.Taltedex.Business.Model.Surveys.GeneralSurvey.GetByIDAndVisitID(2, 1);
                answer.QuestionID = 3;
                answer = Fenrovo.Taltedex.Business.Model.Surveys.GeneralSurvey.Save(answer);
                Assert.Equal("3", answer?.Answer);
                Assert.Null(Fenrovo.Taltedex.Business.Model.Surveys.GeneralSurvey.GetByIDAndVisitID(2, 1));
            }
            finally
            {
                _db.Execute("UPDATE [_GeneralSurvey] SET [QuestionID] = 2, [_DIRTY] = " + (dirty is DBNull ? "NULL" : Convert.ToInt32(dirty).ToString()) + " WHERE [VisitID] = 1 AND [QuestionID] = 3");
            }
        }
    }
}
