/*
 * Mutable struct pairing a match key with a question ID and group ID.
 */
namespace Fenrovo.Taltedex.Business.Model.Questionnaires {
    public struct IRMap2Question {
        public string MatchKey;
        public int QuestionID;
        public int GroupID;
    }
}
