using Fenrovo.CompactFramework.UI;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 004's keyboard handler: a control outside an activity (its context the application's)
    /// builds one too, and hiding or showing the keyboard through it goes on without a window.
    /// </summary>
    public class KeyboardHandlerTests
    {
        [Fact]
        public void AHandlerWithoutAnActivityShowsAndHidesTheKeyboardWithNoWindow()
        {
            using (var handler = new KeyboardHandler(Android.App.Application.Context))
            {
                handler.HideKeyboard(true);
                handler.HideKeyboard(false);
                handler.ShowKeyboard();
                Assert.False(handler.IsKeyboardVisible);
            }
        }
    }
}
