-- Sample data made up for this project.
-- 50: asset management: fridges at customers and in the warehouse, their types, statuses and
-- decorations, an inventory, a survey, and install, service and uninstall requests.

INSERT INTO [_FridgeTypes] ([ID], [Name], [StatusMask]) VALUES (1, 'Single door cooler', 3), (2, 'Double door cooler', 1), (3, 'Chest freezer', 1);
INSERT INTO [_FridgeStatuses] ([ID], [Name], [StatusMask]) VALUES (1, 'Installed', 3), (2, 'In warehouse', 1), (3, 'Broken', 1), (4, 'Reserved', 1);
INSERT INTO [_FridgeCategories] ([ID], [Name], [StatusMask]) VALUES (1, 'Cooler', 3), (2, 'Freezer', 1);
INSERT INTO [_FridgeSubcategories] ([ID], [Name], [StatusMask]) VALUES (1, 'Glass door', 3), (2, 'Solid door', 1);
INSERT INTO [_Manufacturers] ([ID], [Name], [StatusMask]) VALUES (1, 'Frostline', 3), (2, 'Polar Works', 1);
INSERT INTO [_MalfunctionTypes] ([ID], [Name], [StatusMask]) VALUES (1, 'Not cooling', 3), (2, 'Light broken', 1), (3, 'Door seal', 1);
-- RequestStatuses: 1 requested, then approved, done, rejected.
INSERT INTO [_RequestStatuses] ([ID], [Name], [StatusMask]) VALUES (1, 'Requested', 3), (2, 'Approved', 1), (3, 'Done', 1), (4, 'Rejected', 1);
INSERT INTO [_UninstallReasons] ([ID], [Name], [StatusMask]) VALUES (1, 'Shop closing', 3), (2, 'Low sales', 1), (3, 'Customer asked', 1);
INSERT INTO [_InstallationAreas] ([ID], [Name], [StatusMask]) VALUES (1, 'Entrance', 3), (2, 'Next to the till', 1), (3, 'Back of the shop', 1);
-- Decorations (branding) by product brand (product hierarchy items of attribute 11).
INSERT INTO [_Decorations] ([ID], [Name], [FridgeTypeID], [HierarchyItemID], [StatusMask]) VALUES
    (1, 'Sparkle water wrap', 1, 43, 3),
    (2, 'Own brand header board', NULL, 41, 1),
    (3, 'Partner brand door sticker', 2, 42, 1),
    (4, 'Partner brand cooler wrap', 1, 42, 1),
    (5, 'Partner brand lid sticker', 3, 42, 1);

-- Fridges: at customers (CustomerID) or in a warehouse (WarehouseID); StatusMask 1 active.
INSERT INTO [_Fridges] ([ID], [Name], [SerialNo], [InventoryNo], [TypeID], [StatusID], [CategoryID], [SubcategoryID], [ManufacturerID], [CustomerID], [WarehouseID],
    [HierarchyItemID], [Capacity], [EnergyConsumption], [RefrigerantType], [ProductionCountry], [PurchaseDate], [InstallationDate], [LastInventoryDate], [MonthlyTarget],
    [OtherInfo], [ReservedRequestID], [UnderProcessing], [StatusMask]) VALUES
    (1, 'Cooler FL-300', 'FL300-00071', 'INV-0071', 1, 1, 1, 1, 1, 101, 1, 43, 300, 1.2, 'R600a', 'Italy', '2023-03-01 00:00:00',
        datetime('now', 'localtime', 'start of day', '-300 days'), datetime('now', 'localtime', 'start of day', '-7 days'), 250, 'Left of the entrance', NULL, 0, 1),
    (2, 'Cooler PW-500', 'PW500-00112', 'INV-0112', 2, 1, 1, 1, 2, 102, 1, 42, 500, 1.9, 'R290', 'Poland', '2022-06-15 00:00:00',
        datetime('now', 'localtime', 'start of day', '-500 days'), datetime('now', 'localtime', 'start of day', '-60 days'), 400, NULL, NULL, 0, 1),
    (3, 'Cooler FL-300', 'FL300-00102', 'INV-0102', 1, 2, 1, 1, 1, NULL, 1, NULL, 300, 1.2, 'R600a', 'Italy', '2024-01-10 00:00:00',
        NULL, NULL, 0, 'Ready for installation', NULL, 0, 1),
    (4, 'Freezer PW-200', 'PW200-00020', 'INV-0020', 3, 2, 2, 2, 2, NULL, 2, NULL, 200, 2.4, 'R290', 'Poland', '2023-11-20 00:00:00',
        NULL, NULL, 0, NULL, NULL, 0, 1),
    (5, 'Cooler FL-150', 'FL150-00009', 'INV-0009', 1, 1, 1, 2, 1, 103, 1, 41, 150, 0.8, 'R600a', 'Italy', '2021-05-05 00:00:00',
        datetime('now', 'localtime', 'start of day', '-900 days'), datetime('now', 'localtime', 'start of day', '-40 days'), 120, NULL, NULL, 0, 1);

INSERT INTO [_AssetInventory] ([ID], [CustomerID], [VisitID], [InventoryDate], [Comment]) VALUES
    (1, 101, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+45 minutes'), 'Fridge clean and full');
INSERT INTO [_FridgeInventoryDetails] ([AssetInventoryID], [FridgeID], [InventoryResult]) VALUES (1, 1, 1);
INSERT INTO [_AssetSurvey] ([ID], [CustomerID], [VisitID], [SurveyDate], [Comment]) VALUES
    (1, 101, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+46 minutes'), NULL);
INSERT INTO [_FridgeSurveyDetails] ([ID], [AssetSurveyID], [FridgeID], [FridgeSurveyDetailID], [DecorationID], [HierarchyItemID], [InstallationAreaID], [MonthlySales], [SurveyResult]) VALUES
    (1, 1, 1, NULL, 1, 43, 1, 230, 1);
INSERT INTO [_FridgeSurveyDecorationLinks] ([FridgeSurveyDetailID], [DecorationID], [Delete]) VALUES (1, 1, 0);
INSERT INTO [_FridgeSurveyProductLinks] ([FridgeSurveyDetailID], [ProductID], [Delete]) VALUES (1, 1, 0), (1, 2, 0), (1, 3, 0);

-- RequestType (AssetRequestType): 1 fridge install, 2 decoration, 3 uninstall, 4 relocation,
-- 5 service, 6 fridge swap.
INSERT INTO [_AssetRequests] ([ID], [CustomerID], [VisitID], [RequestDate], [RequestType], [RequestStatusID], [RequestedBy], [Comment], [OtherInfo]) VALUES
    (1, 104, 5, datetime('now', 'localtime', 'start of day', '-7 days', '+12 hours', '+5 minutes'), 1, 1, 'Dario Vell', 'Kiosk wants a cooler for the summer', NULL),
    (2, 102, 2, datetime('now', 'localtime', 'start of day', '-3 days', '+11 hours', '+20 minutes'), 5, 2, 'Dario Vell', 'Not cold enough', 'Call Tom before coming'),
    (3, 103, 4, datetime('now', 'localtime', 'start of day', '-8 days', '+15 hours'), 3, 1, 'Dario Vell', 'Cafe closes in winter', NULL),
    (4, 101, 1, datetime('now', 'localtime', 'start of day', '-7 days', '+9 hours', '+50 minutes'), 2, 3, 'Dario Vell', 'New wrap for the cooler', NULL);
INSERT INTO [_InstallRequestDetails] ([AssetRequestID], [FridgeTypeID], [FridgeID], [HierarchyItemID], [DecorationID], [InstallationAreaID], [Quantity], [RelocationNo],
    [InstallationFrom], [InstallationTo], [ExternalExecution]) VALUES
    (1, 1, 3, 43, 1, 1, 1, NULL, datetime('now', 'localtime', 'start of day', '+5 days'), datetime('now', 'localtime', 'start of day', '+20 days'), 0);
INSERT INTO [_InstallRequestDetails] ([AssetRequestID], [FridgeTypeID], [FridgeID], [HierarchyItemID], [DecorationID], [InstallationAreaID], [Quantity], [RelocationNo],
    [InstallationFrom], [InstallationTo], [ExternalExecution]) VALUES
    (4, 1, 1, 43, 1, 1, 1, NULL, datetime('now', 'localtime', 'start of day', '-5 days'), datetime('now', 'localtime', 'start of day', '-2 days'), 0);
INSERT INTO [_InstallRequestDecorationLinks] ([AssetRequestID], [DecorationID], [Quantity]) VALUES (1, 1, 1), (4, 1, 1);
INSERT INTO [_InstallRequestProductLinks] ([AssetRequestID], [ProductID]) VALUES (1, 1), (1, 3);
INSERT INTO [_ServiceRequestDetails] ([AssetRequestID], [FridgeID], [MalfunctionTypeID], [OtherInfo]) VALUES (2, 2, 1, 'Shows 9 C');
INSERT INTO [_UninstallRequestDetails] ([AssetRequestID], [FridgeID], [UninstallReasonID], [Condition]) VALUES (3, 5, 3, 'Good');
