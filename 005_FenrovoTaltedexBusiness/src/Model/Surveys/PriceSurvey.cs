using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    /// <summary>
    /// Holds one shelf price per product per visit. A missing price is stored as -1 and read back
    /// as null, the same convention as the other survey tables.
    /// </summary>
    public class PriceSurvey : TaltedexBusinessObject<PriceSurvey>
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
        /// Overriden to return products ID
        /// </summary>
        public override int ID
        {
            // There is no separate key, so ID is ProductID. Writing ID also writes ProductID and
            // raises its notification.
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
        #region Price

        private decimal? _price;
        /// <summary>
        /// This is the Price property.
        /// </summary>
        public const string PriceProperty = "Price";
        /// <summary>
        /// This is the Price
        /// </summary>
        public decimal? Price
        {
            get
            {
                return _price;
            }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    OnPropertyChanged(PriceProperty);
                }
            }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected PriceSurvey()
        {
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Creates a new instance of PriceSurvey.
        /// </summary>
        /// <returns>An instance of a PriceSurvey.</returns>
        public static PriceSurvey CreateNew()
        {
            // The dirty flag is set on the field directly, so no change notification fires for it.
            // The new instance is still written by Save.
            return new PriceSurvey { OriginalState = ObjectState.New, _dirty = true };
        }
        /// <summary>
        /// Gets a list of instances
        /// </summary>
        /// <returns>A list containing instances not marked for deletion.</returns>
        public static BindingList<PriceSurvey> GetByVisitID(int visitID)
        {
            return GetByFilter(PropertyEquals(VisitIDProperty, visitID), () => new PriceSurvey(), GetSelectQuery);
        }

        /// <summary>
        /// Returns an instance of PriceSurvey retrieved by product id and visit ID
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="visitID"></param>
        /// <returns></returns>
        public static PriceSurvey GetByIDAndVisitID(int productID, int visitID)
        {
            // Returns null when no price row exists for this product and visit.
            return GetByFilter(PropertyEquals(ProductIDProperty, productID).And(
                PropertyEquals(VisitIDProperty, visitID)), () => new PriceSurvey(), GetSelectQuery).FirstOrDefault();
        }

        /// <summary>
        /// Insert or Replace Price Survey from _PriceSurvey TABLE
        /// </summary>
        public static void SavePrice(int visitID, int productID, decimal? price)
        {
            // SQLite's INSERT OR REPLACE only overwrites when a unique constraint on _PriceSurvey
            // is hit, and otherwise appends a row. _DIRTY = 1 queues the row for sync.
            string queryText =
                "INSERT OR REPLACE INTO [_PriceSurvey] (VisitID, ProductID, Price, [_DIRTY]) " +
                "VALUES ( @visitID, @productID, @price, 1)";

            // A null price is persisted as -1. For example, SavePrice(12, 7, null) leaves Price =
            // -1, which the count ignores and Initialize turns back into null.
            DataContext.Database.ExecuteNonQuery(queryText,
                DataContext.Database.CreateParameter("@visitID", DbType.Int32, visitID),
                DataContext.Database.CreateParameter("@productID", DbType.Int32, productID),
                DataContext.Database.CreateParameter("@price", DbType.Decimal, price ?? -1));
        }

        /// <summary>
        /// Saves changes made to the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static PriceSurvey Save(PriceSurvey instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            // A clean instance skips the database entirely and comes back unchanged.
            if (instance.State == ObjectState.Clean)
                return instance;
            // Closes a pending edit so the committed values are the ones written.
            if (instance.IsEdit)
                instance.EndEdit();

            // Save the product id.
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
            // Names match the @Dirty, @ProductID, @Price and @VisitID placeholders. A null Price
            // is sent as -1.
            IList<DbParameter> parameters = new List<DbParameter> 
            { 
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter(ProductIDProperty, DbType.Int32, productID),
                DataContext.Database.CreateParameter(PriceProperty, DbType.Decimal, instance.Price ?? -1),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID)
            };
            // After this write, the method returns a reloaded copy, which is null when no row
            // matches.
            DataContext.Database.ExecuteNonQuery(queryText, parameters.ToArray());
           
            // refetch instance using query
            instance = GetByIDAndVisitID(productID, instance.VisitID);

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
            // Price surveys always use the product selection, even for reunion surveys. Only the
            // packaging count switches on IsReunion.
            int? expressionID = info.ProductExpressionID;

            // -1 means no product selection, so the count covers every priced product of the
            // visit.
            if (expressionID == -1)
                expressionID = null;

            // Rows whose Price is NULL or -1 are both excluded from the count.
            StringBuilder sb = new StringBuilder("SELECT COUNT([Price]) FROM [_PriceSurvey] ");

            if (expressionID.HasValue)
            {
                // A positive ID joins the product-link table. Any other value that is not null,
                // including 0, joins the reunion table.
                if (expressionID > 0)
                    sb.AppendLine(
                    " INNER JOIN _ExpressionProductLinks ExprP ON ExprP.ExpressionID = @expressionID AND ExprP.ProductID = _PriceSurvey.ProductID");
                else
                    sb.AppendLine(
                        " INNER JOIN _TExpressionProductReunions ExprP ON ExprP.ExpressionReunionID = @expressionID AND ExprP.ProductID = _PriceSurvey.ProductID ");
            }
            // Only products of this visit with a real price entered are counted.
            sb.AppendLine(" WHERE [_PriceSurvey].[VisitID] = @visitID AND [_PriceSurvey].[Price] <> -1 ");

            return DataContext.Database.ExecuteScalar<int>(sb.ToString(),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, visitID),
                    expressionID.HasValue
                        ? DataContext.Database.CreateParameter("expressionID", DbType.Int32, expressionID.Value)
                        : null);
        }
        #endregion
        #endregion
        #region Overrides
        /// <summary>
        /// Initializes the instance from a record.
        /// </summary>
        /// <param name="record">A record containing column names and values.</param>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _visitID = record.GetInt32(1);
            _productID = record.GetInt32(2);
            // Ordinals must stay in step with the column order in GetSelectQuery.
            _price = record.IsDBNull(3) ? (decimal?)null : record.GetDecimal(3);
            // The stored -1 marker comes back as null, meaning "not answered".
            if (_price == -1) _price = null;
        }
        #endregion
        #region Private methods

        /// <summary>
        /// The Select statement for this instance.
        /// </summary>
        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [VisitID], [ProductID], [Price] FROM [_PriceSurvey]";
        }
        /// <summary>
        /// The Insert statement for this instance.
        /// </summary>
        private static string GetInsertQuery()
        {
            return "INSERT INTO [_PriceSurvey]([_Dirty], [ProductID], [Price], [VisitID]) VALUES (@Dirty, @ProductID, @Price, @VisitID)";
        }
        /// <summary>
        /// The Update statement for this instance.
        /// </summary>
        private static string GetUpdateQuery()
        {
            return "UPDATE [_PriceSurvey] SET [_Dirty] = @Dirty, [ProductID] = @ProductID, [Price] = @Price WHERE [ProductID] = @ProductID AND [VisitID] = @VisitID";
        }
        /// <summary>
        /// The Delete statement for this instance.
        /// </summary>
        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_PriceSurvey] WHERE [ProductID] = @ProductID AND [VisitID] = @VisitID";
        }
        #endregion
    }
}
