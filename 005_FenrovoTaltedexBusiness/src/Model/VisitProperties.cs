/*
 * Visit activity flags, one bit each from Orders (1) to Presentations (128); None is 0.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum VisitProperties {
        None = 0,
        Orders = 1,
        Receipts = 2,
        Sales = 4,
        Returns = 8,
        Surveys = 16,
        Questionnaires = 32,
        Controls = 64,
        Presentations = 128
    }
}
