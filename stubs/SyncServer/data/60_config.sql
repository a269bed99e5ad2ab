-- Sample data made up for this project.
-- 60: configuration: custom attributes of customers and products (with their items and values),
-- the fields of the customer, address, contact and delivery-address screens, navigation groups
-- and dashboard cards, product columns per screen, printing (printer, layouts, templates),
-- targets, report data (customer ranks, sales potential) and the sync test table.

-- ---------------------------------------------------------------- custom attributes
-- Entity 1 customer, 2 product; Type 1 hierarchy, 2 list, 3 text, 4 decimal, 5 integer,
-- 6 yes/no, 7 date, 8 period; Format 2 currency; PropertiesMask 2 filter, 32 column.
-- [Name] becomes a column and a property name, so it is one word.
INSERT INTO [_Attributes] ([ID], [Entity], [Type], [Position], [Name], [NameSg], [ColumnName], [FilterName], [MaxChars], [Format], [UnspecifiedID], [Levels], [PropertiesMask]) VALUES
    (1, 2, 4, 10, 'MinPrice', 'Minimum shelf price', 'Min price', NULL, 10, 2, NULL, 0, 0),
    (2, 2, 4, 11, 'MaxPrice', 'Maximum shelf price', 'Max price', NULL, 10, 2, NULL, 0, 0),
    (3, 1, 2, 1, 'Segment', 'Segment', 'Segment', 'Segment', 20, 0, NULL, 0, 34),
    (4, 1, 2, 2, 'Channel', 'Channel', 'Channel', 'Channel', 20, 0, 13, 0, 34),
    (5, 1, 1, 3, 'Region', 'Region', 'Region', 'Region', 30, 0, NULL, 2, 2),
    (6, 1, 4, 4, 'ShopSize', 'Shop size (m2)', 'Size', NULL, 8, 0, NULL, 0, 0),
    (7, 1, 5, 5, 'OpeningYear', 'Opening year', 'Opened', NULL, 4, 4, NULL, 0, 0),
    (8, 1, 6, 6, 'HasParking', 'Parking', 'Parking', NULL, 3, 0, NULL, 0, 0),
    (9, 1, 7, 7, 'ContractDate', 'Contract date', 'Contract', NULL, 10, 5, NULL, 0, 0),
    (10, 2, 6, 20, 'IRTrained', 'Known to image recognition', 'IR', NULL, 3, 0, NULL, 0, 0),
    (11, 2, 1, 1, 'Brand', 'Brand', 'Brand', 'Brand', 30, 0, NULL, 2, 34),
    (12, 2, 2, 2, 'Flavour', 'Flavour', 'Flavour', 'Flavour', 20, 0, NULL, 0, 2),
    (13, 1, 3, 8, 'OpeningHours', 'Opening hours', 'Hours', NULL, 40, 0, NULL, 0, 0),
    (14, 1, 8, 9, 'Holidays', 'Holidays', 'Holidays', NULL, 40, 5, NULL, 0, 0),
    (15, 1, 5, 10, 'PictureCode', 'Picture code', 'Picture', NULL, 6, 0, NULL, 0, 0);
INSERT INTO [_HierarchyLevels] ([AttributeID], [LevelNo], [Name], [NameSg]) VALUES
    (5, 1, 'Regions', 'Region'), (5, 2, 'Areas', 'Area'),
    (11, 1, 'Brands', 'Brand'), (11, 2, 'Lines', 'Line');
INSERT INTO [_CustomerListItems] ([ID], [AttributeID], [Name], [StatusMask]) VALUES
    (1, 3, 'Gold', 1), (2, 3, 'Silver', 1), (3, 3, 'Bronze', 1),
    (11, 4, 'Grocery', 1), (12, 4, 'Cafe', 1), (13, 4, 'Unspecified', 1), (14, 4, 'Kiosk', 1);
INSERT INTO [_CustomerListItemLinks] ([AttributeID], [CustomerID], [ListItemID], [StartDate]) VALUES
    (3, 101, 1, datetime('now', 'localtime', 'start of day', '-365 days')), (3, 102, 2, datetime('now', 'localtime', 'start of day', '-365 days')),
    (3, 103, 3, datetime('now', 'localtime', 'start of day', '-200 days')), (3, 104, 2, datetime('now', 'localtime', 'start of day', '-100 days')),
    (4, 101, 11, NULL), (4, 102, 11, NULL), (4, 103, 12, NULL), (4, 104, 14, NULL), (4, 105, 12, NULL);
-- The Cylerex edition's card and list (setting Customer = 'Cylerex') read list items and links
-- by attribute ID alone: 49 group, 54 banner, 57 big event (items 258-261, the list's captions).
-- Harbour Kiosk has a banner and an event but no group.
INSERT INTO [_CustomerListItems] ([ID], [AttributeID], [Name], [StatusMask]) VALUES
    (251, 49, 'Brenton group', 1), (252, 49, 'Lowmere group', 1), (254, 54, 'FreshPoint', 1), (255, 54, 'CafeNet', 1),
    (258, 57, 'Potential', 1), (259, 57, 'Agreed', 1), (260, 57, 'Set up', 1), (261, 57, 'Executed', 1);
INSERT INTO [_CustomerListItemLinks] ([AttributeID], [CustomerID], [ListItemID], [StartDate]) VALUES
    (49, 101, 251, NULL), (54, 101, 254, NULL), (57, 101, 258, NULL), (49, 102, 251, NULL), (54, 102, 254, NULL), (57, 102, 259, NULL),
    (49, 103, 252, NULL), (54, 103, 255, NULL), (57, 103, 258, NULL), (54, 104, 255, NULL), (57, 104, 261, NULL);
INSERT INTO [_CustomerHierarchyItems] ([ID], [AttributeID], [Name], [ParentID], [LevelNo], [Children], [StatusMask]) VALUES
    (21, 5, 'North', NULL, 1, 2, 1), (22, 5, 'South', NULL, 1, 1, 1),
    (23, 5, 'Brenton area', 21, 2, 0, 1), (24, 5, 'Kestrel area', 21, 2, 0, 1), (25, 5, 'Lowmere area', 22, 2, 0, 1);
INSERT INTO [_CustomerHierarchyItemLinks] ([AttributeID], [CustomerID], [HierarchyItemID]) VALUES
    (5, 101, 23), (5, 102, 23), (5, 103, 25), (5, 104, 24), (5, 105, 25);
INSERT INTO [_CustomerDecimalAttributes] ([AttributeID], [CustomerID], [Value]) VALUES (6, 101, 120), (6, 102, 85), (6, 103, 40);
INSERT INTO [_CustomerIntAttributes] ([AttributeID], [CustomerID], [Value]) VALUES (7, 101, 1998), (7, 102, 2011), (7, 105, 2025), (15, 101, 101);
INSERT INTO [_CustomerBitAttributes] ([AttributeID], [CustomerID], [Value]) VALUES (8, 101, 1), (8, 102, 0), (8, 103, 0);
INSERT INTO [_CustomerDateAttributes] ([AttributeID], [CustomerID], [Value]) VALUES (9, 101, '2024-02-01 00:00:00'), (9, 102, '2025-06-15 00:00:00');
INSERT INTO [_CustomerTextAttributes] ([AttributeID], [CustomerID], [Value]) VALUES (13, 101, '7:00-20:00'), (13, 103, '8:00-18:00');
INSERT INTO [_CustomerPeriodAttributes] ([AttributeID], [CustomerID], [Start], [End]) VALUES
    (14, 103, datetime('now', 'localtime', 'start of day', '+30 days'), datetime('now', 'localtime', 'start of day', '+44 days'));
INSERT INTO [_ProductHierarchyItems] ([ID], [AttributeID], [Name], [ParentID], [LevelNo], [Children], [StatusMask]) VALUES
    (41, 11, 'Own brand', NULL, 1, 2, 1), (42, 11, 'Partner brand', NULL, 1, 0, 1),
    (43, 11, 'Sparkle', 41, 2, 0, 1), (44, 11, 'Crunchy', 41, 2, 0, 1);
INSERT INTO [_ProductHierarchyItemLinks] ([AttributeID], [ProductID], [HierarchyItemID]) VALUES
    (11, 1, 43), (11, 2, 43), (11, 3, 42), (11, 4, 44), (11, 5, 42), (11, 6, 44), (11, 7, 42);
INSERT INTO [_ProductListItems] ([ID], [AttributeID], [Name], [StatusMask]) VALUES (31, 12, 'Plain', 1), (32, 12, 'Orange', 1), (33, 12, 'Cocoa', 1);
INSERT INTO [_ProductListItemLinks] ([AttributeID], [ProductID], [ListItemID]) VALUES (12, 1, 31), (12, 2, 32), (12, 4, 31), (12, 5, 33);
INSERT INTO [_ProductDecimalAttributes] ([AttributeID], [ProductID], [Value]) VALUES
    (1, 1, 0.49), (2, 1, 0.69), (1, 3, 0.65), (2, 3, 0.89), (1, 4, 1.29), (2, 4, 1.59);
INSERT INTO [_ProductBitAttributes] ([AttributeID], [ProductID], [Value], [QuestionnaireGroupID]) VALUES (10, 1, 1, NULL), (10, 3, 1, NULL), (10, 10, 1, NULL);

-- ---------------------------------------------------------------- customer screens (entity fields)
-- Entities 1 customer, 2 address, 3 contact, 4 delivery address; OperationMask 1 new, 2 delete,
-- 4 navigate. Field PropertiesMask: 16 visible, 32 in layout, then for customers 1 visible,
-- 2 updateable, 4 updateable when new, 8 mandatory, and for owners the same bits times 256.
-- 819 = visible and editable for both, 827 = the same and mandatory, 305 = read-only. The owner
-- is OwnerID on a customer's form (55, customers only) and ID on the owner's form (816, owners only).
-- EditorType: 0 text, 1 numeric, 2 combo box, 3 check box, 5 date, 6 time, 52 link (opens the visit days,
-- customer's address, contacts, delivery addresses).
INSERT INTO [_hhcEntities] ([ID], [Name], [Table], [OperationMask]) VALUES
    (1, 'Customer', '_Customers', 7), (2, 'Address', '_Addresses', 4), (3, 'Contact', '_Contacts', 7), (4, 'Delivery address', '_DeliveryAddresses', 7);
INSERT INTO [_hhcGroups] ([ID], [Caption], [Position]) VALUES
    (1, 'General', 1), (2, 'Fiscal data', 2), (3, 'Payment', 3), (4, 'Visits', 4), (5, 'Profile', 5),
    (6, 'Address', 6), (7, 'Location', 7), (8, 'Contact', 8), (9, 'Delivery', 9);
INSERT INTO [_hhcFields] ([ID], [EntityID], [GroupID], [Name], [Caption], [Position], [EditorType], [AttributeID], [DefaultValue], [MaxLength], [MinValue], [MaxValue], [DecimalPlaces], [PropertiesMask]) VALUES
    (1, 1, 1, 'Name', 'Name', 1, 0, NULL, NULL, 250, NULL, NULL, 0, 827),
    (2, 1, 1, 'OwnerID', 'Owner', 2, 2, NULL, NULL, NULL, NULL, NULL, 0, 55),
    (26, 1, 1, 'ID', 'Owner', 2, 2, NULL, NULL, NULL, NULL, NULL, 0, 816),
    (3, 1, 1, 'StatusMask:1', 'Active', 3, 3, NULL, NULL, NULL, NULL, NULL, 0, 305),
    (4, 1, 1, 'Comment', 'Comment', 4, 0, NULL, NULL, 1000, NULL, NULL, 0, 819),
    (23, 1, 1, 'AddressInfo', 'Address', 5, 52, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (24, 1, 1, 'ContactInfo', 'Contacts', 6, 52, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (25, 1, 1, 'DeliveryAddress', 'Delivery addresses', 7, 52, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (5, 1, 2, 'FiscalCode', 'Fiscal code', 1, 0, NULL, NULL, 50, NULL, NULL, 0, 823),
    (6, 1, 2, 'RegistrationNo', 'Registration no.', 2, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (7, 1, 2, 'UniqueCode', 'Customer code', 3, 0, NULL, NULL, 50, NULL, NULL, 0, 305),
    (8, 1, 3, 'BankID', 'Bank', 1, 2, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (9, 1, 3, 'BankAccount', 'Bank account', 2, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (10, 1, 3, 'PaymentModeID', 'Payment mode', 3, 2, NULL, '1', NULL, NULL, NULL, 0, 819),
    (11, 1, 3, 'PaymentTerm', 'Payment term (days)', 4, 1, NULL, '30', NULL, 0, 90, 0, 819),
    (12, 1, 3, 'MaxCredit', 'Credit limit', 5, 1, NULL, NULL, NULL, 0, 100000, 2, 305),
    (13, 1, 3, 'PropertiesMask:1024', 'Good payer', 6, 3, NULL, NULL, NULL, NULL, NULL, 0, 305),
    (27, 1, 3, 'DepotID', 'Depot', 7, 2, NULL, '1', NULL, NULL, NULL, 0, 827),
    (14, 1, 4, 'FrequencyID', 'Visit frequency', 1, 2, NULL, '1', NULL, NULL, NULL, 0, 819),
    (15, 1, 4, 'PreferredWeek', 'Preferred week', 2, 2, NULL, '1', NULL, NULL, NULL, 0, 819),
    (16, 1, 4, 'DaysMask', 'Visit days', 3, 52, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (17, 1, 4, 'PreferredTime', 'Preferred time', 4, 6, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (18, 1, 5, NULL, 'Channel', 1, 2, 4, NULL, NULL, NULL, NULL, 0, 819),
    (19, 1, 5, NULL, 'Segment', 2, 2, 3, NULL, NULL, NULL, NULL, 0, 305),
    (20, 1, 5, NULL, 'Shop size (m2)', 3, 1, 6, NULL, NULL, 0, 10000, 0, 819),
    (21, 1, 5, NULL, 'Parking', 4, 3, 8, NULL, NULL, NULL, NULL, 0, 819),
    (22, 1, 5, NULL, 'Opening hours', 5, 0, 13, NULL, 40, NULL, NULL, 0, 819),
    (30, 2, 6, 'StreetInfo', 'Street', 1, 0, NULL, NULL, 255, NULL, NULL, 0, 827),
    (31, 2, 6, 'CityID', 'City', 2, 2, NULL, NULL, NULL, NULL, NULL, 0, 827),
    (32, 2, 6, 'ZipCode', 'Zip code', 3, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (33, 2, 8, 'Phone', 'Phone', 1, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (34, 2, 8, 'Mobile', 'Mobile', 2, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (35, 2, 8, 'Fax', 'Fax', 3, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (36, 2, 8, 'Email', 'E-mail', 4, 0, NULL, NULL, 255, NULL, NULL, 0, 819),
    (37, 2, 8, 'WebPage', 'Web page', 5, 0, NULL, NULL, 255, NULL, NULL, 0, 819),
    (38, 2, 7, 'Latitude', 'Latitude', 1, 1, NULL, NULL, NULL, -90, 90, 6, 819),
    (39, 2, 7, 'Longitude', 'Longitude', 2, 1, NULL, NULL, NULL, -180, 180, 6, 819),
    (40, 3, 8, 'Name', 'Name', 1, 0, NULL, NULL, 250, NULL, NULL, 0, 827),
    (41, 3, 8, 'JobTitle', 'Job title', 2, 0, NULL, NULL, 255, NULL, NULL, 0, 819),
    (42, 3, 8, 'Phone', 'Phone', 3, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (43, 3, 8, 'Email', 'E-mail', 4, 0, NULL, NULL, 255, NULL, NULL, 0, 819),
    (44, 3, 8, 'Address', 'Address', 5, 0, NULL, NULL, 255, NULL, NULL, 0, 819),
    (45, 3, 8, 'DateOfBirth', 'Birthday', 6, 5, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (46, 3, 8, 'Comments', 'Comments', 7, 0, NULL, NULL, 1000, NULL, NULL, 0, 819),
    (50, 4, 9, 'StreetInfo', 'Street', 1, 0, NULL, NULL, 255, NULL, NULL, 0, 827),
    (51, 4, 9, 'CityID', 'City', 2, 2, NULL, NULL, NULL, NULL, NULL, 0, 827),
    (52, 4, 9, 'Phone', 'Phone', 3, 0, NULL, NULL, 50, NULL, NULL, 0, 819),
    (53, 4, 9, 'StatusMask:2', 'Default address', 4, 3, NULL, NULL, NULL, NULL, NULL, 0, 819),
    (54, 4, 7, 'Latitude', 'Latitude', 5, 1, NULL, NULL, NULL, -90, 90, 6, 819),
    (55, 4, 7, 'Longitude', 'Longitude', 6, 1, NULL, NULL, NULL, -180, 180, 6, 819);
-- Choices of the combo boxes: read from LinkTable (a table or a subquery); Records = how many
-- rows it has (many rows are loaded on demand).
INSERT INTO [_hhcFieldLinks] ([FieldID], [LinkTable], [KeyField], [DisplayField], [SortField], [Filter], [Records]) VALUES
    (2, '_Customers', 'ID', 'Name', 'Name', 'ID = OwnerID', 5),
    (26, '_Customers', 'ID', 'Name', 'Name', 'ID = OwnerID', 5),
    (8, '_Banks', 'ID', 'Name', 'Name', 'StatusMask & 1 = 1', 3),
    (10, '_PaymentModes', 'ID', 'Name', 'ID', 'StatusMask & 1 = 1', 4),
    (27, '_Depots', 'ID', 'Name', 'Name', 'StatusMask & 1 = 1', 2),
    (14, '_VisitFrequencies', 'ID', 'Name', 'ID', NULL, 4),
    (15, '(SELECT 1 AS ID, ''Week 1'' AS Name UNION ALL SELECT 2, ''Week 2'')', 'ID', 'Name', 'ID', NULL, 2),
    (18, '_CustomerListItems', 'ID', 'Name', 'Name', 'AttributeID = 4', 4),
    (19, '_CustomerListItems', 'ID', 'Name', 'Name', 'AttributeID = 3', 3),
    (31, '_Cities', 'ID', 'Name', 'Name', 'StatusMask & 1 = 1', 5),
    (51, '_Cities', 'ID', 'Name', 'Name', 'StatusMask & 1 = 1', 5);

-- ---------------------------------------------------------------- navigation and dashboard
-- _Operations.Code is the screen the app opens; Context 0 main menu, 1 customer, 2 visit.
INSERT INTO [_Operations] ([ID], [Code]) VALUES
    (1, 'Customers'), (2, 'Products'), (3, 'Orders'), (4, 'Sales'), (5, 'Receipts'), (6, 'Questionnaires'),
    (7, 'Surveys'), (8, 'Messages'), (9, 'Promotions'), (10, 'Stocks'), (11, 'StockDocuments'), (12, 'Targets'),
    (13, 'Totals'), (14, 'UnpaidInvoices'), (15, 'DocumentSeries'), (16, 'OtherActivities'), (17, 'Offers'),
    (18, 'Campaigns'), (19, 'ExchangeRates'), (20, 'Settings'), (21, 'About'), (22, 'Returns'), (23, 'Supervisors'),
    (24, 'DistributorCustomers'), (25, 'Presentations'), (26, 'ProductInfo'), (27, 'KPIs'), (28, 'CustomerRanks'),
    (29, 'AllAssets'), (30, 'AssetRequests'), (31, 'AssetInventories'), (32, 'AssetSurveys'), (33, 'Security'),
    (40, 'TakeOrder'), (41, 'TakeRetailOrder'), (42, 'MakeSale'), (43, 'MakeReturn'), (44, 'MakeReceipt'),
    (45, 'FillQuestionnaires'), (46, 'FillSurveys'), (47, 'FillProductInfo'), (48, 'TakePictures'), (49, 'CreditInfo'),
    (50, 'RealSales'), (51, 'SalesPotential'), (52, 'Packagings'), (53, 'KPIsVisitSummary'), (54, 'Assets'),
    (55, 'AssetInventory'), (56, 'AssetSurvey');
INSERT INTO [_OperationGroups] ([ID], [Caption], [Context], [Position]) VALUES
    (1, 'Sales', 0, 1), (2, 'Warehouse', 0, 2), (3, 'Merchandising', 0, 3), (4, 'Other', 0, 4),
    (5, 'Documents', 1, 1), (6, 'Customer information', 1, 2), (7, 'Merchandising', 1, 3),
    (8, 'Visit', 2, 1), (9, 'Merchandising', 2, 2), (10, 'Customer information', 2, 3);
INSERT INTO [_OperationGroupLinks] ([GroupID], [OperationID], [Caption], [Description], [Position]) VALUES
    (1, 1, 'Customers', 'Customers, contacts and addresses', 1),
    (1, 3, 'Orders', 'Orders taken', 2),
    (1, 4, 'Sales', 'Sales made', 3),
    (1, 22, 'Returns', 'Returns taken back', 4),
    (1, 5, 'Receipts', 'Cash receipts', 5),
    (1, 14, 'Unpaid invoices', 'Invoices still to be paid', 6),
    (1, 15, 'Document series', 'Invoice and receipt numbers', 7),
    (1, 9, 'Promotions', 'Active promotions', 8),
    (1, 17, 'Offers', 'Offers to customers', 9),
    (1, 19, 'Exchange rates', 'Exchange rates', 10),
    (1, 12, 'Targets', 'Targets', 11),
    (2, 2, 'Products', 'Products and prices', 1),
    (2, 10, 'Stocks', 'Van stock', 2),
    (2, 11, 'Stock documents', 'Loading, unloading, requests', 3),
    (3, 6, 'Questionnaires', 'Questionnaires', 1),
    (3, 7, 'Surveys', 'Surveys', 2),
    (3, 26, 'Product info', 'Product information collected', 3),
    (3, 27, 'KPIs', 'Key indicators', 4),
    (3, 18, 'Campaigns', 'Campaigns', 5),
    (3, 25, 'Presentations', 'Documents to show', 6),
    (3, 29, 'Assets', 'Fridges', 7),
    (3, 30, 'Asset requests', 'Install, service and uninstall requests', 8),
    (3, 31, 'Asset inventories', 'Fridge inventories', 9),
    (3, 32, 'Asset surveys', 'Fridge surveys', 10),
    (4, 8, 'Messages', 'Messages', 1),
    (4, 16, 'Other activities', 'Other activities of the day', 2),
    (4, 13, 'Totals', 'Day totals', 3),
    (4, 28, 'Customer ranks', 'Top customers', 4),
    (4, 23, 'Supervisors', 'Controls of your agents', 5),
    (4, 24, 'Distributor customers', 'Distributors'' outlets', 6),
    (4, 20, 'Settings', 'Settings', 7),
    (4, 33, 'Security', 'Password', 8),
    (4, 21, 'About', 'About', 9),
    (5, 3, 'Orders', 'Orders of the customer', 1),
    (5, 4, 'Sales', 'Sales to the customer', 2),
    (5, 22, 'Returns', 'Returns', 3),
    (5, 5, 'Receipts', 'Receipts', 4),
    (5, 14, 'Unpaid invoices', 'Unpaid invoices', 5),
    (6, 49, 'Credit', 'Credit information', 1),
    (6, 50, 'Real sales', 'What the customer bought', 2),
    (6, 51, 'Sales potential', 'Potential and sales', 3),
    (6, 52, 'Packagings', 'Returnable packaging', 4),
    (6, 9, 'Promotions', 'Promotions for the customer', 5),
    (6, 12, 'Targets', 'Targets', 6),
    (6, 2, 'Products', 'Products', 7),
    (6, 17, 'Offers', 'Offers', 8),
    (7, 6, 'Questionnaires', 'Questionnaire results', 1),
    (7, 7, 'Surveys', 'Survey results', 2),
    (7, 26, 'Product info', 'Product info results', 3),
    (7, 27, 'KPIs', 'KPIs', 4),
    (7, 18, 'Campaigns', 'Campaigns', 5),
    (7, 54, 'Assets', 'Fridges at the customer', 6),
    (7, 30, 'Asset requests', 'Requests', 7),
    (8, 40, 'Take order', 'Take an order', 1),
    (8, 41, 'Retail order', 'Take a retail order', 2),
    (8, 42, 'Make sale', 'Make a sale', 3),
    (8, 43, 'Make return', 'Take goods back', 4),
    (8, 44, 'Make receipt', 'Cash a receipt', 5),
    (8, 25, 'Presentations', 'Show documents', 6),
    (8, 17, 'Offers', 'Offers', 7),
    (9, 45, 'Questionnaires', 'Fill in questionnaires', 1),
    (9, 46, 'Surveys', 'Fill in surveys', 2),
    (9, 47, 'Product info', 'Collect product info', 3),
    (9, 48, 'Pictures', 'Take pictures', 4),
    (9, 53, 'Visit summary', 'KPIs of the visit', 5),
    (9, 55, 'Asset inventory', 'Count the fridges', 6),
    (9, 56, 'Asset survey', 'Fridge survey', 7),
    (9, 30, 'Asset requests', 'Request a fridge', 8),
    (10, 49, 'Credit', 'Credit information', 1),
    (10, 14, 'Unpaid invoices', 'Unpaid invoices', 2),
    (10, 50, 'Real sales', 'What the customer bought', 3),
    (10, 9, 'Promotions', 'Promotions', 4),
    (10, 12, 'Targets', 'Targets', 5);
-- IsCustom 0 = the card opens the navigation item of the same code.
INSERT INTO [_DashboardItems] ([Context], [Code], [Caption], [Description], [Action], [Position], [IsCustom]) VALUES
    (0, 'ActivityReport', 'Activity', 'Today''s activity', 'ActivityReport', 1, 1),
    (0, 'VisitsReport', 'Visits', 'Visits of the day', 'VisitsReport', 2, 1),
    (0, 'Orders', 'Orders', 'Orders of the day', 'Orders', 3, 0),
    (0, 'Sales', 'Sales', 'Sales of the day', 'Sales', 4, 0),
    (0, 'Totals', 'Totals', 'Day totals', 'Totals', 5, 0),
    (0, 'Messages', 'Messages', 'Unread messages', 'Messages', 6, 0),
    (0, 'Stocks', 'Stock', 'Van stock', 'Stocks', 7, 0),
    (0, 'StockDocuments', 'Stock documents', 'Documents to load', 'StockDocuments', 8, 0),
    (0, 'Customers', 'Customers', 'Customers to visit', 'Customers', 9, 0),
    (1, 'CreditInfo', 'Credit', 'Customer credit', 'CreditInfo', 1, 0),
    (1, 'Orders', 'Orders', 'Orders of the customer', 'Orders', 2, 0),
    (1, 'Sales', 'Sales', 'Sales to the customer', 'Sales', 3, 0),
    (2, 'CreditInfo', 'Credit', 'Customer credit', 'CreditInfo', 1, 0),
    (2, 'TakePictures', 'Pictures', 'Pictures of the visit', 'TakePictures', 2, 0),
    (2, 'Presentations', 'Presentations', 'Documents to show', 'Presentations', 3, 0);
-- Extra product columns per screen (the screen's operation code).
INSERT INTO [_ProductInfo] ([OperationID], [Code], [Caption], [Position]) VALUES
    (2, 'Code', 'Code', 1), (2, 'FormattedPrice', 'Price', 2), (2, 'FormattedStock', 'Stock', 3),
    (40, 'Code', 'Code', 1), (40, 'FormattedStock', 'Stock', 2), (40, 'FormattedLastQuantity', 'Last order', 3),
    (42, 'Code', 'Code', 1), (42, 'FormattedStock', 'Van stock', 2),
    (46, 'Code', 'Code', 1), (46, 'FormattedLastQuantity', 'Last count', 2);

-- ---------------------------------------------------------------- printing
-- Printer codes are byte values ("27,64") or hex ("1B 40") when PropertiesMask has 16384.
-- Layout DocumentTypeID: 1 receipt, 2 invoice, 3 note, 4 report. Template PrintOperationID:
-- 1 invoice, 2 sale note, 3 delivery note, 5 unloading note, 6 return invoice, 9 receipt,
-- 10 stock report, 11 activity report, 12 receipts report, 13 cash register, 14 free text;
-- StatusMask 1 active, 2 default. Item Category 0 text, 1 box characters, 2 document value,
-- 3 line value; Type S text, t date, D decimal, L integer; Align 0 left, 1 center, 2 right.
INSERT INTO [_Printers] ([ID], [Name], [CodePage], [LinesBefore], [LinesAfter], [PropertiesMask], [InitializeCodes], [FinalizeCodes], [NewLineCodes],
    [BoldSelectCodes], [BoldUnselectCodes], [ItalicSelectCodes], [ItalicUnselectCodes]) VALUES
    (1, 'Mobile printer 80 columns', 1252, 1, 3, 0, '27,64', '12', '13,10', '27,69,1', '27,69,0', '27,52', '27,53'),
    (2, 'Mobile printer (hex codes)', 1252, 0, 2, 16384, '1B 40', '0C', '0D 0A', '1B 45 01', '1B 45 00', NULL, NULL);
INSERT INTO [_PrintOperations] ([ID], [Name]) VALUES
    (1, 'Sale invoice'), (2, 'Sale note'), (3, 'Delivery note'), (4, 'Stock transfer'), (5, 'Unloading note'), (6, 'Return invoice'),
    (7, 'Return note'), (8, 'Return delivery note'), (9, 'Receipt'), (10, 'Stock report'), (11, 'Activity report'),
    (12, 'Receipts report'), (13, 'Cash register report'), (14, 'Free text'), (15, 'Free text with image');
INSERT INTO [_PrintLayouts] ([ID], [Name], [DocumentTypeID]) VALUES
    (1, 'Receipt', 1), (2, 'Invoice', 2), (3, 'Note', 3), (4, 'Report', 4);
INSERT INTO [_PrintTemplates] ([ID], [Name], [PrintOperationID], [PrinterID], [PrintLayoutID], [DetailsNo], [Copies], [LinkedDocumentTypeID], [StatusMask]) VALUES
    (1, 'Invoice', 1, 1, 2, 20, 2, 1, 3),
    (2, 'Sale note', 2, 1, 3, 20, 1, NULL, 3),
    (3, 'Delivery note', 3, 1, 3, 20, 2, NULL, 3),
    (4, 'Receipt', 9, 1, 1, 10, 1, NULL, 3),
    (5, 'Unloading note', 5, 1, 3, 30, 1, NULL, 3),
    (6, 'Return invoice', 6, 1, 2, 20, 2, NULL, 3),
    (7, 'Cash register', 13, 1, 4, 0, 1, NULL, 3),
    (8, 'Free text', 14, 1, 4, 0, 1, NULL, 3),
    (9, 'Invoice (hex printer)', 1, 2, 2, 20, 1, 1, 1),
    (10, 'Receipts report', 12, 1, 4, 0, 1, NULL, 3);
-- The lines after a 'Details' block start past its DetailsNo rows (a block at line 5 with 20
-- details fills lines 5 to 24); a shorter collection's block ends the template.
INSERT INTO [_PrintTemplateLines] ([ID], [PrintTemplateID], [LineNo], [DetailsCollection]) VALUES
    (1, 1, 1, NULL), (2, 1, 2, NULL), (3, 1, 3, NULL), (4, 1, 4, NULL), (5, 1, 5, 'Details'), (6, 1, 25, NULL), (7, 1, 26, NULL),
    (11, 2, 1, NULL), (12, 2, 2, NULL), (13, 2, 3, 'Details'), (14, 2, 23, NULL),
    (21, 3, 1, NULL), (22, 3, 2, 'Details'),
    (31, 4, 1, NULL), (32, 4, 2, NULL), (33, 4, 3, NULL), (34, 4, 4, 'Details'), (35, 4, 14, NULL),
    (41, 5, 1, NULL), (42, 5, 2, 'Details'),
    (51, 6, 1, NULL), (52, 6, 2, 'Details'), (53, 6, 22, NULL),
    (61, 7, 1, NULL),
    (71, 8, 1, NULL),
    (91, 9, 1, NULL), (92, 9, 2, 'Details'),
    (101, 10, 1, NULL), (102, 10, 3, 'Receipts'), (103, 10, 2, NULL);
INSERT INTO [_PrintTemplateItems] ([ID], [PrintTemplateLineID], [Category], [Item], [ColumnNo], [Length], [StartFrom], [Align], [Bold], [Italic], [Type], [Format]) VALUES
    (1, 1, 0, 'INVOICE', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (2, 2, 0, 'Series', 0, 8, 0, 0, 0, 0, 'S', NULL),
    (3, 2, 2, 'Sale.Series', 8, 20, 0, 0, 1, 0, 'S', NULL),
    (4, 2, 0, 'Date', 40, 6, 0, 0, 0, 0, 'S', NULL),
    (5, 2, 2, 'Sale.SaleDate', 46, 12, 0, 0, 0, 0, 't', 'dd.MM.yyyy'),
    (6, 3, 1, '-', 0, 80, 0, 0, 0, 0, 'S', NULL),
    (7, 4, 0, 'Product', 0, 40, 0, 0, 1, 0, 'S', NULL),
    (8, 4, 0, 'Qty', 40, 10, 0, 2, 1, 0, 'S', NULL),
    (9, 4, 0, 'Price', 52, 12, 0, 2, 1, 0, 'S', NULL),
    (10, 4, 0, 'Value', 66, 14, 0, 2, 1, 0, 'S', NULL),
    (11, 5, 3, 'SaleDetail.Product', 0, 40, 0, 0, 0, 0, 'S', NULL),
    (12, 5, 3, 'SaleDetail.Quantity', 40, 10, 0, 2, 0, 0, 'D', 'N3'),
    (13, 5, 3, 'SaleDetail.Price', 52, 12, 0, 2, 0, 0, 'D', 'C2'),
    (14, 5, 3, 'SaleDetail.Value', 66, 14, 0, 2, 0, 0, 'D', 'C2'),
    (15, 6, 1, '-', 0, 80, 0, 0, 0, 0, 'S', NULL),
    (16, 7, 0, 'Total', 40, 12, 0, 0, 1, 0, 'S', NULL),
    (17, 7, 2, 'Sale.TotalValue', 60, 20, 0, 2, 1, 0, 'D', 'C2'),
    (21, 11, 0, 'SALE NOTE', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (22, 12, 2, 'Sale.Series', 0, 20, 0, 0, 0, 0, 'S', NULL),
    (23, 12, 2, 'Sale.SaleDate', 40, 12, 0, 0, 0, 0, 't', 'dd.MM.yyyy'),
    (24, 13, 3, 'SaleDetail.Product', 0, 50, 0, 0, 0, 0, 'S', NULL),
    (25, 13, 3, 'SaleDetail.Quantity', 50, 12, 0, 2, 0, 0, 'D', 'N3'),
    (26, 13, 3, 'SaleDetail.Value', 64, 16, 0, 2, 0, 0, 'D', 'C2'),
    (27, 14, 2, 'Sale.TotalValue', 60, 20, 0, 2, 1, 0, 'D', 'C2'),
    (31, 21, 0, 'DELIVERY NOTE', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (32, 22, 3, 'SaleDetail.Product', 0, 60, 0, 0, 0, 0, 'S', NULL),
    (33, 22, 3, 'SaleDetail.Quantity', 60, 20, 0, 2, 0, 0, 'D', 'N3'),
    (41, 31, 0, 'RECEIPT', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (42, 32, 2, 'Receipt.Series', 0, 20, 0, 0, 0, 0, 'S', NULL),
    (43, 32, 2, 'Receipt.ReceiptDate', 40, 12, 0, 0, 0, 0, 't', 'dd.MM.yyyy'),
    (44, 33, 2, 'Receipt.Delegate', 0, 40, 0, 0, 0, 1, 'S', NULL),
    (45, 34, 3, 'ReceiptDetail.InvoiceSeries', 0, 30, 0, 0, 0, 0, 'S', NULL),
    (46, 34, 3, 'ReceiptDetail.PayedValue', 60, 20, 0, 2, 0, 0, 'D', 'C2'),
    (47, 35, 2, 'Receipt.Value', 60, 20, 0, 2, 1, 0, 'D', 'C2'),
    (51, 41, 0, 'UNLOADING NOTE', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (52, 42, 3, 'UnloadingNoteDetail.ProductID', 0, 10, 0, 0, 0, 0, 'L', NULL),
    (53, 42, 3, 'UnloadingNoteDetail.Quantity', 60, 20, 0, 2, 0, 0, 'D', 'N3'),
    (61, 51, 0, 'RETURN INVOICE', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (62, 52, 3, 'SaleDetail.Product', 0, 50, 0, 0, 0, 0, 'S', NULL),
    (63, 52, 3, 'SaleDetail.Value', 60, 20, 0, 2, 0, 0, 'D', 'C2'),
    (64, 53, 2, 'Sale.TotalValue', 60, 20, 0, 2, 1, 0, 'D', 'C2'),
    (71, 61, 0, 'CASH REGISTER', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (81, 71, 0, 'Fenrovo sample data', 0, 80, 0, 1, 0, 1, 'S', NULL),
    (91, 91, 0, 'INVOICE', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (92, 92, 3, 'SaleDetail.Product', 0, 60, 0, 0, 0, 0, 'S', NULL),
    (93, 92, 3, 'SaleDetail.Value', 60, 20, 0, 2, 0, 0, 'D', 'C2'),
    (101, 101, 0, 'RECEIPTS REPORT', 0, 80, 0, 1, 1, 0, 'S', NULL),
    (102, 102, 3, 'Receipt.Series', 0, 20, 0, 0, 0, 0, 'S', NULL),
    (103, 102, 3, 'Receipt.ReceiptDate', 22, 12, 0, 0, 0, 0, 't', 'dd.MM.yyyy'),
    (104, 102, 3, 'Receipt.Value', 60, 20, 0, 2, 0, 0, 'D', 'C2'),
    (105, 103, 0, 'Total', 40, 12, 0, 0, 1, 0, 'S', NULL),
    (106, 103, 2, 'ReceiptsReport.TotalValidValue', 60, 20, 0, 2, 1, 0, 'D', 'C2');

-- ---------------------------------------------------------------- targets
-- Type 1 sales per agent, 2 sales per customer, 3 customers (buying the products) per employee;
-- expressions -1 = all customers / all products.
INSERT INTO [_Targets] ([ID], [Type], [Name], [StartDate], [EndDate], [CustomerExpressionID], [ProductExpressionID], [MeasureUnitID], [RemainingDays], [Target], [Products],
    [MissingSalesDays], [Achieved], [Sales], [Weight], [Bonus], [TodayAchieved], [GroupTarget], [GroupAchieved]) VALUES
    (1, 1, 'Monthly sales', datetime('now', 'localtime', 'start of month'), datetime('now', 'localtime', 'start of month', '+1 month', '-1 day'), -1, -1, NULL, 12,
        6000, 0, 2, 2350, 2350, 50, 300, 0, 40000, 17800),
    (2, 1, 'Beverages in boxes', datetime('now', 'localtime', 'start of month'), datetime('now', 'localtime', 'start of month', '+1 month', '-1 day'), -1, 2, 2, 12,
        400, 0, 2, 160, 1900, 30, 150, 0, NULL, NULL),
    (3, 3, 'Shops buying snacks', datetime('now', 'localtime', 'start of month'), datetime('now', 'localtime', 'start of month', '+1 month', '-1 day'), 1, 3, NULL, 12,
        5, 2, 2, 2, 0, 20, 100, 0, NULL, NULL),
    (4, 2, 'Grocery shops: water', datetime('now', 'localtime', 'start of day', '-7 days'), datetime('now', 'localtime', 'start of day', '+21 days'), 4, 6, 2, 21,
        50, 0, 1, 12, 480, 10, 50, 0, NULL, NULL);
INSERT INTO [_TargetRanks] ([TargetID], [EmployeeID], [Employee], [RankNo], [Bonus]) VALUES
    (1, 2, 'Nina Ostra', 1, 300), (1, 1, 'Dario Vell', 2, 200), (1, 3, 'Piet Varga', 3, 100);
INSERT INTO [_TargetAchievedInfo] ([TargetID], [CustomerID], [ProductID], [AllAchieved]) VALUES
    (3, 101, 4, 1), (3, 102, 5, 1), (4, 101, 1, 42);

-- ---------------------------------------------------------------- report data
INSERT INTO [_CustomerRankGroups] ([ID], [Name]) VALUES (1, 'By sales'), (2, 'By growth');
INSERT INTO [_CustomerRanks] ([GroupID], [RankNo], [CustomerID], [Value]) VALUES
    (1, 1, 101, 4120.50), (1, 2, 102, 2890.00), (1, 3, 103, 960.40), (1, 4, 104, 310.00),
    (2, 1, 102, 0.18), (2, 2, 101, 0.07), (2, 3, 103, -0.02);
INSERT INTO [_Quarters] ([ID], [Name]) VALUES (1, 'Q1'), (2, 'Q2'), (3, 'Q3'), (4, 'Q4');
INSERT INTO [_Months] ([ID], [Name], [QuarterID]) VALUES
    (1, 'January', 1), (2, 'February', 1), (3, 'March', 1), (4, 'April', 2), (5, 'May', 2), (6, 'June', 2),
    (7, 'July', 3), (8, 'August', 3), (9, 'September', 3), (10, 'October', 4), (11, 'November', 4), (12, 'December', 4);
INSERT INTO [_SalesPotentialItems] ([ID], [Name]) VALUES (1, 'Beverages'), (2, 'Snacks'), (3, 'Coffee');
INSERT INTO [_MonthlySalesPotential] ([Year], [MonthID], [CustomerID], [ItemID], [Potential], [Sales]) VALUES
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), CAST(strftime('%m', 'now', 'localtime') AS INTEGER), 101, 1, 900, 420),
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), CAST(strftime('%m', 'now', 'localtime') AS INTEGER), 101, 2, 400, 150),
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), CAST(strftime('%m', 'now', 'localtime') AS INTEGER), 101, 3, 300, 60),
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), CAST(strftime('%m', 'now', 'localtime') AS INTEGER), 102, 1, 700, 510),
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), CAST(strftime('%m', 'now', 'localtime') AS INTEGER), 103, 3, 250, 90);
INSERT INTO [_QuarterlySalesPotential] ([Year], [QuarterID], [CustomerID], [ItemID], [Potential], [Sales]) VALUES
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), (CAST(strftime('%m', 'now', 'localtime') AS INTEGER) + 2) / 3, 101, 1, 2700, 1850),
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), (CAST(strftime('%m', 'now', 'localtime') AS INTEGER) + 2) / 3, 101, 2, 1200, 640),
    (CAST(strftime('%Y', 'now', 'localtime') AS INTEGER), (CAST(strftime('%m', 'now', 'localtime') AS INTEGER) + 2) / 3, 102, 1, 2100, 1630);

-- ---------------------------------------------------------------- sync test table
INSERT INTO [_SyncTable] ([ID], [Name], [MainValue], [Number]) VALUES (1, 'First row', 10.5, 1), (2, 'Second row', 0, 2);
INSERT INTO [_VisitSyncTableLinks] ([VisitID], [SyncTableID], [LinkDate], [Verified], [VisitValue], [Info]) VALUES
    (1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours'), 1, 10.5, 'Checked');
