-- Sync server stand-in data: the tables that the app's SQL (005 managers, models, DataContext,
-- CustomAttributesDbHelper, services) reads and writes, as the server serves them. Worked out from
-- the SQL strings and the model classes' readers; the device adds LUID, _DIRTY (and GUID for a
-- key of several columns) itself. Tables that the app builds on the device (_UHeaders, _UProducts,
-- _T*, _V* ..., DatabaseManager's local tables) are not here.
-- A column's type is the one its reader asks for (GetByte: tinyint, GetInt16: smallint ...). The
-- PRIMARY KEY names what identifies a row (the server replaces a row sent again with the same
-- key); its columns are the only NOT NULL ones, as the device's table takes them over.

CREATE TABLE [_ActivityTypes] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [NumericAnswer] bit,
    [Question] nvarchar(255),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Addresses] (
    [CityID] int,
    [CustomerID] int NOT NULL,
    [Email] nvarchar(255),
    [Fax] nvarchar(255),
    [GPSAccuracy] int,
    [GPSProvider] tinyint,
    [Latitude] decimal(19,6),
    [Longitude] decimal(19,6),
    [Mobile] nvarchar(255),
    [Phone] nvarchar(255),
    [StreetInfo] nvarchar(255),
    [WebPage] nvarchar(255),
    [ZipCode] nvarchar(50),
    PRIMARY KEY ([CustomerID])
);
CREATE TABLE [_Agendas] (
    [Agenda] nvarchar(1000),
    [CustomerID] int NOT NULL,
    [Date] datetime NOT NULL,
    [Employee] nvarchar(255),
    PRIMARY KEY ([CustomerID], [Date])
);
CREATE TABLE [_AnswerClasses] (
    [ID] int NOT NULL,
    [DefaultAnswerID] int,
    [Name] nvarchar(250),
    [ParentAnswerClassID] int,
    [Type] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_AnswerClassInfo] (
    [AnswerClassID] int NOT NULL,
    [AnswerField] nvarchar(255),
    [AttributeID] int,
    [CustomerContext] bit,
    [DisplayField] nvarchar(255),
    [LevelNo] tinyint,
    [Table] nvarchar(255),
    PRIMARY KEY ([AnswerClassID])
);
CREATE TABLE [_Answers] (
    [ID] int NOT NULL,
    [AnswerClassID] int,
    [Name] nvarchar(250),
    [ParentID] int,
    [Position] int,
    [StatusMask] tinyint,
    [Value] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_AssetInventory] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [CustomerID] int,
    [InventoryDate] datetime,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_AssetRequests] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [CustomerID] int,
    [OtherInfo] nvarchar(1000),
    [RequestDate] datetime,
    [RequestedBy] nvarchar(255),
    [RequestStatusID] int,
    [RequestType] int,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_AssetSurvey] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [CustomerID] int,
    [SurveyDate] datetime,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_AssortmentsProductInfoLinks] (
    [AssortmentID] int NOT NULL,
    [ProductInfoID] int NOT NULL,
    [PropertiesMask] tinyint,
    PRIMARY KEY ([AssortmentID], [ProductInfoID])
);
CREATE TABLE [_Attributes] (
    [ID] int NOT NULL,
    [ColumnName] nvarchar(250),
    [Entity] tinyint,
    [FilterName] nvarchar(250),
    [Format] tinyint,
    [Levels] tinyint,
    [MaxChars] tinyint,
    [Name] nvarchar(250),
    [NameSg] nvarchar(255),
    [Position] tinyint,
    [PropertiesMask] tinyint,
    [Type] tinyint,
    [UnspecifiedID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Banknotes] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [Position] int,
    [Value] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Banks] (
    [ID] int NOT NULL,
    [Code] nvarchar(50),
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Barcodes] (
    [Barcode] nvarchar(50) NOT NULL,
    [ProductCode] nvarchar(255),
    [ProductID] int,
    [ProductName] nvarchar(250),
    [ProductNameSearch] nvarchar(255),
    PRIMARY KEY ([Barcode])
);
CREATE TABLE [_CampaignCustomerLinks] (
    [CampaignID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [StartDate] datetime,
    PRIMARY KEY ([CampaignID], [CustomerID])
);
CREATE TABLE [_CampaignDetailProductLinks] (
    [CampaignDetailID] int NOT NULL,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([CampaignDetailID], [ProductID])
);
CREATE TABLE [_CampaignDetails] (
    [ID] int NOT NULL,
    [CampaignDetailTypeID] int,
    [CampaignID] int,
    [Description] nvarchar(1000),
    [LinkID] nvarchar(50),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CampaignDetailTypes] (
    [ID] int NOT NULL,
    [LinkID] nvarchar(50),
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Campaigns] (
    [ID] int NOT NULL,
    [CampaignTypeID] int,
    [Code] nvarchar(50),
    [EndDate] datetime,
    [LinkID] nvarchar(50),
    [StartDate] datetime,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CampaignTypes] (
    [ID] int NOT NULL,
    [LinkID] nvarchar(50),
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CashRegister] (
    [BanknoteID] int NOT NULL,
    [EmployeeDayID] int NOT NULL,
    [Number] int,
    PRIMARY KEY ([BanknoteID], [EmployeeDayID])
);
CREATE TABLE [_Cities] (
    [ID] int NOT NULL,
    [CountyID] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Contacts] (
    [ID] int NOT NULL,
    [Address] nvarchar(255),
    [Comments] nvarchar(1000),
    [CustomerID] int,
    [DateOfBirth] datetime,
    [Email] nvarchar(255),
    [JobTitle] nvarchar(255),
    [Name] nvarchar(250),
    [OtherInfo] nvarchar(1000),
    [Phone] nvarchar(255),
    [Position] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ControlQuestionnaires] (
    [ControlID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [QuestionnaireID] int NOT NULL,
    [ResultDate] datetime,
    PRIMARY KEY ([ControlID], [CustomerID], [QuestionnaireID])
);
CREATE TABLE [_ControlResultDetails] (
    [ID] int NOT NULL,
    [ControlledDate] datetime,
    [ControlResultID] int,
    [ControlType] smallint,
    [QuestionnaireID] int,
    [QuestionnaireResultID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ControlResults] (
    [ID] int NOT NULL,
    [ControlDate] datetime,
    [ControlID] int,
    [ControlMask] smallint,
    [CustomerID] int,
    [EmployeeID] int,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Controls] (
    [ID] int NOT NULL,
    [ControlStatusID] int,
    [EmployeeID] int,
    [PreparedDate] datetime,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Counties] (
    [ID] int NOT NULL,
    [Children] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CreditController] (
    [AdvanceReceiptsEffects] decimal(19,6),
    [AdvanceReceiptsNoEffects] decimal(19,6),
    [CreditValue] decimal(19,6),
    [CustomerID] int NOT NULL,
    [MaxOverdueDays] int,
    [Orders] decimal(19,6),
    [Overdues] int,
    [ProformaInvoices] decimal(19,6),
    [Sales] decimal(19,6),
    [SyncTime] datetime,
    [Unconfirmed] decimal(19,6),
    [Unpaid] decimal(19,6),
    [UnpaidInvoices] int,
    PRIMARY KEY ([CustomerID])
);
CREATE TABLE [_Currencies] (
    [ID] int NOT NULL,
    [Code] nvarchar(50),
    [Name] nvarchar(250),
    [Precision] tinyint,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CustomData] (
    [ID] int NOT NULL,
    [Property] nvarchar(255),
    [Value] nvarchar(1000),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CustomerBitAttributes] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Value] bit,
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerDateAttributes] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Value] datetime,
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerDecimalAttributes] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerEmployeeLinks] (
    [CreditValue] decimal(19,6),
    [CustomerID] int NOT NULL,
    [DaysMask] int,
    [EmployeeID] int NOT NULL,
    [FrequencyID] int,
    [PackagingWarnings] tinyint,
    [PreferredTime] datetime,
    [PreferredWeek] tinyint,
    PRIMARY KEY ([CustomerID], [EmployeeID])
);
CREATE TABLE [_CustomerEmployeeWeekLinks] (
    [CustomerID] int NOT NULL,
    [DaysMask] int,
    [EmployeeID] int NOT NULL,
    [Week] tinyint NOT NULL,
    PRIMARY KEY ([CustomerID], [EmployeeID], [Week])
);
CREATE TABLE [_CustomerHierarchyItemLinks] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [HierarchyItemID] int,
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerHierarchyItems] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [Children] int,
    [LevelNo] tinyint,
    [Name] nvarchar(250),
    [ParentID] int,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CustomerHistory] (
    [CustomerID] int NOT NULL,
    [LastOrder] tinyint,
    [LastQuestionnaire] tinyint,
    [LastReceipt] tinyint,
    [LastSale] tinyint,
    [LastSurvey] tinyint,
    [LastVisit] tinyint,
    [LastVisitPicture] tinyint,
    PRIMARY KEY ([CustomerID])
);
CREATE TABLE [_CustomerIntAttributes] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Value] int,
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerListItemLinks] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [ListItemID] int,
    [StartDate] datetime,
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerListItems] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CustomerPeriodAttributes] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [End] datetime,
    [Start] datetime,
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerRankGroups] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CustomerRanks] (
    [CustomerID] int NOT NULL,
    [GroupID] int NOT NULL,
    [RankNo] tinyint,
    [Value] decimal(19,6),
    PRIMARY KEY ([CustomerID], [GroupID])
);
CREATE TABLE [_Customers] (
    [ID] int NOT NULL,
    [AddressInfo] nvarchar(255),
    [Bank] nvarchar(255),
    [BankAccount] nvarchar(255),
    [BankID] int,
    [Comment] nvarchar(1000),
    [ContactInfo] nvarchar(255),
    [CustomerID] int,
    [DeliveryAddress] nvarchar(255),
    [DepotID] int,
    [Details] nvarchar(1000),
    [FiscalCode] nvarchar(50),
    [MaxCredit] decimal(19,6),
    [Name] nvarchar(250),
    [OwnerID] int,
    [PaymentDay] int,
    [PaymentModeID] int,
    [PaymentTerm] int,
    [PropertiesMask] smallint,
    [RegistrationNo] nvarchar(50),
    [StatusMask] tinyint,
    [UniqueCode] nvarchar(50),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_CustomerTextAttributes] (
    [AttributeID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [Value] nvarchar(250),
    PRIMARY KEY ([AttributeID], [CustomerID])
);
CREATE TABLE [_CustomerThumbnails] (
    [Image] blob,
    [SourceID] int NOT NULL,
    [SourceType] tinyint NOT NULL,
    [UpdateDate] datetime,
    PRIMARY KEY ([SourceType], [SourceID])
);
CREATE TABLE [_CustomListDetails] (
    [CurrencyID] int NOT NULL,
    [CustomListID] int NOT NULL,
    [Price] decimal(19,6),
    [ProductID] int NOT NULL,
    [VAT] decimal(19,6),
    PRIMARY KEY ([CurrencyID], [CustomListID], [ProductID])
);
CREATE TABLE [_CustomListProductExpressions] (
    [CustomListID] int NOT NULL,
    [Percent] decimal(19,6),
    [Position] int,
    [ProductExpressionID] int NOT NULL,
    PRIMARY KEY ([CustomListID], [ProductExpressionID])
);
CREATE TABLE [_CustomLists] (
    [ID] int NOT NULL,
    [CustomerExpressionID] int,
    [CustomerID] int,
    [DepotID] int,
    [EndDate] datetime,
    [Exclusive] bit,
    [HasCustomerExpression] bit,
    [ReferencePrice] tinyint,
    [StartDate] datetime,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DashboardItems] (
    [Action] nvarchar(255),
    [Caption] nvarchar(255),
    [Code] nvarchar(50) NOT NULL,
    [Context] tinyint NOT NULL,
    [Description] nvarchar(1000),
    [IsCustom] bit,
    [Position] tinyint,
    PRIMARY KEY ([Context], [Code])
);
CREATE TABLE [_Decorations] (
    [ID] int NOT NULL,
    [FridgeTypeID] int,
    [HierarchyItemID] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DeliveryAddresses] (
    [ID] int NOT NULL,
    [CityID] int,
    [CustomerID] int,
    [GPSAccuracy] int,
    [GPSProvider] tinyint,
    [Latitude] decimal(19,6),
    [Longitude] decimal(19,6),
    [Phone] nvarchar(255),
    [Position] tinyint,
    [StatusMask] tinyint,
    [StreetInfo] nvarchar(255),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DepotFilterMULinks] (
    [DepotID] int NOT NULL,
    [Filter1ID] int,
    [Filter2ID] int,
    [Filter3ID] int,
    [MeasureUnitID] int NOT NULL,
    [Name] nvarchar(250) NOT NULL,
    PRIMARY KEY ([DepotID], [MeasureUnitID], [Name])
);
CREATE TABLE [_DepotMULinks] (
    [ID] int NOT NULL,
    [DepotID] int,
    [MeasureUnitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Depots] (
    [ID] int NOT NULL,
    [ManagementUnitID] int,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    [RetailManagementUnitID] int,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DerogationReasons] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Derogations] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [CustomerCredit] decimal(19,6),
    [CustomerID] int,
    [CustomerMaxCredit] decimal(19,6),
    [DerogationReasonID] int,
    [DerogationStatusID] tinyint,
    [EmployeeCredit] decimal(19,6),
    [EmployeeMaxCredit] decimal(19,6),
    [ExceptionsMask] smallint,
    [Feedback] nvarchar(1000),
    [MaxOverdueDays] int,
    [OldestDueDate] datetime,
    [Overdues] int,
    [OverdueValue] decimal(19,6),
    [PaymentTerm] int,
    [ReceiptsValue] decimal(19,6),
    [RequestDate] datetime,
    [UnpaidInvoices] int,
    [UnpaidValue] decimal(19,6),
    [Value] decimal(19,6),
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DiscountDetailProducts] (
    [DiscountDetailID] int NOT NULL,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([DiscountDetailID], [ProductID])
);
CREATE TABLE [_DiscountDetails] (
    [ID] int NOT NULL,
    [Bonus] decimal(19,6),
    [BonusType] tinyint,
    [Condition] decimal(19,6),
    [ConditionType] tinyint,
    [DiscountID] int,
    [ExtraCondition] decimal(19,6),
    [ExtraConditionType] tinyint,
    [LastBonus] decimal(19,6),
    [MaxBonus] decimal(19,6),
    [MinBonus] decimal(19,6),
    [Position] tinyint,
    [ProductExpressionID] int,
    [ProductID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Discounts] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [CustomerExpressionID] int,
    [EndDate] datetime,
    [Name] nvarchar(250),
    [PaymentTerm] int,
    [ProductID] int,
    [PropertiesMask] smallint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DistributorCustomers] (
    [ID] int NOT NULL,
    [Address] nvarchar(255),
    [City] nvarchar(255),
    [CustomerID] int,
    [DistributorID] int,
    [LinkID] nvarchar(50),
    [Name] nvarchar(250),
    [OwnerID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DistributorDepots] (
    [ID] int NOT NULL,
    [DepotID] int,
    [Distributor] nvarchar(255),
    [DistributorID] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Distributors] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentFilter1ItemLinks] (
    [DocumentID] int NOT NULL,
    [Filter1ItemID] int NOT NULL,
    PRIMARY KEY ([DocumentID], [Filter1ItemID])
);
CREATE TABLE [_DocumentFilter1Items] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [LevelNo] int,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentFilter2ItemLinks] (
    [DocumentID] int NOT NULL,
    [Filter2ItemID] int NOT NULL,
    PRIMARY KEY ([DocumentID], [Filter2ItemID])
);
CREATE TABLE [_DocumentFilter2Items] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [LevelNo] int,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentFilter3ItemLinks] (
    [DocumentID] int NOT NULL,
    [Filter3ItemID] int NOT NULL,
    PRIMARY KEY ([DocumentID], [Filter3ItemID])
);
CREATE TABLE [_DocumentFilter3Items] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [LevelNo] int,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentFilter4ItemLinks] (
    [DocumentID] int NOT NULL,
    [Filter4ItemID] int NOT NULL,
    PRIMARY KEY ([DocumentID], [Filter4ItemID])
);
CREATE TABLE [_DocumentFilter4Items] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [LevelNo] int,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentFilter5ItemLinks] (
    [DocumentID] int NOT NULL,
    [Filter5ItemID] int NOT NULL,
    PRIMARY KEY ([DocumentID], [Filter5ItemID])
);
CREATE TABLE [_DocumentFilter5Items] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [LevelNo] int,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Documents] (
    [ID] int NOT NULL,
    [DocumentLink] nvarchar(255),
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentSeries] (
    [ID] int NOT NULL,
    [Counter] int,
    [DocumentTypeID] tinyint,
    [EndNumber] nvarchar(255),
    [Prefix] nvarchar(50),
    [PrintLayoutID] int,
    [StartNumber] nvarchar(255),
    [Suffix] nvarchar(50),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentStatuses] (
    [ID] tinyint NOT NULL,
    [Code] nvarchar(50),
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_DocumentTypes] (
    [ID] tinyint NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_EmployeeDays] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [Date] datetime,
    [EmployeeDayTypeID] int,
    [KmAfter] int,
    [KmBefore] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_EmployeeDayTypes] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [NeedsComment] bit,
    [StatusMask] tinyint,
    [TrackKm] bit,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_EmployeeDetails] (
    [ID] int NOT NULL,
    [UserID] int,
    [Name] nvarchar(50),
    [TypeID] int,
    [ICSerial] nvarchar(10),
    [ICNumber] nvarchar(20),
    [ICIssuedBy] nvarchar(50),
    [Code] nvarchar(14),
    [Phone] nvarchar(50),
    [Mobile] nvarchar(15),
    [Email] nvarchar(255),
    [Vehicle] nvarchar(30),
    [RegistrationNo] nvarchar(10),
    [CreditValue] decimal(19,6),
    [Unpaid] decimal(19,6),
    [Unconfirmed] decimal(19,6),
    [Orders] decimal(19,6),
    [ProformaInvoices] decimal(19,6),
    [Sales] decimal(19,6),
    [AdvanceReceiptsEffects] decimal(19,6),
    [AdvanceReceiptsNoEffects] decimal(19,6),
    [SyncTime] datetime,
    [Login] nvarchar(25),
    [Password] nvarchar(32),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Employees] (
    [ID] int NOT NULL,
    [Customers] int,
    [Email] nvarchar(255),
    [LastControl] datetime,
    [Mobile] nvarchar(255),
    [Name] nvarchar(250),
    [Phone] nvarchar(255),
    [PropertiesMask] smallint,
    [ResultDate] datetime,
    [SupervisorID] int,
    [TypeID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_EmployeeStockBatchInfo] (
    [Batch] nvarchar(255) NOT NULL,
    [Damaged] decimal(19,6),
    [ExpirationDate] datetime,
    [hhc] bit,
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([ProductID], [Batch])
);
CREATE TABLE [_EmployeeStocks] (
    [Damaged] decimal(19,6),
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([ProductID])
);
CREATE TABLE [_ExchangeRates] (
    [BankID] int NOT NULL,
    [CurrencyID] int NOT NULL,
    [Date] datetime NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([BankID], [CurrencyID], [Date])
);
CREATE TABLE [_ExpressionCustomerLinks] (
    [CustomerID] int NOT NULL,
    [ExpressionID] int NOT NULL,
    PRIMARY KEY ([CustomerID], [ExpressionID])
);
CREATE TABLE [_ExpressionProductLinks] (
    [ExpressionID] int NOT NULL,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([ExpressionID], [ProductID])
);
CREATE TABLE [_Expressions] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [Type] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_FridgeCategories] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_FridgeInventoryDetails] (
    [AssetInventoryID] int NOT NULL,
    [FridgeID] int NOT NULL,
    [InventoryResult] bit,
    PRIMARY KEY ([AssetInventoryID], [FridgeID])
);
CREATE TABLE [_Fridges] (
    [ID] int NOT NULL,
    [Capacity] decimal(19,6),
    [CategoryID] int,
    [CustomerID] int,
    [EnergyConsumption] decimal(19,6),
    [HierarchyItemID] int,
    [InstallationDate] datetime,
    [InventoryNo] nvarchar(255),
    [LastInventoryDate] datetime,
    [ManufacturerID] int,
    [MonthlyTarget] decimal(19,6),
    [Name] nvarchar(250),
    [OtherInfo] nvarchar(1000),
    [ProductionCountry] nvarchar(255),
    [PurchaseDate] datetime,
    [RefrigerantType] nvarchar(255),
    [ReservedRequestID] int,
    [SerialNo] nvarchar(255),
    [StatusID] int,
    [StatusMask] tinyint,
    [SubcategoryID] int,
    [TypeID] int,
    [UnderProcessing] bit,
    [WarehouseID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_FridgeStatuses] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_FridgeSubcategories] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_FridgeSurveyDecorationLinks] (
    [DecorationID] int NOT NULL,
    [Delete] bit,
    [FridgeSurveyDetailID] int NOT NULL,
    PRIMARY KEY ([DecorationID], [FridgeSurveyDetailID])
);
CREATE TABLE [_FridgeSurveyDetails] (
    [ID] int NOT NULL,
    [AssetSurveyID] int,
    [DecorationID] int,
    [FridgeID] int,
    [FridgeSurveyDetailID] int,
    [HierarchyItemID] int,
    [InstallationAreaID] int,
    [MonthlySales] decimal(19,6),
    [SurveyResult] bit,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_FridgeSurveyProductLinks] (
    [Delete] bit,
    [FridgeSurveyDetailID] int NOT NULL,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([FridgeSurveyDetailID], [ProductID])
);
CREATE TABLE [_FridgeTypes] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_GeneralSurvey] (
    [Answer] nvarchar(1000),
    [QuestionID] int NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([QuestionID], [VisitID])
);
CREATE TABLE [_GroupResultImageTags] (
    [GroupResultID] int NOT NULL,
    [ImageTagID] int NOT NULL,
    [PictureNo] tinyint NOT NULL,
    PRIMARY KEY ([GroupResultID], [PictureNo], [ImageTagID])
);
CREATE TABLE [_GroupResults] (
    [ID] int NOT NULL,
    [Delete] bit,
    [Pictures] tinyint,
    [QuestionnaireGroupID] int,
    [QuestionnaireResultID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_hhcEntities] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [OperationMask] tinyint,
    [Table] nvarchar(255),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_hhcFieldLinks] (
    [DisplayField] nvarchar(255),
    [FieldID] int NOT NULL,
    [Filter] nvarchar(255),
    [KeyField] nvarchar(255),
    [LinkTable] nvarchar(255),
    [Records] smallint,
    [SortField] nvarchar(255),
    PRIMARY KEY ([FieldID])
);
CREATE TABLE [_hhcFields] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [Caption] nvarchar(255),
    [DecimalPlaces] tinyint,
    [DefaultValue] nvarchar(255),
    [EditorType] tinyint,
    [EntityID] int,
    [GroupID] int,
    [MaxLength] int,
    [MaxValue] decimal(19,6),
    [MinValue] decimal(19,6),
    [Name] nvarchar(250),
    [Position] smallint,
    [PropertiesMask] smallint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_hhcGroups] (
    [ID] int NOT NULL,
    [Caption] nvarchar(255),
    [Position] smallint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_hhcParameters] (
    [Property] nvarchar(255) NOT NULL,
    [Type] nvarchar(20),
    [Value] nvarchar(1000),
    PRIMARY KEY ([Property])
);
CREATE TABLE [_hhcPermissions] (
    [Permission] nvarchar(255) NOT NULL,
    [Value] smallint,
    PRIMARY KEY ([Permission])
);
CREATE TABLE [_HierarchyLevels] (
    [AttributeID] int NOT NULL,
    [LevelNo] tinyint NOT NULL,
    [Name] nvarchar(250),
    [NameSg] nvarchar(255),
    PRIMARY KEY ([AttributeID], [LevelNo])
);
CREATE TABLE [_ImageTags] (
    [ID] int NOT NULL,
    [Category] tinyint,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_InfoDiscounts] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_InfoPromotions] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_InstallationAreas] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_InstallRequestDecorationLinks] (
    [AssetRequestID] int NOT NULL,
    [DecorationID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([AssetRequestID], [DecorationID])
);
CREATE TABLE [_InstallRequestDetails] (
    [AssetRequestID] int NOT NULL,
    [DecorationID] int,
    [ExternalExecution] bit,
    [FridgeID] int,
    [FridgeTypeID] int,
    [HierarchyItemID] int,
    [InstallationAreaID] int,
    [InstallationFrom] datetime,
    [InstallationTo] datetime,
    [Quantity] decimal(19,6),
    [RelocationNo] int,
    PRIMARY KEY ([AssetRequestID])
);
CREATE TABLE [_InstallRequestProductLinks] (
    [AssetRequestID] int NOT NULL,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([AssetRequestID], [ProductID])
);
CREATE TABLE [_KPIFormulaItems] (
    [GroupSourceID] int,
    [GroupSourceType] tinyint,
    [KPIID] int NOT NULL,
    [NumeratorItem] bit NOT NULL,
    [SourceID] int NOT NULL,
    [SourceType] tinyint NOT NULL,
    PRIMARY KEY ([KPIID], [SourceType], [SourceID], [NumeratorItem])
);
CREATE TABLE [_KPIs] (
    [ID] int NOT NULL,
    [Bonus] int,
    [Code] nvarchar(50),
    [Denominator] nvarchar(255),
    [Name] nvarchar(250),
    [Numerator] nvarchar(255),
    [QuestionnaireClassID] int,
    [Target] decimal(19,6),
    [Type] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_LastVisitInfo] (
    [CustomerID] int NOT NULL,
    [Date] datetime,
    [EmployeeID] int,
    PRIMARY KEY ([CustomerID])
);
CREATE TABLE [_Links] (
    [ID] int NOT NULL,
    [Link] nvarchar(255),
    [Name] nvarchar(250),
    [Position] tinyint,
    [ProductID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_MalfunctionTypes] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ManagementUnits] (
    [ID] int NOT NULL,
    [DepotID] int,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Manufacturers] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_MeasureUnits] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [Precision] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Messages] (
    [ID] int NOT NULL,
    [Content] nvarchar(1000),
    [Context] nvarchar(255),
    [Date] datetime,
    [Deleted] bit,
    [HighPriority] bit,
    [ReadStatus] bit,
    [Subject] nvarchar(255),
    [ToUserID] int,
    [UserID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_MonthlySalesPotential] (
    [CustomerID] int NOT NULL,
    [ItemID] int NOT NULL,
    [MonthID] tinyint NOT NULL,
    [Potential] decimal(19,6),
    [Sales] decimal(19,6),
    [Year] int,
    PRIMARY KEY ([CustomerID], [ItemID], [MonthID])
);
CREATE TABLE [_Months] (
    [ID] tinyint NOT NULL,
    [Name] nvarchar(250),
    [QuarterID] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ObjectiveDetails] (
    [Bonus] decimal(19,6),
    [CustomerID] int NOT NULL,
    [ObjectiveID] int NOT NULL,
    [Target] decimal(19,6),
    PRIMARY KEY ([CustomerID], [ObjectiveID])
);
CREATE TABLE [_Objectives] (
    [ID] int NOT NULL,
    [Bonus] decimal(19,6),
    [EndDate] datetime,
    [KPIID] int,
    [StartDate] datetime,
    [Target] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OfferDetailFeedbacks] (
    [DeliveryFeedback] nvarchar(255),
    [DeliveryFeedbackID] int,
    [FeedbackBy] nvarchar(255),
    [FeedbackDate] datetime,
    [OfferDetailID] int NOT NULL,
    [PriceFeedback] nvarchar(255),
    [PriceFeedbackID] int,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([OfferDetailID], [VisitID])
);
CREATE TABLE [_OfferDetails] (
    [ID] int NOT NULL,
    [Accepted] bit,
    [BasicMeasureUnitID] int,
    [BasicQuantity] decimal(19,6),
    [Comment] nvarchar(1000),
    [CurrencyEntryPrice] decimal(19,6),
    [CurrencyID] int,
    [CurrencyPrice] decimal(19,6),
    [DeliveryDays] int,
    [DeliveryFeedback] nvarchar(255),
    [DeliveryFeedbackID] int,
    [Discount] decimal(19,6),
    [EntryPrice] decimal(19,6),
    [LineNo] int,
    [MeasureUnitID] int,
    [OfferID] int,
    [Price] decimal(19,6),
    [PriceFeedback] nvarchar(255),
    [PriceFeedbackID] int,
    [ProductID] int,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    [VAT] decimal(19,6),
    [VATValue] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OfferFeedbackOptions] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] smallint,
    [StatusMask] smallint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OfferFeedbacks] (
    [Feedback] nvarchar(1000),
    [FeedbackBy] nvarchar(255),
    [FeedbackDate] datetime,
    [OfferID] int NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([OfferID], [VisitID])
);
CREATE TABLE [_Offers] (
    [ID] int NOT NULL,
    [ChangedOn] datetime,
    [Comment] nvarchar(1000),
    [ContactID] int,
    [CreatedBy] nvarchar(255),
    [CustomerID] int,
    [Details] int,
    [ExpirationDate] datetime,
    [Feedback] nvarchar(1000),
    [OfferDate] datetime,
    [OfferStatusID] int,
    [RequestedOn] datetime,
    [Value] decimal(19,6),
    [VATValue] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OfferStatuses] (
    [ID] tinyint NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OperationGroupLinks] (
    [Caption] nvarchar(255),
    [Description] nvarchar(1000),
    [GroupID] int NOT NULL,
    [OperationID] int NOT NULL,
    [Position] int,
    PRIMARY KEY ([GroupID], [OperationID])
);
CREATE TABLE [_OperationGroups] (
    [ID] int NOT NULL,
    [Caption] nvarchar(255),
    [Context] tinyint,
    [Position] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Operations] (
    [ID] int NOT NULL,
    [Code] nvarchar(50),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Operators] (
    [ID] int NOT NULL,
    [DistributorDepotID] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OrderDetailBonusLinks] (
    [Counter] int,
    [MarkOut] tinyint,
    [OrderDetailID] int NOT NULL,
    [Percent] decimal(19,6),
    [PromotionBonusID] int NOT NULL,
    [PromotionID] int NOT NULL,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    PRIMARY KEY ([OrderDetailID], [PromotionBonusID], [PromotionID])
);
CREATE TABLE [_OrderDetailComments] (
    [Comment] nvarchar(1000),
    [OrderDetailID] int NOT NULL,
    PRIMARY KEY ([OrderDetailID])
);
CREATE TABLE [_OrderDetailConditionLinks] (
    [Counter] int,
    [MarkOut] tinyint,
    [OrderDetailID] int NOT NULL,
    [PromotionConditionID] int NOT NULL,
    [PromotionID] int NOT NULL,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    PRIMARY KEY ([OrderDetailID], [PromotionConditionID], [PromotionID])
);
CREATE TABLE [_OrderDetailDiscountDetailLinks] (
    [Counter] int,
    [Derogation] tinyint,
    [DiscountDetailID] int NOT NULL,
    [MarkOut] tinyint,
    [Modified] bit,
    [OrderDetailID] int NOT NULL,
    [Percent] decimal(19,6),
    [Position] tinyint,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    PRIMARY KEY ([DiscountDetailID], [OrderDetailID])
);
CREATE TABLE [_OrderDetailMeasureUnitLinks] (
    [MeasureUnitID] int NOT NULL,
    [OrderDetailID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([MeasureUnitID], [OrderDetailID])
);
CREATE TABLE [_OrderDetailPriceDiscounts] (
    [CurrencyID] int NOT NULL,
    [CurrencyPrice] decimal(19,6),
    [Discount] decimal(19,6),
    [OrderDetailID] int NOT NULL,
    [Price] decimal(19,6),
    PRIMARY KEY ([CurrencyID], [OrderDetailID])
);
CREATE TABLE [_OrderDetails] (
    [ID] int NOT NULL,
    [BasicMeasureUnitID] int,
    [BasicQuantity] decimal(19,6),
    [CurrencyID] int,
    [CurrencyPrice] decimal(19,6),
    [CustomListID] int,
    [Delivered] decimal(19,6),
    [DeliveredValue] decimal(19,6),
    [DetailType] tinyint,
    [Discount] decimal(19,6),
    [GroupNo] tinyint,
    [LineNo] int,
    [MeasureUnitID] int,
    [OrderID] int,
    [Price] decimal(19,6),
    [ProductID] int,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    [VAT] decimal(19,6),
    [VATValue] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OrderDetailsBonusInfo] (
    [Counter] int,
    [MarkOut] tinyint,
    [OrderDetailID] int NOT NULL,
    [Percent] decimal(19,6),
    [PromotionID] int NOT NULL,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    PRIMARY KEY ([OrderDetailID], [PromotionID])
);
CREATE TABLE [_OrderDetailsDiscountInfo] (
    [Counter] int,
    [DiscountID] int NOT NULL,
    [MarkOut] tinyint,
    [OrderDetailID] int NOT NULL,
    [Percent] decimal(19,6),
    [Position] tinyint,
    [Quantity] decimal(19,6),
    [Value] decimal(19,6),
    PRIMARY KEY ([DiscountID], [OrderDetailID])
);
CREATE TABLE [_OrderProposals] (
    [Type] tinyint NOT NULL,
    [CustomerID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([Type], [CustomerID], [ProductID])
);
CREATE TABLE [_Orders] (
    [ID] int NOT NULL,
    [BankID] int,
    [Comment] nvarchar(1000),
    [CustomerID] int,
    [DeliveredTotalValue] decimal(19,6),
    [DeliveredValue] decimal(19,6),
    [DeliveredWeight] decimal(19,6),
    [DeliveryAddress] nvarchar(255),
    [DeliveryDate] datetime,
    [DepotID] int,
    [DerogationID] int,
    [Details] int,
    [DistributorDepotID] int,
    [EmployeeID] int,
    [ExceptionsMask] smallint,
    [Main] bit,
    [ManagementUnitID] int,
    [OperatorID] int,
    [OrderDate] datetime,
    [OrderID] int,
    [PaymentModeID] int,
    [PaymentTerm] int,
    [PaymentType] smallint,
    [SavedDate] datetime,
    [TransactionID] int,
    [UHeaderID] int,
    [Value] decimal(19,6),
    [VATValue] decimal(19,6),
    [VisitID] int,
    [Weight] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_OtherActivities] (
    [ID] int NOT NULL,
    [ActivityTypeID] int,
    [Answer] nvarchar(1000),
    [EmployeeDayID] int,
    [EndTime] datetime,
    [StartTime] datetime,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Owners] (
    [ID] int NOT NULL,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PackagingControl] (
    [ID] int NOT NULL,
    [CustomerID] int,
    [MaxQuantity] decimal(19,6),
    [ProductID] int,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PackagingSurvey] (
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    [VisitID] int NOT NULL,
    PRIMARY KEY ([ProductID], [VisitID])
);
CREATE TABLE [_PaymentModes] (
    [ID] int NOT NULL,
    [DocumentTypeID] tinyint,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PaymentTerms] (
    [CustomerExpressionID] int NOT NULL,
    [PaymentTerm] int,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([CustomerExpressionID], [ProductID])
);
CREATE TABLE [_PlanningItems] (
    [CustomerID] int NOT NULL,
    [DayID] tinyint NOT NULL,
    [EmployeeID] int NOT NULL,
    [PlanningID] int NOT NULL,
    [Position] int,
    [VisitedMask] smallint,
    PRIMARY KEY ([CustomerID], [DayID], [EmployeeID], [PlanningID])
);
CREATE TABLE [_Plannings] (
    [ID] int NOT NULL,
    [BOAGenerated] bit,
    [EmployeeID] int,
    [StartDate] datetime,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PresentationDocumentLinks] (
    [DocumentID] int NOT NULL,
    [PresentationID] int NOT NULL,
    PRIMARY KEY ([DocumentID], [PresentationID])
);
CREATE TABLE [_Presentations] (
    [ID] int NOT NULL,
    [CustomerExpressionID] int,
    [CustomerID] int,
    [EndDate] datetime,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Prices] (
    [CurrencyID] int NOT NULL,
    [DepotID] int NOT NULL,
    [EntryPrice] decimal(19,6),
    [ManagementUnitID] int NOT NULL,
    [Price] decimal(19,6),
    [ProductID] int NOT NULL,
    [Stock] decimal(19,6),
    [TotalStock] decimal(19,6),
    [VAT] decimal(19,6),
    PRIMARY KEY ([CurrencyID], [DepotID], [ManagementUnitID], [ProductID])
);
CREATE TABLE [_PriceSurvey] (
    [Price] decimal(19,6),
    [ProductID] int NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([ProductID], [VisitID])
);
CREATE TABLE [_Printers] (
    [ID] int NOT NULL,
    [BoldSelectCodes] nvarchar(255),
    [BoldUnselectCodes] nvarchar(255),
    [CodePage] int,
    [FinalizeCodes] nvarchar(255),
    [InitializeCodes] nvarchar(255),
    [ItalicSelectCodes] nvarchar(255),
    [ItalicUnselectCodes] nvarchar(255),
    [LinesAfter] tinyint,
    [LinesBefore] tinyint,
    [Name] nvarchar(250),
    [NewLineCodes] nvarchar(255),
    [PropertiesMask] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PrintLayouts] (
    [ID] int NOT NULL,
    [DocumentTypeID] tinyint,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PrintOperations] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PrintTemplateItems] (
    [ID] int NOT NULL,
    [Align] tinyint,
    [Bold] bit,
    [Category] tinyint,
    [ColumnNo] int,
    [Format] nvarchar(255),
    [Italic] bit,
    [Item] nvarchar(255),
    [Length] int,
    [PrintTemplateLineID] int,
    [StartFrom] int,
    [Type] nvarchar(1),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PrintTemplateLines] (
    [ID] int NOT NULL,
    [DetailsCollection] nvarchar(255),
    [LineNo] int,
    [PrintTemplateID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PrintTemplates] (
    [ID] int NOT NULL,
    [Copies] tinyint,
    [DetailsNo] int,
    [LinkedDocumentTypeID] tinyint,
    [Name] nvarchar(250),
    [PrinterID] int,
    [PrintLayoutID] int,
    [PrintOperationID] int,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductAssortments] (
    [AssortmentID] int NOT NULL,
    [CustomerExpressionID] int NOT NULL,
    [EndDate] datetime,
    [ProductID] int NOT NULL,
    [Type] tinyint,
    PRIMARY KEY ([AssortmentID], [CustomerExpressionID], [ProductID])
);
CREATE TABLE [_ProductBitAttributes] (
    [AttributeID] int NOT NULL,
    [ProductID] int NOT NULL,
    [QuestionnaireGroupID] int,
    [Value] bit,
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductDateAttributes] (
    [AttributeID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Value] datetime,
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductDecimalAttributes] (
    [AttributeID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductFilter1] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductFilter2] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductFilter3] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductHierarchyItemLinks] (
    [AttributeID] int NOT NULL,
    [HierarchyItemID] int,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductHierarchyItems] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [Children] int,
    [LevelNo] tinyint,
    [Name] nvarchar(250),
    [ParentID] int,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductImageLinks] (
    [ImageLink] nvarchar(255) NOT NULL,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([ProductID], [ImageLink])
);
CREATE TABLE [_ProductInfo] (
    [Caption] nvarchar(255),
    [Code] nvarchar(50) NOT NULL,
    [OperationID] int NOT NULL,
    [Position] int,
    PRIMARY KEY ([OperationID], [Code])
);
CREATE TABLE [_ProductInfoResults] (
    [ID] int NOT NULL,
    [CustomerID] int,
    [Details] int,
    [EmployeeID] int,
    [ProductInfoID] int,
    [ResultDate] datetime,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductIntAttributes] (
    [AttributeID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Value] int,
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductListDetails] (
    [Position] int,
    [ProductID] int NOT NULL,
    [ProductListID] int NOT NULL,
    PRIMARY KEY ([ProductID], [ProductListID])
);
CREATE TABLE [_ProductListItemLinks] (
    [AttributeID] int NOT NULL,
    [ListItemID] int,
    [ProductID] int NOT NULL,
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductListItems] (
    [ID] int NOT NULL,
    [AttributeID] int,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductLists] (
    [ID] int NOT NULL,
    [CustomerExpressionID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductMeasureUnitLinks] (
    [FromBase] int,
    [MeasureUnitID] int NOT NULL,
    [Precision] tinyint,
    [ProductID] int NOT NULL,
    [PropertiesMask] tinyint,
    [ToUpper] int,
    PRIMARY KEY ([MeasureUnitID], [ProductID])
);
CREATE TABLE [_ProductPeriodAttributes] (
    [AttributeID] int NOT NULL,
    [End] datetime,
    [ProductID] int NOT NULL,
    [Start] datetime,
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductResultDetails] (
    [Delete] bit,
    [Position] tinyint NOT NULL,
    [ProductResultID] int NOT NULL,
    [Response] nvarchar(1000),
    PRIMARY KEY ([ProductResultID], [Position])
);
CREATE TABLE [_ProductResults] (
    [ID] int NOT NULL,
    [Delete] bit,
    [ProductID] int,
    [ProductInfoResultID] int,
    [Response] nvarchar(1000),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Products] (
    [ID] int NOT NULL,
    [LinkID] nvarchar(25),
    [Code] nvarchar(50),
    [Name] nvarchar(250),
    [ShortName] nvarchar(50),
    [Filter1ID] int,
    [Filter2ID] int,
    [Filter3ID] int,
    [MeasureUnitID] int,
    [DefaultMeasureUnitID] int,
    [ManagementUnitID] int,
    [Weight] int,
    [SortCode] nvarchar(50),
    [PropertiesMask] tinyint,
    [ProductType] tinyint,
    [Details] nvarchar(1000),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ProductTextAttributes] (
    [AttributeID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Value] nvarchar(250),
    PRIMARY KEY ([AttributeID], [ProductID])
);
CREATE TABLE [_ProductThumbnails] (
    [Image] blob,
    [SourceID] int NOT NULL,
    [SourceType] tinyint NOT NULL,
    [UpdateDate] datetime,
    PRIMARY KEY ([SourceType], [SourceID])
);
CREATE TABLE [_PromotionBonuses] (
    [ID] int NOT NULL,
    [Bonus] decimal(19,6),
    [BonusGroup] tinyint,
    [BonusNo] tinyint,
    [BonusType] tinyint,
    [MeasureUnitID] int,
    [ProductExpressionID] int,
    [ProductID] int,
    [PromotionID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PromotionBonusProducts] (
    [ProductID] int NOT NULL,
    [PromotionBonusID] int NOT NULL,
    PRIMARY KEY ([ProductID], [PromotionBonusID])
);
CREATE TABLE [_PromotionConditionProducts] (
    [ProductID] int NOT NULL,
    [PromotionConditionID] int NOT NULL,
    PRIMARY KEY ([ProductID], [PromotionConditionID])
);
CREATE TABLE [_PromotionConditions] (
    [ID] int NOT NULL,
    [Condition] decimal(19,6),
    [ConditionNo] tinyint,
    [ConditionType] tinyint,
    [MeasureUnitID] int,
    [ProductExpressionID] int,
    [ProductID] int,
    [PromotionID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_PromotionExtraConditions] (
    [ID] int NOT NULL,
    [Condition] decimal(19,6),
    [ConditionNo] tinyint,
    [ConditionType] tinyint,
    [MeasureUnitID] int,
    [ProductID] int,
    [PromotionConditionID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Promotions] (
    [ID] int NOT NULL,
    [Code] nvarchar(50),
    [Comment] nvarchar(1000),
    [CustomerExpressionID] int,
    [EndDate] datetime,
    [Granted] int,
    [Name] nvarchar(250),
    [ProductID] int,
    [PropertiesMask] tinyint,
    [Quantity] int,
    [TotalQuantity] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QProductInfo] (
    [ID] int NOT NULL,
    [AnswerClassID] int,
    [Name] nvarchar(250),
    [Position] int,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QuarterlySalesPotential] (
    [CustomerID] int NOT NULL,
    [ItemID] int NOT NULL,
    [Potential] decimal(19,6),
    [QuarterID] int NOT NULL,
    [Sales] decimal(19,6),
    [Year] int,
    PRIMARY KEY ([CustomerID], [ItemID], [QuarterID])
);
CREATE TABLE [_Quarters] (
    [ID] tinyint NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QuestionnaireCategories] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QuestionnaireGroupImageLinks] (
    [ImageLink] nvarchar(255) NOT NULL,
    [QuestionnaireGroupID] int NOT NULL,
    PRIMARY KEY ([QuestionnaireGroupID], [ImageLink])
);
CREATE TABLE [_QuestionnaireGroupQuestionLks] (
    [ID] int NOT NULL,
    [Position] int,
    [QuestionID] int,
    [QuestionnaireGroupID] int,
    [QuestionnaireID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QuestionnaireGroups] (
    [ID] int NOT NULL,
    [MatchingCode] nvarchar(255),
    [Name] nvarchar(250),
    [Position] int,
    [PropertiesMask] tinyint,
    [QuestionnaireGroupID] int,
    [QuestionnaireID] int,
    [SourceID] int,
    [SourceType] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QuestionnaireResults] (
    [ID] int NOT NULL,
    [CustomerID] int,
    [Details] int,
    [EmployeeID] int,
    [QuestionnaireID] int,
    [ResultDate] datetime,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Questionnaires] (
    [ID] int NOT NULL,
    [CategoryID] int,
    [Comments] nvarchar(1000),
    [CustomerExpressionID] int,
    [Mandatory] tinyint,
    [Name] nvarchar(250),
    [Position] int,
    [PropertiesMask] smallint,
    [QuestionnaireClassID] int,
    [QuestionnaireID] int,
    [ShortName] nvarchar(50),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_QuestionResultDetails] (
    [QuestionResultID] int NOT NULL,
    [Response] nvarchar(1000),
    PRIMARY KEY ([QuestionResultID])
);
CREATE TABLE [_QuestionResults] (
    [ID] int NOT NULL,
    [QuestionnaireResultID] int,
    [QuestionnaireGroupID] int,
    [QuestionID] int,
    [Response] nvarchar(60),
    [IR] bit,
    [Delete] bit,
    [BigResponse] nvarchar(255),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Questions] (
    [ID] int NOT NULL,
    [AnswerClassID] int,
    [MatchingCode] nvarchar(255),
    [Name] nvarchar(250),
    [ShortName] nvarchar(50),
    [SourceID] int,
    [SourceType] tinyint,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Reasons] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [Packaging] bit,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_ReceiptDetails] (
    [ID] int NOT NULL,
    [Date] datetime,
    [DueDate] datetime,
    [Extra] nvarchar(255),
    [InvoiceLinkID] nvarchar(255),
    [InvoiceSeries] nvarchar(255),
    [PayedValue] decimal(19,6),
    [ReceiptID] int,
    [SaleID] int,
    [TotalValue] decimal(19,6),
    [UnconfirmedValue] decimal(19,6),
    [UnpaidValue] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Receipts] (
    [ID] int NOT NULL,
    [VisitID] int,
    [CustomerID] int,
    [EmployeeID] int,
    [ReceiptDate] datetime,
    [IssueDate] datetime,
    [DueDate] datetime,
    [PaymentModeID] int,
    [Series] nvarchar(30),
    [Value] decimal(19,6),
    [Advance] bit,
    [DocumentStatusID] tinyint,
    [PrintTemplateID] int,
    [Delegate] nvarchar(50),
    [Vehicle] nvarchar(30),
    [RegistrationNo] nvarchar(10),
    [ICSerial] nvarchar(10),
    [ICNumber] nvarchar(20),
    [ICIssuedBy] nvarchar(50),
    [CNP] nvarchar(13),
    [ContactName] nvarchar(50),
    [ContactICSerial] nvarchar(10),
    [ContactICNumber] nvarchar(20),
    [ContactICIssuedBy] nvarchar(50),
    [ContactCNP] nvarchar(13),
    [Copies] tinyint,
    [PrintDate] datetime,
    [Details] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_RequestStatuses] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SaleDetailBatchInfo] (
    [Batch] nvarchar(255) NOT NULL,
    [Damaged] decimal(19,6),
    [ExpirationDate] datetime,
    [hhc] bit,
    [Quantity] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    PRIMARY KEY ([SaleDetailID], [Batch])
);
CREATE TABLE [_SaleDetailBonusLinks] (
    [Counter] int,
    [MarkOut] tinyint,
    [Percent] decimal(19,6),
    [PromotionBonusID] int NOT NULL,
    [PromotionID] int NOT NULL,
    [Quantity] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([PromotionBonusID], [PromotionID], [SaleDetailID])
);
CREATE TABLE [_SaleDetailComments] (
    [Comment] nvarchar(1000),
    [SaleDetailID] int NOT NULL,
    PRIMARY KEY ([SaleDetailID])
);
CREATE TABLE [_SaleDetailConditionLinks] (
    [Counter] int,
    [MarkOut] tinyint,
    [PromotionConditionID] int NOT NULL,
    [PromotionID] int NOT NULL,
    [Quantity] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([PromotionConditionID], [PromotionID], [SaleDetailID])
);
CREATE TABLE [_SaleDetailDiscountDetailLinks] (
    [Counter] int,
    [DiscountDetailID] int NOT NULL,
    [MarkOut] tinyint,
    [Modified] bit,
    [Percent] decimal(19,6),
    [Position] tinyint,
    [Quantity] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([DiscountDetailID], [SaleDetailID])
);
CREATE TABLE [_SaleDetailPriceDiscounts] (
    [CurrencyID] int NOT NULL,
    [CurrencyPrice] decimal(19,6),
    [Discount] decimal(19,6),
    [Price] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    PRIMARY KEY ([CurrencyID], [SaleDetailID])
);
CREATE TABLE [_SaleDetails] (
    [ID] int NOT NULL,
    [BasicDamaged] decimal(19,6),
    [BasicMeasureUnitID] int,
    [BasicQuantity] decimal(19,6),
    [CurrencyID] int,
    [CurrencyPrice] decimal(19,6),
    [CustomListID] int,
    [Damaged] decimal(19,6),
    [DetailType] tinyint,
    [Discount] decimal(19,6),
    [GroupNo] tinyint,
    [LineNo] int,
    [MeasureUnitID] int,
    [Price] decimal(19,6),
    [ProductID] int,
    [Quantity] decimal(19,6),
    [SaleID] int,
    [Value] decimal(19,6),
    [VAT] decimal(19,6),
    [VATValue] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SaleDetailsBonusInfo] (
    [Counter] int,
    [MarkOut] tinyint,
    [Percent] decimal(19,6),
    [PromotionID] int NOT NULL,
    [Quantity] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([PromotionID], [SaleDetailID])
);
CREATE TABLE [_SaleDetailsDiscountInfo] (
    [Counter] int,
    [DiscountID] int NOT NULL,
    [MarkOut] tinyint,
    [Percent] decimal(19,6),
    [Position] tinyint,
    [Quantity] decimal(19,6),
    [SaleDetailID] int NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([DiscountID], [SaleDetailID])
);
CREATE TABLE [_SaleDetailSNInfo] (
    [SaleDetailID] int NOT NULL,
    [SerialNumber] nvarchar(255) NOT NULL,
    PRIMARY KEY ([SaleDetailID], [SerialNumber])
);
CREATE TABLE [_SaleProposals] (
    [Type] tinyint NOT NULL,
    [CustomerID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([Type], [CustomerID], [ProductID])
);
CREATE TABLE [_Sales] (
    [ID] int NOT NULL,
    [BankID] int,
    [CNP] nvarchar(255),
    [Comment] nvarchar(1000),
    [ContactCNP] nvarchar(255),
    [ContactICIssuedBy] nvarchar(255),
    [ContactICNumber] nvarchar(255),
    [ContactICSerial] nvarchar(255),
    [ContactName] nvarchar(250),
    [Copies] tinyint,
    [CustomerID] int,
    [Delegate] nvarchar(255),
    [DepotID] int,
    [Details] int,
    [DocumentStatusID] tinyint,
    [DueDate] datetime,
    [EmployeeID] int,
    [ICIssuedBy] nvarchar(255),
    [ICNumber] nvarchar(255),
    [ICSerial] nvarchar(255),
    [LinkID] nvarchar(50),
    [PaymentModeID] int,
    [PaymentTerm] int,
    [PaymentType] smallint,
    [PrintDate] datetime,
    [PrintTemplateID] int,
    [RegistrationNo] nvarchar(50),
    [SaleDate] datetime,
    [SaleID] int,
    [SaleTypeID] int,
    [Series] nvarchar(50),
    [SyncDocumentStatusID] tinyint,
    [TransactionID] int,
    [UHeaderID] int,
    [Value] decimal(19,6),
    [VATValue] decimal(19,6),
    [Vehicle] nvarchar(255),
    [VisitID] int,
    [Weight] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SalesInfo] (
    [CustomerID] int NOT NULL,
    [Discount] decimal(19,6),
    [MeasureUnitID] int,
    [Price] decimal(19,6),
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    PRIMARY KEY ([CustomerID], [ProductID])
);
CREATE TABLE [_SalesPotentialItems] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SaleTypes] (
    [ID] tinyint NOT NULL,
    [DocumentTypeID] tinyint,
    [Name] nvarchar(250),
    [PrintOperationID] tinyint,
    [Return] bit,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SequenceDetails] (
    [Position] tinyint,
    [QuestionnaireID] int NOT NULL,
    [SequenceID] int NOT NULL,
    PRIMARY KEY ([QuestionnaireID], [SequenceID])
);
CREATE TABLE [_ServiceRequestDetails] (
    [AssetRequestID] int NOT NULL,
    [FridgeID] int NOT NULL,
    [MalfunctionTypeID] int,
    [OtherInfo] nvarchar(1000),
    PRIMARY KEY ([AssetRequestID], [FridgeID])
);
CREATE TABLE [_StockAdjustmentDetailBatchInfo] (
    [Batch] nvarchar(255) NOT NULL,
    [Damaged] decimal(19,6),
    [ExpirationDate] datetime,
    [hhc] bit,
    [Quantity] decimal(19,6),
    [StockAdjustmentDetailID] int NOT NULL,
    PRIMARY KEY ([StockAdjustmentDetailID], [Batch])
);
CREATE TABLE [_StockAdjustmentDetails] (
    [ID] int NOT NULL,
    [Damaged] decimal(19,6),
    [MeasureUnitID] int,
    [ProductID] int,
    [Quantity] decimal(19,6),
    [StockAdjustmentID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_StockAdjustments] (
    [ID] int NOT NULL,
    [Comment] nvarchar(1000),
    [Date] datetime,
    [EmployeeDayID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_StockNoteDetailBatchInfo] (
    [Batch] nvarchar(255) NOT NULL,
    [ExpirationDate] datetime,
    [hhc] bit,
    [Quantity] decimal(19,6),
    [StockNoteDetailID] int NOT NULL,
    PRIMARY KEY ([StockNoteDetailID], [Batch])
);
CREATE TABLE [_StockNoteDetails] (
    [ID] int NOT NULL,
    [ProductID] int,
    [Quantity] decimal(19,6),
    [StockNoteID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_StockNotes] (
    [ID] int NOT NULL,
    [Date] datetime,
    [DocumentStatusID] tinyint,
    [EmployeeDayID] int,
    [LinkID] nvarchar(50),
    [LoadingDate] datetime,
    [Number] int,
    [Series] nvarchar(50),
    [Type] nvarchar(255),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_StockRequestDetails] (
    [ID] int NOT NULL,
    [MeasureUnitID] int,
    [ProductID] int,
    [Quantity] decimal(19,6),
    [StockRequestID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_StockRequests] (
    [ID] int NOT NULL,
    [EmployeeDayID] int,
    [LinkID] nvarchar(50),
    [ManagementUnitID] int,
    [RequestDate] datetime,
    [TransactionID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_StockSurvey] (
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    [VisitID] int NOT NULL,
    PRIMARY KEY ([ProductID], [VisitID])
);
CREATE TABLE [_SurveyAnswers] (
    [ID] int NOT NULL,
    [Answer] nvarchar(1000),
    [QuestionID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SurveyCategories] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SurveyQuestionLinks] (
    [QuestionID] int NOT NULL,
    [SurveyID] int NOT NULL,
    PRIMARY KEY ([QuestionID], [SurveyID])
);
CREATE TABLE [_SurveyQuestions] (
    [ID] int NOT NULL,
    [AnswerType] tinyint,
    [CategoryID] int,
    [Text] nvarchar(255),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Surveys] (
    [ID] int NOT NULL,
    [CustomerExpressionID] int,
    [EndDate] datetime,
    [Mandatory] tinyint,
    [Name] nvarchar(250),
    [ProductExpressionID] int,
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_SyncTable] (
    [ID] int NOT NULL,
    [Name] nvarchar(50),
    [MainValue] decimal(19,6),
    [Number] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_TargetAchievedInfo] (
    [AllAchieved] decimal(19,6),
    [CustomerID] int NOT NULL,
    [ProductID] int NOT NULL,
    [TargetID] int NOT NULL,
    PRIMARY KEY ([CustomerID], [ProductID], [TargetID])
);
CREATE TABLE [_TargetRanks] (
    [Bonus] decimal(19,6),
    [Employee] nvarchar(255),
    [EmployeeID] int NOT NULL,
    [RankNo] int,
    [TargetID] int NOT NULL,
    PRIMARY KEY ([EmployeeID], [TargetID])
);
CREATE TABLE [_Targets] (
    [ID] int NOT NULL,
    [Achieved] decimal(19,6),
    [Bonus] decimal(19,6),
    [CustomerExpressionID] int,
    [EndDate] datetime,
    [GroupAchieved] decimal(19,6),
    [GroupTarget] decimal(19,6),
    [MeasureUnitID] int,
    [MissingSalesDays] int,
    [Name] nvarchar(250),
    [ProductExpressionID] int,
    [Products] int,
    [RemainingDays] int,
    [Sales] decimal(19,6),
    [StartDate] datetime,
    [Target] decimal(19,6),
    [TodayAchieved] decimal(19,6),
    [Type] tinyint,
    [Weight] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_Undelivered] (
    [CustomerID] int NOT NULL,
    [OrderDate] datetime NOT NULL,
    [ProductID] int NOT NULL,
    [Quantity] decimal(19,6),
    [ROrderDate] datetime,
    [RQuantity] decimal(19,6),
    [RUndelivered] decimal(19,6),
    [Undelivered] decimal(19,6),
    PRIMARY KEY ([CustomerID], [ProductID], [OrderDate])
);
CREATE TABLE [_UninstallReasons] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_UninstallRequestDetails] (
    [AssetRequestID] int NOT NULL,
    [Condition] nvarchar(255),
    [FridgeID] int NOT NULL,
    [UninstallReasonID] int,
    PRIMARY KEY ([AssetRequestID], [FridgeID])
);
CREATE TABLE [_UnloadingNoteDetailBatchInfo] (
    [Batch] nvarchar(255) NOT NULL,
    [Damaged] decimal(19,6),
    [ExpirationDate] datetime,
    [hhc] bit,
    [Quantity] decimal(19,6),
    [UnloadingNoteDetailID] int NOT NULL,
    PRIMARY KEY ([UnloadingNoteDetailID], [Batch])
);
CREATE TABLE [_UnloadingNoteDetails] (
    [ID] int NOT NULL,
    [Damaged] decimal(19,6),
    [LineNo] int,
    [MeasureUnitID] int,
    [ProductID] int,
    [Quantity] decimal(19,6),
    [UnloadingNoteID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_UnloadingNotes] (
    [ID] int NOT NULL,
    [CNP] nvarchar(255),
    [Comment] nvarchar(1000),
    [Copies] tinyint,
    [Date] datetime,
    [Delegate] nvarchar(255),
    [DocumentStatusID] tinyint,
    [EmployeeDayID] int,
    [ICIssuedBy] nvarchar(255),
    [ICNumber] nvarchar(255),
    [ICSerial] nvarchar(255),
    [LinkID] nvarchar(50),
    [ManagementUnitID] int,
    [PrintDate] datetime,
    [PrintTemplateID] int,
    [RegistrationNo] nvarchar(50),
    [Series] nvarchar(50),
    [Type] smallint,
    [Vehicle] nvarchar(255),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_UnpaidInvoiceReceipts] (
    [DueDate] datetime,
    [PaymentModeID] int NOT NULL,
    [ReceiptDate] datetime,
    [ReceiptLinkID] nvarchar(255) NOT NULL,
    [Series] nvarchar(50),
    [TotalValue] decimal(19,6),
    [UnpaidInvoiceLinkID] nvarchar(255) NOT NULL,
    [Value] decimal(19,6),
    PRIMARY KEY ([PaymentModeID], [ReceiptLinkID], [UnpaidInvoiceLinkID])
);
CREATE TABLE [_UnpaidInvoices] (
    [CashValue] decimal(19,6),
    [CustomerID] int NOT NULL,
    [Date] datetime,
    [DueDate] datetime,
    [EmployeeID] int,
    [Extra] nvarchar(255),
    [InvoiceSeries] nvarchar(255),
    [LinkID] nvarchar(50) NOT NULL,
    [Packaging] bit,
    [SaleID] int,
    [TotalValue] decimal(19,6),
    [UnconfirmedValue] decimal(19,6),
    [UnpaidValue] decimal(19,6),
    PRIMARY KEY ([CustomerID], [LinkID])
);
CREATE TABLE [_UnpaidValidation] (
    [CustomerExpressionID] int,
    [FullLockOnUnpaidInvoicesNo] int,
    [FullLockOnUnpaidOverdueDays] int,
    [FullLockOnUnpaidOverdueNo] int,
    [LockOnUnpaidInvoicesNo] int,
    [LockOnUnpaidOverdueDays] int,
    [LockOnUnpaidOverdueNo] int,
    [Main] bit,
    [Position] int NOT NULL,
    [WarningOnUnpaidInvoicesNo] int,
    [WarningOnUnpaidOverdueDays] int,
    [WarningOnUnpaidOverdueNo] int,
    PRIMARY KEY ([Position])
);
CREATE TABLE [_Users] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] tinyint,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_VisitDocumentLinks] (
    [VisitID] int NOT NULL,
    [DocumentID] int NOT NULL,
    [CustomerID] int NOT NULL,
    [StartTime] datetime,
    [EndTime] datetime,
    [Delete] bit,
    PRIMARY KEY ([VisitID], [DocumentID], [CustomerID])
);
CREATE TABLE [_VisitFrequencies] (
    [ID] tinyint NOT NULL,
    [Name] nvarchar(250),
    [StatusMask] tinyint,
    [Value] decimal(19,6),
    PRIMARY KEY ([ID])
);
CREATE TABLE [_VisitHistory] (
    [CustomerID] int NOT NULL,
    [ProductID] int NOT NULL,
    [Date] datetime NOT NULL,
    [StockRank] int,
    [Stock] decimal(19,6),
    [OrderRank] int,
    [OrderProductRank] int,
    [Ordered] decimal(19,6),
    [Delivered] decimal(19,6),
    [OrderPrice] decimal(19,6),
    [OrderDiscount] decimal(19,6),
    [SaleRank] int,
    [SaleProductRank] int,
    [Sold] decimal(19,6),
    [SalePrice] decimal(19,6),
    [SaleDiscount] decimal(19,6),
    [VisitRank] int,
    PRIMARY KEY ([CustomerID], [ProductID], [Date])
);
CREATE TABLE [_VisitImageTags] (
    [ImageTagID] int NOT NULL,
    [PictureNo] tinyint NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([VisitID], [PictureNo], [ImageTagID])
);
CREATE TABLE [_VisitIRImageTags] (
    [Delete] bit,
    [ImageTagID] int NOT NULL,
    [PictureNo] tinyint NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([VisitID], [PictureNo], [ImageTagID])
);
CREATE TABLE [_VisitIRPictureResults] (
    [Delete] bit,
    [PictureNo] int NOT NULL,
    [Result] nvarchar(255),
    [VisitID] int NOT NULL,
    PRIMARY KEY ([VisitID], [PictureNo])
);
CREATE TABLE [_VisitIRQuestionnaireLinks] (
    [Delete] int,
    [PictureNo] tinyint NOT NULL,
    [QuestionnaireID] int NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([VisitID], [QuestionnaireID], [PictureNo])
);
CREATE TABLE [_VisitIRScenes] (
    [VisitID] int NOT NULL,
    [PictureNo] tinyint NOT NULL,
    [LineNo] tinyint NOT NULL,
    [ColumnNo] tinyint NOT NULL,
    [Delete] bit,
    PRIMARY KEY ([VisitID], [PictureNo], [LineNo], [ColumnNo])
);
CREATE TABLE [_Visits] (
    [ID] int NOT NULL,
    [EmployeeDayID] int,
    [Date] datetime,
    [CustomerID] int,
    [ReasonID] int,
    [Pictures] tinyint,
    [IRPictures] tinyint,
    [IRReasonID] tinyint,
    [IRComment] nvarchar(255),
    [Agenda] nvarchar(1000),
    [NextVisit] datetime,
    [PropertiesMask] smallint,
    [VisitID] int,
    PRIMARY KEY ([ID])
);
CREATE TABLE [_VisitSyncTableLinks] (
    [VisitID] int NOT NULL,
    [SyncTableID] int NOT NULL,
    [LinkDate] datetime,
    [Verified] bit,
    [VisitValue] decimal(19,6),
    [Info] nvarchar(50),
    PRIMARY KEY ([VisitID], [SyncTableID])
);
CREATE TABLE [_VisitTimes] (
    [EndTime] datetime,
    [GPSAccuracy] float,
    [GPSProvider] tinyint,
    [GPSTime] datetime,
    [Latitude] decimal(19,6),
    [Longitude] decimal(19,6),
    [StartTime] datetime NOT NULL,
    [VisitID] int NOT NULL,
    PRIMARY KEY ([VisitID], [StartTime])
);
CREATE TABLE [_Warehouses] (
    [ID] int NOT NULL,
    [Name] nvarchar(250),
    [PropertiesMask] smallint,
    [StatusMask] tinyint,
    PRIMARY KEY ([ID])
);
