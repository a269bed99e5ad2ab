/*
 * Maps a survey visit's type flags to a localized display name.
 */
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
  public static class SurveyVisitInfoExtensions
  {
    public static string GetSurveyTypeFriendlyName(this SurveyVisitInfo surveyVisitInfo)
    {
      // The flags are checked in a fixed order, so a visit with several flags set gets the first
      // match; with none set, the result is an empty string.
      if (surveyVisitInfo.IsGeneralSurvey)
        return Resources.Surveys_GeneralSurvey;
      else if (surveyVisitInfo.IsStockSurvey)
        return Resources.Surveys_StockSurvey;
      else if (surveyVisitInfo.IsPriceSurvey)
        return Resources.Surveys_PriceSurvey;
      return surveyVisitInfo.IsPackagingSurvey ? Resources.Surveys_PackagingSurvey : string.Empty;
    }
  }
}
