/*
 * Carries product search text, a barcode switch and product filter flags, and turns them into the
 * WHERE clause of a product query whose product table is aliased PX. AddWhereClause appends to the
 * caller's StringBuilder, and when search text is present the caller must bind the @searchText
 * parameter.
 */
using System.Linq;
using System.Text;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class ProductsCollectFilterInfo
    {
        public ProductsCollectFilterInfo(string searchText, bool isSearchBarcode, UProductFilters productFilters)
        {
            SearchText = searchText;
            IsSearchBarcode = isSearchBarcode;
            ProductsFilters = productFilters;
        }

        public string SearchText { get; }

        public bool IsSearchBarcode { get; }

        public UProductFilters ProductsFilters { get; }

        internal void AddWhereClause(StringBuilder query)
        {
            // Each condition is written followed by " AND ", and the length taken right after "
            // WHERE " shows at the end whether anything was added.
            query.Append(" WHERE ");
            var queryWhereClause = query.Length;
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (IsSearchBarcode)
                {
                    query.AppendFormat("PX.ProductID IN (SELECT [ProductID] FROM [_Barcodes] WHERE [Barcode] LIKE @searchText)");
                }
                else
                {
                    query.AppendFormat("({0} LIKE {2} OR {1} LIKE {2})", 
                        DataContext.Database.PrepareComparison("[ProductName]"),
                        DataContext.Database.PrepareComparison("[ProductCode]"),
                        DataContext.Database.PrepareComparison("@searchText"));
                }

                query.Append(" AND ");
            }

            // Every flag that is set adds a condition that must also hold; selecting Recommended
            // and Focus, for example, keeps only products marked as both.
            if (ProductsFilters.HasFlag(UProductFilters.Recommended))
            {
                query.Append("([PX].[IsRecommended] = 1)");
                query.Append(" AND ");
            }

            if (ProductsFilters.HasFlag(UProductFilters.Focus))
            {
                query.Append("([PX].[IsFocus] = 1)");
                query.Append(" AND ");
            }

            if (ProductsFilters.HasFlag(UProductFilters.Mandatory))
            {
                query.Append("([PX].[IsMandatory] = 1)");
                query.Append(" AND ");
            }

            if (ProductsFilters.HasFlag(UProductFilters.Used))
            {
                query.Append("([PX].ProductID IN " +
                                " (SELECT DISTINCT ProductID FROM _TVisitQProductInfoResult QPIR " +
                                " INNER JOIN _ProductResults PR ON PR.ProductInfoResultID = QPIR.ProductInfoResultID " +
                                " WHERE [Delete] = 0 ))");
                query.Append(" AND ");
            }

            // With no search text and no flags nothing follows " WHERE ", so its 7 characters are
            // cut. Otherwise only the trailing 5-character " AND " is cut, leaving for example "
            // WHERE ([PX].[IsFocus] = 1)".
            if (queryWhereClause == query.Length)
            {
                query.Length -= 7; // remove " WHERE "
            }
            else
            {
                query.Length -= 5; // remove " AND "
            }
        }
    }
}
