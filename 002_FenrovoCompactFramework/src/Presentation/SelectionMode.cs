/*
 * Three modes, and every other name is an alias of one of them: Disabled equals None,
 * OptionalSingle equals Single, and Toggle equals Multiple.
 */
namespace Fenrovo.CompactFramework.Presentation {
    
    public enum SelectionMode {
        None,
        Single,
        Multiple,
        NoSelection = None,
        Disabled = None,
        SingleSelection = Single,
        OptionalSingle = Single,
        MultipleSelection = Multiple,
        MultiSelection = Multiple,
        Extended = Multiple,
        Toggle = Multiple
    }
    
}
