using System;
using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Interfaces;

namespace Fenrovo.Taltedex.Business.Model
{
    /// <summary>
    /// No member is 0, so default(AchievedDisplayOption) is not a named value.
    /// </summary>
    public enum AchievedDisplayOption
    {
        Total = 1,
        TotalPercent = 2,
        Daily = 3,
        DailyPercent = 4,
    }
    /// <summary>
    /// All is Visit | Other = 3.
    /// </summary>
    [Flags]
    public enum ActivityInfoSource
    {
        None = 0,
        Visit = 1,
        Other = 2,
        All = Visit | Other,
    }
    /// <summary>
    /// None = 0, so the default aggregate is None. Count to Max are numbered 1 to 5 implicitly.
    /// </summary>
    public enum AggregateFunction
    {
        None = 0,
        Count,
        Sum,
        Avg,
        Min,
        Max,
    }
    /// <summary>
    /// AnswerType and AnswerTypes number their members differently. Integer is 2 in one and 1 in
    /// the other, so values must not be cast between the two enums.
    /// </summary>
    public enum AnswerType
    {
        CheckBox = 1,
        Integer = 2,
        Decimal = 3,
        Text = 4,
        List = 5,
    }
    /// <summary>
    /// Numbering starts at 1, so 0 is not a valid answer type.
    /// </summary>
    public enum AnswerTypes
    {
        Integer = 1,
        Real = 2,
        Text = 3,
        List = 4,
        Check = 5,
        CheckTitle = 6,
        CheckText = 7,
        Radio = 8,
        RadioTitle = 9,
        RadioText = 10,
        Date = 11,
        BigText = 12,
        Time = 13,
        Barcode = 14,
        BarcodeIn = 15,
        BarcodeOut = 16,
        // Image-recognition answer classes (see Questionnaire.IsValidIRAnswerClass).
        MultipleChoice = 17,
        MultipleChoiceMatrix = 18,
        YesNo = 19,
        PictureChoice = 20,
        AggregateMatrix = 21,
        AggregateGrid = 22,
        OutOfStock = 23,
        PlanogramChoice = 24,
        Gauge = 25,
        // Rating answers, shown with the check-style layout.
        Star = 26,
        Smiley = 27,
        Peso = 28,
    }
    public enum ApplyDiscountsConfirmation
    {
        None = 0,
        No,
        Yes,
    }
    /// <summary>
    /// The numbering is implicit: None = 0, Optional = 1, Mandatory = 2.
    /// </summary>
    public enum AssetQuickInstallationType
    {
        /// <summary>
        /// Nu se face instalare rapida
        /// </summary>
        None = 0,
        /// <summary>
        /// A se face instalare rapida in functie de situatia activelor echipamentului
        /// </summary>
        Optional,
        /// <summary>
        /// A se face obligatoriu instalare rapida indifferent de situatia activelor 
        /// </summary>
        Mandatory,
    }
    public enum AssetRequestType
    {
        FridgeInstall = 1, //instalare
        DecorationInstall = 2,  //decorare
        Uninstall = 3,
        Relocation = 4,
        Service = 5,
        FridgeSwap = 6,
        Collect = 7,  // no stored type: the requests list's filter for installs with a relocation number
    }
    public enum AssortmentType
    {
        Default = 0,
        Recommended = 1,
        Focus = 2,
    }
    /// <summary>
    /// Prepared = 1, then implicit 2 to 5 up to Finished. The order of the numbers follows the
    /// order of the members.
    /// </summary>
    public enum ControlStatus
    {
        None = 0,
        Prepared = 1,
        Ready,
        Started,
        Suspended,
        Finished,
    }
    /// <summary>
    /// Single-bit values, so a control can be of several types at once.
    /// </summary>
    [Flags]
    public enum ControlTypes
    {
        None = 0,
        Control = 1,
        Monitoring = 2,
        Coaching = 4,
    }
    /// <summary>
    /// EAM = 100 stands apart from the 1 to 11 range, so new countries can be added below it
    /// without clashing.
    /// </summary>
    public enum Country
    {
        Unspecified = 0,
        Romania = 1,
        Italy = 2,
        Bulgaria = 3,
        Hungary = 4,
        Ukraine = 5,
        Serbia = 6,
        Croatia = 7,
        Slovenia = 8,
        Montenegro = 9,
        CzechRepublic = 10,
        Rwanda = 11,

        EAM = 100,
    }
    public enum CreditRestriction
    {
        NoCredit = 0,
        Unlimited = 1,
        Limited = 2,
    }
    /// <summary>
    /// Corespondenta cu enuns CustomAttributeEntity din server
    /// </summary>
    public enum CustomAttributeEntity
    {
        Customer = 1,
        Product = 2,
    }

    public enum CustomAttributeFormat
    {
        Unspecified = 0,
        Percent = 1,
        Currency = 2,
        Quantity = 3,
        Integer = 4,
        Date = 5,
        Time = 6,
        DateTime = 7,
        Weight = 8,
        Volume = 9,
    }

    /// <summary>
    /// Only bits 1 and 5 are used: ShowAsFilter = 2, ShowAsColumn = 32. Bits 0 and 2 to 4 are
    /// unassigned.
    /// </summary>
    [Flags]
    public enum CustomAttributeProperties
    {
        None = 0,
        ShowAsFilter = 1 << 1,
        ShowAsColumn = 1 << 5,
    }
    /// <summary>
    /// Corespondenta cu enum CustomAttributeType din server
    /// </summary>
    public enum CustomAttributeType
    {
        Hierarchy = 1,
        List = 2,
        Text = 3,
        Decimal = 4,
        Integer = 5,
        Boolean = 6,
        Date = 7,
        Period = 8,
    }

    /// <summary>
    /// LastVisit = 1, and the rest follow implicitly up to LastVisitPicture = 7.
    /// </summary>
    public enum CustomerHistoryValue
    {
        /// <summary>
        /// info in Customer
        /// </summary>
        LastVisit = 1,
        /// <summary>
        /// info in Orders
        /// </summary>
        LastOrder,
        /// <summary>
        /// info in UHeader
        /// </summary>
        LastSale,
        /// <summary>
        /// info in Receipt
        /// </summary>
        LastReceipt,
        /// <summary>
        /// info in SurveyResults
        /// </summary>
        LastSurvey,
        /// <summary>
        /// info in QuestionnaireResults
        /// </summary>
        LastQuestionnaire,
        LastVisitPicture
    }
    /// <summary>
    /// Bits 3 and 4 are unassigned.
    /// </summary>
    [Flags]
    public enum CustomerProperties
    {
        PlannedOnCurrentWeek = 1,
        PlannedOnNextWeek = 1 << 1,
        ExtendedBlocked = 1 << 2,
        // customer owner
        OwnerForOtherCustomers = 1 << 5,
        AssignedToCurrentEmployee = 1 << 6,
        DistributorPointOfSales = 1 << 7,
        CashCollector = 1 << 8,
        Blocked = 1 << 9,
        GoodPayer = 1 << 10,
        BlocksExtended = 1 << 11,
        UseDeliveryNotes = 1 << 12,
        /// <summary>
        /// -32768 sets bit 15 and every higher bit of the int (0xFFFF8000). Any flag added at bit
        /// 15 or above would overlap it, and HasFlag(Prospect) needs all of those bits set.
        /// </summary>
        Prospect = -32768,
    }
    /// <summary>
    /// Monday = 1 up to Sunday = 64. This does not match System.DayOfWeek, where Sunday = 0 and
    /// Monday = 1, so conversions need an explicit mapping. For example, DayOfWeek.Wednesday (3)
    /// maps to 1 &lt;&lt; 2 = 4.
    /// </summary>
    [Flags]
    public enum Days
    {
        None = 0,
        Monday = 1,
        Tuesday = 1 << 1,
        Wednesday = 1 << 2,
        Thursday = 1 << 3,
        Friday = 1 << 4,
        Saturday = 1 << 5,
        Sunday = 1 << 6,
    }
    /// <summary>
    /// There is no zero member, so a depot with no properties has no named value.
    /// </summary>
    [Flags]
    public enum DepotProperties
    {
        IsAssigned = 1 << 0,
        HasPrices = 1 << 1,
        IsEmployeeDefault = 1 << 2,
    }
    /// <summary>
    /// Stored as a byte. The gaps 2 to 8 are unnamed values.
    /// </summary>
    public enum DerogationStatus : byte
    {
        Pending = 1,
        Rejected = 9,
        Accepted = 10,
    }
    public enum DerogationType
    {
        CreditController = 1,
        Discounts = 2,
        PaymentTerm = 3,
    }
    public enum DiscountBonusType
    {
        None = 0,
        Percent = 1,
        Value = 2,
        Quantity = 3,
    }
    public enum DiscountConditionType
    {
        None = 0,
        Value = 1,
        Quantity = 2,
    }
    public enum DiscountDerogation
    {
        None = 0,
        Default = 1,
        LimitOverflow = 2,
    }
    [Flags]
    public enum DiscountErrorMask
    {
        None = 0,
        GlobalDiscountExceeded = 1,
        LineDiscountExceeded = 2,
        RebateDiscountExceeded = 4,
    }
    public enum DiscountMarkOutMode
    {
        None = 0,
        Rebate = 1,
        Revealed = 2,
        Grouped = 3,
    }
    /// <summary>
    /// Corespondenta cu enum-ul DiscountProperties din server
    /// </summary>
    [Flags]
    public enum DiscountProperties
    {
        Global = 1,
        OnTerm = 1 << 1,
        Mandatory = 1 << 2,
        Exclusive = 1 << 3,
        Modifiable = 1 << 4,
        Iterative = 1 << 5,
        Grouped = 1 << 6,
        Extended = 1 << 7,
        MarkOut = 1 << 8,
        Selected = 1 << 9,
        Rebate = 1 << 10,
        NeedsDerogation = 1 << 11,
        AffectsPriceList = 1 << 12,
    }
    public enum DistributorDepotBasedOn
    {
        Customer = 1,
        Order = 2,
    }
    public enum DocumentSeriesPart
    {
        Unspecified = 0,
        Prefix,
        Number,
        Suffix,
    }
    /// <summary>
    /// How a part (prefix or suffix) of a document series is shown. None (also Fixed) shows the
    /// part without letting it be edited; Disabled (also Hidden, ReadOnly) hides the part and its
    /// separator; Editable (also Enabled) lets it be edited.
    /// </summary>
    [Flags]
    public enum DocumentSeriesPartProperties
    {
        None = 0,
        Fixed = None,
        Editable = 1,
        Enabled = Editable,
        Mandatory = 1 << 1,
        Skip = 1 << 2,
        Disabled = 1 << 3,
        Hidden = Disabled,
        ReadOnly = Disabled,
    }
    /// <summary>
    /// The values are not contiguous. Code that relies on numeric ranges must allow for the gaps.
    /// </summary>
    public enum DocumentStatus
    {
        None = 0,
        Waiting = 1,
        Transferring = 5,
        Confirmed = 6,
        Loaded = 8,
        Printing = 9,
        Printed = 10,
        PrintFailed = 11,
        Invalidated = 15,
        InvalidatedSeries = 16,
    }
    public enum DocumentType
    {
        Unspecified = 0,
        Receipt = 1,
        Invoice = 2,
        Note = 3,
        Report = 4,
    }
    [Flags]
    public enum DocumentTypeProperties
    {
        HasSeries = 1,
        UsedForReceipts = 1 << 1,
    }
    /// <summary>
    /// None = 3, not 0, so default(ERPSystemType) is BOrg, not None.
    /// </summary>
    public enum ERPSystemType
    {
        BOrg = 0,
        Neomanager = 1,
        Other = 2,
        None = 3,
        FacturaFlexibila_123 = 4,
    }
    public enum EditorType
    {
        Text = 0,
        Numeric = 1,
        ComboBox = 2,
        CheckBox = 3,
        UpDown = 4,
        Date = 5,
        Time = 6,
        DateTime = 7,
        Form = 8,
        Percent = 9,
        DatePeriod = 10,
        TimePeriod = 11,
        DateTimePeriod = 12,
        // Taltedex Business
        Phone = 50,
        Email = 51,
        Url = 52, //editor de hyperlink
        Map = 60,
    }
    /// <summary>
    /// Active = 3 and ActiveControllable = 7. HasFlag(Active) is true only when both the employee
    /// bit and the user bit are set.
    /// </summary>
    [Flags]
    public enum EmployeeProperties
    {
        EmployeeActive = 1,
        UserActive = 1 << 1,
        Controllable = 1 << 2,
        Active = EmployeeActive | UserActive,
        ActiveControllable = EmployeeActive | UserActive | Controllable,
    }
    public enum EmployeeType
    {
        Unspecified = 0,
        BranchManager = 1,
        SalesManager = 2,
        Supervisor = 9,
        PreSalesAgent = 10,
        VanSalesAgent = 11,
        CateringAgent = 12,
        TelesellingAgent = 13,
        CRM = 20,
        B2B = 21,
        StandInventory = 30,
        StandKitchen = 31,
    }
    /// <summary>
    /// Stored as a short. Customer flags use bits 0 to 3 and owner flags use bits 8 to 11, so each
    /// owner flag equals the matching customer flag shifted left by 8. Visible and InLayout (bits
    /// 4 and 5) belong to the device: every loaded field has them, and a field replaced by a
    /// merged editor loses them.
    /// </summary>
    [Flags]
    public enum EntityFieldProperties : short
    {
        None = 0,
        CustomerVisible = 1 << 0,
        CustomerUpdateable = 1 << 1,
        CustomerUpdateableWhenNew = 1 << 2,
        CustomerMandatory = 1 << 3,
        Visible = 1 << 4,
        InLayout = 1 << 5,

        OwnerVisible = 1 << 8,
        OwnerUpdateable = 1 << 9,
        OwnerUpdateableWhenNew = 1 << 10,
        OwnerMandatory = 1 << 11,
    }
    public enum EntityMetadataType
    {
        Customer = 1,
        Owner = 2,
    }
    /// <summary>
    /// Stored as a byte, so at most 8 flags fit.
    /// </summary>
    [Flags]
    public enum EntityOperations : byte
    {
        New = 1,
        Delete = 2,
        Navigate = 4,
    }
    public enum EntityType
    {
        Customer = 1,
        Address = 2,
        Contact = 3,
        DeliveryAddress = 4,
    }
    public enum ExchageRateContext
    {
        Bank = 1,
        Currency = 2,
    }
    public enum ExpressionType
    {
        None = 0,
        Users = 1,
        Customers = 2,
        Products = 3,
    }
    public enum FridgeActivityType
    {
        AssetRequests = 1, //solicitari de instalari sau reinscriere
        AssetSurvey = 2,  //sondaje de active
    }
    public enum GpsTrackingMode
    {
        None = 0,
        Silent = 1,
        Notify = 2,
    }
    public enum GpsVisitValidationMode
    {
        None = 0,
        Warning = 1,
        Error = 2,
    }
    /// <summary>
    /// Percent = 0, so an unset KPI type reads as Percent.
    /// </summary>
    public enum KPIType
    {
        Percent = 0,
        Integer = 1,
        Real = 2,
    }
    /// <summary>
    /// Proprietati ale unitatilor de masurat
    /// </summary>
    [Flags]
    public enum MeasureUnitProperties
    {
        None = 0,
        /// <summary>
        /// Bit 0, doar bit-ul 0 este 1
        /// </summary>
        SaleUnit = 1,
        /// <summary>
        /// Bit 1, doar bit-ul 1 este 1
        /// </summary>
        ReportUnit = 1 << 1,
        /// <summary>
        /// Bit 2, doar bit-ul 2 este 1
        /// </summary>
        TargetUnit = 1 << 2,
        SaleDefaultUnit = 1 << 3,
        /// <summary>
        /// Bit 4, doar bit-ul 4 este 1
        /// </summary>
        PackagingOption = 1 << 4,
    }
    public enum MerchandisingImportance
    {
        Optional = 0,
        Mandatory = 1,
        Prioritary = 2,
        Visit = 3,
    }
    [Flags]
    public enum MerchandisingOperations
    {
        None = 0,
        Questionnaires = 1,
        Surveys = 2,
        All = Questionnaires | Surveys,
    }
    [Flags]
    public enum MessageCategories
    {
        None = 0,
        Inbox = 1,
        Sent = 2,
        All = Inbox | Sent,
    }
    /// <summary>
    /// January = 1, so the values match DateTime.Month.
    /// </summary>
    public enum MonthOfYear
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December,
    }

    /// <summary>
    /// Corespondenta cu server - MultimediaDocumentType
    /// </summary>
    public enum MultimediaDocumentType
    {
        Unknown = 0,
        Pdf = 1,
        Img = 2,
        Avi = 3,
        Doc = 4,
        Ppt = 5,
        Xls = 6,
    }

    /// <summary>
    /// Stored as a byte.
    /// </summary>
    [Flags]
    public enum MultimediaPropertiesMask : byte
    {
        None = 0,
        Mandatory = 0x01,
        Countable = 0x02,
    }
    public enum NavigationContext
    {
        Main = 0,
        Customer = 1,
        Visit = 2,
    }
    [Flags]
    public enum OfferFeedbackProperties
    {
        None = 0,
        PriceFeedback = 1,
        DeliveryFeedback = 1 << 1,
    }
    public enum OfferStatuses
    {
        New = 1,
        Customer = 5,
        Updated = 9,
        Accepted = 13,
        Order = 15,
        Rejected = 20,
        Closed = 25,
    }
    public enum OpenCloseDayAction
    {
        None = 0,
        Close = 1,
        Open = 2,
        Reopen = 3,
        CloseAll = 4,
    }
    public enum Operation
    {
        Order = 1,
        Sale = 2,
        Return = 3,
        Supply = 4,
    }
    public enum OperationDetailType
    {
        Product = 0,
        Rebate = 1,
        Discount = 2,
    }
    /// <summary>
    /// Single-bit values from 1 to 1024.
    /// </summary>
    [Flags]
    public enum OperationExceptionsMask
    {
        None = 0,
        CustomerBlocked = 1,
        OwnerBlocked = 2,
        CreditUnavailable = 4,
        InvoicesNo = 8,
        OverdueDays = 16,
        OverdueNo = 32,
        DiscountsDerogation = 64,
        PaymentTermDerogation = 128,
        CreditLimit = 256,
        OwnerExtendedBlock = 512,
        OutOfRangePrice = 1024,

        /// <summary>
        /// Atentie: Ar trebui actualizata de fiecare data cand se modifica lista de exceptii
        /// </summary>
        CreditControllerMask = CustomerBlocked | OwnerBlocked | CreditUnavailable | InvoicesNo | OverdueDays | OverdueNo | CreditLimit | OwnerExtendedBlock,
    }
    /// <summary>
    /// All = Main | Retail = 3.
    /// </summary>
    [Flags]
    public enum OperationTypes
    {
        Main = 1,
        Retail = 1 << 1,
        All = Main | Retail,
    }
    public enum OrderDerogationMode
    {
        None = 0,
        Before = 1,
        After = 2,
    }
}
