/*
 * Pairs a match code with a response string in two public, mutable fields that the constructor
 * fills.
 */
namespace Fenrovo.Taltedex.Business.Model.Questionnaires
{
    public class IRQuestionResponse
    {
        public string MatchCode;
        public string Response;

        public IRQuestionResponse(string code, string response)
        {
            MatchCode = code;
            Response = response;
        }
    }
}
