/*
 * Stands in for the survey-filling view before the screen exists. It names FillSurveysActivity as
 * the screen to open and carries SurveyVisitInfo, which the activity serializes into the launch
 * arguments. Its toolbar method does nothing.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Surveys;

namespace Fenrovo.Taltedex.Surveys
{
    internal class FillSurveysViewProxy : OperationViewProxy, IFillSurveysView
    {
        public FillSurveysViewProxy() : base(typeof(FillSurveysActivity))
        {
        }

		/// <summary>
		/// Never assigned, so it always returns the default flags value.
		/// </summary>
		SurveyProductFilters IFillSurveysView.SurveyFilters { get; }

		public SurveyVisitInfo SurveyVisitInfo
		{
			get;set;
		}

		public void ConfigureFiltersToolbar(SurveyProductFilters availableFilters, SurveyProductFilters currentFilters, bool isRecommendedFilterReadonly)
		{
		}
	}
}
