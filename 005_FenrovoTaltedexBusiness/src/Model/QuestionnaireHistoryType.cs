/*
 * Flags for which questionnaire history applies; both together give 3.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum QuestionnaireHistoryType {
        LastVisit = 1,
        LastResult = 2
    }
}
