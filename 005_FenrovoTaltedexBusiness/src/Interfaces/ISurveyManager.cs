using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Surveys;

namespace Fenrovo.Taltedex.Business.Interfaces
{
    /// <summary>
    /// Contract for surveys: the questions, their completion in visits, and stock survey results.
    /// </summary>
    public interface ISurveyManager
    {
        /// <summary>
        /// Metoda returneaza lista de sondaje asociate utilizatorului
        /// </summary>
        List<SurveyQuestionInfo> GetSurveysQuestions();
        /// <summary>
        /// Metoda returneaza lista sondajelor completate intr-o vizita
        /// </summary>
        List<SurveyQuestionInfo> GetSurveysQuestionsAnswered(int visitID);

        /// <summary>
        /// Metoda returneaza lista tuturor sondajelor clientilor (sau numai pentru un client) cu informatiile necesare pentru
        /// afisarea informatiilor de completare
        /// </summary>
        List<SurveyVisitInfo> GetSurveysVisitInfo(int? customerID);

        /// <summary>
        /// Metoda returneaza numarul de intrebari sondaj pentru care nu s-a raspuns intr-o vizita
        /// </summary>
        int GetVisitUncompletedSurveyQuestions(MerchandisingImportance[] importances);
        /// <summary>
        /// Returns a SurveyOperations value for the given survey info.
        /// </summary>
        SurveyOperations VerifyVisitCompletedSurvey(CustomerSurveyInfo surveyInfo);
        /// <summary>
        /// Saves the whole list in one call.
        /// </summary>
        void SaveStockSurveys(IList<StockSurvey> stockSurveys);
    }
}
