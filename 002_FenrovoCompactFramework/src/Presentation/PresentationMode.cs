/*
 * Three modes. FullScreen, Normal and Internal equal Default, and Dialog equals Modal.
 */
namespace Fenrovo.CompactFramework.Presentation {
    public enum PresentationMode {
        Default,
        Modal,
        Popover,
        FullScreen = Default,
        Normal = Default,
        Internal = Default,
        Dialog = Modal
    }
}
