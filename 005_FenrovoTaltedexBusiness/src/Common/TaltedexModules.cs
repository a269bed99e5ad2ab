/*
 * Declares six licensable modules. Each module is a singleton reached through
 * ApplicationModule<T>.Instance and is built with a name, a localized caption and a numeric code.
 * Features are created with CreateFeature from the same three kinds of values and exposed per
 * module by GetAvailableFeatures. Every feature code shown is a distinct single bit between 0x0002
 * and 0x040000. The non-zero module codes are single bits from 0x08000000 to 0x80000000, so they
 * do not overlap any feature code.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.Licensing;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Common
{
    public static class TaltedexModules
    {
        /// <summary>
        /// These strings match the names passed to each module's base constructor.
        /// </summary>
        public const string Sales = "Sales";
        public const string PreSales = "PreSales";
        public const string VanSales = "VanSales";
        public const string Merchandising = "Merchandising";
        public const string Receipts = "Receipts";
        public const string Supervisors = "Supervisors";

        /// <summary>
        /// A lazy iterator that yields the modules in a fixed order. Each enumeration reads the
        /// Instance properties again.
        /// </summary>
        public static IEnumerable<IApplicationModule> GetAll()
        {
            yield return ApplicationModule<SalesModule>.Instance;
            yield return ApplicationModule<PreSalesModule>.Instance;
            yield return ApplicationModule<VanSalesModule>.Instance;
            yield return ApplicationModule<MerchandisingModule>.Instance;
            yield return ApplicationModule<ReceiptsModule>.Instance;
            yield return ApplicationModule<SupervisorsModule>.Instance;
        }
    }

    /// <summary>
    /// Sales passes 0x0000 as its code, so unlike the other five modules it sets no bit.
    /// </summary>
    public class SalesModule : ApplicationModule<SalesModule>
    {
        /// <summary>
        /// Static readonly fields are initialized in declaration order the first time the type is
        /// used. Declaring a feature field alone does not list it; it must also be yielded from
        /// GetAvailableFeatures.
        /// </summary>
        public static readonly ApplicationFeature MessagesFeature = CreateFeature("Messages", Resources.SalesFeatures_Messages, 0x0002);
        public static readonly ApplicationFeature GPSFeature = CreateFeature("GPS", Resources.SalesFeatures_GPS, 0x0004);
        public static readonly ApplicationFeature SyncOnlineFeature = CreateFeature("SyncOnline", Resources.SalesFeatures_SyncOnline, 0x0008);
        public static readonly ApplicationFeature AssortmentsFeature = CreateFeature("Assortments", Resources.SalesFeatures_Assortments, 0x0010);
        public static readonly ApplicationFeature PromotionsFeature = CreateFeature("Promotions", Resources.SalesFeatures_Promotions, 0x0020);
        public static readonly ApplicationFeature CreditControllerFeature = CreateFeature("CreditController", Resources.SalesFeatures_CreditController, 0x0080);
        public static readonly ApplicationFeature TargetsFeature = CreateFeature("Targets", Resources.SalesFeatures_Targets, 0x0100);
        public static readonly ApplicationFeature CurrencyPricesFeature = CreateFeature("CurrencyPrices", Resources.SalesFeatures_CurrencyPrices, 0x0200);

        public SalesModule() : base("Sales", Resources.Modules_Sales, 0x0000)
        {
        }

        /// <summary>
        /// The yield order sets the order in which features are listed; here it matches the
        /// declaration order.
        /// </summary>
        protected override IEnumerable<ApplicationFeature> GetAvailableFeatures()
        {
            yield return MessagesFeature;
            yield return GPSFeature;
            yield return SyncOnlineFeature;
            yield return AssortmentsFeature;
            yield return PromotionsFeature;
            yield return CreditControllerFeature;
            yield return TargetsFeature;
            yield return CurrencyPricesFeature;
        }
    }
    public class PreSalesModule : ApplicationModule<PreSalesModule>
    {
        public static readonly ApplicationFeature DistributionFeature = CreateFeature("Distribution", Resources.PreSalesFeatures_Distribution, 0x0400);
        public static readonly ApplicationFeature OffersFeature = CreateFeature("Offers", Resources.PreSalesFeatures_Offers, 0x4000);
        public static readonly ApplicationFeature DerogationsFeature = CreateFeature("Derogations", Resources.PreSalesFeatures_Derogations, 0x010000);

        /// <summary>
        /// PreSales features use codes 0x0400, 0x4000 and 0x010000, which do not overlap any Sales
        /// or Merchandising feature code.
        /// </summary>
        public PreSalesModule() : base("PreSales", Resources.Modules_PreSales, 0x80000000)
        {
        }

        protected override IEnumerable<ApplicationFeature> GetAvailableFeatures()
        {
            yield return DistributionFeature;
            yield return OffersFeature;
            yield return DerogationsFeature;
        }
    }
    public class VanSalesModule : ApplicationModule<VanSalesModule>
    {
        public VanSalesModule() : base("VanSales", Resources.Modules_VanSales, 0x40000000)
        {
        }

        /// <summary>
        /// An empty sequence, so VanSales offers no separate features.
        /// </summary>
        protected override IEnumerable<ApplicationFeature> GetAvailableFeatures()
        {
            yield break;
        }
    }
    public class MerchandisingModule : ApplicationModule<MerchandisingModule>
    {
        public static readonly ApplicationFeature PromoCampaignsFeature = CreateFeature("PromoCampaigns", Resources.MerchandisingFeatures_PromoCampaigns, 0x0040);
        public static readonly ApplicationFeature QuestionnairesFeature = CreateFeature("Questionnaires", Resources.MerchandisingFeatures_Questionnaires, 0x0800);
        public static readonly ApplicationFeature PicturesFeature = CreateFeature("Pictures", Resources.MerchandisingFeatures_Pictures, 0x1000);
        public static readonly ApplicationFeature PresentationsFeature = CreateFeature("Presentations", Resources.MerchandisingFeatures_Presentations, 0x2000);
        public static readonly ApplicationFeature ObjectivesFeature = CreateFeature("Objectives", Resources.MerchandisingFeatures_Objectives, 0x8000);
        public static readonly ApplicationFeature AssetManagementFeature = CreateFeature("AssetManagement", Resources.MerchandisingFeatures_AssetManagement, 0x020000);
        public static readonly ApplicationFeature IRPicturesFeature = CreateFeature("IRPictures", Resources.MerchandisingFeatures_IRPictures, 0x040000);

        public MerchandisingModule() : base("Merchandising", Resources.Modules_Merchandising, 0x20000000)
        {
        }

        /// <summary>
        /// The listing order differs from the declaration order: PromoCampaigns is declared first
        /// but is yielded third.
        /// </summary>
        protected override IEnumerable<ApplicationFeature> GetAvailableFeatures()
        {
            yield return QuestionnairesFeature;
            yield return PicturesFeature;
            yield return PromoCampaignsFeature;
            yield return PresentationsFeature;
            yield return ObjectivesFeature;
            yield return AssetManagementFeature;
            yield return IRPicturesFeature;
        }
    }
    public class ReceiptsModule : ApplicationModule<ReceiptsModule>
    {
        public ReceiptsModule() : base("Receipts", Resources.Modules_Receipts, 0x10000000)
        {
        }

        /// <summary>
        /// Receipts, like VanSales and Supervisors, has no features of its own.
        /// </summary>
        protected override IEnumerable<ApplicationFeature> GetAvailableFeatures()
        {
            yield break;
        }
    }
    public class SupervisorsModule : ApplicationModule<SupervisorsModule>
    {
        public SupervisorsModule() : base("Supervisors", Resources.Modules_Supervisors, 0x08000000)
        {
        }

        /// <summary>
        /// An empty sequence, so Supervisors exposes only the module itself.
        /// </summary>
        protected override IEnumerable<ApplicationFeature> GetAvailableFeatures()
        {
            yield break;
        }
    }
}
