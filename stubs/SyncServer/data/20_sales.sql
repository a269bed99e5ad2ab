-- Sample data made up for this project.
-- 20: customer and product groups (expressions), promotions, discounts, price offers, payment
-- terms and assortments; document types, series and statuses; the documents the office already
-- knows (orders, sales, receipts, unpaid invoices, stock notes) with their details; proposals,
-- undelivered goods, sales history and visit history.
-- Documents are dated before the day the store is built, so the day's totals start at zero.

-- ---------------------------------------------------------------- expressions
-- Type 1 users, 2 customers, 3 products; the ID -1 stands for "all".
INSERT INTO [_Expressions] ([ID], [Name], [Type]) VALUES
    (1, 'All shops', 2),
    (2, 'Beverages', 3),
    (3, 'Snacks', 3),
    (4, 'Grocery channel', 2),
    (5, 'Cafe channel', 2),
    (6, 'Own brand', 3),
    (7, 'Field team', 1);
INSERT INTO [_ExpressionCustomerLinks] ([ExpressionID], [CustomerID]) VALUES
    (1, 101), (1, 102), (1, 103), (1, 104), (1, 105),
    (4, 101), (4, 102), (4, 104),
    (5, 103), (5, 105);
INSERT INTO [_ExpressionProductLinks] ([ExpressionID], [ProductID]) VALUES
    (2, 1), (2, 2), (2, 3), (2, 7),
    (3, 4), (3, 5), (3, 6),
    (6, 1), (6, 2), (6, 4), (6, 6);

-- ---------------------------------------------------------------- promotions
-- PropertiesMask: 1 package, 2 exclusive, 4 iterative, 8 mark-out, 16 value bonus, 64 grouped.
-- ConditionType 1 value, 2 quantity; BonusType 1 percent, 2 value, 3 quantity.
-- TotalQuantity 0 = no limit; else the promotion runs while Granted < Quantity.
INSERT INTO [_Promotions] ([ID], [Code], [Name], [Comment], [CustomerExpressionID], [ProductID], [EndDate], [Granted], [PropertiesMask], [Quantity], [TotalQuantity]) VALUES
    (1, 'PR-WATER', 'Buy 10 boxes of water, get 1 free', 'Winter promotion', 1, 1, datetime('now', 'localtime', 'start of day', '+60 days'), 12, 4, 100, 100),
    (2, 'PR-SNACK', 'Snacks over 50 EUR: 5 % off', 'Any snack of the range', 4, NULL, datetime('now', 'localtime', 'start of day', '+30 days'), 0, 0, 0, 0),
    (3, 'PR-CAFE', 'Cafe pack: capsules with a box of cola', 'Capsules and cola together', 5, 7, datetime('now', 'localtime', 'start of day', '+90 days'), 0, 1, 0, 0),
    (4, 'PR-OLD', 'Summer juice promotion', 'Ended', -1, 2, datetime('now', 'localtime', 'start of day', '-10 days'), 40, 0, 50, 50);
INSERT INTO [_PromotionConditions] ([ID], [PromotionID], [ConditionNo], [ConditionType], [Condition], [MeasureUnitID], [ProductID], [ProductExpressionID]) VALUES
    (1, 1, 1, 2, 10, 2, 1, NULL),
    (2, 2, 1, 1, 50, NULL, NULL, 3),
    (3, 3, 1, 2, 2, 1, 7, NULL),
    (4, 3, 2, 2, 1, 2, 3, NULL),
    (5, 4, 1, 2, 5, 2, 2, NULL);
INSERT INTO [_PromotionConditionProducts] ([PromotionConditionID], [ProductID]) VALUES
    (2, 4), (2, 5), (2, 6);
INSERT INTO [_PromotionExtraConditions] ([ID], [PromotionConditionID], [ConditionNo], [ConditionType], [Condition], [MeasureUnitID], [ProductID]) VALUES
    (1, 2, 1, 2, 2, 2, 5);
INSERT INTO [_PromotionBonuses] ([ID], [PromotionID], [BonusGroup], [BonusNo], [BonusType], [Bonus], [MeasureUnitID], [ProductID], [ProductExpressionID]) VALUES
    (1, 1, 1, 1, 3, 1, 2, 1, NULL),
    (2, 2, 1, 1, 1, 0.05, NULL, NULL, 3),
    (3, 3, 1, 1, 2, 3.50, NULL, 7, NULL),
    (4, 3, 2, 1, 3, 1, 1, 9, NULL),
    (5, 4, 1, 1, 3, 1, 2, 2, NULL);
INSERT INTO [_PromotionBonusProducts] ([PromotionBonusID], [ProductID]) VALUES
    (2, 4), (2, 5), (2, 6);
INSERT INTO [_InfoPromotions] ([ID], [Name]) VALUES (1, 'Buy 10 boxes of water, get 1 free'), (2, 'Snacks over 50 EUR: 5 % off'), (3, 'Cafe pack');

-- ---------------------------------------------------------------- discounts
-- PropertiesMask: 1 global, 2 on term, 4 mandatory, 8 exclusive, 16 modifiable, 256 mark-out,
-- 512 selected, 1024 rebate, 2048 needs derogation.
INSERT INTO [_Discounts] ([ID], [Name], [Comment], [CustomerExpressionID], [EndDate], [PaymentTerm], [ProductID], [PropertiesMask]) VALUES
    (1, 'Loyal shop discount', 'Grocery channel, whole document', 4, datetime('now', 'localtime', 'start of day', '+120 days'), NULL, NULL, 21),
    (2, 'Juice mark-out', 'Marked out on the invoice line', 1, datetime('now', 'localtime', 'start of day', '+45 days'), NULL, 2, 784),
    (3, 'Cash payment bonus', 'Paid at delivery', -1, datetime('now', 'localtime', 'start of day', '+365 days'), 0, NULL, 3),
    (4, 'Crackers volume discount', 'From 5 boxes', 1, datetime('now', 'localtime', 'start of day', '+30 days'), NULL, 4, 304);
INSERT INTO [_DiscountDetails] ([ID], [DiscountID], [Position], [ConditionType], [ProductExpressionID], [Condition], [ExtraConditionType], [ExtraCondition],
    [BonusType], [Bonus], [MinBonus], [MaxBonus], [LastBonus], [ProductID]) VALUES
    (1, 1, 1, 1, NULL, 100, 0, NULL, 1, 0.03, 0, 0.05, 0.03, NULL),
    (2, 1, 2, 1, NULL, 300, 0, NULL, 1, 0.05, 0, 0.08, 0.05, NULL),
    (3, 2, 1, 2, NULL, 2, 0, NULL, 1, 0.04, 0, 0.06, 0.04, 2),
    (4, 3, 1, 0, NULL, NULL, 0, NULL, 1, 0.02, 0, 0.02, 0.02, NULL),
    (5, 4, 1, 2, NULL, 5, 0, NULL, 1, 0.06, 0, 0.10, 0.06, 4),
    (6, 4, 2, 2, 3, 10, 0, NULL, 1, 0.08, 0, 0.10, 0.08, NULL);
INSERT INTO [_DiscountDetailProducts] ([DiscountDetailID], [ProductID]) VALUES
    (6, 4), (6, 5);
INSERT INTO [_InfoDiscounts] ([ID], [Name]) VALUES (1, 'Loyal shop discount'), (2, 'Juice mark-out'), (3, 'Cash payment bonus'), (4, 'Crackers volume discount');

-- ---------------------------------------------------------------- price offers, terms, assortments
-- Custom price lists: for one customer, or for a group of customers (HasCustomerExpression).
INSERT INTO [_CustomLists] ([ID], [CustomerID], [CustomerExpressionID], [HasCustomerExpression], [DepotID], [StartDate], [EndDate], [Exclusive], [ReferencePrice]) VALUES
    (1, 101, NULL, 0, 1, datetime('now', 'localtime', 'start of day', '-30 days'), datetime('now', 'localtime', 'start of day', '+60 days'), 0, 0),
    (2, NULL, 5, 1, 1, datetime('now', 'localtime', 'start of day', '-10 days'), datetime('now', 'localtime', 'start of day', '+30 days'), 0, 1);
INSERT INTO [_CustomListDetails] ([CustomListID], [ProductID], [CurrencyID], [Price], [VAT]) VALUES
    (1, 1, 1, 0.42, 0.22),
    (1, 3, 1, 0.50, 0.22),
    (2, 7, 1, 13.90, 0.22);
INSERT INTO [_CustomListProductExpressions] ([CustomListID], [ProductExpressionID], [Percent], [Position]) VALUES
    (2, 3, 5, 1);
INSERT INTO [_PaymentTerms] ([CustomerExpressionID], [ProductID], [PaymentTerm]) VALUES
    (-1, 6, 15),
    (4, 7, 45);
-- Assortments: Type 1 recommended, 2 focus products.
INSERT INTO [_ProductAssortments] ([AssortmentID], [CustomerExpressionID], [ProductID], [Type], [EndDate]) VALUES
    (1, 1, 2, 2, datetime('now', 'localtime', 'start of day', '+60 days')),
    (1, 1, 5, 2, datetime('now', 'localtime', 'start of day', '+60 days')),
    (2, 4, 3, 1, datetime('now', 'localtime', 'start of day', '+60 days')),
    (2, 4, 7, 1, datetime('now', 'localtime', 'start of day', '+60 days'));
INSERT INTO [_ProductLists] ([ID], [CustomerExpressionID]) VALUES (1, 1), (2, 5);
INSERT INTO [_ProductListDetails] ([ProductListID], [ProductID], [Position]) VALUES
    (1, 1, 1), (1, 2, 2), (1, 4, 3), (1, 5, 4),
    (2, 7, 1), (2, 3, 2);
INSERT INTO [_DepotFilterMULinks] ([DepotID], [Filter1ID], [Filter2ID], [Filter3ID], [MeasureUnitID], [Name]) VALUES
    (1, 1, 1, 1, 2, 'Own standard beverages by the box'), (1, 1, 1, 2, 2, 'Own premium beverages by the box'),
    (1, 1, 2, 1, 2, 'Partner standard beverages by the box'), (1, 1, 2, 2, 2, 'Partner premium beverages by the box'),
    (1, 2, 1, 1, 2, 'Own standard snacks by the box'), (1, 2, 1, 2, 2, 'Own premium snacks by the box'),
    (1, 2, 2, 2, 2, 'Partner premium snacks by the box'),
    (2, 1, 1, 1, 2, 'Own standard beverages by the box'), (2, 1, 1, 2, 2, 'Own premium beverages by the box'), (2, 2, 1, 1, 2, 'Own standard snacks by the box');

-- ---------------------------------------------------------------- documents: types, statuses, series
-- Document types (fixed ids): 1 receipt, 2 invoice, 3 note, 4 report. PropertiesMask 1 has
-- series, 2 used for receipts.
INSERT INTO [_DocumentTypes] ([ID], [Name], [PropertiesMask]) VALUES
    (1, 'Receipt', 3), (2, 'Invoice', 1), (3, 'Note', 1), (4, 'Report', 1);
INSERT INTO [_DocumentStatuses] ([ID], [Code], [Name]) VALUES
    (0, 'N', 'None'), (1, 'W', 'Waiting'), (5, 'T', 'Transferring'), (6, 'C', 'Confirmed'), (8, 'L', 'Loaded'),
    (9, 'P', 'Printing'), (10, 'PR', 'Printed'), (11, 'PF', 'Print failed'), (15, 'I', 'Invalidated'), (16, 'IS', 'Invalidated series');
-- Sale types (fixed ids): 1 invoice, 2 sale note, 3 delivery note; 4-6 the returns of each.
INSERT INTO [_SaleTypes] ([ID], [DocumentTypeID], [Name], [PrintOperationID], [Return]) VALUES
    (1, 2, 'Invoice', 1, 0),
    (2, 3, 'Sale note', 2, 0),
    (3, 3, 'Delivery note', 3, 0),
    (4, 2, 'Return invoice', 6, 1),
    (5, 3, 'Return note', 7, 1),
    (6, 3, 'Return delivery note', 8, 1);
INSERT INTO [_DocumentSeries] ([ID], [DocumentTypeID], [Prefix], [Suffix], [StartNumber], [EndNumber], [Counter], [PrintLayoutID]) VALUES
    (1, 2, 'FV', NULL, '0001', '9999', 41, 2),
    (2, 1, 'CH', NULL, '1', '9999', 17, 1),
    (3, 3, 'AV', '/26', '100', '499', 112, 3),
    (4, 2, 'FX', NULL, '10000', '19999', 10000, 2),
    (5, 4, 'RP', NULL, '1', '999', 0, 4);
INSERT INTO [_Banknotes] ([ID], [Name], [Value], [Position]) VALUES
    (1, '100 EUR', 100, 1), (2, '50 EUR', 50, 2), (3, '20 EUR', 20, 3), (4, '10 EUR', 10, 4), (5, '5 EUR', 5, 5),
    (6, '2 EUR', 2, 6), (7, '1 EUR', 1, 7), (8, '0.50 EUR', 0.5, 8), (9, '0.20 EUR', 0.2, 9), (10, '0.10 EUR', 0.1, 10);
INSERT INTO [_DerogationReasons] ([ID], [Name], [StatusMask]) VALUES
    (1, 'Seasonal stock-up', 3), (2, 'New shop opening', 1), (3, 'Competitor offer', 1);

-- ---------------------------------------------------------------- orders
-- PaymentType 1 down payment, 2 advance, 4 term; Details = number of lines.
INSERT INTO [_Orders] ([ID], [UHeaderID], [TransactionID], [Main], [VisitID], [CustomerID], [DeliveryAddress], [EmployeeID], [BankID], [OrderDate], [DeliveryDate],
    [DepotID], [ManagementUnitID], [DistributorDepotID], [OperatorID], [PaymentModeID], [PaymentTerm], [PaymentType], [Value], [VATValue], [Weight], [Comment],
    [ExceptionsMask], [DerogationID], [Details], [DeliveredValue], [DeliveredTotalValue], [DeliveredWeight], [SavedDate], [OrderID]) VALUES
    (1001, NULL, NULL, 1, 1, 101, 'Harbour Street 4 (back door)', 1, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+20 minutes'),
     datetime('now', 'localtime', 'start of day', '-6 days'), 1, 1, NULL, NULL, 1, 30, 4, 39.30, 6.25, 24.6, 'Deliver before 8', 0, NULL, 3, 39.30, 45.55, 24.6,
     datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+25 minutes'), NULL),
    (1002, NULL, NULL, 1, 2, 102, 'Mill Road 14, loading bay', 1, 1, datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours'),
     datetime('now', 'localtime', 'start of day', '-1 day'), 1, 1, 1, 1, 2, 60, 4, 66.00, 6.60, 18.0, NULL, 64, 1, 2, 22.00, 24.20, 6.0,
     datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours', '+10 minutes'), NULL);
INSERT INTO [_OrderDetails] ([ID], [OrderID], [GroupNo], [CustomListID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity],
    [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Delivered], [DeliveredValue], [DetailType]) VALUES
    (10011, 1001, 1, 1, 1, 1, 0.42, 1, 0.42, 0.22, 2, 5, 1, 30, 0, 12.60, 2.77, 30, 12.60, 0),
    (10012, 1001, 1, NULL, 2, 4, 1.10, 1, 1.10, 0.10, 2, 2, 1, 20, 0, 22.00, 2.20, 20, 22.00, 0),
    (10013, 1001, 1, NULL, 3, 3, 0.55, 1, 0.55, 0.22, 1, 12, 1, 12, 0.2, 4.70, 1.28, 12, 4.70, 0),
    (10021, 1002, 1, NULL, 1, 2, 1.20, 1, 1.20, 0.10, 2, 3, 1, 36, 0.06, 40.60, 4.06, 12, 13.53, 0),
    (10022, 1002, 1, NULL, 2, 5, 1.85, 1, 1.85, 0.10, 1, 14, 1, 14, 0.02, 25.40, 2.54, 4, 8.47, 0);
INSERT INTO [_OrderDetailDiscountDetailLinks] ([OrderDetailID], [DiscountDetailID], [Position], [Percent], [Value], [Quantity], [Counter], [MarkOut], [Modified], [Derogation]) VALUES
    (10013, 4, 1, 0.02, 0.13, NULL, 1, 0, 0, 0),
    (10021, 3, 1, 0.04, 1.73, NULL, 1, 1, 0, 0);
INSERT INTO [_OrderDetailsDiscountInfo] ([OrderDetailID], [DiscountID], [Position], [Percent], [Value], [Quantity], [Counter], [MarkOut]) VALUES
    (10013, 3, 1, 0.02, 0.13, NULL, 1, 0),
    (10021, 2, 1, 0.04, 1.73, NULL, 1, 1);
INSERT INTO [_OrderDetailConditionLinks] ([OrderDetailID], [PromotionID], [PromotionConditionID], [Quantity], [Value], [Counter], [MarkOut]) VALUES
    (10011, 1, 1, 5, 12.60, 0, 0);
INSERT INTO [_OrderDetailComments] ([OrderDetailID], [Comment]) VALUES (10012, 'Only the 250 g packs');
INSERT INTO [_OrderDetailMeasureUnitLinks] ([OrderDetailID], [MeasureUnitID], [Quantity]) VALUES (10011, 2, 5), (10012, 2, 2), (10013, 1, 12);
INSERT INTO [_Derogations] ([ID], [VisitID], [CustomerID], [RequestDate], [DerogationReasonID], [DerogationStatusID], [Comment], [Feedback], [Value], [PaymentTerm],
    [CustomerCredit], [CustomerMaxCredit], [EmployeeCredit], [EmployeeMaxCredit], [UnpaidValue], [UnpaidInvoices], [Overdues], [OverdueValue], [MaxOverdueDays],
    [OldestDueDate], [ReceiptsValue], [ExceptionsMask]) VALUES
    (1, 2, 102, datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours'), 1, 10, 'Extra discount for the season', 'Approved by Mara', 66.00, 60,
     1379.50, 1500, 4500, 5000, 120.50, 1, 1, 120.50, 45, datetime('now', 'localtime', 'start of day', '-45 days'), 0, 64),
    (2, NULL, 101, datetime('now', 'localtime', 'start of day', '-1 day', '+16 hours'), 3, 1, 'Match the rival price on water', NULL, 150.00, 30,
     1689.60, 2000, 4500, 5000, 310.40, 2, 1, 80.00, 12, datetime('now', 'localtime', 'start of day', '-12 days'), 0, 64);
INSERT INTO [_OrderProposals] ([Type], [CustomerID], [ProductID], [Quantity]) VALUES
    (1, 101, 1, 30), (1, 101, 4, 20), (1, 101, 5, 12),
    (1, 102, 2, 24), (1, 102, 3, 48),
    (2, 101, 2, 12), (2, 103, 7, 2);
INSERT INTO [_Undelivered] ([CustomerID], [ProductID], [OrderDate], [Quantity], [Undelivered], [ROrderDate], [RQuantity], [RUndelivered]) VALUES
    (102, 2, datetime('now', 'localtime', 'start of day', '-3 days'), 36, 24, NULL, NULL, NULL),
    (102, 5, datetime('now', 'localtime', 'start of day', '-3 days'), 14, 10, NULL, NULL, NULL),
    (101, 3, datetime('now', 'localtime', 'start of day', '-14 days'), 48, 12, datetime('now', 'localtime', 'start of day', '-14 days'), 24, 6);

-- ---------------------------------------------------------------- sales
INSERT INTO [_Sales] ([ID], [UHeaderID], [TransactionID], [SaleTypeID], [LinkID], [Series], [VisitID], [CustomerID], [EmployeeID], [BankID], [SaleDate], [DepotID],
    [PaymentModeID], [PaymentTerm], [PaymentType], [DueDate], [Value], [VATValue], [Weight], [Comment], [DocumentStatusID], [SyncDocumentStatusID], [PrintTemplateID],
    [Copies], [PrintDate], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP], [ContactName], [ContactICSerial], [ContactICNumber],
    [ContactICIssuedBy], [ContactCNP], [Details], [SaleID]) VALUES
    (2001, NULL, NULL, 1, 'INV-0040', 'FV 40', 3, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-14 days', '+10 hours'), 1,
     1, 0, 1, datetime('now', 'localtime', 'start of day', '-14 days'), 86.50, 10.00, 30.2, NULL, 10, 10, 1,
     1, datetime('now', 'localtime', 'start of day', '-14 days', '+10 hours', '+5 minutes'), 'Dario Vell', 'Van', 'AB123CD', 'AX', '123456', 'Brenton office', NULL, 'Lia Moor', NULL, NULL,
     NULL, NULL, 2, NULL),
    (2002, NULL, NULL, 2, 'NT-0111', 'AV 111/26', 4, 103, 1, 1, datetime('now', 'localtime', 'start of day', '-8 days', '+15 hours'), 1,
     1, 0, 1, datetime('now', 'localtime', 'start of day', '-8 days'), 38.45, 3.85, 3.6, 'Paid in cash', 10, 10, 2,
     1, datetime('now', 'localtime', 'start of day', '-8 days', '+15 hours', '+3 minutes'), 'Dario Vell', 'Van', 'AB123CD', NULL, NULL, NULL, NULL, 'Ana Brook', NULL, NULL,
     NULL, NULL, 1, NULL),
    (2003, NULL, NULL, 4, 'RET-0003', 'FV 41', 3, 101, 1, 1, datetime('now', 'localtime', 'start of day', '-14 days', '+10 hours', '+10 minutes'), 1,
     1, 0, 1, datetime('now', 'localtime', 'start of day', '-14 days'), -5.50, -0.55, 1.25, 'Damaged packs', 10, 10, 1,
     1, NULL, 'Dario Vell', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 1, NULL);
INSERT INTO [_SaleDetails] ([ID], [SaleID], [GroupNo], [CustomListID], [LineNo], [ProductID], [CurrencyPrice], [CurrencyID], [Price], [VAT], [MeasureUnitID], [Quantity],
    [BasicMeasureUnitID], [BasicQuantity], [Discount], [Value], [VATValue], [Damaged], [BasicDamaged], [DetailType]) VALUES
    (20011, 2001, 1, NULL, 1, 7, 14.90, 1, 14.90, 0.22, 1, 4, 1, 4, 0, 59.60, 13.11, 0, 0, 0),
    (20012, 2001, 1, NULL, 2, 3, 0.55, 1, 0.55, 0.22, 2, 2, 1, 48, 0, 26.40, 5.81, 0, 0, 0),
    (20021, 2002, 1, NULL, 1, 6, 9.80, 1, 9.80, 0.10, 3, 3.6, 3, 3.6, 0, 35.28, 3.53, 0, 0, 0),
    (20031, 2003, 1, NULL, 1, 4, 1.10, 1, 1.10, 0.10, 1, -5, 1, -5, 0, -5.50, -0.55, 5, 5, 0);
INSERT INTO [_SaleDetailSNInfo] ([SaleDetailID], [SerialNumber]) VALUES
    (20011, 'CAP-0007-1001'), (20011, 'CAP-0007-1002'), (20011, 'CAP-0007-1003'), (20011, 'CAP-0007-1004');
INSERT INTO [_SaleDetailBatchInfo] ([SaleDetailID], [Batch], [ExpirationDate], [Quantity], [Damaged], [hhc]) VALUES
    (20011, 'C-7781', datetime('now', 'localtime', 'start of day', '+365 days'), 4, 0, 0);
INSERT INTO [_SaleDetailComments] ([SaleDetailID], [Comment]) VALUES (20031, 'Packs crushed in transport');
INSERT INTO [_SaleProposals] ([Type], [CustomerID], [ProductID], [Quantity]) VALUES
    (1, 101, 7, 2), (1, 101, 3, 24), (1, 103, 6, 2), (1, 103, 7, 1);

-- ---------------------------------------------------------------- unpaid invoices and receipts
INSERT INTO [_UnpaidInvoices] ([CustomerID], [EmployeeID], [SaleID], [LinkID], [InvoiceSeries], [Date], [DueDate], [TotalValue], [UnpaidValue], [UnconfirmedValue], [CashValue], [Packaging], [Extra]) VALUES
    (101, 1, 2001, 'INV-0040', 'FV 40', datetime('now', 'localtime', 'start of day', '-14 days'), datetime('now', 'localtime', 'start of day', '+16 days'), 96.50, 96.50, 0, 0, 0, NULL),
    (101, 1, NULL, 'INV-8890', 'FV 8890', datetime('now', 'localtime', 'start of day', '-42 days'), datetime('now', 'localtime', 'start of day', '-12 days'), 310.40, 213.90, 0, 0, 0, 'From the office'),
    (102, 1, NULL, 'INV-9001', 'FV 9001', datetime('now', 'localtime', 'start of day', '-75 days'), datetime('now', 'localtime', 'start of day', '-45 days'), 420.50, 120.50, 0, 0, 0, NULL),
    (101, 1, NULL, 'PK-0311', 'AV 311', datetime('now', 'localtime', 'start of day', '-30 days'), datetime('now', 'localtime', 'start of day', '-30 days'), 18.00, 18.00, 0, 0, 1, 'Crates not returned'),
    (103, 2, NULL, 'INV-9120', 'FV 9120', datetime('now', 'localtime', 'start of day', '-20 days'), datetime('now', 'localtime', 'start of day', '+10 days'), 64.00, 64.00, 0, 0, 0, NULL);
INSERT INTO [_UnpaidInvoiceReceipts] ([UnpaidInvoiceLinkID], [ReceiptLinkID], [PaymentModeID], [Series], [ReceiptDate], [DueDate], [Value], [TotalValue]) VALUES
    ('INV-8890', 'RC-5510', 1, 'CH 8', datetime('now', 'localtime', 'start of day', '-30 days', '+10 hours'), NULL, 96.50, 96.50),
    ('INV-9001', 'RC-5402', 2, 'BT 77', datetime('now', 'localtime', 'start of day', '-50 days', '+12 hours'), datetime('now', 'localtime', 'start of day', '-50 days'), 300.00, 300.00);
INSERT INTO [_Receipts] ([ID], [VisitID], [CustomerID], [EmployeeID], [ReceiptDate], [IssueDate], [DueDate], [PaymentModeID], [Series], [Value], [Advance], [DocumentStatusID],
    [PrintTemplateID], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP], [ContactName], [ContactICSerial], [ContactICNumber],
    [ContactICIssuedBy], [ContactCNP], [Copies], [PrintDate], [Details]) VALUES
    (3001, 1, 101, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+40 minutes'), datetime('now', 'localtime', 'start of day', '-7 days'), NULL, 1, 'CH 16', 96.50, 0, 10,
     4, 'Dario Vell', 'Van', 'AB123CD', 'AX', '123456', 'Brenton office', NULL, 'Lia Moor', NULL, NULL, NULL, NULL, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+41 minutes'), 1),
    (3002, 2, 102, 1, datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours', '+30 minutes'), datetime('now', 'localtime', 'start of day', '-3 days'), NULL, 1, 'CH 17', 50.00, 1, 10,
     4, 'Dario Vell', 'Van', 'AB123CD', NULL, NULL, NULL, NULL, 'Tom Reyes', NULL, NULL, NULL, NULL, 1, datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours', '+31 minutes'), 0);
INSERT INTO [_ReceiptDetails] ([ID], [ReceiptID], [InvoiceSeries], [InvoiceLinkID], [SaleID], [Extra], [Date], [DueDate], [TotalValue], [UnpaidValue], [UnconfirmedValue], [PayedValue]) VALUES
    (30011, 3001, 'FV 8890', 'INV-8890', NULL, NULL, datetime('now', 'localtime', 'start of day', '-42 days'), datetime('now', 'localtime', 'start of day', '-12 days'), 310.40, 310.40, 0, 96.50);
INSERT INTO [_CashRegister] ([EmployeeDayID], [BanknoteID], [Number]) VALUES
    (1, 2, 1), (1, 3, 2), (1, 5, 1), (1, 7, 1), (1, 8, 1);

-- ---------------------------------------------------------------- stock documents
-- Stock notes from the warehouse: EmployeeDayID NULL = waiting to be loaded into the van.
INSERT INTO [_StockNotes] ([ID], [LinkID], [Type], [Number], [Series], [Date], [EmployeeDayID], [LoadingDate], [DocumentStatusID]) VALUES
    (4001, 'SN-2201', 'Loading note', 2201, 'LN', datetime('now', 'localtime', 'start of day', '-8 days', '+6 hours'), 1, datetime('now', 'localtime', 'start of day', '-8 days', '+7 hours'), 8),
    (4002, 'SN-2240', 'Loading note', 2240, 'LN', datetime('now', 'localtime', 'start of day', '-1 day', '+17 hours'), NULL, NULL, 6),
    (4003, 'SN-2241', 'Transfer note', 2241, 'TN', datetime('now', 'localtime', 'start of day', '-1 day', '+17 hours', '+30 minutes'), NULL, NULL, 6);
INSERT INTO [_StockNoteDetails] ([ID], [StockNoteID], [ProductID], [Quantity]) VALUES
    (40011, 4001, 1, 60), (40012, 4001, 3, 96), (40013, 4001, 7, 10),
    (40021, 4002, 1, 36), (40022, 4002, 2, 24), (40023, 4002, 4, 30), (40024, 4002, 5, 24),
    (40031, 4003, 6, 10), (40032, 4003, 8, 20);
INSERT INTO [_StockNoteDetailBatchInfo] ([StockNoteDetailID], [Batch], [ExpirationDate], [Quantity], [hhc]) VALUES
    (40011, 'W2401', datetime('now', 'localtime', 'start of day', '+120 days'), 36, 0),
    (40011, 'W2402', datetime('now', 'localtime', 'start of day', '+200 days'), 24, 0),
    (40013, 'C-7781', datetime('now', 'localtime', 'start of day', '+365 days'), 10, 0),
    (40021, 'W2405', datetime('now', 'localtime', 'start of day', '+240 days'), 36, 0);
INSERT INTO [_UnloadingNotes] ([ID], [LinkID], [Type], [Series], [Date], [EmployeeDayID], [ManagementUnitID], [DocumentStatusID], [PrintTemplateID], [Copies], [PrintDate],
    [Comment], [Delegate], [Vehicle], [RegistrationNo], [ICSerial], [ICNumber], [ICIssuedBy], [CNP]) VALUES
    (5001, 'UN-0031', 1, 'UN 31', datetime('now', 'localtime', 'start of day', '-8 days', '+18 hours'), 1, 1, 10, 5, 1, datetime('now', 'localtime', 'start of day', '-8 days', '+18 hours'),
     'End of week unloading', 'Dario Vell', 'Van', 'AB123CD', 'AX', '123456', 'Brenton office', NULL);
INSERT INTO [_UnloadingNoteDetails] ([ID], [UnloadingNoteID], [LineNo], [ProductID], [MeasureUnitID], [Quantity], [Damaged]) VALUES
    (50011, 5001, 1, 3, 1, 12, 2),
    (50012, 5001, 2, 8, 5, 5, 0);
INSERT INTO [_StockRequests] ([ID], [EmployeeDayID], [LinkID], [ManagementUnitID], [RequestDate], [TransactionID]) VALUES
    (6001, 1, 'SR-0012', 1, datetime('now', 'localtime', 'start of day', '-8 days', '+18 hours', '+15 minutes'), NULL);
INSERT INTO [_StockRequestDetails] ([ID], [StockRequestID], [ProductID], [MeasureUnitID], [Quantity]) VALUES
    (60011, 6001, 1, 2, 6), (60012, 6001, 2, 2, 2), (60013, 6001, 5, 2, 2);
INSERT INTO [_StockAdjustments] ([ID], [EmployeeDayID], [Date], [Comment]) VALUES
    (7001, 1, datetime('now', 'localtime', 'start of day', '-8 days', '+17 hours'), 'Broken cans found in the van');
INSERT INTO [_StockAdjustmentDetails] ([ID], [StockAdjustmentID], [ProductID], [MeasureUnitID], [Quantity], [Damaged]) VALUES
    (70011, 7001, 3, 1, 0, 2);

-- ---------------------------------------------------------------- sales history
-- What each customer bought in the last months (real sales report) and visit by visit.
INSERT INTO [_SalesInfo] ([CustomerID], [ProductID], [MeasureUnitID], [Quantity], [Price], [Discount]) VALUES
    (101, 1, 2, 42, 2.52, 0),
    (101, 3, 2, 6, 13.20, 0.02),
    (101, 4, 2, 10, 11.00, 0),
    (101, 7, 1, 12, 14.90, 0),
    (102, 2, 2, 18, 14.40, 0.05),
    (102, 5, 2, 7, 22.20, 0),
    (103, 6, 3, 14.4, 9.80, 0),
    (103, 7, 1, 6, 14.90, 0.03);
INSERT INTO [_VisitHistory] ([CustomerID], [ProductID], [Date], [VisitRank], [StockRank], [Stock], [OrderRank], [OrderProductRank], [Ordered], [Delivered], [OrderPrice], [OrderDiscount],
    [SaleRank], [SaleProductRank], [Sold], [SalePrice], [SaleDiscount]) VALUES
    (101, 1, datetime('now', 'localtime', 'start of day', '-7 days'), 1, 1, 12, 1, 1, 30, 30, 0.42, 0, 0, 0, 0, 0, 0),
    (101, 4, datetime('now', 'localtime', 'start of day', '-7 days'), 1, 1, 4, 1, 2, 20, 20, 1.10, 0, 0, 0, 0, 0, 0),
    (101, 7, datetime('now', 'localtime', 'start of day', '-14 days'), 2, 2, 1, 0, 0, 0, 0, 0, 0, 1, 1, 4, 14.90, 0),
    (101, 3, datetime('now', 'localtime', 'start of day', '-14 days'), 2, 2, 10, 0, 0, 0, 0, 0, 0, 1, 2, 48, 0.55, 0),
    (102, 2, datetime('now', 'localtime', 'start of day', '-3 days'), 1, 1, 6, 1, 1, 36, 12, 1.20, 0.06, 0, 0, 0, 0, 0),
    (102, 5, datetime('now', 'localtime', 'start of day', '-3 days'), 1, 1, 2, 1, 2, 14, 4, 1.85, 0.02, 0, 0, 0, 0, 0),
    (103, 6, datetime('now', 'localtime', 'start of day', '-8 days'), 1, 1, 0.5, 0, 0, 0, 0, 0, 0, 1, 1, 3.6, 9.80, 0);
