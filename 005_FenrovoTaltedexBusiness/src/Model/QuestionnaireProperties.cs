/*
 * Combinable questionnaire flags: low bits for behaviour and purpose, 64 to 256 for content and
 * assignment, 8192 and 16384 for IR; 512 to 4096 unnamed.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum QuestionnaireProperties {
        None = 0,
        ReadOnly = 1,
        OnlyOnceCompleted = 2,
        PreserveAnswers = 4,
        Controling = 8,
        Monitoring = 16,
        Coaching = 32,
        HaveActiveQuestions = 64,
        HaveDefaultAnswers = 128,
        Assigned = 256,
        IR = 8192,
        HasIRPictures = 16384
    }
}
