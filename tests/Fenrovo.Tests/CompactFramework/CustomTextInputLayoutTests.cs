using System.Linq;
using Android.Util;
using Android.Widget;
using Fenrovo.CompactFramework.UI.Layouts;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 004's text input layout with a helper text: a layout that code builds itself can take
    /// its helper text before its edit field.
    /// </summary>
    public class CustomTextInputLayoutTests
    {
        [Fact]
        public void AHelperTextSetBeforeTheEditFieldShowsOnceTheFieldIsAdded()
        {
            var context = Android.App.Application.Context;
            var layout = new CustomTextInputLayout(context, new XmlAttributeSet("CustomTextInputLayout", new (string, string, string)[0]));
            layout.HelperText = "Code on the label";

            var edit = new EditText(context);
            edit.SetPadding(12, 0, 8, 4);
            layout.AddView(edit);

            TextView helper = layout.Children.OfType<TextView>().Single(v => !(v is EditText));
            Assert.Equal("Code on the label", helper.Text);
            Assert.Equal(new[] { 12, 8, 4 }, new[] { helper.PaddingStart, helper.PaddingEnd, helper.PaddingBottom });
        }
    }
}
