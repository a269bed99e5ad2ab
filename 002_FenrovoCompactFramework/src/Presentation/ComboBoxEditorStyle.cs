/*
 * Four ways a combo box editor can be shown, valued 0 to 3.
 */
namespace Fenrovo.CompactFramework.Presentation {
    public enum ComboBoxEditorStyle {
        Inline,
        Popover,
        List,
        Custom
    }
}
