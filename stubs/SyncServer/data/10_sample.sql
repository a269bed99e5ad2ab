-- Sample data made up for this project (names, places and numbers are invented).
-- 10: the sync login, settings and permissions, the organisation (depots, currencies, banks,
-- places, employees), customers with their addresses, contacts, owners and visit days, and
-- products with packagings, barcodes, prices and stocks. No licence key: LKey is left out.
-- Dates that have to be near the day the server builds its store are written relative to it
-- (SQLite's datetime('now', ...)), so promotions, targets and plannings stay current.

-- ---------------------------------------------------------------- server users (sync logins)
CREATE TABLE IF NOT EXISTS SyncServer_Users (UserName TEXT PRIMARY KEY COLLATE NOCASE, Password TEXT NOT NULL);
INSERT INTO SyncServer_Users (UserName, Password) VALUES ('agent1', 'demo123');

-- ---------------------------------------------------------------- settings
-- [Type] "decimal" keeps the value times 1000000, "datetime" is 'yyyy-MM-dd HH:mm:ss'; any other
-- type is converted from the text.
INSERT INTO [_hhcParameters] ([Property], [Value], [Type]) VALUES
    ('LanguageLCID', '1033', 'int'),
    ('DefaultCountryID', '0', 'int'),
    ('ERPSystem', '0', 'int'),
    ('hhcVersion', '1.0', 'string'),
    ('PasswordBasedAuthentication', 'True', 'bool'),
    ('DefaultCurrencyID', '1', 'int'),
    ('DefaultDepotID', '1', 'int'),
    ('MobilePrinterID', '1', 'int'),
    ('PrintMode', '0', 'int'),
    ('ContinuousPrinting', 'False', 'bool'),
    ('ProductFilter1', 'Category', 'string'),
    ('ProductFilter2', 'Brand', 'string'),
    ('ProductFilter3', 'Line', 'string'),
    ('ProductFilters', '3', 'int'),
    ('ProductsSortOrder', '1', 'int'),
    ('UseProductBarcodes', 'True', 'bool'),
    ('UseProductShortName', 'False', 'bool'),
    ('ShowPrice', '0', 'int'),
    ('ShowDiscountedPrice', 'True', 'bool'),
    ('StockCheckInOperation', '1', 'int'),
    ('PriceValidationLevel', '1', 'int'),
    ('MaxDiscountPercent', '25000000', 'decimal'),
    ('DiscountPrecision', '2', 'int'),
    ('ExchangeRatePrecision', '4', 'int'),
    ('DefaultPaymentTerm', '30', 'int'),
    ('MaxPaymentTerm', '90', 'int'),
    ('DefaultDeliveryDays', '1', 'int'),
    ('MinDeliveryDays', '0', 'int'),
    ('MaxOrderItems', '50', 'int'),
    ('MaxOrderWeight', '2000000000', 'decimal'),
    ('DeliveryAddressInOrder', 'True', 'bool'),
    ('OrderDerogation', '2', 'int'),
    ('MaxDerogations', '3', 'int'),
    ('PaymentTermDerogation', 'True', 'bool'),
    ('DerogationUnderCredit', '100000000', 'decimal'),
    ('OrderProposalType', '1', 'int'),
    ('SaleProposalType', '1', 'int'),
    ('RecommendedProducts', 'True', 'bool'),
    ('PendingOrders', 'True', 'bool'),
    ('PendingSales', 'True', 'bool'),
    ('SalesInfoDays', '90', 'int'),
    ('UnpaidInvoicesOnPalm', '1', 'int'),
    ('MaxReceiptValue4LegalPerson', '5000000000', 'decimal'),
    ('MaxReceiptValue4NaturalPerson', '1000000000', 'decimal'),
    ('MaxUnsyncOrders', '20', 'int'),
    ('MaxUnsyncSales', '20', 'int'),
    ('MaxUnsyncReceipts', '20', 'int'),
    ('MaxUnsyncVisits', '20', 'int'),
    ('StockSurveys', 'True', 'bool'),
    ('PriceSurveys', 'True', 'bool'),
    ('PackagingSurveys', '1', 'int'),
    ('GeneralSurveys', 'True', 'bool'),
    ('MaxPicturesPerVisit', '5', 'int'),
    ('MaxPicturesPerQGroup', '3', 'int'),
    ('MaxIRPicturesPerVisit', '4', 'int'),
    ('MinPicturesPerVisit', '0', 'int'),
    ('WarningMissingPicturesDays', '7', 'int'),
    ('ImageComments', 'True', 'bool'),
    -- CustomerImages: the customer attribute (15, PictureCode) whose value is the thumbnail's SourceID, then the kind (1 customer).
    ('CustomerImages', '151', 'int'),
    ('IRPresenceClassID', '7', 'int'),
    ('IRShelfSpaceClassID', '8', 'int'),
    ('IRFacingClassID', '9', 'int'),
    ('IRNoOfShelfsClassID', '10', 'int'),
    ('IRProductTrainedAttributeID', '10', 'int'),
    ('QuestionnaireResultHistory', '2', 'int'),
    ('QuestionnaireResultHistoryFrom', '1', 'int'),
    ('PlanNextVisit', '1', 'int'),
    ('AgendaIsMandatory', 'False', 'bool'),
    ('VisitOrderIsMandatory', 'False', 'bool'),
    ('ExitVisitConfirmation', 'True', 'bool'),
    ('LastAgendasOnDevice', '5', 'int'),
    ('CopyUnvisitedCustomers', 'True', 'bool'),
    ('GPSTracking', '0', 'int'),
    ('GPSVisitValidation', '0', 'int'),
    ('GPSMaxDistance', '500', 'int'),
    ('WeightKGMeasureUnitID', '3', 'int'),
    ('VolumeLMeasureUnitID', '4', 'int'),
    ('AssetManagementName', 'Assets', 'string'),
    ('AssetManagementSgName', 'Asset', 'string'),
    ('AssetManagementBrandLevel', '111', 'int'),
    ('AssetQuickInstallation', '1', 'int'),
    ('AssetRelocation', 'True', 'bool'),
    ('SalesPotentialAttribute', '1', 'int'),
    ('CustomersTopGroupName', 'Top customers', 'string'),
    ('MaxActiveControls', '2', 'int'),
    ('DistributorDepotBasedOn', '1', 'int'),
    ('SyncOnline', 'False', 'bool'),
    ('SendPicturesOnMainDataSync', 'False', 'bool'),
    ('ServerDate', datetime('now', 'localtime', 'start of day'), 'datetime');

-- Custom settings and custom tables. "Customer" names the customer edition; 'Lorlebex' makes the
-- device build its presence tables from the rows below: ReportPresence = QuestionnaireID|
-- CustomerID|AttributeID|ListItemID|Contracted|ResultDate (yyyy.MM.dd HH:mm:ss)|QuestionID|
-- ResponseAnswerID|Present|Pictures, SummaryData = AttributeID|ListItemID|GroupSourceID|
-- QuestionID|AnswerID (which answer counts as present for customers of a list item; one row
-- per attribute, AttributeID being the key of the device's table).
INSERT INTO [_CustomData] ([ID], [Property], [Value]) VALUES
    (1, 'PrivacyLinkText', 'Privacy notice'),
    (2, 'PrivacyFileName', 'privacy.pdf'),
    (3, 'Customer', 'Lorlebex'),
    (4, 'CampaignCustomerAttributeID', '3'),
    (5, 'EditBonusPercentWithDiscountedPrice', 'False'),
    -- Image recognition through the in-app camera hand-over ("fenrovo") with the water model.
    (6, 'IRCamera', 'fenrovo'),
    (7, 'IRTrainedModel', 'aqua'),
    (10, 'ReportPresence', '1|101|4|11|1|' || strftime('%Y.%m.%d %H:%M:%S', 'now', 'localtime', 'start of day', '-7 days', '+9 hours', '+30 minutes') || '|1|1|1|1'),
    (11, 'ReportPresence', '1|101|4|11|1|' || strftime('%Y.%m.%d %H:%M:%S', 'now', 'localtime', 'start of day', '-7 days', '+9 hours', '+30 minutes') || '|3|2|0|0'),
    (12, 'ReportPresence', '1|102|4|11|1||||0|0'),
    (13, 'ReportPresence', '1|104|4|14|0||||0|0'),
    (20, 'ReportPresenceCustomer_101', 'Corner Market Brenton'),
    (21, 'ReportPresenceCustomer_102', 'Greenleaf Grocery'),
    (22, 'ReportPresenceCustomer_104', 'Harbour Kiosk'),
    (30, 'SummaryData', '4|11|1|1|1');

-- ---------------------------------------------------------------- permissions
-- Bit 16384 opens a module's documents, bit 1 (and 2, 4 ...) the finer rights.
INSERT INTO [_hhcPermissions] ([Permission], [Value]) VALUES
    ('AssetInventory', 1), ('CashRegister', 16384), ('CloseWorkingDay', 16384), ('CustomerPermissions', 31),
    ('Delivery', 16384), ('ExitVisitConfirmation', 16385), ('FridgeManagement', 1), ('HideProductsWithoutStock', 16385),
    ('Messages', 16387), ('ODiscountMarkOut', 3), ('Orders', 16385), ('PaymentTermChange', 1), ('PriceChange', 16385),
    ('PrintReceipts', 3), ('Products', 1), ('Questionnaires', 16384), ('RDiscountMarkOut', 3), ('Receipts', 16385),
    ('RecommendedProducts', 16385), ('Reports', 1), ('Returns', 16385), ('SDiscountMarkOut', 3), ('Sales', 16384),
    ('SelectCustomerForVisit', 16385), ('StockAdjustment', 16384), ('StockRequests', 16384), ('StockTransfer', 16384),
    ('Surveys', 16384), ('SyncOnLine', 16385), ('UnplannedVisit', 3);

-- ---------------------------------------------------------------- organisation
INSERT INTO [_Currencies] ([ID], [Code], [Name], [Precision], [StatusMask]) VALUES
    (1, 'EUR', 'Euro', 2, 3),
    (2, 'USD', 'US Dollar', 2, 1),
    (3, 'GBP', 'Pound Sterling', 2, 1);
INSERT INTO [_Banks] ([ID], [Code], [Name], [StatusMask]) VALUES
    (1, 'FBK', 'First Bank', 3),
    (2, 'HSV', 'Harbour Savings', 1),
    (3, 'NTB', 'National Bank', 1);
INSERT INTO [_ExchangeRates] ([BankID], [CurrencyID], [Date], [Value]) VALUES
    (1, 2, datetime('now', 'localtime', 'start of day', '-2 days'), 0.9215),
    (1, 2, datetime('now', 'localtime', 'start of day', '-1 day'), 0.9230),
    (1, 2, datetime('now', 'localtime', 'start of day'), 0.9241),
    (1, 3, datetime('now', 'localtime', 'start of day', '-1 day'), 1.1702),
    (1, 3, datetime('now', 'localtime', 'start of day'), 1.1688),
    (2, 2, datetime('now', 'localtime', 'start of day'), 0.9250),
    (2, 3, datetime('now', 'localtime', 'start of day'), 1.1675);

INSERT INTO [_ManagementUnits] ([ID], [DepotID], [Name]) VALUES
    (1, 1, 'Central warehouse'),
    (2, 1, 'Retail shelf'),
    (3, 2, 'North warehouse');
INSERT INTO [_Depots] ([ID], [ManagementUnitID], [Name], [PropertiesMask], [RetailManagementUnitID], [StatusMask]) VALUES
    (1, 1, 'Central depot', 7, 2, 3),
    (2, 3, 'North depot', 3, NULL, 1);
INSERT INTO [_DepotMULinks] ([ID], [DepotID], [MeasureUnitID]) VALUES (1, 1, 1), (2, 1, 2), (3, 1, 3), (4, 2, 1), (5, 2, 2);
INSERT INTO [_Warehouses] ([ID], [Name], [PropertiesMask], [StatusMask]) VALUES
    (1, 'Main warehouse', 1, 3),
    (2, 'Asset store', 1, 1);

INSERT INTO [_Counties] ([ID], [Children], [Name], [StatusMask]) VALUES
    (1, 3, 'North County', 1),
    (2, 2, 'South County', 1);
INSERT INTO [_Cities] ([ID], [CountyID], [Name], [StatusMask]) VALUES
    (1, 1, 'Brenton', 1),
    (2, 1, 'Ashford Vale', 1),
    (3, 2, 'Lowmere', 1),
    (4, 1, 'Kestrel Bay', 1),
    (5, 2, 'Oakridge', 1);

INSERT INTO [_Distributors] ([ID], [Name], [StatusMask]) VALUES
    (1, 'Valley Distribution', 1),
    (2, 'Coastline Wholesale', 1);
INSERT INTO [_DistributorDepots] ([ID], [DepotID], [Distributor], [DistributorID], [Name], [StatusMask]) VALUES
    (1, 1, 'Valley Distribution', 1, 'Valley depot Brenton', 3),
    (2, 1, 'Coastline Wholesale', 2, 'Coastline depot Lowmere', 1);
INSERT INTO [_Operators] ([ID], [DistributorDepotID], [Name], [StatusMask]) VALUES
    (1, 1, 'Ivo Marsh', 3),
    (2, 2, 'Lena Quill', 1);
-- A distributor's outlet is its own owner, or belongs to an outlet of the same distributor;
-- CustomerID links it to one of our customers (mapped) or stays NULL (not mapped yet).
INSERT INTO [_DistributorCustomers] ([ID], [Address], [City], [CustomerID], [DistributorID], [LinkID], [Name], [OwnerID]) VALUES
    (1, 'Harbour Street 4', 'Brenton', 101, 1, 'VD-0001', 'Corner Market Brenton', 1),
    (2, 'Quay Road 2', 'Brenton', NULL, 1, 'VD-0002', 'Quay Newsagent', 2),
    (3, 'Market Lane 9', 'Kestrel Bay', NULL, 1, 'VD-0003', 'Bay Minimarket', 2),
    (4, 'Square 1', 'Lowmere', 103, 2, 'CW-0101', 'Lowmere Cafe', 4),
    (5, 'Station Road 15', 'Oakridge', NULL, 2, 'CW-0102', 'Oakridge Deli', 5);

-- ---------------------------------------------------------------- employees
-- _EmployeeDetails holds the device's own employee (the login); _Employees every employee the
-- device knows: the agent, the agents he supervises (PropertiesMask 7 = controllable) and his
-- manager.
INSERT INTO [_Users] ([ID], [Name], [PropertiesMask]) VALUES
    (1, 'Dario Vell', 1),
    (2, 'Nina Ostra', 1),
    (3, 'Piet Varga', 1),
    (4, 'Mara Kest', 1),
    (5, 'Office', 1);
INSERT INTO [_Employees] ([ID], [Name], [Email], [Phone], [Mobile], [TypeID], [SupervisorID], [PropertiesMask], [Customers], [LastControl], [ResultDate]) VALUES
    (1, 'Dario Vell', 'dario.vell@example.com', '+39 010 000001', '+39 300 000001', 11, 4, 3, 5, NULL, NULL),
    (2, 'Nina Ostra', 'nina.ostra@example.com', '+39 010 000002', '+39 300 000002', 10, 1, 7, 12, datetime('now', 'localtime', 'start of day', '-20 days'), datetime('now', 'localtime', 'start of day', '-20 days', '+15 hours')),
    (3, 'Piet Varga', 'piet.varga@example.com', '+39 010 000003', '+39 300 000003', 11, 1, 7, 9, NULL, NULL),
    (4, 'Mara Kest', 'mara.kest@example.com', '+39 010 000004', '+39 300 000004', 9, NULL, 3, 0, NULL, NULL);
INSERT INTO [_EmployeeDetails] ([ID], [UserID], [Name], [TypeID], [ICSerial], [ICNumber], [ICIssuedBy], [Code], [Phone], [Mobile], [Email], [Vehicle], [RegistrationNo],
    [CreditValue], [Unpaid], [Unconfirmed], [Orders], [ProformaInvoices], [Sales], [AdvanceReceiptsEffects], [AdvanceReceiptsNoEffects],
    [SyncTime], [Login], [Password]) VALUES
    (1, 1, 'Dario Vell', 11, 'AX', '123456', 'Brenton office', 'AG001', '+39 010 000001', '+39 300 000001', 'dario.vell@example.com', 'Van', 'AB123CD',
    5000, 120.5, 0, 350, 0, 410, 0, 0, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours'), 'agent1',
    -- md5(lower(login) + '#' + md5(password)) for agent1 / demo123
    '81717cdd1e6fe3db8dc51233dd9aee52');

-- ---------------------------------------------------------------- customers
-- PaymentModes PropertiesMask: 1 series mandatory, 2 series from the receipts' range, 4 due date,
-- 8 cash, 16 issue date, 128 trade effect.
INSERT INTO [_PaymentModes] ([ID], [DocumentTypeID], [Name], [PropertiesMask], [StatusMask]) VALUES
    (1, 1, 'Cash', 10, 3),
    (2, 1, 'Bank transfer', 4, 1),
    (3, 1, 'Cheque', 21, 1),
    (4, 1, 'Promissory note', 148, 1);
-- Value: weeks from one visit to the next (2 every other week), or under 1 for several visit days
-- a week (0.5 two days); a customer's DaysMask holds as many days as the frequency gives.
INSERT INTO [_VisitFrequencies] ([ID], [Name], [StatusMask], [Value]) VALUES
    (1, 'Weekly', 3, 1),
    (2, 'Every two weeks', 1, 2),
    (3, 'Monthly', 1, 4),
    (4, 'Twice a week', 1, 0.5);

-- OwnerID: the customer that owns this one (itself when independent); 104 belongs to 101.
-- PropertiesMask: 1 planned this week, 32 owner of other customers, 64 assigned to the agent,
-- 512 blocked, 1024 good payer, 4096 gets delivery notes.
INSERT INTO [_Customers] ([ID], [Name], [AddressInfo], [ContactInfo], [OwnerID], [FiscalCode], [RegistrationNo], [UniqueCode],
    [Bank], [BankAccount], [BankID], [DepotID], [MaxCredit], [PaymentDay], [PaymentModeID], [PaymentTerm], [PropertiesMask], [StatusMask],
    [Comment], [Details], [DeliveryAddress], [CustomerID]) VALUES
    (101, 'Corner Market Brenton', 'Harbour Street 4, Brenton', 'Lia Moor, 010 111 2222', 101, 'IT00000000101', 'R-101', 'C101',
     'First Bank', 'IT00X0000000000000000000101', 1, 1, 2000, 30, 1, 30, 1121, 1, 'Opens at 7', 'Two cash desks', 'Harbour Street 4, Brenton', NULL),
    (102, 'Greenleaf Grocery', 'Mill Road 12, Ashford Vale', 'Tom Reyes, 010 333 4444', 102, 'IT00000000102', 'R-102', 'C102',
     'Harbour Savings', 'IT00X0000000000000000000102', 2, 1, 1500, 15, 2, 60, 65, 1, NULL, NULL, 'Mill Road 14, Ashford Vale', NULL),
    (103, 'Lowmere Cafe', 'Square 1, Lowmere', 'Ana Brook, 010 555 6666', 103, 'IT00000000103', 'R-103', 'C103',
     'First Bank', NULL, 1, 1, 500, 0, 1, 0, 4160, 1, 'Pays cash', NULL, 'Square 1, Lowmere', NULL),
    (104, 'Harbour Kiosk', 'Pier 3, Kestrel Bay', 'Lia Moor, 010 111 2230', 101, 'IT00000000101', 'R-104', 'C104',
     'First Bank', 'IT00X0000000000000000000101', 1, 1, 300, 30, 1, 30, 64, 1, 'Same owner as Corner Market', NULL, 'Pier 3, Kestrel Bay', NULL),
    (105, 'Sunrise Bakery', 'Station Road 2, Oakridge', 'Olek Brandt, 010 777 8888', 105, 'IT00000000105', 'R-105', 'C105',
     'National Bank', 'IT00X0000000000000000000105', 3, 1, 800, 10, 2, 15, 64, 1, 'New shop, first order pending', NULL, 'Station Road 2, Oakridge', NULL);
INSERT INTO [_Owners] ([ID]) VALUES (101), (102), (103), (105);
INSERT INTO [_CustomerEmployeeLinks] ([CustomerID], [EmployeeID], [CreditValue], [PreferredTime], [FrequencyID], [DaysMask], [PreferredWeek], [PackagingWarnings]) VALUES
    (101, 1, 2000, '2000-01-01 09:00:00', 1, 1, 1, 1),
    (102, 1, 1500, '2000-01-01 10:30:00', 4, 9, 1, 0),
    (103, 1, 500, '2000-01-01 15:00:00', 2, 4, 1, 0),
    (104, 1, 300, '2000-01-01 11:30:00', 3, 16, 2, 0),
    (105, 1, 800, NULL, 1, 2, 1, 0),
    (103, 2, 500, NULL, 1, 8, 1, 0),
    (101, 2, 2000, NULL, 1, 8, 1, 0),
    (102, 2, 1500, NULL, 1, 8, 1, 0);
-- Visit days per week of the cycle (DaysMask: Monday 1, Tuesday 2, Wednesday 4, Thursday 8 ...).
INSERT INTO [_CustomerEmployeeWeekLinks] ([CustomerID], [EmployeeID], [Week], [DaysMask]) VALUES
    (101, 1, 1, 1), (101, 1, 2, 1),
    (102, 1, 1, 9), (102, 1, 2, 8),
    (103, 1, 1, 4),
    (104, 1, 2, 16),
    (105, 1, 1, 2), (105, 1, 2, 2);

INSERT INTO [_Addresses] ([CustomerID], [CityID], [StreetInfo], [ZipCode], [Phone], [Mobile], [Fax], [Email], [WebPage],
    [Latitude], [Longitude], [GPSAccuracy], [GPSProvider]) VALUES
    (101, 1, 'Harbour Street 4', '16100', '010 111 2222', '300 111 2222', NULL, 'shop@cornermarket.example', NULL, 44.4056, 8.9463, 10, 1),
    (102, 2, 'Mill Road 12', '16200', '010 333 4444', NULL, '010 333 4445', 'info@greenleaf.example', 'greenleaf.example', 44.4210, 8.9120, 15, 1),
    (103, 3, 'Square 1', '16300', '010 555 6666', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
    (104, 4, 'Pier 3', '16400', '010 111 2230', NULL, NULL, NULL, NULL, 44.3990, 8.9601, 20, 2),
    (105, 5, 'Station Road 2', '16500', '010 777 8888', '300 777 8888', NULL, 'hello@sunrise.example', NULL, 44.4402, 8.8791, 12, 1);
INSERT INTO [_DeliveryAddresses] ([ID], [CustomerID], [CityID], [StreetInfo], [Phone], [Position], [StatusMask], [Latitude], [Longitude], [GPSAccuracy], [GPSProvider]) VALUES
    (1, 101, 1, 'Harbour Street 4 (back door)', '010 111 2223', 1, 3, 44.4057, 8.9465, 10, 1),
    (2, 101, 4, 'Pier 3 store room', NULL, 2, 1, NULL, NULL, NULL, NULL),
    (3, 102, 2, 'Mill Road 14, loading bay', '010 333 4446', 1, 3, 44.4212, 8.9118, 15, 1),
    (4, 105, 5, 'Station Road 2, yard', NULL, 1, 3, NULL, NULL, NULL, NULL);
INSERT INTO [_Contacts] ([ID], [CustomerID], [Name], [JobTitle], [Phone], [Email], [Address], [DateOfBirth], [Position], [Comments], [OtherInfo]) VALUES
    (1, 101, 'Lia Moor', 'Owner', '010 111 2222', 'lia@cornermarket.example', 'Harbour Street 6, Brenton', '1980-05-17 00:00:00', 1, 'Decides on new products', NULL),
    (2, 101, 'Sam Ortega', 'Shop assistant', '010 111 2224', NULL, NULL, NULL, 2, 'Mornings only', NULL),
    (3, 102, 'Tom Reyes', 'Buyer', '010 333 4444', 'tom@greenleaf.example', NULL, '1975-11-02 00:00:00', 1, NULL, 'Prefers e-mail'),
    (4, 103, 'Ana Brook', 'Manager', '010 555 6666', NULL, NULL, NULL, 1, NULL, NULL),
    (5, 104, 'Rui Dane', 'Kiosk keeper', '010 111 2230', NULL, NULL, NULL, 1, NULL, NULL),
    (6, 105, 'Olek Brandt', 'Owner', '010 777 8888', 'olek@sunrise.example', NULL, '1988-02-29 00:00:00', 1, NULL, NULL);
INSERT INTO [_LastVisitInfo] ([CustomerID], [EmployeeID], [Date]) VALUES
    (101, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours')),
    (102, 1, datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours')),
    (103, 2, datetime('now', 'localtime', 'start of day', '-40 days', '+15 hours')),
    (104, 1, datetime('now', 'localtime', 'start of day', '-14 days', '+12 hours'));
-- Which of the customer's records the device already has (0 none, 1 some): a flag per kind.
INSERT INTO [_CustomerHistory] ([CustomerID], [LastVisit], [LastOrder], [LastSale], [LastReceipt], [LastSurvey], [LastQuestionnaire], [LastVisitPicture]) VALUES
    (101, 1, 1, 1, 1, 1, 1, 0),
    (102, 1, 1, 0, 0, 0, 1, 0),
    (103, 1, 0, 1, 0, 0, 0, 0),
    (104, 1, 0, 0, 0, 0, 0, 0);
INSERT INTO [_CreditController] ([CustomerID], [CreditValue], [Unpaid], [Unconfirmed], [UnpaidInvoices], [Overdues], [MaxOverdueDays], [Orders],
    [ProformaInvoices], [Sales], [AdvanceReceiptsEffects], [AdvanceReceiptsNoEffects], [SyncTime]) VALUES
    (101, 2000, 310.40, 0, 2, 1, 12, 180.00, 0, 96.50, 0, 0, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours')),
    (102, 1500, 120.50, 0, 1, 1, 45, 95.20, 0, 0, 0, 0, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours')),
    (103, 500, 0, 0, 0, 0, 0, 0, 0, 42.30, 0, 0, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours')),
    (104, 300, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours')),
    (105, 800, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, datetime('now', 'localtime', 'start of day', '-1 day', '+18 hours'));
-- Unpaid-invoice rules: the main row applies to every customer.
INSERT INTO [_UnpaidValidation] ([CustomerExpressionID], [Main], [Position], [WarningOnUnpaidInvoicesNo], [WarningOnUnpaidOverdueNo], [WarningOnUnpaidOverdueDays],
    [LockOnUnpaidInvoicesNo], [LockOnUnpaidOverdueNo], [LockOnUnpaidOverdueDays], [FullLockOnUnpaidInvoicesNo], [FullLockOnUnpaidOverdueNo], [FullLockOnUnpaidOverdueDays]) VALUES
    (-1, 1, 1, 3, 1, 30, 5, 2, 60, 8, 3, 90);

-- ---------------------------------------------------------------- products
INSERT INTO [_MeasureUnits] ([ID], [Name], [Precision]) VALUES
    (1, 'pc', 0),
    (2, 'box', 0),
    (3, 'kg', 3),
    (4, 'l', 3),
    (5, 'crate', 0);
-- Filter PropertiesMask: 1 products' groups (the product lists offer them), 2 packagings' groups.
INSERT INTO [_ProductFilter1] ([ID], [Name], [PropertiesMask]) VALUES (1, 'Beverages', 1), (2, 'Snacks', 1), (3, 'Packaging', 2);
INSERT INTO [_ProductFilter2] ([ID], [Name], [PropertiesMask]) VALUES (1, 'Own brand', 3), (2, 'Partner brand', 1);
INSERT INTO [_ProductFilter3] ([ID], [Name], [PropertiesMask]) VALUES (1, 'Standard', 3), (2, 'Premium', 1);

-- ProductType 1 = sold products, 2 = point-of-sale materials, 3 = returnable packaging,
-- 10 = competitors' products (questionnaires and surveys only). PropertiesMask 1 = has serial
-- numbers.
INSERT INTO [_Products] ([ID], [LinkID], [Code], [Name], [ShortName], [Filter1ID], [Filter2ID], [Filter3ID], [MeasureUnitID],
    [DefaultMeasureUnitID], [ManagementUnitID], [Weight], [SortCode], [PropertiesMask], [ProductType], [Details]) VALUES
    (1, 'P-001', 'BV001', 'Sparkling water 1.5 l', 'Water 1.5', 1, 1, 1, 1, 2, 1, 1500, '0001', 0, 1, 'Six bottles a box'),
    (2, 'P-002', 'BV002', 'Orange juice 1 l', 'Orange 1l', 1, 1, 2, 1, 2, 1, 1000, '0002', 0, 1, 'Twelve cartons a box'),
    (3, 'P-003', 'BV003', 'Cola 0.33 l can', 'Cola can', 1, 2, 1, 1, 2, 1, 350, '0003', 0, 1, NULL),
    (4, 'P-004', 'SN001', 'Salted crackers 250 g', 'Crackers', 2, 1, 1, 1, 2, 1, 250, '0101', 0, 1, NULL),
    (5, 'P-005', 'SN002', 'Chocolate biscuits 300 g', 'Choc biscuits', 2, 2, 2, 1, 2, 1, 300, '0102', 0, 1, NULL),
    (6, 'P-006', 'SN003', 'Dried apricots bulk', 'Apricots', 2, 1, 2, 3, 3, 1, 1000, '0103', 0, 1, 'Sold by weight'),
    (7, 'P-007', 'BV004', 'Coffee machine capsules 50 pc', 'Capsules 50', 1, 2, 2, 1, 1, 1, 500, '0004', 1, 1, 'Each pack carries a serial number'),
    (8, 'P-008', 'PK001', 'Returnable crate', 'Crate', 3, 1, 1, 5, 5, 1, 1200, '0901', 0, 3, NULL),
    (9, 'P-009', 'PS001', 'Shelf display stand', 'Display', 3, 1, 1, 1, 1, 1, 4000, '0951', 0, 2, NULL),
    (10, 'P-010', 'CP001', 'Rival sparkling water 1.5 l', 'Rival water', 1, 2, 1, 1, 1, NULL, 1500, '0990', 0, 10, NULL);
-- A quantity in a unit is quantity * FromBase / ToUpper basic units (the basic unit is 1 / 1).
-- PropertiesMask: 1 sale unit, 2 report unit, 4 target unit, 8 default sale unit, 16 packaging option.
INSERT INTO [_ProductMeasureUnitLinks] ([ProductID], [MeasureUnitID], [FromBase], [ToUpper], [Precision], [PropertiesMask]) VALUES
    (1, 1, 1, 1, 0, 3), (1, 2, 6, 1, 0, 13),
    (2, 1, 1, 1, 0, 3), (2, 2, 12, 1, 0, 13),
    (3, 1, 1, 1, 0, 3), (3, 2, 24, 1, 0, 13),
    (4, 1, 1, 1, 0, 3), (4, 2, 10, 1, 0, 13),
    (5, 1, 1, 1, 0, 3), (5, 2, 12, 1, 0, 13),
    (6, 3, 1, 1, 3, 15),
    (7, 1, 1, 1, 0, 15),
    (8, 5, 1, 1, 0, 9),
    (9, 1, 1, 1, 0, 9),
    (10, 1, 1, 1, 0, 3);
INSERT INTO [_Barcodes] ([ProductID], [Barcode], [ProductCode], [ProductName], [ProductNameSearch]) VALUES
    (1, '8000000000011', 'BV001', 'Sparkling water 1.5 l', 'sparkling water 1.5 l'),
    (1, '8000000000066', 'BV001', 'Sparkling water 1.5 l', 'sparkling water 1.5 l'),
    (2, '8000000000028', 'BV002', 'Orange juice 1 l', 'orange juice 1 l'),
    (3, '8000000000035', 'BV003', 'Cola 0.33 l can', 'cola 0.33 l can'),
    (4, '8000000000042', 'SN001', 'Salted crackers 250 g', 'salted crackers 250 g'),
    (5, '8000000000059', 'SN002', 'Chocolate biscuits 300 g', 'chocolate biscuits 300 g'),
    (7, '8000000000073', 'BV004', 'Coffee machine capsules 50 pc', 'coffee machine capsules 50 pc');
INSERT INTO [_Prices] ([ProductID], [DepotID], [ManagementUnitID], [CurrencyID], [Price], [EntryPrice], [VAT], [Stock], [TotalStock]) VALUES
    (1, 1, 1, 1, 0.45, 0.30, 0.22, 600, 1200),
    (2, 1, 1, 1, 1.20, 0.85, 0.10, 240, 480),
    (3, 1, 1, 1, 0.55, 0.35, 0.22, 960, 2000),
    (4, 1, 1, 1, 1.10, 0.70, 0.10, 150, 300),
    (5, 1, 1, 1, 1.85, 1.20, 0.10, 120, 240),
    (6, 1, 1, 1, 9.80, 6.50, 0.10, 25.5, 60),
    (7, 1, 1, 1, 14.90, 10.00, 0.22, 40, 80),
    (8, 1, 1, 1, 3.00, 3.00, 0.22, 300, 300),
    (9, 1, 1, 1, 0, 0, 0.22, 20, 20),
    (1, 2, 3, 1, 0.47, 0.30, 0.22, 200, 1200),
    (2, 2, 3, 1, 1.25, 0.85, 0.10, 80, 480),
    (4, 2, 3, 1, 1.15, 0.70, 0.10, 60, 300);
-- The van's stock (by basic unit); the capsules and water carry batches.
INSERT INTO [_EmployeeStocks] ([ProductID], [Quantity], [Damaged]) VALUES
    (1, 60, 0), (2, 24, 0), (3, 96, 2), (4, 20, 0), (5, 12, 0), (6, 5.5, 0), (7, 10, 0), (8, 15, 1);
INSERT INTO [_EmployeeStockBatchInfo] ([ProductID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc]) VALUES
    (1, 'W2401', datetime('now', 'localtime', 'start of day', '+120 days'), 36, 0, 0),
    (1, 'W2402', datetime('now', 'localtime', 'start of day', '+200 days'), 24, 0, 0),
    (7, 'C-7781', datetime('now', 'localtime', 'start of day', '+365 days'), 10, 0, 0);
INSERT INTO [_Links] ([ID], [ProductID], [Name], [Link], [Position]) VALUES
    (1, 1, 'Product sheet', 'docs/water.pdf', 1),
    (2, 7, 'Capsule guide', 'docs/capsules.pdf', 1);
INSERT INTO [_ProductImageLinks] ([ProductID], [ImageLink]) VALUES
    (1, 'images/water.jpg'),
    (5, 'images/biscuits.jpg');
