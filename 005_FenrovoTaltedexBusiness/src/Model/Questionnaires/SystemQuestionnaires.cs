namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    /// <summary>
    /// IDs of the questionnaire classes that the visit summary reads: the listed products, the
    /// out-of-stock answers and the shelf prices of a visit.
    /// </summary>
    public static class SystemQuestionnaires
    {
        public const int VisitQuestionnaire = 1;
        public const int VisitOOS = 2;
        public const int VisitPrice = 3;
    }
}
