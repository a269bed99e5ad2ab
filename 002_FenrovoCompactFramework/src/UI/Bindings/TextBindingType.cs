/*
 * Two text binding kinds: FocusChange (0) and TextChanged (1).
 */
namespace Fenrovo.CompactFramework.UI.Bindings {

    public enum TextBindingType {
        FocusChange,
        TextChanged
    }

}
