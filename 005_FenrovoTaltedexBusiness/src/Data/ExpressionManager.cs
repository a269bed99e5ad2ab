/*
 * Queries and maintains expression data in the local database: the elements of an expression or
 * campaign detail, a product-to-expression map, and two working tables. GetElements assembles SQL
 * text from ExpressionElement helpers and binds only the parameters that text refers to. It
 * returns a connector instead of materialized rows. PrepareCustomerExpressions rebuilds
 * _VCustomerExpressions for one customer, replacing whatever customer was loaded before.
 * PrepareReunionExpression turns a set of expression IDs into one ID. It stores the union of their
 * products in _TExpressionProductReunions under a non-positive hash, so a later call that hashes
 * to the same ID reuses those rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Data
{
    internal class ExpressionManager : TaltedexManager, IExpressionManager
    {
        #region Instance Methods

        /// <summary>
        /// Builds one SELECT for the expression's type. An expression with ID -1 is treated as new:
        /// its candidates come from the type's assigned filter instead of the links table.
        /// </summary>
        public BusinessObjectConnector<ExpressionElement> GetElements(ExpressionInfo expression, string searchText)
        {
            // prepare command
            StringBuilder sb = new StringBuilder();
            sb.Append(ExpressionElement.GetSelectQuery(expression.Type));
            // Empty when there is no search text; otherwise both the name and details columns are
            // matched against the single @searchText parameter, so one value searches both.
            string filterClause = String.IsNullOrEmpty(searchText) ? String.Empty :
                String.Format("({0} LIKE {2} OR {1} LIKE {2})", 
                    DataContext.Database.PrepareComparison(ExpressionElement.GetNameColumn(expression.Type)),
                    DataContext.Database.PrepareComparison(ExpressionElement.GetDetailsColumn(expression.Type)),
                    DataContext.Database.PrepareComparison("@searchText"));
            // check for new or existing expression
            if (expression.ID != -1)
            {
                // Existing expression: only elements linked to it in its links table, joined from
                // the link's element column to the type's identity column, with any search filter
                // ANDed on.
                sb.AppendFormat(" INNER JOIN [{0}] ON [{0}].[{1}] = {2}", expression.GetLinksTableName(), 
                    expression.GetElementColumnName(), ExpressionElement.GetIdentityColumn(expression.Type));
                sb.AppendFormat(" WHERE [{0}].[ExpressionID] = @expressionID", expression.GetLinksTableName());
                if (!String.IsNullOrEmpty(filterClause))
                {
                    sb.AppendFormat(" AND {0}", filterClause);
                }
            }
            else
            {
                // New expression: the WHERE clause combines whichever of the search filter and the
                // assigned type filter are non-empty; with neither, no WHERE is written and every
                // row of the select comes back.
                string typeFilter = ExpressionElement.GetAssignedFilter(expression.Type);
                if (!String.IsNullOrEmpty(filterClause) || !String.IsNullOrEmpty(typeFilter))
                {
                    sb.Append(" WHERE ");
                    if (String.IsNullOrEmpty(filterClause))
                    {
                        sb.Append(typeFilter);
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(typeFilter))
                        {
                            sb.Append(filterClause);
                        }
                        else
                        {
                            sb.Append(filterClause).Append(" AND ").Append(typeFilter);
                        }
                    }
                }
            }

            sb.AppendFormat(" ORDER BY {0}", ExpressionElement.GetNameColumn(expression.Type));

            DbCommand command = DataContext.Database.CreateSqlStringCommand(sb.ToString());
            // Parameters are added under the same conditions that put @expressionID and
            // @searchText into the SQL, so the two checks must change together.
            if (expression.ID != -1)
            {
                DataContext.Database.AddParameter(command, "expressionID", DbType.Int32, expression.ID);
            }
            if (!String.IsNullOrEmpty(searchText))
            {
                // The search text goes through PrepareFilterText and is bound as a parameter; it
                // is never concatenated into the SQL.
                DataContext.Database.AddParameter(command, "searchText", DbType.String,
                                                  DataContext.Database.PrepareFilterText(searchText, false, true));
            }
            return DataContext.Database.GetConnector<ExpressionElement>(command);
        }

        /// <summary>
        /// Products linked to a campaign detail through _CampaignDetailProductLinks, ordered by
        /// name and read fully into a list; a detail with no links gives an empty list.
        /// </summary>
        public List<ExpressionElement> GetCampaignElements(int campaignDetailID)
        {
            // prepare command
            StringBuilder sb = new StringBuilder();
            sb.Append(ExpressionElement.GetSelectQuery(ExpressionType.Products));
            sb.AppendFormat(" INNER JOIN [_CampaignDetailProductLinks] CDPL ON [CDPL].[ProductID] = {0}",
                            ExpressionElement.GetIdentityColumn(ExpressionType.Products));
            sb.Append(" WHERE [CDPL].[CampaignDetailID] = @campaignDetailID ");
            sb.AppendFormat(" ORDER BY {0}", ExpressionElement.GetNameColumn(ExpressionType.Products));
            // prepare parameters
            DbParameter param = DataContext.Database.CreateParameter("campaignDetailID", DbType.Int32, campaignDetailID);
            // execute query
            List<ExpressionElement> elementsList = new List<ExpressionElement>();
            using (DbDataReader reader = DataContext.Database.ExecuteReader(sb.ToString(), param))
            {
                while (reader.Read())
                {
                    elementsList.Add(ExpressionElement.CreateNew(reader));
                }
            }
            return elementsList;
        }

        public void PrepareCustomerExpressions(int customerID)
        {
            // Delegates to GenerateVisitCustomerExpressions, so a failure there is rolled back and
            // rethrown to the caller.
            GenerateVisitCustomerExpressions(customerID);
        }

        /// <summary>
        /// Maps each product to the value list that TypeHelper builds from its expression IDs. The
        /// ORDER BY keeps each product's rows contiguous, and the grouping below relies on that; a
        /// product seen in two separate runs would hit Dictionary.Add with a duplicate key and
        /// throw.
        /// </summary>
        public IDictionary<int, string> GetProductExpressionsList()
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();
            int? productID = null;
            IList<int> expressionIDs = new List<int>();
            // execute command
            using (DbDataReader reader = DataContext.Database.ExecuteReader(
                "SELECT [ProductID], [ExpressionID] FROM [_ExpressionProductLinks] ORDER BY [ProductID]"))
            {
                while (reader.Read())
                {
                    int _productID = reader.GetInt32(0);
                    int _expressionID = reader.GetInt32(1);
                    // The first row seeds the current product so that it is not flushed as a
                    // change.
                    if (!productID.HasValue)
                    {
                        productID = _productID;
                    }
                    // When the product changes, the finished run is flushed: rows (1,10), (1,11),
                    // (2,12) flush product 1 with IDs 10 and 11 here, and product 2 with 12 after
                    // the loop.
                    if (productID != _productID)
                    {
                        dict.Add(productID.Value, TypeHelper.GetValuesList(expressionIDs.ToArray()));
                        expressionIDs.Clear();
                        productID = _productID;
                    }
                    expressionIDs.Add(_expressionID);
                }
            }
            // Flushes the last run, which the loop never closes; an empty table skips this and
            // returns an empty dictionary.
            if (expressionIDs.Count > 0 && productID.HasValue)
            {
                dict.Add(productID.Value, TypeHelper.GetValuesList(expressionIDs.ToArray()));
            }
            return dict;
        }

        #endregion

        #region Class Methods

        internal static void ClearVisitCustomerExpressions()
        {
            // Empties the per-customer expression table, outside any transaction.
            DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomerExpressions]");
        }

        internal static void GenerateVisitCustomerExpressions(int customerID)
        {
            try
            {
                // Delete and insert run in one transaction, so a failed insert cannot leave the
                // table emptied; on any error the transaction is rolled back and the exception
                // rethrown.
                DataContext.Database.BeginTransaction();
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_VCustomerExpressions]");
                // -1 is always inserted alongside the customer's linked expressions. UNION drops
                // duplicate IDs, and a customer with no links still gets the single -1 row.
                DataContext.Database.ExecuteNonQuery(
                    @"INSERT INTO [_VCustomerExpressions] ([ExpressionID])
                      SELECT -1 UNION SELECT [ExpressionID] FROM [_ExpressionCustomerLinks] WHERE [CustomerID] = @customerID
                    ",
                    DataContext.Database.CreateParameter("customerID", DbType.Int32, customerID)
                    );
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                DataContext.Database.RollbackTransaction();
                throw;
            }
        }

        internal static void ClearReunionExpression()
        {
            // Drops every stored reunion, for all ID sets.
            DataContext.Database.ExecuteNonQuery("DELETE FROM _TExpressionProductReunions");
        }

        internal static int PrepareReunionExpression(IEnumerable<int> expressionIDs)
        {
            // Duplicates are removed first, so 5, 5 counts as one ID.
            IEnumerable<int> _list = expressionIDs.Distinct();
            // compute available records
            if (_list.Take(2).Count() == 1)
            {
                // A single distinct ID needs no reunion and is returned as is; Take(2) checks for
                // exactly one without counting the whole sequence.
                return _list.First();
            }
            int expressionReunionID = HashHelper.GetHashCode(_list);
            if (expressionReunionID > 0)
            {
                // Forces the ID to zero or below: a hash of 12345 becomes -12345, while a negative
                // hash is kept unchanged.
                expressionReunionID = -expressionReunionID;
            }
            int? exists = DataContext.Database.ExecuteScalar<int?>(
                    @"SELECT COUNT(*) FROM _TExpressionProductReunions WHERE ExpressionReunionID = @expressionReunionID",
                    DataContext.Database.CreateParameter("@expressionReunionID", DbType.Int32, expressionReunionID)
                );
            if (exists.HasValue && exists.Value > 0)
            {
                // Rows already stored under this ID are reused without being rebuilt.
                return expressionReunionID;
            }

            // Stores each distinct product linked to any listed expression under the reunion ID;
            // the IDs are ints, so the joined IN list holds only numbers.
            DataContext.Database.ExecuteNonQuery(
                "INSERT INTO _TExpressionProductReunions(ExpressionReunionID, ProductID) "
                + String.Format(" SELECT DISTINCT {0}, ProductID FROM _ExpressionProductLinks ", expressionReunionID)
                + " WHERE ExpressionID IN (" + String.Join(", ", _list) + ")"
                );

            return expressionReunionID;
        }

        #endregion
    }
}
