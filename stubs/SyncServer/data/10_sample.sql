-- Sample data made up for this project: one sales agent (login agent1 / demo123, who also syncs
-- as agent1 / demo123), a depot, three customers with contacts and addresses, six products with
-- packagings, prices and stocks, a promotion, a working day, a questionnaire, navigation groups
-- and dashboard cards. No licence key: the licence setting is left out.

-- ---------------------------------------------------------------- server users (sync logins)
CREATE TABLE IF NOT EXISTS SyncServer_Users (UserName TEXT PRIMARY KEY COLLATE NOCASE, Password TEXT NOT NULL);
INSERT INTO SyncServer_Users (UserName, Password) VALUES ('agent1', 'demo123');

-- ---------------------------------------------------------------- settings and permissions
INSERT INTO [_hhcParameters] ([Property], [Value], [Type]) VALUES
    ('LanguageLCID', '1040', 'int'),
    ('DefaultCountryID', '0', 'int'),
    ('ERPSystem', '0', 'int'),
    ('PasswordBasedAuthentication', 'True', 'bool'),
    ('Customer', '', 'string'),
    ('DefaultCurrencyID', '1', 'int'),
    ('DefaultDepotID', '1', 'int');

INSERT INTO [_hhcPermissions] ([Permission], [Value]) VALUES
    ('Customers', 1), ('Products', 1), ('Orders', 1), ('Sales', 1), ('Receipts', 1),
    ('Questionnaires', 1), ('Surveys', 1), ('Messages', 1);

-- ---------------------------------------------------------------- organisation
INSERT INTO [_Currencies] ([ID], [Code], [Name], [Precision], [StatusMask]) VALUES
    (1, 'EUR', 'Euro', 2, 3),
    (2, 'USD', 'US Dollar', 2, 1);
INSERT INTO [_ExchangeRates] ([BankID], [CurrencyID], [Date], [Value]) VALUES
    (1, 2, '2026-01-02 00:00:00', 0.92);

INSERT INTO [_ManagementUnits] ([ID], [DepotID], [Name]) VALUES (1, 1, 'Central warehouse');
INSERT INTO [_Depots] ([ID], [ManagementUnitID], [Name], [PropertiesMask], [RetailManagementUnitID], [StatusMask]) VALUES
    (1, 1, 'Central depot', 0, 1, 3);

INSERT INTO [_Counties] ([ID], [Children], [Name], [StatusMask]) VALUES
    (1, 2, 'North County', 1),
    (2, 1, 'South County', 1);
INSERT INTO [_Cities] ([ID], [CountyID], [Name], [StatusMask]) VALUES
    (1, 1, 'Brenton', 1),
    (2, 1, 'Ashford Vale', 1),
    (3, 2, 'Lowmere', 1);

INSERT INTO [_Users] ([ID], [Name], [PropertiesMask]) VALUES (1, 'agent1', 0);
INSERT INTO [_Employees] ([ID], [Name], [Email], [Phone], [Mobile], [TypeID], [SupervisorID], [PropertiesMask], [Customers]) VALUES
    (1, 'Dario Vell', 'dario.vell@example.com', '+39 010 000001', '+39 300 000001', 1, NULL, 0, 3);
INSERT INTO [_EmployeeDetails] ([ID], [UserID], [Name], [TypeID], [Code], [Phone], [Mobile], [Email], [Vehicle], [RegistrationNo],
    [CreditValue], [Unpaid], [Unconfirmed], [Orders], [ProformaInvoices], [Sales], [AdvanceReceiptsEffects], [AdvanceReceiptsNoEffects],
    [SyncTime], [Login], [Password]) VALUES
    (1, 1, 'Dario Vell', 1, 'AG001', '+39 010 000001', '+39 300 000001', 'dario.vell@example.com', 'Van', 'AB123CD',
    5000, 0, 0, 0, 0, 0, 0, 0, '2026-01-02 07:00:00', 'agent1', '81717cdd1e6fe3db8dc51233dd9aee52');

-- ---------------------------------------------------------------- customers
INSERT INTO [_PaymentModes] ([ID], [DocumentTypeID], [Name], [PropertiesMask], [StatusMask]) VALUES
    (1, 1, 'Cash', 0, 3),
    (2, 1, 'Bank transfer', 0, 1);

INSERT INTO [_Customers] ([ID], [Name], [AddressInfo], [ContactInfo], [OwnerID], [FiscalCode], [RegistrationNo], [UniqueCode],
    [Bank], [BankAccount], [BankID], [DepotID], [MaxCredit], [PaymentDay], [PaymentModeID], [PaymentTerm], [PropertiesMask], [StatusMask],
    [Comment], [Details], [DeliveryAddress]) VALUES
    (101, 'Corner Market Brenton', 'Harbour Street 4, Brenton', 'Lia Moor, 010 111 2222', 101, 'IT00000000101', 'R-101', 'C101',
     'First Bank', 'IT00X0000000000000000000101', 1, 1, 2000, 30, 1, 30, 0, 1, 'Opens at 7', NULL, 'Harbour Street 4, Brenton'),
    (102, 'Greenleaf Grocery', 'Mill Road 12, Ashford Vale', 'Tom Reyes, 010 333 4444', 102, 'IT00000000102', 'R-102', 'C102',
     'First Bank', 'IT00X0000000000000000000102', 1, 1, 1500, 15, 2, 60, 0, 1, NULL, NULL, 'Mill Road 12, Ashford Vale'),
    (103, 'Lowmere Cafe', 'Square 1, Lowmere', 'Ana Brook, 010 555 6666', 103, 'IT00000000103', 'R-103', 'C103',
     NULL, NULL, NULL, 1, 500, 0, 1, 0, 0, 1, 'Pays cash', NULL, 'Square 1, Lowmere');
INSERT INTO [_Owners] ([ID]) VALUES (101), (102), (103);
INSERT INTO [_CustomerEmployeeLinks] ([CustomerID], [EmployeeID]) VALUES (101, 1), (102, 1), (103, 1);

INSERT INTO [_Addresses] ([CustomerID], [CityID], [StreetInfo], [ZipCode], [Phone], [Mobile], [Fax], [Email], [WebPage],
    [Latitude], [Longitude], [GPSAccuracy], [GPSProvider]) VALUES
    (101, 1, 'Harbour Street 4', '16100', '010 111 2222', '300 111 2222', NULL, 'shop@cornermarket.example', NULL, 44.4056, 8.9463, 10, 1),
    (102, 2, 'Mill Road 12', '16200', '010 333 4444', NULL, NULL, 'info@greenleaf.example', 'greenleaf.example', 44.4210, 8.9120, 15, 1),
    (103, 3, 'Square 1', '16300', '010 555 6666', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO [_DeliveryAddresses] ([ID], [CustomerID], [CityID], [StreetInfo], [Phone], [Position], [StatusMask], [Latitude], [Longitude], [GPSAccuracy], [GPSProvider]) VALUES
    (1, 101, 1, 'Harbour Street 4 (back door)', '010 111 2223', 1, 3, 44.4057, 8.9465, 10, 1),
    (2, 102, 2, 'Mill Road 14, loading bay', NULL, 1, 3, NULL, NULL, NULL, NULL);
INSERT INTO [_Contacts] ([ID], [CustomerID], [Name], [JobTitle], [Phone], [Email], [Address], [DateOfBirth], [Position], [Comments], [OtherInfo]) VALUES
    (1, 101, 'Lia Moor', 'Owner', '010 111 2222', 'lia@cornermarket.example', NULL, '1980-05-17 00:00:00', 1, NULL, NULL),
    (2, 101, 'Sam Ortega', 'Shop assistant', '010 111 2224', NULL, NULL, NULL, 2, 'Mornings only', NULL),
    (3, 102, 'Tom Reyes', 'Buyer', '010 333 4444', 'tom@greenleaf.example', NULL, NULL, 1, NULL, NULL),
    (4, 103, 'Ana Brook', 'Manager', '010 555 6666', NULL, NULL, NULL, 1, NULL, NULL);
INSERT INTO [_LastVisitInfo] ([CustomerID], [EmployeeID], [Date]) VALUES (101, 1, '2025-12-18 10:30:00');

INSERT INTO [_Plannings] ([ID], [EmployeeID], [StartDate], [BOAGenerated]) VALUES (1, 1, '2026-01-05 00:00:00', NULL);
INSERT INTO [_PlanningItems] ([PlanningID], [EmployeeID], [CustomerID], [DayID], [Position], [VisitedMask]) VALUES
    (1, 1, 101, 1, 1, 0),
    (1, 1, 102, 1, 2, 0),
    (1, 1, 103, 3, 1, 0);

INSERT INTO [_UnpaidInvoices] ([CustomerID], [EmployeeID], [SaleID], [LinkID], [InvoiceSeries], [Date], [DueDate], [TotalValue], [UnpaidValue], [UnconfirmedValue], [CashValue], [Packaging], [Extra]) VALUES
    (102, 1, 9001, 'INV-9001', 'FV 9001', '2025-11-20 00:00:00', '2025-12-20 00:00:00', 420.50, 120.50, 0, 0, 0, NULL);

-- ---------------------------------------------------------------- products, packagings, prices, stocks
INSERT INTO [_MeasureUnits] ([ID], [Name], [Precision]) VALUES
    (1, 'pc', 0),
    (2, 'box', 0),
    (3, 'kg', 3);
INSERT INTO [_ProductFilter1] ([ID], [Name], [PropertiesMask]) VALUES (1, 'Beverages', 0), (2, 'Snacks', 0);
INSERT INTO [_ProductFilter2] ([ID], [Name], [PropertiesMask]) VALUES (1, 'Own brand', 0), (2, 'Partner brand', 0);
INSERT INTO [_ProductFilter3] ([ID], [Name], [PropertiesMask]) VALUES (1, 'Standard', 0);

INSERT INTO [_Products] ([ID], [LinkID], [Code], [Name], [ShortName], [Filter1ID], [Filter2ID], [Filter3ID], [MeasureUnitID],
    [DefaultMeasureUnitID], [ManagementUnitID], [Weight], [SortCode], [PropertiesMask], [ProductType]) VALUES
    (1, 'P-001', 'BV001', 'Sparkling water 1.5 l', 'Water 1.5', 1, 1, 1, 1, 2, 1, 1500, '0001', 0, 0),
    (2, 'P-002', 'BV002', 'Orange juice 1 l', 'Orange 1l', 1, 1, 1, 1, 2, 1, 1000, '0002', 0, 0),
    (3, 'P-003', 'BV003', 'Cola 0.33 l can', 'Cola can', 1, 2, 1, 1, 2, 1, 350, '0003', 0, 0),
    (4, 'P-004', 'SN001', 'Salted crackers 250 g', 'Crackers', 2, 1, 1, 1, 2, 1, 250, '0101', 0, 0),
    (5, 'P-005', 'SN002', 'Chocolate biscuits 300 g', 'Choc biscuits', 2, 2, 1, 1, 2, 1, 300, '0102', 0, 0),
    (6, 'P-006', 'SN003', 'Dried apricots bulk', 'Apricots', 2, 1, 1, 3, 3, 1, 1000, '0103', 0, 0);
INSERT INTO [_ProductMeasureUnitLinks] ([ProductID], [MeasureUnitID], [FromBase], [ToUpper], [Precision], [PropertiesMask]) VALUES
    (1, 1, 1, 6, 0, 0), (1, 2, 6, 1, 0, 0),
    (2, 1, 1, 12, 0, 0), (2, 2, 12, 1, 0, 0),
    (3, 1, 1, 24, 0, 0), (3, 2, 24, 1, 0, 0),
    (4, 1, 1, 10, 0, 0), (4, 2, 10, 1, 0, 0),
    (5, 1, 1, 12, 0, 0), (5, 2, 12, 1, 0, 0),
    (6, 3, 1, 1, 3, 0);
INSERT INTO [_Barcodes] ([ProductID], [Barcode], [ProductCode], [ProductName], [ProductNameSearch]) VALUES
    (1, '8000000000011', 'BV001', 'Sparkling water 1.5 l', 'sparkling water 1.5 l'),
    (2, '8000000000028', 'BV002', 'Orange juice 1 l', 'orange juice 1 l'),
    (3, '8000000000035', 'BV003', 'Cola 0.33 l can', 'cola 0.33 l can'),
    (4, '8000000000042', 'SN001', 'Salted crackers 250 g', 'salted crackers 250 g'),
    (5, '8000000000059', 'SN002', 'Chocolate biscuits 300 g', 'chocolate biscuits 300 g');
INSERT INTO [_Prices] ([ProductID], [DepotID], [ManagementUnitID], [CurrencyID], [Price], [EntryPrice], [VAT], [Stock], [TotalStock]) VALUES
    (1, 1, 1, 1, 0.45, 0.30, 0.22, 600, 1200),
    (2, 1, 1, 1, 1.20, 0.85, 0.10, 240, 480),
    (3, 1, 1, 1, 0.55, 0.35, 0.22, 960, 2000),
    (4, 1, 1, 1, 1.10, 0.70, 0.10, 150, 300),
    (5, 1, 1, 1, 1.85, 1.20, 0.10, 120, 240),
    (6, 1, 1, 1, 9.80, 6.50, 0.10, 25.5, 60);
INSERT INTO [_EmployeeStocks] ([ProductID], [Quantity], [Damaged]) VALUES
    (1, 60, 0), (2, 24, 0), (3, 96, 2), (4, 20, 0), (5, 12, 0), (6, 5.5, 0);
INSERT INTO [_Links] ([ID], [ProductID], [Name], [Link], [Position]) VALUES
    (1, 1, 'Product sheet', 'docs/water.pdf', 1);

-- ---------------------------------------------------------------- promotions
INSERT INTO [_Expressions] ([ID], [Name], [Type]) VALUES
    (1, 'All customers', 0),
    (2, 'Beverages', 1);
INSERT INTO [_ExpressionCustomerLinks] ([ExpressionID], [CustomerID]) VALUES (1, 101), (1, 102), (1, 103);
INSERT INTO [_ExpressionProductLinks] ([ExpressionID], [ProductID]) VALUES (2, 1), (2, 2), (2, 3);
INSERT INTO [_Promotions] ([ID], [Code], [Name], [Comment], [CustomerExpressionID], [ProductID], [EndDate], [Granted], [PropertiesMask], [Quantity], [TotalQuantity]) VALUES
    (1, 'PR-WATER', 'Buy 10 boxes of water, get 1 free', 'Winter promotion', 1, 1, '2026-12-31 00:00:00', NULL, 0, 0, 100);
INSERT INTO [_PromotionConditions] ([ID], [PromotionID], [ConditionNo], [ConditionType], [Condition], [MeasureUnitID], [ProductID], [ProductExpressionID]) VALUES
    (1, 1, 1, 0, 10, 2, 1, NULL);
INSERT INTO [_PromotionBonuses] ([ID], [PromotionID], [BonusNo], [BonusType], [Bonus], [MeasureUnitID], [ProductID], [ProductExpressionID], [BonusGroup]) VALUES
    (1, 1, 1, 0, 1, 2, 1, NULL, NULL);

-- ---------------------------------------------------------------- documents, sale types, reasons
INSERT INTO [_DocumentTypes] ([ID], [Name], [PropertiesMask]) VALUES
    (1, 'Invoice', 0), (2, 'Order', 0), (3, 'Receipt', 0), (4, 'Stock note', 0);
INSERT INTO [_DocumentStatuses] ([ID], [Code], [Name]) VALUES (1, 'N', 'New'), (2, 'C', 'Confirmed');
INSERT INTO [_DocumentSeries] ([ID], [DocumentTypeID], [Prefix], [Suffix], [StartNumber], [EndNumber], [Counter], [PrintLayoutID]) VALUES
    (1, 1, 'FV', NULL, '1', '9999', 0, NULL),
    (2, 3, 'CH', NULL, '1', '9999', 0, NULL);
INSERT INTO [_SaleTypes] ([ID], [DocumentTypeID], [Name], [PrintOperationID], [Return]) VALUES
    (1, 1, 'Sale', 1, 0), (2, 1, 'Return', 1, 1);
INSERT INTO [_Reasons] ([ID], [Name], [Packaging], [StatusMask]) VALUES
    (1, 'Shop closed', 0, 1), (2, 'Buyer absent', 0, 1), (3, 'Enough stock', 0, 1);
INSERT INTO [_Documents] ([ID], [Name], [DocumentLink], [PropertiesMask]) VALUES
    (1, 'Price list 2026', 'docs/pricelist2026.pdf', 0);
INSERT INTO [_Banknotes] ([ID], [Name], [Value], [Position]) VALUES
    (1, '50 EUR', 50, 1), (2, '20 EUR', 20, 2), (3, '10 EUR', 10, 3), (4, '5 EUR', 5, 4);

-- ---------------------------------------------------------------- working day, activities
INSERT INTO [_EmployeeDayTypes] ([ID], [Name], [NeedsComment], [StatusMask], [TrackKm]) VALUES
    (1, 'Working day', 0, 3, 1),
    (2, 'Training', 1, 1, 0),
    (3, 'Holiday', 0, 1, 0);
INSERT INTO [_EmployeeDays] ([ID], [Date], [EmployeeDayTypeID], [KmBefore], [KmAfter], [Comment]) VALUES
    (1, '2026-01-02 08:00:00', 1, 12000, 12085, NULL);
INSERT INTO [_Visits] ([ID], [EmployeeDayID], [Date], [CustomerID], [ReasonID], [Pictures], [IRPictures], [IRReasonID], [IRComment], [Agenda], [NextVisit], [PropertiesMask], [VisitID]) VALUES
    (1, 1, '2026-01-02 09:15:00', 101, NULL, 0, 0, NULL, NULL, 'Check the new shelf', '2026-01-09 09:00:00', 0, NULL);
INSERT INTO [_ActivityTypes] ([ID], [Name], [Question], [NumericAnswer], [StatusMask]) VALUES
    (1, 'Office work', NULL, 0, 1),
    (2, 'Fuel', 'Litres', 1, 1);

-- ---------------------------------------------------------------- questionnaires
INSERT INTO [_AnswerClasses] ([ID], [Name], [Type], [ParentAnswerClassID], [DefaultAnswerID]) VALUES
    (1, 'Yes / No', 0, NULL, NULL),
    (2, 'Number', 1, NULL, NULL);
INSERT INTO [_Answers] ([ID], [AnswerClassID], [Name], [Value], [Position], [ParentID], [StatusMask]) VALUES
    (1, 1, 'Yes', 1, 1, NULL, 1),
    (2, 1, 'No', 0, 2, NULL, 1);
INSERT INTO [_Questionnaires] ([ID], [Name], [ShortName], [CategoryID], [Comments], [CustomerExpressionID], [Mandatory], [Position], [PropertiesMask], [QuestionnaireClassID], [QuestionnaireID], [StatusMask]) VALUES
    (1, 'Shelf check', 'Shelf', NULL, NULL, -1, 0, 1, 0, NULL, NULL, 1);
INSERT INTO [_QuestionnaireGroups] ([ID], [QuestionnaireID], [Name], [Position], [PropertiesMask], [QuestionnaireGroupID], [SourceID], [SourceType], [MatchingCode]) VALUES
    (1, 1, 'Beverages shelf', 1, 0, NULL, NULL, 0, NULL);
INSERT INTO [_Questions] ([ID], [Name], [ShortName], [AnswerClassID], [SourceID], [SourceType], [StatusMask], [MatchingCode]) VALUES
    (1, 'Is the water on the shelf?', 'Water on shelf', 1, NULL, 0, 1, NULL),
    (2, 'How many facings of cola?', 'Cola facings', 2, NULL, 0, 1, NULL);
INSERT INTO [_QuestionnaireGroupQuestionLks] ([ID], [QuestionnaireID], [QuestionnaireGroupID], [QuestionID], [Position]) VALUES
    (1, 1, 1, 1, 1),
    (2, 1, 1, 2, 2);

-- ---------------------------------------------------------------- messages
INSERT INTO [_Messages] ([ID], [UserID], [ToUserID], [Date], [Subject], [Content], [Context], [HighPriority], [ReadStatus], [Deleted]) VALUES
    (1, 1, 1, '2026-01-02 07:30:00', 'Welcome', 'New price list from Monday.', NULL, 0, 0, 0),
    (2, 1, 1, '2026-01-02 07:35:00', 'Promotion', 'Water promotion runs all year.', NULL, 1, 0, 0);

-- ---------------------------------------------------------------- navigation groups and dashboard cards
INSERT INTO [_Operations] ([ID], [Code]) VALUES
    (1, 'Customers'), (2, 'Products'), (3, 'Orders'), (4, 'Sales'), (5, 'Receipts'), (6, 'Questionnaires'),
    (7, 'Surveys'), (8, 'Messages'), (9, 'Promotions'), (10, 'Stocks'), (11, 'StockDocuments'), (12, 'Targets'),
    (13, 'Totals'), (14, 'UnpaidInvoices'), (15, 'DocumentSeries'), (16, 'OtherActivities'), (17, 'Offers'),
    (18, 'Campaigns'), (19, 'ExchangeRates'), (20, 'Settings'), (21, 'About');
INSERT INTO [_OperationGroups] ([ID], [Caption], [Context], [Position]) VALUES
    (1, 'Sales', 0, 1),
    (2, 'Warehouse', 0, 2),
    (3, 'Other', 0, 3),
    (4, 'Customer', 1, 1);
INSERT INTO [_OperationGroupLinks] ([GroupID], [OperationID], [Caption], [Description], [Position]) VALUES
    (1, 1, 'Customers', 'Customers, contacts and addresses', 1),
    (1, 3, 'Orders', 'Orders taken', 2),
    (1, 4, 'Sales', 'Sales made', 3),
    (1, 5, 'Receipts', 'Cash receipts', 4),
    (1, 9, 'Promotions', 'Active promotions', 5),
    (1, 17, 'Offers', 'Offers to customers', 6),
    (1, 18, 'Campaigns', 'Campaigns', 7),
    (2, 2, 'Products', 'Products and prices', 1),
    (2, 10, 'Stocks', 'Van stock', 2),
    (2, 11, 'Stock documents', 'Stock documents', 3),
    (3, 6, 'Questionnaires', 'Questionnaires', 1),
    (3, 7, 'Surveys', 'Surveys', 2),
    (3, 8, 'Messages', 'Messages', 3),
    (3, 12, 'Targets', 'Targets', 4),
    (3, 13, 'Totals', 'Day totals', 5),
    (3, 16, 'Other activities', 'Other activities of the day', 6),
    (3, 19, 'Exchange rates', 'Exchange rates', 7),
    (3, 20, 'Settings', 'Settings', 8),
    (3, 21, 'About', 'About', 9),
    (4, 3, 'Orders', 'Take an order', 1),
    (4, 4, 'Sales', 'Make a sale', 2),
    (4, 5, 'Receipts', 'Make a receipt', 3),
    (4, 14, 'Unpaid invoices', 'Unpaid invoices', 4);
INSERT INTO [_DashboardItems] ([Context], [Code], [Caption], [Description], [Action], [Position], [IsCustom]) VALUES
    (0, 'ActivityReport', 'Activity', 'Today''s activity', 'ActivityReport', 1, 1),
    (0, 'VisitsReport', 'Visits', 'Visits of the day', 'VisitsReport', 2, 1),
    (0, 'Orders', 'Orders', 'Orders of the day', 'Orders', 3, 1),
    (0, 'Sales', 'Sales', 'Sales of the day', 'Sales', 4, 1),
    (0, 'Totals', 'Totals', 'Day totals', 'Totals', 5, 1),
    (0, 'Messages', 'Messages', 'Unread messages', 'Messages', 6, 1),
    (1, 'CreditInfo', 'Credit', 'Customer credit', 'CreditInfo', 1, 1);
