/*
 * Flags naming what a picture tag applies to; None is 0.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum PictureTagProperties {
        None = 0,
        Visit = 1,
        Questionnaire = 2,
        IR = 4
    }
}
