/*
 * One-way bindings that write a value into a TextView as a string. They hook no events, so nothing
 * flows back. TextViewHtmlBinding differs only in passing the string to SetHtmlText instead of
 * Text.
 */
using System;

using Android.Widget;

using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    public class TextViewTextBinding : TargetBinding
    {
        public TextViewTextBinding(TextView target)
            : base(target)
        {
        }

        protected TextView View => Target as TextView;
        public override Type TargetType => typeof(string);

        public override void RegisterEvents()
        {
        }

        public override void UnregisterEvents()
        {
        }

        protected override void OnUpdateTarget(object value)
        {
            // Convert.ToString(null) gives an empty string, so a null value clears the view.
            View.Text = Convert.ToString(value);
        }
    }

    /// <summary>
    /// TextView with Html
    /// </summary>
    public class TextViewHtmlBinding : TextViewTextBinding
    {
        public TextViewHtmlBinding(TextView target)
            : base(target)
        {
        }

        protected override void OnUpdateTarget(object value)
        {
            View.SetHtmlText(Convert.ToString(value));
        }
    }
}
