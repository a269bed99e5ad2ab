/*
 * Questionnaire group flags for photos and mandatory responses; 1 is unnamed.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum QuestionnaireGroupProperties {
        CanTakePhoto = 2,
        MustTakePhoto = 4,
        MadatoryResponse = 8
    }
}
