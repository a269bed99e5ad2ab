namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// A control with a keyboard of its own (an editor), so the screen's keyboard handler is
    /// handed to it and taps on it do not hide the keyboard.
    /// </summary>
    public interface IKeyboardAwareControl
    {
        void SetKeyboardHandler(KeyboardHandler keyboardHandler);
    }
}
