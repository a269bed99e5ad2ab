/*
 * Maps rows of the _PackagingSurvey table, each identified by a visit and a product, to
 * change-notifying business objects. Reads go through GetByFilter with GetSelectQuery as the base
 * statement, and Initialize fills each row by column position. Writes go either through Save,
 * which picks an insert, update or delete by the object's State and then re-reads the row, or
 * through SaveStock, a direct upsert. An absent quantity is stored as -1 and read back as null,
 * and GetCountCompleted counts only rows whose quantity is not -1.
 */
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
    /// A row is identified by the pair of ProductID and VisitID, and ID is redirected to ProductID,
    /// so ID alone does not identify a row.
    /// </summary>
    public class PackagingSurvey : TaltedexBusinessObject<PackagingSurvey>
    {
        #region VisitID

        /// <summary>
        /// Setters raise a change notification only when the value actually differs, so assigning
        /// the same value is silent.
        /// </summary>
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
            get
            {
                // Base-class code that works with ID therefore sees the product id, and the visit
                // id must be supplied separately to locate the row.
                return ProductID;
            }
            set
            {
                ProductID = value;
            }
        }
        #endregion
        #region Quantity

        /// <summary>
        /// Null means no quantity was entered. It is written as -1, because the save paths replace
        /// null with -1.
        /// </summary>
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
        protected PackagingSurvey()
        {
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Creates a new instance of PackagingSurvey.
        /// </summary>
        /// <returns>An instance of a PackagingSurvey.</returns>
        public static PackagingSurvey CreateNew()
        {
            // OriginalState New makes Save choose the insert statement, and Dirty is passed as the
            // _Dirty column value.
            var instance = new PackagingSurvey { OriginalState = ObjectState.New };
            instance.Dirty = true;
            return instance;
        }
        /// <summary>
        /// Gets a list of instances.
        /// </summary>
        /// <returns>A list containing instances not marked for deletion.</returns>
        public static BindingList<PackagingSurvey> GetByVisitID(int visitID)
        {
            // Each row is built with the factory lambda and then filled by Initialize, which
            // depends on GetSelectQuery's column order.
            return GetByFilter(PropertyEquals(VisitIDProperty, visitID), () => new PackagingSurvey(), GetSelectQuery);
        }

        /// <summary>
        /// Returns an instance of PackagingSurvey retrieved by product id and visit ID
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="visitID"></param>
        /// <returns></returns>
        public static PackagingSurvey GetByIDAndVisitID(int productID, int visitID)
        {
            // FirstOrDefault returns null when no row has this product and visit pair.
            return GetByFilter(PropertyEquals(ProductIDProperty, productID).And(
                PropertyEquals(VisitIDProperty, visitID)), () => new PackagingSurvey(), GetSelectQuery).FirstOrDefault();
        }

        /// <summary>
        /// Insert or Replace into _PackagingSurvey Table
        /// </summary>
        /// <param name="visitID"></param>
        /// <param name="productID"></param>
        /// <param name="quantity"></param>
        public static void SaveStock(int visitID, int productID, decimal? quantity)
        {
            // This uses SQLite's INSERT OR REPLACE, so a row conflicting on the table's unique
            // constraints is replaced rather than rejected. _DIRTY is always written as 1, and the
            // object state machinery is bypassed.
            string queryText =
                "INSERT OR REPLACE INTO [_PackagingSurvey] (VisitID, ProductID, Quantity, [_DIRTY]) " +
                "VALUES ( @visitID, @productID, @quantity, 1)";

            // A null quantity becomes -1, the same marker that Initialize maps back to null and
            // GetCountCompleted excludes. For example, SaveStock(7, 12, null) stores Quantity -1.
            DataContext.Database.ExecuteNonQuery(queryText,
                DataContext.Database.CreateParameter("@visitID", DbType.Int32, visitID),
                DataContext.Database.CreateParameter("@productID", DbType.Int32, productID),
                DataContext.Database.CreateParameter("@quantity", DbType.Decimal, quantity ?? -1));
        }

        /// <summary>
        /// Saves changes made to the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static PackagingSurvey Save(PackagingSurvey instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            // A clean instance is returned unchanged without touching the database.
            if (instance.State == ObjectState.Clean)
                return instance;
            // Pending edits are committed first, so the parameters below carry the edited values.
            if (instance.IsEdit)
                instance.EndEdit();
            // The product id is captured here for the re-read after the statement runs.
            int productID = instance.ID;
            string queryText = null;
            // New selects the insert statement and Deleted selects the delete statement. Every
            // other state falls through to the update statement.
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
            // The parameter names are the property constants, matching the @Dirty, @ProductID,
            // @Quantity and @VisitID placeholders. The delete statement uses only the two key
            // parameters.
            IList<DbParameter> parameters = new List<DbParameter> 
            { 
                DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter(ProductIDProperty, DbType.Int32, productID),
                DataContext.Database.CreateParameter(QuantityProperty, DbType.Decimal, instance.Quantity ?? -1),
                DataContext.Database.CreateParameter(VisitIDProperty, DbType.Int32, instance.VisitID)
            };
            DataContext.Database.ExecuteNonQuery(queryText, parameters.ToArray());
            // The returned object is a fresh instance read from the table, not the one passed in.
            // After a delete it is null because the row with this key pair is gone.
            instance = GetByIDAndVisitID(productID, instance.VisitID);
           
            return instance;
        }

        #region Update Fenrovo Template

        public static int GetCountCompleted(int visitID, CustomerSurveyInfo info)
        {
            // Reunion surveys filter by the pack expression, and other surveys filter by the
            // product expression.
            int? expressionID = info.IsReunion
                    ? info.PackProductExpressionID
                    : info.ProductExpressionID;

            // -1 means no expression filter, so it is treated the same as a null id and no join is
            // added.
            if (expressionID == -1)
                expressionID = null;

            StringBuilder sb = new StringBuilder("SELECT COUNT([Quantity]) FROM [_PackagingSurvey] ");

            if (expressionID.HasValue)
            {
                // A positive id joins the product links table. Any other value, zero or negative
                // except -1, joins the reunion table. For example, 5 uses _ExpressionProductLinks
                // and -3 uses _TExpressionProductReunions.
                if(expressionID > 0)
                    sb.AppendLine(
                        " INNER JOIN _ExpressionProductLinks ExprP ON ExprP.ExpressionID = @expressionID AND ExprP.ProductID = _PackagingSurvey.ProductID ");
                else
                    sb.AppendLine(
                        " INNER JOIN _TExpressionProductReunions ExprP ON ExprP.ExpressionReunionID = @expressionID AND ExprP.ProductID = _PackagingSurvey.ProductID ");
            }
            // Rows holding the -1 marker are excluded, and COUNT([Quantity]) also skips NULL
            // values, so only entered quantities are counted.
            sb.AppendLine(" WHERE [_PackagingSurvey].[VisitID] = @visitID AND [_PackagingSurvey].[Quantity] <> -1 ");

            // The command is disposed when the count has been read.
            using (DbCommand dbCommand = DataContext.Database.CreateSqlStringCommand(sb.ToString()))
            {
                DataContext.Database.AddParameter(dbCommand, "visitID", DbType.Int32, visitID);
                // @expressionID is bound only when the join that references it was appended.
                if (expressionID.HasValue)
                    DataContext.Database.AddParameter(dbCommand, "expressionID", DbType.Int32, expressionID.Value);
                return DataContext.Database.ExecuteScalar<int>(dbCommand);
            }
        }

        #endregion

        #endregion
        #region Private methods
        /// <summary>
        /// The Select statement for this instance.
        /// </summary>
        private static string GetSelectQuery()
        {
            // Initialize reads these columns by position, so the column order must not change.
            return "SELECT [_Dirty], [VisitID], [ProductID], [Quantity] FROM [_PackagingSurvey]";
        }
        /// <summary>
        /// The Insert statement for this instance.
        /// </summary>
        private static string GetInsertQuery()
        {
            // Column order does not matter here because values are bound by parameter name.
            return "INSERT INTO [_PackagingSurvey]([_Dirty], [ProductID], [Quantity], [VisitID]) VALUES (@Dirty, @ProductID, @Quantity, @VisitID)";
        }
        /// <summary>
        /// The Update statement for this instance.
        /// </summary>
        private static string GetUpdateQuery()
        {
            return "UPDATE [_PackagingSurvey] SET [_Dirty] = @Dirty, [ProductID] = @ProductID, [Quantity] = @Quantity WHERE [ProductID] = @ProductID AND [VisitID] = @VisitID";
        }
        /// <summary>
        /// The Delete statement for this instance.
        /// </summary>
        private static string GetDeleteQuery()
        {
            // Removes the single row identified by the product and visit pair.
            return "DELETE FROM [_PackagingSurvey] WHERE [ProductID] = @ProductID AND [VisitID] = @VisitID";
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Initializes the instance from a record.
        /// </summary>
        /// <param name="record">A record containing column names and values.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals 0 to 3 follow the column order of GetSelectQuery.
            _dirty = record.GetBoolean(0);
            _visitID = record.GetInt32(1);
            _productID = record.GetInt32(2);
            // A database NULL and the stored -1 marker both surface as a null Quantity. For
            // example, a stored -1 reads back as null, not -1.
            _quantity = record.IsDBNull(3) ? (decimal?)null : record.GetDecimal(3);
            if (_quantity == -1) _quantity = null;
        }
        #endregion
    }
}
