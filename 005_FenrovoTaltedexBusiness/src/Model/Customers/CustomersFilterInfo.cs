/*
 * Builds SQL filter fragments for a customer query. Custom-attribute join and where clauses come
 * from the dynamic filters, plus a LIKE match on the name (and, if asked, the address) and an
 * exclusion of one customer ID. AddClauses appends every fragment to the caller's lists. The
 * fragments only name the @searchText and @CustomerID parameters, so the caller must bind them.
 */
using System.Collections.Generic;
using System.Text;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
  public class CustomersFilterInfo
  {
    private readonly bool _includeAddress;
    /// <summary>
    /// Keyed by a property name that CustomAttributeInfo.GetByPropertyName resolves, with the
    /// selected value IDs for that attribute; null means no attribute filters.
    /// </summary>
    private readonly Dictionary<string, int[]> _dynamicFilters;

    public CustomersFilterInfo(string searchText, bool includeAddress,
                               Dictionary<string, int[]> dynamicFilters = null, int? excludedID = null)
    {
      SearchText = searchText;
      _includeAddress = includeAddress;
      _dynamicFilters = dynamicFilters;
      ExcludedCustomerID = excludedID;
    }

    public string SearchText { get; }
    public int? ExcludedCustomerID { get; }

    /// <summary>
    /// Appends to the caller's lists and never clears them. Attribute clauses go first, then the
    /// text match, then the exclusion.
    /// </summary>
    internal void AddClauses(ref List<string> joinClauses, ref List<string> whereClauses)
    {
      if (_dynamicFilters != null)
      {
        foreach (var customAttribute in _dynamicFilters)
        {
          string valuesWhereClause;
          var valuesJoinClause = CustomAttributesDbHelper.GetValuesJoinClause(CustomAttributeInfo.GetByPropertyName(customAttribute.Key),
                                                                               customAttribute.Value, out valuesWhereClause);

          // The helper may return an empty join or where part for an attribute, and empty parts
          // are skipped so no blank entry reaches the lists.
          if (!string.IsNullOrEmpty(valuesJoinClause))
          {
            joinClauses.Add(valuesJoinClause);
          }

          if (!string.IsNullOrEmpty(valuesWhereClause))
          {
            whereClauses.Add(valuesWhereClause);
          }
        }
      }

      string whereClause = BuildWhereClause();
      if (!string.IsNullOrEmpty(whereClause))
      {
        whereClauses.Add(whereClause);
      }

      if (ExcludedCustomerID.HasValue)
      {
        // Only the @CustomerID placeholder is written here; the caller must bind it to
        // ExcludedCustomerID.
        whereClause = "(" + DataContext.Database.PrepareComparison("[_Customers].[ID]") + " <> " +
                      DataContext.Database.PrepareComparison("@CustomerID") + ")";
        whereClauses.Add(whereClause);
      }
    }

    internal string BuildWhereClause()
    {
      StringBuilder whereClauseBuilder = new StringBuilder();
      if (!string.IsNullOrEmpty(SearchText))
      {
        whereClauseBuilder.AppendFormat("({0} LIKE {1}",
                                        DataContext.Database.
                                          PrepareComparison("[_Customers].[Name]"),
                                        DataContext.Database.
                                          PrepareComparison("@searchText"));

        if (_includeAddress)
        {
          // Both LIKE tests share the single @searchText parameter.
          whereClauseBuilder.AppendFormat(" OR {0} LIKE {1}",
                                          DataContext.Database.
                                            PrepareComparison("[_Customers].[AddressInfo]"),
                                          DataContext.Database.
                                            PrepareComparison("@searchText"));
        }

        whereClauseBuilder.Append(")");
      }

      return whereClauseBuilder.ToString();
    }
  }
}
