/*
 * Operation view contract for filling surveys. It offers read-only current survey filters,
 * settable visit info, and a toolbar configured from available and current filters.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
    public interface IFillSurveysView : IBaseOperationView
    {
        SurveyProductFilters SurveyFilters { get; }

        SurveyVisitInfo SurveyVisitInfo { get; set; }

        void ConfigureFiltersToolbar(SurveyProductFilters availableFilters, SurveyProductFilters currentFilters, bool isRecommendedFilterReadonly);
    }
}
