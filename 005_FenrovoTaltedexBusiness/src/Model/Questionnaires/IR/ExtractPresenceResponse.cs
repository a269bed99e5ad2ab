/*
 * Turns facing counts into a yes/no answer ID for presence questions. The constructor fixes both
 * IDs once: "no" is the first answer with Value 0, and "yes" is the first answer with any other
 * value. Either can stay null when no such answer exists, and then that null becomes the response
 * text. Each overload picks yes when a facing count is above zero.
 */
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Questionnaires;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    public class ExtractPresenceResponse : IExtractResponse
    {
        string _yesAnswer;
        string _noAnswer;

        public ExtractPresenceResponse(AnswerClass answerClass)
        {
            List<Answer> answers = answerClass.GetAnswers();
            Answer no = answers?.FirstOrDefault(p => p.Value == 0);

            Answer yes = answers?.FirstOrDefault(p => p.Value != 0);

            this._yesAnswer = yes?.ID.ToString();
            this._noAnswer = no?.ID.ToString();
        }

        #region IExtractResponse Members

        public SourceIDResponse GetResponse(IList<IRTaltedexProductResult> results)
        {
            if (results.Count == 1)
                return GetResponse(results[0]);

            // Example: facings 0 and 2 give the yes ID, and 0 and 0 give the no ID. An empty list
            // gets the no ID here and then throws at results[0].
            string answer = results.Any(p => p.FacingCount > 0) ?
                                _yesAnswer : _noAnswer;

            return new SourceIDResponse(results[0].TaltedexProductID.Value, answer);
        }

        public SourceIDResponse GetResponse(IRTaltedexProductResult result)
        {
            string answer = result.FacingCount > 0 ?
                                _yesAnswer : _noAnswer;

            return new SourceIDResponse(result.TaltedexProductID.Value, answer);
        }

        #endregion
    }
}
