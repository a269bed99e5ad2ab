/*
 * Reads and prepares the pricing data a visit uses: exchange rates, discounts, promotions and
 * customer price lists, all through SQL on DataContext.Database. PreparePromotions and
 * PrepareVisitPriceOffers fill the visit tables, whose names start with _V, inside one transaction
 * each. The promotion side works in two stages: PreparePromotions loads the depot's priced
 * products into a lookup of product ID to (product ID, currency ID). It then passes that lookup to
 * IsPromotionApplicable, which checks conditions and bonuses through GetProductsWithPrice and
 * VerifyExchangeRate. The rows written this way are later read by GetCurrentVisitPromotionIDs and
 * removed by ClearPreparedPromotions, so preparation must run before reading and again after
 * clearing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework;

namespace Fenrovo.Taltedex.Business.Data
{
  /// <summary>
  /// Instance methods serve the IPriceManager contract; the internal static methods build or clear
  /// the visit tables and are called without an instance.
  /// </summary>
  internal class PriceManager : TaltedexManager, IPriceManager
  {
    /// <summary>
    /// Each distinct rate date appears once, newest first.
    /// </summary>
    public IList<DateTime> GetExchangeRatesDates()
    {
      return DataContext.Database.ExecuteList<DateTime>("SELECT DISTINCT [Date] FROM [_ExchangeRates] ORDER BY [Date] DESC");
    }

    public List<BankInfo> GetExchangeRatesBanks(PropertySortDescriptor sortDescriptor = null)
    {
      // Collects each bank ID that has at least one rate, then loads the matching BankInfo objects
      // in one filtered list call; the cast gives PropertyIn the non-generic IList it takes.
      IList<int> bankIDs = DataContext.Database.ExecuteList<int>("SELECT DISTINCT [BankID] FROM [_ExchangeRates]");
      return BankInfo.GetList(BankInfo.PropertyIn("ID", (System.Collections.IList)bankIDs), sortDescriptor);
    }

    public List<CurrencyInfo> GetExchangeRatesCurrencies(PropertySortDescriptor sortDescriptor = null)
    {
      IList<int> currencyIDs = DataContext.Database.ExecuteList<int>("SELECT DISTINCT [CurrencyID] FROM [_ExchangeRates]");
      return CurrencyInfo.GetList(CurrencyInfo.PropertyIn("ID", (System.Collections.IList)currencyIDs), sortDescriptor);
    }

    public decimal? GetLastExchangeRateValue(int currencyID, int bankID)
    {
      // Rows are ordered newest date first, so the first row read as the scalar is the latest rate
      // for this bank and currency; no date limit applies, and null comes back when the pair has
      // no rate.
      return
        DataContext.Database.ExecuteScalar<decimal?>(
          "SELECT [Value] FROM [_ExchangeRates] WHERE [BankID] = @bankID AND [CurrencyID] = @currencyID ORDER BY [Date] DESC",
          DataContext.Database.CreateParameter("bankID", DbType.Int32, bankID),
          DataContext.Database.CreateParameter("currencyID", DbType.Int32, currencyID));
    }

    public bool HasExchangeRates(DateTime date)
    {
      // Matches [Date] exactly, so a date carrying a time of day will only match rows stored with
      // that same time.
      return DataContext.Database.ExecuteScalar<int>("SELECT COUNT(*) FROM [_ExchangeRates] WHERE [Date] = @date", DataContext.Database.CreateParameter("date", DbType.DateTime, date)) > 0;
    }

    public IList<DiscountInfo> GetCurrentDiscounts()
    {
      List<DiscountInfo> discounts = new List<DiscountInfo>();

      // Keeps only discounts whose customer expression is listed for the current visit and whose
      // end date is today or later; no start date is checked.
      StringBuilder builder = new StringBuilder(DiscountInfo.GetSelectQuery());
      builder.AppendLine(" INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_Discounts].[CustomerExpressionID]");
      builder.AppendLine(" WHERE [_Discounts].[EndDate] >= @date");

      using (IDataReader reader = DataContext.Database.ExecuteReader(builder.ToString(), DataContext.Database.CreateParameter("date", DbType.DateTime, System.DateTime.Today)))
      {
        while (reader.Read())
          discounts.Add(DiscountInfo.CreateFromRecord(reader));
      }

      // Lazy properties are loaded only after the reader has been disposed, so the read loop does
      // nothing but build records.
      foreach (DiscountInfo discount in discounts)
        discount.LoadLazyProperties();

      return discounts;
    }

    public SortedList<int, string> GetDiscountsNames()
    {
      // The SortedList keeps the names ordered by ID.
      return new SortedList<int, string>(DataContext.Database.ExecuteDictionary<int, string>("SELECT [ID], [Name] FROM [_InfoDiscounts]"));
    }

    public SortedList<int, string> GetPromotionsNames()
    {
      return new SortedList<int, string>(DataContext.Database.ExecuteDictionary<int, string>("SELECT [ID], [Name] FROM [_InfoPromotions]"));
    }

    /// <summary>
    /// Marks which promotions and products are usable for one depot, bank and operation by writing
    /// _VPromotionDepotLinks and _VPromotionProducts. Later calls for the same triple do nothing
    /// until ClearPreparedPromotions removes the rows.
    /// </summary>
    public void PreparePromotions(Operation operation, int depotID, int bankID, bool hideProductsWithoutStock)
    {
      IList<int> usedPromotions =
        DataContext.Database.ExecuteList<int>("SELECT [PromotionID] FROM [_VPromotionDepotLinks] WHERE [DepotID] = @depotID AND [BankID] = @bankID AND [Operation] = @operation",
          DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID),
          DataContext.Database.CreateParameter("bankID", DbType.Int32, bankID),
          DataContext.Database.CreateParameter("operation", DbType.Int32, operation));

      // Any existing link row, including the -1 marker written below, shows that this triple was
      // already prepared, so the method returns without reading or writing anything.
      if (usedPromotions.Contains(-1) || usedPromotions.Count > 0)
        return;

      // Only promotions that are still running and match the current visit's customer expressions
      // are checked.
      IList<int> promotionIDs = this.GetActivePromotionsIDs(true);

      if (promotionIDs.Count == 0)
        return;

      IList<int> usablePromotions = new List<int>();
      IList<int> usableProducts = new List<int>();

      // Loads every candidate in one bulk call so the GetByID calls in the loop below can use the
      // loaded objects.
      PromotionInfo.LoadBulk(promotionIDs.ToArray());
      // One query gives the lookup that every applicability check reads, so prices are not queried
      // again for each condition or bonus.
      IDictionary<int, Tuple<int, int>> productsWithPrice = this.GetProductsWithPrice(operation, depotID, hideProductsWithoutStock);

      foreach (int promotionID in promotionIDs)
      {
        PromotionInfo promotionInfo = PromotionInfo.GetByID(promotionID);
        IList<int> productIDs;

        // A promotion counts only if all its conditions and at least one bonus can be met. Its
        // product IDs are merged without duplicates, and -1 stands for all products.
        if (this.IsPromotionApplicable(promotionInfo, operation, bankID, ref productsWithPrice, out productIDs))
        {
          usablePromotions.Add(promotionID);
          usableProducts.AddRangeUnique(productIDs);
        }
      }

      try
      {
        DataContext.Database.BeginTransaction();

        // With nothing usable, a single -1 row is still written, so the check at the top sees this
        // triple as prepared and does not work through every promotion again on the next call.
        if (usablePromotions.Count == 0)
          usablePromotions.Add(-1);

        using (DbCommand command = DataContext.Database.CreateSqlStringCommand("INSERT INTO [_VPromotionDepotLinks] ([PromotionID], [DepotID], [BankID], [Operation]) VALUES (@promotionID, @depotID, @bankID, @operation)"))
        {
          // The promotion ID parameter is created without a value and set on each pass of the
          // loop, so one command is reused for every insert.
          DataContext.Database.AddParameter(command, "promotionID", DbType.Int32);
          DataContext.Database.AddParameter(command, "depotID", DbType.Int32, depotID);
          DataContext.Database.AddParameter(command, "bankID", DbType.Int32, bankID);
          DataContext.Database.AddParameter(command, "operation", DbType.Int32, operation);

          foreach (int promotionID in usablePromotions)
          {
            command.Parameters["@promotionID"].Value = promotionID;
            DataContext.Database.ExecuteNonQuery(command);
          }
        }

        // No product rows are written when no promotion added any; the depot links alone then
        // record the outcome.
        if (usableProducts.Count > 0)
        {
          using (DbCommand command = DataContext.Database.CreateSqlStringCommand("INSERT INTO [_VPromotionProducts] ([ProductID], [DepotID], [BankID], [Operation]) VALUES (@productID, @depotID, @bankID, @operation)"))
          {
            DataContext.Database.AddParameter(command, "productID", DbType.Int32);
            DataContext.Database.AddParameter(command, "depotID", DbType.Int32, depotID);
            DataContext.Database.AddParameter(command, "bankID", DbType.Int32, bankID);
            DataContext.Database.AddParameter(command, "operation", DbType.Int32, operation);

            foreach (int productID in usableProducts)
            {
              command.Parameters["@productID"].Value = productID;
              DataContext.Database.ExecuteNonQuery(command);
            }
          }
        }

        DataContext.Database.CommitTransaction();
      }
      catch (Exception)
      {
        // Either rows for both tables are stored, or a failure rolls all of them back and rethrows
        // the original exception.
        DataContext.Database.RollbackTransaction();
        throw;
      }
    }

    /// <summary>
    /// Returns promotions whose end date is today or later, with no start date check.
    /// forCurrentVisit adds an inner join that keeps only promotions whose customer expression is
    /// listed for the current visit.
    /// </summary>
    public IList<int> GetActivePromotionsIDs(bool forCurrentVisit)
    {
      StringBuilder builder = new StringBuilder("SELECT [_Promotions].[ID] FROM [_Promotions] ");

      if (forCurrentVisit)
        builder.Append("INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_Promotions].[CustomerExpressionID] ");

      builder.Append("WHERE [_Promotions].[EndDate] >= @date");

      DbParameter parameter = DataContext.Database.CreateParameter("date", DbType.DateTime, System.DateTime.Today);
      return DataContext.Database.ExecuteList<int>(builder.ToString(), parameter);
    }

    public IList<int> GetCurrentVisitPromotionIDs(Operation operation, int depotID, int bankID)
    {
      DbParameter depotParameter = DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID);
      DbParameter bankParameter = DataContext.Database.CreateParameter("bankID", DbType.Int32, bankID);
      DbParameter operationParameter = DataContext.Database.CreateParameter("operation", DbType.Int32, operation);

      // Reads the prepared links for the triple and keeps only promotions with TotalQuantity 0 or
      // with Quantity above Granted. The inner join on [_Promotions] drops the -1 marker row
      // unless a promotion has that ID.
      return DataContext.Database.ExecuteList<int>(@"SELECT [_VPromotionDepotLinks].[PromotionID] FROM [_VPromotionDepotLinks] 
                  INNER JOIN [_Promotions] ON [_Promotions].[ID] = [_VPromotionDepotLinks].[PromotionID]
                  WHERE [_VPromotionDepotLinks].[DepotID] = @depotID AND [_VPromotionDepotLinks].[BankID] = @bankID AND [_VPromotionDepotLinks].[Operation] = @operation
                        AND ([_Promotions].[TotalQuantity] = 0 OR ([_Promotions].[TotalQuantity] <> 0 AND [_Promotions].[Quantity] > [_Promotions].[Granted]))",
        depotParameter, bankParameter, operationParameter);
    }

    /// <summary>
    /// Returns a count per promotion for orders or sales on the calendar day of date. The SQL comes
    /// from the order or sale manager with a Date() filter on that document's date column.
    /// </summary>
    public IDictionary<int, int> GetAppliedPromotionsCount(Operation operation, System.DateTime date)
    {
      string sql;

      switch (operation)
      {
        case Operation.Order:
          sql = OrderManager.GetOrdersAppliedPromotionsQuery("Date([_Orders].[OrderDate]) = Date(@date)");
          break;
        case Operation.Sale:
          sql = SaleManager.GetSalesAppliedPromotionsQuery("Date([_Sales].[SaleDate]) = Date(@date)", true);
          break;
        default:
          // Operations other than Order and Sale have no applied-promotions query, so they throw.
          throw new BugCheckException("Invalid operation type");
      }

      return DataContext.Database.ExecuteDictionary<int, int>(sql, DataContext.Database.CreateParameter("date", DbType.DateTime, date));
    }
        
    /// <summary>
    /// Sums the promotion counters on unfinished documents. The optional filters leave out one
    /// document header or keep only headers from one calendar day.
    /// </summary>
    public IDictionary<int, int> GetPendingPromotionsCount(Operation operation, System.DateTime? date = null, int? excludedUHeaderID = null)
    {
      // The inner query takes the highest counter per header and promotion, so several detail
      // lines of one document count once; the outer query sums over documents. For example,
      // promotion 5 at counter 2 on two lines of document A and 1 on document B gives 2 + 1 = 3.
      // The unfinished-documents clause fills {0}, so both optional fragments start with AND.
      string sql = string.Format(@"SELECT [Promo].[PromotionID], SUM([Promo].[Counter]) AS [TotalCounter]
                  FROM
                    (SELECT [_UHeaders].[ID], [_UDetailPromotionBonusLinks].[PromotionID], MAX([_UDetailPromotionBonusLinks].[Counter]) AS [Counter]
                    FROM [_UDetailPromotionBonusLinks]
                    INNER JOIN [_UDetails] ON [_UDetails].[ID] = [_UDetailPromotionBonusLinks].[UDetailID]
                    INNER JOIN [_UHeaders] ON [_UHeaders].[ID] = [_UDetails].[UHeaderID]
                    WHERE {0} {1} {2}
                    GROUP BY [_UHeaders].[ID], [_UDetailPromotionBonusLinks].[PromotionID]) AS [Promo]
                GROUP BY [Promo].[PromotionID]",
        DocumentManager.GetUnfinishedDocumentsWhereClause(operation, OperationTypes.All),
        excludedUHeaderID.HasValue ? " AND [_UHeaders].[ID] <> @excludedUHeaderID" : string.Empty,
        date.HasValue ? "AND Date([_UHeaders].[Date]) = Date(@date)" : string.Empty);

      // Parameters stay null when neither filter is given, and each one is added only when its
      // fragment is in the SQL.
      List<DbParameter> parameters = null;

      if (excludedUHeaderID.HasValue || date.HasValue)
      {
        parameters = new List<DbParameter>();
        
        if (excludedUHeaderID.HasValue)
          parameters.Add(DataContext.Database.CreateParameter("excludedUHeaderID", DbType.Int32, excludedUHeaderID.Value));
        
        if (date.HasValue)
          parameters.Add(DataContext.Database.CreateParameter("date", DbType.DateTime, date));
      }

      return DataContext.Database.ExecuteDictionary<int, int>(sql, parameters == null ? null : parameters.ToArray());
    }

    public IList<T> GetUPromotionProducts<T>(int productExpressionID, bool isRetail, bool hideProductsWithoutStock)
      where T : UPromotionProduct<T>
    {
      List<T> products = new List<T>();
      StringBuilder builder = new StringBuilder(UProduct.GetSelectQuery());

      if (ExpressionInfo.AllProducts.ID != productExpressionID)
      {
        builder.Append(" INNER JOIN [_ExpressionProductLinks] ON [_ExpressionProductLinks].[ProductID] = [_UProducts].[ProductID]");
        builder.Append(" WHERE [_ExpressionProductLinks].[ExpressionID] = @expressionID AND [_UProducts].[HasPromotion] = 1");
      }
      else
      {
        builder.Append(" WHERE [_UProducts].[HasPromotion] = 1");
      }

      // The stock clause starts with AND, so it can only follow the WHERE already built on both
      // branches above.
      if (hideProductsWithoutStock)
        builder.Append(GetHideProductsWithoutStockWhereClause(true, "_UProducts"));

      using (DbCommand command = DataContext.Database.CreateSqlStringCommand(builder.ToString()))
      {
        if (ExpressionInfo.AllProducts.ID != productExpressionID)
          DataContext.Database.AddParameter(command, "expressionID", DbType.Int32, productExpressionID);

        using (IDataReader reader = DataContext.Database.ExecuteReader(command))
        {
          while (reader.Read())
            products.Add(UPromotionProductFactory.Instance.CreateFrom<T>(UProduct.CreateFromRecord(reader), isRetail));
        }
      }

      return products;
    }

    /// <summary>
    /// Vandable products are read from [_UProducts] in one IN query and kept only if HasPromotion
    /// is set. POSM products are built straight from their ProductInfo with the operation. In the
    /// result the vandable products come first, then the POSMs in input order.
    /// </summary>
    public IList<T> GetUPromotionProducts<T>(Operation operation, IList<ProductInfo> products, bool isRetail, bool hideProductsWithoutStock) where T : UPromotionProduct<T>
    {
      List<T> promotionProducts = new List<T>();

      int[] productIDs = products.Where(p => p.ProductType == ProductType.Vandable).Select(p => p.ID).ToArray();

      // With no vandable products the query is skipped, so a list of POSMs alone still gets
      // processed below.
      if (!productIDs.IsNullOrEmpty())
      {
        StringBuilder builder = new StringBuilder(UProduct.GetSelectQuery());
        builder.AppendFormat(" WHERE [_UProducts].[ProductID] IN ({0}) AND [_UProducts].[HasPromotion] = 1", TypeHelper.GetValuesList(productIDs, -1));

        if (hideProductsWithoutStock)
          builder.Append(GetHideProductsWithoutStockWhereClause(true, "_UProducts"));

        using (IDataReader reader = DataContext.Database.ExecuteReader(builder.ToString()))
        {
          while (reader.Read())
            promotionProducts.Add(UPromotionProductFactory.Instance.CreateFrom<T>(UProduct.CreateFromRecord(reader), isRetail));
        }
      }

      foreach (ProductInfo posm in products.Where(p => p.ProductType == ProductType.POSM))
      {
        T product = UPromotionProductFactory.Instance.CreateFrom<T>(posm, isRetail, operation);
        
        if (hideProductsWithoutStock)
        {
          // Checks stock in memory with the same setting that
          // GetHideProductsWithoutStockWhereClause uses in SQL: total stock when
          // HideProductsBasedOnTotalStock is set, the product's own stock otherwise.
          bool hasStock = ApplicationContext.Current.GetSetting<bool>("HideProductsBasedOnTotalStock", false)
            ? product.InnerProduct.TotalStock > decimal.Zero
            : product.Stock > decimal.Zero;

          if (!hasStock)
            continue;
        }

        promotionProducts.Add(product);
      }

      return promotionProducts;
    }

    /// <summary>
    /// Empties the four visit price tables without opening a transaction of its own.
    /// PrepareVisitPriceOffers calls it inside its transaction, so the delete and the refill commit
    /// or roll back together.
    /// </summary>
    internal static void ClearVisitPriceOffers()
    {
        DataContext.Database.ExecuteNonQuery("DELETE FROM [_VPriceOffers]");
        DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomListDetails]");
        DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomListExpressionProductLinks]");
        DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomLists]");
    }
    
    /// <summary>
    /// Rebuilds the customer's price offers for today in five steps. First the active custom lists
    /// are copied, then their product expressions are expanded, then candidate prices are listed,
    /// and finally one offer is kept per product.
    /// </summary>
    internal static void PrepareVisitPriceOffers(int customerID)
    {
      try
      {
        DataContext.Database.BeginTransaction();

        PriceManager.ClearVisitPriceOffers();

        // A list can qualify in two ways: directly for this customer, with HasCustomerExpression
        // 0, or through a customer expression listed for the visit, with 1. Either way it must
        // cover today. UNION drops exact duplicate rows, but a list found both ways differs in the
        // flag, so it is kept twice.
        DataContext.Database.ExecuteNonQuery(@"
                    INSERT INTO [_VCustomLists]([ID], [StartDate], [DepotID], [ReferencePrice], [HasCustomerExpression], [Exclusive])
                    SELECT [ID], [StartDate], [DepotID], [ReferencePrice], 0 AS [HasCustomerExpression], [Exclusive] FROM [_CustomLists]
                    WHERE [_CustomLists].[CustomerID] = @customerID AND [_CustomLists].[StartDate] <= @date AND [_CustomLists].[EndDate] >= @date
                    UNION
                    SELECT [ID], [StartDate], [DepotID], [ReferencePrice], 1 AS [HasCustomerExpression], [Exclusive] FROM [_CustomLists]
                    INNER JOIN [_VCustomerExpressions] ON [_VCustomerExpressions].[ExpressionID] = [_CustomLists].[CustomerExpressionID]
                    WHERE [_CustomLists].[StartDate] <= @date AND [_CustomLists].[EndDate] >= @date
                ",
          DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID),
          DataContext.Database.CreateParameter("date", DbType.DateTime, DateTime.Today));

        // Expands each list's product expressions into product links. Expression -1 is linked to
        // every product that has a price in the list's depot.
        DataContext.Database.ExecuteNonQuery(@"
                    INSERT INTO [_VCustomListExpressionProductLinks]([ExpressionID], [ProductID])
                    SELECT [ProductExpressionID] AS [ExpressionID], [ProductID] FROM [_VCustomLists]
                    INNER JOIN [_CustomListProductExpressions]
                        ON [_CustomListProductExpressions].[CustomListID] = [_VCustomLists].[ID]
                    INNER JOIN [_ExpressionProductLinks]
                        ON [_ExpressionProductLinks].[ExpressionID] = [_CustomListProductExpressions].[ProductExpressionID]
                    UNION 
                    SELECT -1 AS [ExpressionID], [ProductID] FROM [_VCustomLists]
                    INNER JOIN [_CustomListProductExpressions] ON [_CustomListProductExpressions].[CustomListID] = [_VCustomLists].[ID]
                    INNER JOIN [_Prices] ON [_Prices].[DepotID] = [_VCustomLists].[DepotID]
                    WHERE [_CustomListProductExpressions].[ProductExpressionID] = -1
                ");

        // Writes candidates for customer-specific lists: explicit detail prices, plus prices
        // derived from the depot price, where ReferencePrice 2 uses [Price] and any other value
        // uses [EntryPrice], times (1 + [Percent]) and rounded to the default currency precision.
        // The 0.000001 pushes exact halves up: 4.10 * 1.5 = 6.15 becomes 6.150001 and rounds to
        // 6.2 at precision 1.
        DataContext.Database.ExecuteNonQuery(String.Format(@"
                    INSERT INTO [_VCustomListDetails]([ProductID], [Price], [VAT], [CurrencyID], [CustomListID], [Exclusive], [StartDate], [Position])
                    SELECT [_CustomListDetails].[ProductID], [_CustomListDetails].[Price], [_CustomListDetails].[VAT], [_CustomListDetails].[CurrencyID], 
                        [_VCustomLists].[ID], [_VCustomLists].[Exclusive], [_VCustomLists].[StartDate], 0 AS [Position]
                    FROM [_CustomListDetails]
                    INNER JOIN [_VCustomLists] ON [_VCustomLists].[ID] = [_CustomListDetails].[CustomListID]
                    WHERE [_VCustomLists].[HasCustomerExpression] = 0
                    UNION
                    SELECT [_Prices].[ProductID], ROUND((CASE WHEN [ReferencePrice] = 2 THEN [Price] ELSE [EntryPrice] END) * (1 + [Percent]) + 0.000001, {0}) AS [Price],
                        [_Prices].[VAT], [_Prices].[CurrencyID], [_VCustomLists].[ID], [_VCustomLists].[Exclusive], [_VCustomLists].[StartDate], [_CustomListProductExpressions].[Position]
                    FROM [_VCustomLists]
                    INNER JOIN [_CustomListProductExpressions] ON [_CustomListProductExpressions].[CustomListID] = [_VCustomLists].[ID]
                    INNER JOIN [_VCustomListExpressionProductLinks] ON [_VCustomListExpressionProductLinks].[ExpressionID] = [_CustomListProductExpressions].[ProductExpressionID]
                    INNER JOIN [_Prices] ON [_Prices].[DepotID] = [_VCustomLists].[DepotID] AND [_Prices].[ProductID] = [_VCustomListExpressionProductLinks].[ProductID]                        
                    WHERE [_VCustomLists].[HasCustomerExpression] = 0
                    ORDER BY [ProductID], [StartDate] DESC, [ID] DESC, [Position] ASC
                ", ApplicationContext.Current.DefaultCurrency.Precision));

        // Same query for lists found through a customer expression. Because these rows are
        // inserted after the customer-specific ones, they follow them in the table even though the
        // ORDER BY within each batch is the same.
        DataContext.Database.ExecuteNonQuery(String.Format(@"
                    INSERT INTO [_VCustomListDetails]([ProductID], [Price], [VAT], [CurrencyID], [CustomListID], [Exclusive], [StartDate], [Position])
                    SELECT [_CustomListDetails].[ProductID], [_CustomListDetails].[Price], [_CustomListDetails].[VAT], [_CustomListDetails].[CurrencyID], 
                        [_VCustomLists].[ID], [_VCustomLists].[Exclusive], [_VCustomLists].[StartDate], 0 AS [Position]
                    FROM [_CustomListDetails]
                    INNER JOIN [_VCustomLists] ON [_VCustomLists].[ID] = [_CustomListDetails].[CustomListID]
                    WHERE [_VCustomLists].[HasCustomerExpression] = 1
                    UNION
                    SELECT [_Prices].[ProductID], ROUND((CASE WHEN [ReferencePrice] = 2 THEN [Price] ELSE [EntryPrice] END) * (1 + [Percent]) + 0.000001, {0}) AS [Price],
                        [_Prices].[VAT], [_Prices].[CurrencyID], [_VCustomLists].[ID], [_VCustomLists].[Exclusive], [_VCustomLists].[StartDate], [_CustomListProductExpressions].[Position]
                    FROM [_VCustomLists]
                    INNER JOIN [_CustomListProductExpressions] ON [_CustomListProductExpressions].[CustomListID] = [_VCustomLists].[ID]
                    INNER JOIN [_VCustomListExpressionProductLinks] ON [_VCustomListExpressionProductLinks].[ExpressionID] = [_CustomListProductExpressions].[ProductExpressionID]
                    INNER JOIN [_Prices] ON [_Prices].[DepotID] = [_VCustomLists].[DepotID] AND [_Prices].[ProductID] = [_VCustomListExpressionProductLinks].[ProductID]                        
                    WHERE [_VCustomLists].[HasCustomerExpression] = 1
                    ORDER BY [ProductID], [StartDate] DESC, [ID] DESC, [Position] ASC
                ", ApplicationContext.Current.DefaultCurrency.Precision));

        // Keeps, for each product, the row with the lowest [ID] in [_VCustomListDetails]. If [ID]
        // grows with each insert, that is the first row written: a customer-specific list before
        // an expression-matched one, then the newest start date, the highest list ID and the
        // lowest position.
        DataContext.Database.ExecuteNonQuery(@"
                    INSERT INTO [_VPriceOffers]([ProductID], [Price], [VAT], [CurrencyID], [CustomListID], [Exclusive])
                    SELECT t1.[ProductID], t1.[Price], t1.[VAT], t1.[CurrencyID], t1.[CustomListID], t1.[Exclusive] FROM [_VCustomListDetails] t1
                    INNER JOIN (SELECT [ProductID], MIN([ID]) AS [FirstID] FROM [_VCustomListDetails] GROUP BY [ProductID]) t2
                        ON t2.[FirstID] = t1.[ID]
                ");

        DataContext.Database.CommitTransaction();
      }
      catch (Exception)
      {
        DataContext.Database.RollbackTransaction();
        throw;
      }
    }
    
    /// <summary>
    /// Clears product rows before depot links. A null operation empties both tables; otherwise only
    /// rows of that operation are removed.
    /// </summary>
    internal static void ClearPreparedPromotions(Operation? operation = null)
    {
      ClearPreparedPromotionsTable("_VPromotionProducts", operation);
      ClearPreparedPromotionsTable("_VPromotionDepotLinks", operation);
    }

    private static void ClearPreparedPromotionsTable(string tableName, Operation? operation)
    {
      if (operation.HasValue)
      {
        DataContext.Database.ExecuteNonQuery("DELETE FROM [" + tableName + "] WHERE [Operation] = @operation",
          DataContext.Database.CreateParameter("operation", DbType.Int32, operation));
      }
      else
      {
        DataContext.Database.ExecuteNonQuery("DELETE FROM [" + tableName + "]");
      }
    }

    /// <summary>
    /// Changes Granted only for promotions with TotalQuantity above zero; others have no stock to
    /// track. Down subtracts the count and any other mode adds it: Granted 10 with 3 Down becomes
    /// 7, then CommitGranted stores it.
    /// </summary>
    internal static void UpdatePromotionsStock(IDictionary<int, int> promotionsStock, StockUpdateMode stockUpdateMode)
    {
      foreach (KeyValuePair<int, int> keyValue in promotionsStock)
      {
        PromotionInfo promotionInfo = PromotionInfo.GetByID(keyValue.Key);

        if (promotionInfo.TotalQuantity > 0)
        {
          promotionInfo.Granted += keyValue.Value * (stockUpdateMode == StockUpdateMode.Down ? -1 : 1);
          PromotionInfo.CommitGranted(promotionInfo);
        }
      }
    }

    /// <summary>
    /// Gives an AND fragment to append after an existing WHERE, or an empty string when hiding is
    /// off. With table "_UProducts" it gives " AND [_UProducts].[TotalStock] &gt; 0" when
    /// HideProductsBasedOnTotalStock is set, else " AND [_UProducts].[Stock] &gt; 0".
    /// </summary>
    internal static string GetHideProductsWithoutStockWhereClause(bool hideProductsWithoutStock, string tableName = "_Prices")
    {
      if (!hideProductsWithoutStock)
        return string.Empty;

      return string.Format(" AND [{0}].[{1}Stock] > 0", tableName, ApplicationContext.Current.GetSetting<bool>("HideProductsBasedOnTotalStock", false) ? "Total" : string.Empty); 
    }

    #region private

    /// <summary>
    /// Checks every condition first and then looks for at least one usable bonus. It returns true
    /// with the merged product IDs, or false with the list cleared. The ref lookup is only read
    /// here, never replaced.
    /// </summary>
    private bool IsPromotionApplicable(PromotionInfo promotionInfo, Operation operation, int bankID, ref IDictionary<int, Tuple<int, int>> productsWithPriceCache, out IList<int> productIDs)
    {
      productIDs = new List<int>();
      
      bool applicable = true;

      foreach (PromotionConditionInfo conditionInfo in promotionInfo.Conditions)
      {
        IList<int> currentProductIDs = new List<int>();

        if (conditionInfo.ProductExpressionID.HasValue)
        {
          // AllProducts needs no price check and is recorded as the -1 marker.
          if (conditionInfo.ProductExpression == ExpressionInfo.AllProducts)
          {
            currentProductIDs.AddUnique(-1);
          }
          else
          {
            // An expression whose elements have no price in the lookup makes the promotion
            // unusable.
            IList<int> productsWithPrice = this.GetProductsWithPrice(ref productsWithPriceCache, conditionInfo.ProductExpression.Elements.ToArray());

            if (productsWithPrice.IsNullOrEmpty())
            {
              applicable = false;
              break;
            }

            currentProductIDs.AddRangeUnique(productsWithPrice);
          }
        }
        else
        {
          // Only vandable products count toward a condition. With none, GetProductsWithPrice
          // returns null, which IsNullOrEmpty also catches.
          IList<int> productsWithPrice = this.GetProductsWithPrice(ref productsWithPriceCache, conditionInfo.Products.Where(p => p.ProductType == ProductType.Vandable).Select(p => p.ID).ToArray());

          if (productsWithPrice.IsNullOrEmpty())
          {
            applicable = false;
            break;
          }

          // The measure unit, exchange rate and base-unit checks run only when exactly one product
          // of the condition is priced; with two or more they are skipped.
          if (productsWithPrice.Count == 1)
          {
            if (conditionInfo.ConditionType == PromotionConditionType.Quantity && (ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productsWithPrice[0], conditionInfo.MeasureUnitID.Value) == null || !ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productsWithPrice[0], conditionInfo.MeasureUnitID.Value).IsSaleUnit))
            {
              applicable = false;
              break;
            }

            // The key is surely in the lookup, because GetProductsWithPrice returns only IDs found
            // there.
            if (!this.VerifyExchangeRate(operation, productsWithPriceCache[productsWithPrice[0]], bankID))
            {
              applicable = false;
              break;
            }

            if (conditionInfo.ConditionType == PromotionConditionType.Quantity && conditionInfo.Products.Any(p => p.MeasureUnitID == conditionInfo.MeasureUnitID && p.ShouldIgnoreBaseMeasureUnit))
            {
              applicable = false;
              break;
            }
          }

          currentProductIDs.AddRangeUnique(productsWithPrice);
        }

        // extra products
        PromotionExtraConditionInfo globalExtraConditionInfo = conditionInfo.ExtraConditions.FindGlobalCondition();

        // A global extra condition skips the per-product extra checks below. When it is a quantity
        // condition, every product of the condition must have its measure unit defined.
        if (globalExtraConditionInfo != null)
        {
          if (globalExtraConditionInfo.ConditionType == PromotionConditionType.Quantity && conditionInfo.Products.Any(p => ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(p.ID, globalExtraConditionInfo.MeasureUnitID.Value) == null))
          {
            applicable = false;
            break;
          }

          productIDs.AddRangeUnique(currentProductIDs);
          continue;
        }

        int[] extraConditionsProductIDs = conditionInfo.GetExtraConditionsProducts().Select(p => p.ID).ToArray();
        // Null here means there are no extra condition products, so the checks are skipped.
        // Otherwise every extra product must be priced, or the counts differ.
        IList<int> extraConditionsWithPrice = this.GetProductsWithPrice(ref productsWithPriceCache, extraConditionsProductIDs);

        if (extraConditionsWithPrice != null)
        {
          if (extraConditionsProductIDs.Length != extraConditionsWithPrice.Count)
          {
            applicable = false;
            break;
          }

          foreach (var extraCondition in conditionInfo.ExtraConditions)
          {
            if (extraCondition.ConditionType == PromotionConditionType.Quantity)
            {
              if (conditionInfo.ConditionType == PromotionConditionType.Quantity && (ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(extraCondition.ProductID.Value, conditionInfo.MeasureUnitID.Value) == null || !this.VerifyExchangeRate(operation, productsWithPriceCache[extraCondition.ProductID.Value], bankID)))
              {
                applicable = false;
                // These breaks leave only the loop over extra conditions. applicable stays false,
                // so the outer loop goes on and the method still returns false after it.
                break;
              }

              if (extraCondition.Product.MeasureUnitID == extraCondition.MeasureUnitID && extraCondition.Product.ShouldIgnoreBaseMeasureUnit)
              {
                applicable = false;
                break;
              }
            }
          }
        }

        productIDs.AddRangeUnique(currentProductIDs);
      }

      if (!applicable)
      {
        // Cleared so a caller never gets product IDs from a promotion that was rejected.
        productIDs.Clear();
        return false;
      }

      bool foundBonusProduct = false;

      foreach (PromotionBonusGroup bonusGroup in promotionInfo.BonusGroups)
      {
        foreach (PromotionBonusInfo bonus in bonusGroup)
        {
          if (bonus.ProductExpressionID.HasValue)
          {
            // An AllProducts bonus always counts as found and adds -1, whatever the prices.
            if (bonus.ProductExpression == ExpressionInfo.AllProducts)
            {
              if (!productIDs.Contains(-1))
                productIDs.AddUnique(-1);

              if (!foundBonusProduct)
                foundBonusProduct = true;
            }
            else
            {
              IList<int> productsWithPrice = this.GetProductsWithPrice(ref productsWithPriceCache, bonus.ProductExpression.Elements.ToArray());

              if (!productsWithPrice.IsNullOrEmpty())
              {
                productIDs.AddRangeUnique(productsWithPrice);

                if (!foundBonusProduct)
                  foundBonusProduct = true;
              }
            }
          }
          else
          {
            int[] bonusProductIDs = bonus.Products.Where(p => p.ProductType == ProductType.Vandable).Select(p => p.ID).ToArray();
            IList<int> productsWithPrice = this.GetProductsWithPrice(ref productsWithPriceCache, bonusProductIDs);

            if (!productsWithPrice.IsNullOrEmpty())
            {
              // A quantity bonus accepts a priced product only if the bonus unit is a sale unit of
              // that product and is not its base unit marked ShouldIgnoreBaseMeasureUnit. Other
              // bonus types accept every priced product.
              if (bonus.BonusType == PromotionBonusType.Quantity)
              {
                foreach (int productWithPrice in productsWithPrice)
                {
                  // First cannot fail, since productsWithPrice holds only IDs taken from
                  // bonus.Products.
                  ProductInfo product = bonus.Products.First(x => x.ID == productWithPrice);

                  if (ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productWithPrice, bonus.MeasureUnitID.Value) != null
                    && ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(productWithPrice, bonus.MeasureUnitID.Value).IsSaleUnit
                    && (product.MeasureUnitID != bonus.MeasureUnitID || !product.ShouldIgnoreBaseMeasureUnit))
                  {
                    productIDs.AddUnique(productWithPrice);

                    if (!foundBonusProduct)
                      foundBonusProduct = true;
                  }
                }
              }
              else
              {
                productIDs.AddRangeUnique(productsWithPrice);

                if (!foundBonusProduct)
                  foundBonusProduct = true;
              }
            }
            else
            {
              // POSM products are tried only when no vandable bonus product was priced and no
              // bonus has been found yet, so the order of bonus groups matters.
              int[] posmIDs = bonus.Products.Where(p => p.ProductType == ProductType.POSM).Select(p => p.ID).ToArray();

              if (!foundBonusProduct && posmIDs.Length > 0)
              {
                if (operation == Operation.Sale)
                {
                  // For a sale, each POSM needs employee stock and passes the same unit checks as
                  // a quantity bonus. For an order, POSMs count as found without any check, and
                  // their IDs are not added.
                  IList<int> posmsWithStock = this.GetPOSMsWithStock(posmIDs);

                  foreach (int posm in posmIDs.Where(p => posmsWithStock.Contains(p)))
                  {
                    ProductInfo product = bonus.Products.First(x => x.ID == posm);

                    if (ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(posm, bonus.MeasureUnitID.Value) != null
                      && ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(posm, bonus.MeasureUnitID.Value).IsSaleUnit
                      && (product.MeasureUnitID != bonus.MeasureUnitID || !product.ShouldIgnoreBaseMeasureUnit))
                    {
                      productIDs.AddUnique(posm);
                      foundBonusProduct = true;
                    }
                  }
                }
                else
                {
                  foundBonusProduct = true;
                }
              }
            }
          }
        }
      }

      if (!foundBonusProduct)
      {
        productIDs.Clear();
        return false;
      }

      return true;
    }

    /// <summary>
    /// Builds the lookup of product ID to (product ID, currency ID) for a depot. Orders use depot
    /// prices, filtered by the stock clause when onlyWithStock is set. Sales also require employee
    /// stock with Quantity minus Damaged above zero, and onlyWithStock is ignored. ToDictionary
    /// throws if a product ID comes back twice.
    /// </summary>
    private SortedList<int, Tuple<int, int>> GetProductsWithPrice(Operation operation, int depotID, bool onlyWithStock)
    {
      bool isOrder = operation == Operation.Order;

      string sql = string.Format(@"
                SELECT [_Prices].[ProductID], [_Prices].[CurrencyID] FROM [_Prices]
                {0}
                WHERE [_Prices].[DepotID] = @depotID {1}
                ORDER BY [_Prices].[ProductID]
            ",
        isOrder ? string.Empty : "INNER JOIN [_EmployeeStocks] ON [_EmployeeStocks].[ProductID] = [_Prices].[ProductID]",
        isOrder ? GetHideProductsWithoutStockWhereClause(onlyWithStock, "_Prices") : "AND [_EmployeeStocks].[Quantity] - [_EmployeeStocks].[Damaged] > 0");

      return new SortedList<int, Tuple<int, int>>(DataContext.Database.ExecuteTupleList<int, int>(sql, DataContext.Database.CreateParameter("depotID", DbType.Int32, depotID)).ToDictionary(x => x.Item1, x => x));
    }

    /// <summary>
    /// Returns null for a null or empty input, else the input IDs that are keys of the lookup, in
    /// input order. Duplicates in the input stay duplicated.
    /// </summary>
    private IList<int> GetProductsWithPrice(ref IDictionary<int, Tuple<int, int>> productsWithPrice, int[] productIDs)
    {
      if (productIDs.IsNullOrEmpty())
        return null;

      IList<int> productsWithPricePart = new List<int>();

      foreach (int productID in productIDs)
      {
        if (productsWithPrice.ContainsKey(productID))
          productsWithPricePart.Add(productID);
      }

      return productsWithPricePart;
    }

    private IList<int> GetPOSMsWithStock(int[] posmIDs)
    {
      // Stock here means Quantity minus Damaged above zero.
      string sql = string.Format("SELECT [ProductID] FROM [_EmployeeStocks] WHERE [ProductID] IN ({0}) AND [Quantity] - [Damaged] > 0", TypeHelper.GetValuesList(posmIDs));
      return DataContext.Database.ExecuteList<int>(sql);
    }

    /// <summary>
    /// True when the product's currency can be converted. The default currency counts as rate 1,
    /// and so does a null tuple. Item2 is a plain int, so the null test fails only when the tuple
    /// itself is null.
    /// </summary>
    private bool VerifyExchangeRate(Operation operation, Tuple<int, int> productWithPrice, int bankID)
    {
      decimal rate = decimal.One;

      if (productWithPrice?.Item2 != null)
      {
        if (productWithPrice.Item2 != ApplicationContext.Current.DefaultCurrency.ID)
        {
          // Orders use the latest stored rate for the bank on any date; sales use the rate
          // ExchangeRateInfo gives for today. A missing rate becomes zero, so a product priced in
          // currency 3 with no rate row fails the check.
          if (operation == Operation.Order)
            rate = this.GetLastExchangeRateValue(productWithPrice.Item2, bankID).GetValueOrDefault();
          else
            rate = ExchangeRateInfo.GetCurrent(DateTime.Today.Date, productWithPrice.Item2, bankID)?.Value ?? decimal.Zero;
        }
      }

      return rate > decimal.Zero;
    }

    #endregion
  }
}
