/*
 * Enum of three print actions; with no explicit values, Print, Reprint and PrintAll are 0, 1 and
 * 2.
 */
namespace Fenrovo.Taltedex.Presenters.Printing
{
    public enum PrintDocumentsAction
    {
        Print,
        Reprint,
        PrintAll
    }
}
