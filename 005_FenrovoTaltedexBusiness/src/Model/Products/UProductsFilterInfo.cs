/*
 * Holds one product search request and turns it into a SQL WHERE clause plus the command
 * parameters that clause refers to. The constructor splits the free text into lowercase words with
 * '%' and '*' removed from their ends. BuildWhereClause combines text, stock and flag conditions
 * with AND. AddWhereParameters must be called on the same command, using the same instance,
 * because it adds exactly the parameter names the clause uses.
 */
using System;
using System.Data.Common;
using System.Linq;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class UProductsFilterInfo
    {
        public UProductsFilterInfo(string searchText, bool isBarcode, UProductFilters productFilters, bool hideProductsWithoutStock)
        {
            SearchText = searchText;
            SearchTextParts = null;

            if (!string.IsNullOrEmpty(SearchText))
            {
                // Splits only on spaces, so tabs stay inside a word; for example "  Red *cap% "
                // becomes "red" and "cap" after the loop below.
                SearchTextParts = SearchText.Split(' ', StringSplitOptions.RemoveEmptyEntries);

                var containsEmpty = false;

                for (var i = 0; i < SearchTextParts.Length; i++)
                {
                    SearchTextParts[i] = SearchTextParts[i].Trim('%', '*').ToLower();
                    containsEmpty |= string.IsNullOrEmpty(SearchTextParts[i]);
                }

                // A word made only of '%' or '*' trims to empty and is dropped, so the array can
                // end up empty even though SearchText was not.
                if (containsEmpty)
                {
                    SearchTextParts = SearchTextParts.Where(p => !string.IsNullOrEmpty(p)).ToArray();
                }
            }

            IsBarcode = isBarcode;

            ProductFilters = productFilters;
            HideProductsWithoutStock = hideProductsWithoutStock;
        }

        public string SearchText { get; }

        public string[] SearchTextParts { get; }

        public bool IsBarcode { get; }

        public UProductFilters ProductFilters { get; }

        public bool HideProductsWithoutStock { get; }

        /// <summary>
        /// Returns null when no condition applies, so callers can omit the WHERE keyword entirely.
        /// </summary>
        internal string BuildWhereClause()
        {
            string where = null;

            if (!string.IsNullOrEmpty(SearchText) || ProductFilters != UProductFilters.None || HideProductsWithoutStock)
            {
                var array = new System.Collections.Generic.List<string>();

                if (!string.IsNullOrEmpty(SearchText))
                {
                    if (IsBarcode)
                    {
                        array.Add("([_UProducts].[ProductID] IN (SELECT [ProductID] FROM [_Barcodes] WHERE [Barcode] LIKE @searchText))");
                    }
                    else
                    {
                        if (SearchTextParts != null)
                        {
                            // A single word may match either the name or the product code; with
                            // several words, each must appear in the name, and the code is not
                            // searched.
                            if (SearchTextParts.Length == 1)
                            {
                                array.Add("([ProductNameSearch] LIKE @searchText OR [ProductCode] LIKE @searchText)");
                            }
                            else
                            {
                                for (var i = 0; i < SearchTextParts.Length; i++)
                                {
                                    array.Add($"([ProductNameSearch] LIKE @searchText{i})");
                                }
                            }
                        }
                    }
                }

                // The Used, Recommended and Focus flags are tested independently, so any
                // combination of them adds its conditions together.
                if ((ProductFilters & UProductFilters.Used) == UProductFilters.Used)
                {
                    array.Add("([_UProducts].[Quantity] > 0 OR [_UProducts].[RetailQuantity] > 0)");
                }

                if (HideProductsWithoutStock)
                {
                    // The HideProductsBasedOnTotalStock setting, false by default, chooses between
                    // the TotalStock and Stock columns.
                    array.Add($"[_UProducts].[{(ApplicationContext.Current.GetSetting("HideProductsBasedOnTotalStock", false) ? "Total" : string.Empty)}Stock] > 0");
                }

                if ((ProductFilters & UProductFilters.Recommended) == UProductFilters.Recommended)
                {
                    array.Add("[_UProducts].[IsRecommended] = 1");
                }

                if ((ProductFilters & UProductFilters.Focus) == UProductFilters.Focus)
                {
                    array.Add("[_UProducts].[IsFocus] = 1");
                }

                // The list can still be empty here, for example when the search text was only
                // spaces or wildcards and no flag or stock filter matched.
                if (array.Count > 0)
                {
                    where = "WHERE " + string.Join(" AND ", array.ToArray());
                }
            }

            return where;
        }

        internal void AddWhereParameters(DbCommand selectCommand)
        {
            if (!string.IsNullOrEmpty(SearchText))
            {
                if (IsBarcode)
                {
                    // Barcode search uses the whole original text, not the lowercased words, under
                    // the single name "searchText".
                    DataContext.Database.AddParameter(selectCommand, "searchText", System.Data.DbType.String, DataContext.Database.PrepareFilterText(SearchText, false, true));
                }
                else if (SearchTextParts != null)
                {
                    if (SearchTextParts.Length == 1)
                    {
                        DataContext.Database.AddParameter(selectCommand, "searchText", System.Data.DbType.String, DataContext.Database.PrepareFilterText(SearchTextParts[0], false, true));
                    }
                    else
                    {
                        // The names searchText0, searchText1 and so on line up with the indexes
                        // that BuildWhereClause used for the same words.
                        for (var i = 0; i < SearchTextParts.Length; i++)
                        {
                            DataContext.Database.AddParameter(selectCommand, $"searchText{i}", System.Data.DbType.String, DataContext.Database.PrepareFilterText(SearchTextParts[i], false, true));
                        }
                    }
                }
            }
        }
    }
}
