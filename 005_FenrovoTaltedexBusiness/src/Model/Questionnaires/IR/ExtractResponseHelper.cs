/*
 * Picks the extractor for an image-recognition question. Presence questions get the yes/no
 * extractor. Shelf-space and facing questions get the integer or real facing extractor by answer
 * type. Every other case, including other answer types on facing questions, returns null.
 */
namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    static class ExtractResponseHelper
    {
        internal static IExtractResponse ResolveExtractClass(Questionnaire questionnaire, AnswerClass answerClass)
        {
            if (questionnaire.IsIRPresence())
            {
                return new ExtractPresenceResponse(answerClass);
            }
            else if (questionnaire.IsIRShelfSpace() || questionnaire.IsIRFacing())
            {
                switch (answerClass.AnswerType)
                {
                    case AnswerTypes.Integer:
                        return new ExtractFacingIntergerResponse();
                    case AnswerTypes.Real:
                        return new ExtractFacingRealResponse();
                }
            }
            return null;
        }
    }
}
