using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Tests.Business;
using Xunit;

namespace Fenrovo.Tests.Presenters
{
    /// <summary>
    /// What a promotion needs before an operation can apply it (PromotionInfoRowItem.CanBeApplied):
    /// its conditions reached and a bonus of its selected group taken, as the condition and bonus
    /// configurations count them. Promotion 1 of the sample data: buy 10 boxes of water (product 1,
    /// unit 2), get 1 box free; iterative.
    /// </summary>
    [Collection(PresentersOnSyncedDatabase.Name)]
    public class PromotionConfigurationTests
    {
        private const int WaterPromotionID = 1;

        private readonly SyncedDatabase _db;

        public PromotionConfigurationTests(SyncedDatabase db)
        {
            _db = db;
        }

        private UHeader PrepareOrder()
        {
            // Water is sold by the piece and by the box (sale units), so its promotion can be
            // offered; the promotions are evaluated afresh.
            _db.Execute("UPDATE [_ProductMeasureUnitLinks] SET [PropertiesMask] = [PropertiesMask] | 1 WHERE [ProductID] = 1;" +
                        "DELETE FROM [_VPromotionDepotLinks]; DELETE FROM [_VPromotionProducts];");
            ProductMeasureUnitInfoCache.Instance.Clear();

            UHeader header = UHeader.CreateNew();
            header.Main = true;
            header.DepotID = 1;
            header.CustomerID = 101;
            header.Date = DateTime.Today;
            // As an operation at the customer prepares them: the customer's groups, the promotions
            // they open, then the products of the document with their promotion flag.
            _db.Resolve<IExpressionManager>().PrepareCustomerExpressions(header.CustomerID);
            _db.Resolve<IPriceManager>().PreparePromotions(Operation.Order, header.DepotID, header.BankID, false);
            _db.Resolve<IProductManager>().PrepareUProducts(Operation.Order, header.DepotID, 0, 0, 0, header, null, false, true);
            return header;
        }

        [Fact]
        public void ASingleProductConditionIsReachedAtOnceAndGrowsWithTheCounter()
        {
            UHeader header = PrepareOrder();
            PromotionConditionInfo condition = PromotionInfo.GetByID(WaterPromotionID).Conditions.Single();
            var configuration = new PromotionConditionConfiguration(condition, 1, false, false);
            Assert.False(configuration.IsValid);

            configuration.TryInitialize(header, new List<int>());

            UPromotionConditionProduct water = Assert.Single(configuration.Products);
            Assert.Equal(condition.ProductID, water.ID);
            Assert.Equal(10m, configuration.ConditionValue);
            Assert.Equal(10m, configuration.CurrentConditionValue);
            Assert.True(configuration.IsValid);

            // Twice the promotion asks twice as much, and the picked quantity follows.
            configuration.SetCounter(2);
            Assert.Equal(20m, configuration.ConditionValue);
            Assert.Equal(20m, configuration.CurrentConditionValue);
            Assert.True(configuration.IsValid);

            // Edits go to a copy; the configuration keeps its own product.
            PromotionConditionConfiguration copy = configuration.DeepClone();
            copy.Products[0].Quantity = 1;
            Assert.False(copy.IsValid);
            Assert.True(configuration.IsValid);

            // A product another promotion already counts is not offered, so the condition fails.
            var taken = new PromotionConditionConfiguration(condition, 1, false, false);
            taken.TryInitialize(header, new List<int> { water.ID });
            Assert.Empty(taken.Products);
            Assert.False(taken.Validate(false, out string message));
            Assert.False(string.IsNullOrEmpty(message));
        }

        [Fact]
        public void AQuantityBonusIsTakenExactly()
        {
            UHeader header = PrepareOrder();
            PromotionInfo promotion = PromotionInfo.GetByID(WaterPromotionID);
            PromotionBonusInfo bonus = promotion.BonusGroups[0].Single();
            var configuration = new PromotionBonusConfiguration(bonus, 1, promotion.IsPackage, false);

            configuration.TryInitialize(header, null, new List<int>());

            UPromotionBonusProduct water = Assert.Single(configuration.Products);
            Assert.Equal(1m, configuration.BonusValue);
            Assert.Equal(1m, configuration.CurrentBonusValue);
            Assert.True(configuration.IsValid);

            // One box more than the bonus gives is refused; a quantity of 0 takes the product off.
            var row = new UPromotionBonusProductRowItem(water) { Used = true };
            row.Quantity = 2;
            configuration.Update(row, true);
            Assert.False(configuration.IsValid);
            row.Quantity = 0;
            configuration.Update(row, true);
            Assert.False(row.Used);
            Assert.Empty(configuration.Products);
        }

        [Fact]
        public void AUsedPromotionCanBeAppliedOnceItsConditionAndBonusAreConfigured()
        {
            UHeader header = PrepareOrder();
            var row = new PromotionInfoRowItem(PromotionInfo.GetByID(WaterPromotionID), false);
            Assert.False(row.CanBeApplied);

            // Not used: nothing is configured, so nothing can be applied.
            row.UpdateConfigurations(header, new List<int>(), new List<int>());
            Assert.False(row.CanBeApplied);

            row.Used = true;
            row.UpdateConfigurations(header, new List<int>(), new List<int>());
            Assert.True(row.AllConditionsValidated);
            Assert.True(row.CanBeApplied);
            Assert.Contains(row.GetConfiguredProducts(), p => p.ID == 1);

            // The counter reaches every configuration: 3 times the promotion is still applicable.
            row.Counter = 3;
            Assert.Equal(30m, row.GetConditionConfiguration(row.BusinessObject.Conditions.Single(), false).ConditionValue);
            Assert.True(row.CanBeApplied);
        }

        [Fact]
        public void ResettingTheCounterTakesFromPendingOnlyWhatWasCountedThere()
        {
            PrepareOrder();
            var row = new PromotionInfoRowItem(PromotionInfo.GetByID(WaterPromotionID), false);
            Assert.True(row.BusinessObject.HasStock);

            // Raised to 3 and reset before the stock is brought in line: nothing was pending yet.
            row.Counter = 3;
            row.ResetCounter();
            Assert.Equal(0, row.Pending);
            Assert.Equal(88, row.Available);

            // Restarted at 1, which the next stock update counts.
            row.UpdateStock();
            Assert.Equal(1, row.Pending);
        }
    }
}
