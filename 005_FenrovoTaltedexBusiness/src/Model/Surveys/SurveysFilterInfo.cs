/*
 * Holds a product search text, product filter flags and the survey operations, and turns them into
 * conditions appended to a survey products query. AddWhereClause writes each condition with a
 * leading AND, then turns the first one into WHERE.
 */
using System;
using System.Text;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Surveys
{
    public class SurveysFilterInfo
    {
        /// <summary>
        /// A public writable field, unlike the other two values; only the Completed filter reads
        /// it.
        /// </summary>
        public SurveyOperations Operations;

        public SurveysFilterInfo(string searchText, SurveyProductFilters surveyFilters, SurveyOperations operations)
        {
            SearchText = searchText;
            SurveyFilters = surveyFilters;
            Operations = operations;
        }

        public string SearchText { get; }

        public SurveyProductFilters SurveyFilters { get; }

        internal void AddWhereClause(StringBuilder query)
        {
            if (!string.IsNullOrEmpty(SearchText) || SurveyFilters != 0)
            {
                query.AppendLine();
                // Marks where the conditions start, right after the line break, for the WHERE swap
                // below.
                var initialLength = query.Length;

                if (!string.IsNullOrEmpty(SearchText))
                {
                    query.AppendFormat(" AND " +
                        " ({0} LIKE {2} OR {1} LIKE {2})", DataContext.Database.PrepareComparison("[ProductName]"),
                        DataContext.Database.PrepareComparison("[ProductCode]"),
                        DataContext.Database.PrepareComparison("@searchText"));
                }

                if ((SurveyFilters & SurveyProductFilters.Recommended) == SurveyProductFilters.Recommended)
                {
                    query.Append(" AND " +
                        " ([_SurveyProducts].[IsRecommended] = 1)");
                }

                if ((SurveyFilters & SurveyProductFilters.Focus) == SurveyProductFilters.Focus)
                {
                    query.Append(" AND " +
                        " ([_SurveyProducts].[IsFocus] = 1)");
                }

                if ((SurveyFilters & SurveyProductFilters.ERPPackagings) == SurveyProductFilters.ERPPackagings)
                {
                    query.Append(" AND " +
                        " ([Packagings] IS NOT NULL)");
                }

                // When both StockAndPrice bits are set, either column may be filled. With Price
                // alone, Price must be filled; otherwise Stock must be.
                if ((SurveyFilters & SurveyProductFilters.Completed) == SurveyProductFilters.Completed)
                {
                    if ((Operations & SurveyOperations.StockAndPrice) == SurveyOperations.StockAndPrice)
                        query.Append(" AND " +
                            " (([Stock] IS NOT NULL) OR ([Price] IS NOT NULL))");
                    else if ((Operations & SurveyOperations.Price) == SurveyOperations.Price)
                        query.Append(" AND " +
                            " ([Price] IS NOT NULL)");
                    else
                        query.Append(" AND " +
                            " ([Stock] IS NOT NULL)");
                }

                // If flags are set but none of the four known bits are among them, only the line
                // break is appended. Otherwise the first fragment begins " AND  (" at
                // initialLength. Searching just 8 characters from there finds that single " AND "
                // and replaces it with the same-length "WHERE", leaving later ANDs untouched.
                if (query.Length > initialLength)
                {
                    query.Replace(" AND ", "WHERE", initialLength, 8); // Replace "AND" at initialLenght with "WHERE"
                }
            }
        }
    }
}
