using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    /// <summary>
    /// Holds one stock count per product per visit. A missing count is kept as -1 in the table and
    /// exposed as null.
    /// </summary>
    public class StockSurvey : TaltedexBusinessObject<StockSurvey>
    {
        #region VisitID

        private int _visitID;
        /// <summary>
        /// This is the VisitID property.
        /// </summary>
        public const string VisitIDProperty = "VisitID";
        /// <summary>
        /// This is the VisitID
        /// </summary>
        public int VisitID
        {
            get
            {
                return _visitID;
            }
            set
            {
                if (_visitID != value)
                {
                    _visitID = value;
                    OnPropertyChanged(VisitIDProperty);
                }
            }
        }
        #endregion
        #region ProductID

        private int _productID;
        /// <summary>
        /// This is the ProductID property.
        /// </summary>
        public const string ProductIDProperty = "ProductID";
        /// <summary>
        /// This is the ProductID
        /// </summary>
        public int ProductID
        {
            get
            {
                return _productID;
            }
            set
            {
                if (_productID != value)
                {
                    _productID = value;
                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }
        /// <summary>
        /// Overriden to return product ID
        /// </summary>
        public override int ID
        {
            // Survey rows are keyed by product within a visit, so ID is an alias for ProductID.
            get
            {
                return ProductID;
            }
            set
            {
                ProductID = value;
            }
        }
        #endregion
        #region Quantity

        private decimal? _quantity;
        /// <summary>
        /// This is the Quantity property.
        /// </summary>
        public const string QuantityProperty = "Quantity";
        /// <summary>
        /// This is the Quantity
        /// </summary>
        public decimal? Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                if (_quantity != value)
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected StockSurvey()
        {
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Creates a new instance of StockSurvey.
        /// </summary>
        /// <returns>An instance of a StockSurvey.</returns>
        public static StockSurvey CreateNew()
        {
            // Starting dirty makes Save write the instance even if nothing was edited.
            var instance = new StockSurvey { OriginalState = ObjectState.New };
            instance.Dirty = true;
            return instance;
        }
        /// <summary>
        /// Gets a list of instances
        /// </summary>
        /// <returns>A list containing instances not marked for deletion.</returns>
        public static BindingList<StockSurvey> GetByVisitID(int visitID)
        {
            return GetByFilter(PropertyEquals(VisitIDProperty, visitID), () => new StockSurvey(), GetSelectQuery);
        }

        /// <summary>
        /// Returns a StockSurvey instance by product id and visit id
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="visitID"></param>
        /// <returns></returns>
        public static StockSurvey GetByProductIDAndVisitID(int productID, int visitID)
        {
            // Returns null when the visit has no stock row for this product.
            return GetByFilter(PropertyEquals(ProductIDProperty, productID).And(
                PropertyEquals(VisitIDProperty, visitID)), () => new StockSurvey(), GetSelectQuery).FirstOrDefault();
        }

        /// <summary>
        /// Saves changes made to the instance.
        /// </summary>
        /// <param name="instance">A StockSurvey instance.</param>
        /// <returns>The instance.</returns>
        public static StockSurvey Save(StockSurvey instance)
        {
            // The one-argument overload always refetches, so callers get the stored copy back.
            return Save(instance, true);
        }

        /// <summary>
        /// Insert or Replace Stock Survey from _StockSurvey TABLE
        /// </summary>
        public static void SaveStock(int visitID, int productID, decimal? quantity)
        {
            // SQLite's INSERT OR REPLACE replaces an existing row only through a unique
            // constraint, and otherwise inserts. _DIRTY = 1 marks the row for the next sync.
            string queryText =
                "INSERT OR REPLACE INTO [_StockSurvey] (VisitID, ProductID, Quantity, [_DIRTY]) " +
                "VALUES ( @visitID, @productID, @quantity, 1)";

            DataContext.Database.ExecuteNonQuery(queryText,
                DataContext.Database.CreateParameter("@visitID", DbType.Int32, visitID),
                DataContext.Database.CreateParameter("@productID", DbType.Int32, productID),
                DataContext.Database.CreateParameter("@quantity", DbType.Decimal, quantity ?? -1));
        }

        /// <summary>
        /// Saves changes made to the instance.
        /// </summary>
        /// <param name="instance">A StockSurvey instance.</param>
        /// <returns>The instance.</returns>
        public static StockSurvey Save(StockSurvey instance, bool refetch)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            // Clean instances are returned without touching the database.
            if (instance.State == ObjectState.Clean)
                return instance;
            // Finishes any open edit so the committed values are saved.
            if (instance.IsEdit)
                instance.EndEdit();
            // Captured before the write because the instance may be swapped for the refetched one.
            int productID = instance.ID;
            string queryText = null;
            if (instance.State == ObjectState.New)
            {
                queryText = GetInsertQuery();
            }
            else if (instance.State == ObjectState.Deleted)
            {
                queryText = GetDeleteQuery();
            }
            else
            {
                queryText = GetUpdateQuery();
            }
            // Names match the @Dirty, @VisitID, @ProductID and @Quantity placeholders. A null
            // Quantity goes in as -1.
            IList<DbParameter> parameters = new List<DbParameter> 
            { 
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter(ProductIDProperty, DbType.Int32, productID),
                DataContext.Database.CreateParameter(QuantityProperty, DbType.Decimal, instance.Quantity ?? -1),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID)
            };
            DataContext.Database.ExecuteNonQuery(queryText, parameters.ToArray());
            // Passing false returns the same object that was passed in, which saves a read when
            // the caller does not need the stored copy. Passing true returns a reload, or null if
            // no row matches.
            if (refetch)
                instance = GetByProductIDAndVisitID(productID, instance.VisitID);

            return instance;
        }

        #region Update Fenrovo Template
        /// <summary>
        /// Returns count of completed Forms based off a visit and the info object
        /// </summary>
        /// <param name="visitID"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int GetCountCompleted(int visitID, CustomerSurveyInfo info)
        {
            // Stock always uses the product selection, not the pack selection.
            int? expressionID = info.ProductExpressionID;           

            // -1 means no product selection, so every counted product of the visit is included.
            if (expressionID == -1)
                expressionID = null;

            StringBuilder sb = new StringBuilder("SELECT COUNT([Quantity]) FROM [_StockSurvey] ");

            if (expressionID.HasValue)
            {
                // A positive ID filters through the product-link table. Any other non-null value,
                // including 0, filters through the reunion table.
                if (expressionID > 0)
                    sb.AppendLine(
                    " INNER JOIN _ExpressionProductLinks ExprP ON ExprP.ExpressionID = @expressionID AND ExprP.ProductID = _StockSurvey.ProductID");
                else
                    sb.AppendLine(
                        " INNER JOIN _TExpressionProductReunions ExprP ON ExprP.ExpressionReunionID = @expressionID AND ExprP.ProductID = _StockSurvey.ProductID ");
            }
            // Rows saved as -1 mean "not entered" and are not counted as completed.
            sb.AppendLine(" WHERE [_StockSurvey].[VisitID] = @visitID AND [_StockSurvey].[Quantity] <> -1 ");

            return DataContext.Database.ExecuteScalar<int>(sb.ToString(),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, visitID),
                    expressionID.HasValue 
                        ? DataContext.Database.CreateParameter("expressionID", DbType.Int32, expressionID.Value)
                        : null);
        }
        #endregion
        #endregion
        #region Private methods
        /// <summary>
        /// The Select statement for this instance.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [VisitID], [ProductID], [Quantity] FROM [_StockSurvey]";
        }
        /// <summary>
        /// The Insert statement for this instance.
        /// </summary>
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_StockSurvey]([_Dirty], [VisitID], [ProductID], [Quantity]) VALUES (@Dirty, @VisitID, @ProductID, @Quantity)";
        }
        /// <summary>
        /// The Update statement for this instance.
        /// </summary>
        private static string GetUpdateQuery()
        {
            return "UPDATE [_StockSurvey] SET [_Dirty] = @Dirty, [ProductID] = @ProductID, [Quantity] = @Quantity WHERE [ProductID] = @ProductID and [VisitID] = @VisitID";
        }
        /// <summary>
        /// The Delete statement for this instance.
        /// </summary>
        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_StockSurvey] WHERE [ProductID] = @ProductID and [VisitID] = @VisitID";
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Initializes the instance from a record.
        /// </summary>
        /// <param name="record">A record containing column names and values.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals follow the column order in GetSelectQuery. Keep both in step.
            _dirty = record.GetBoolean(0);
            _visitID = record.GetInt32(1);
            _productID = record.GetInt32(2);
            _quantity = record.IsDBNull(3) ? (decimal?)null : record.GetDecimal(3);
            // The stored -1 marker becomes null again, so callers never see the sentinel value.
            if (_quantity == -1) _quantity = null;
        }
        #endregion
    }
}
