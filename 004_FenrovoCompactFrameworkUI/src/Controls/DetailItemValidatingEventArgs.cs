// ReSharper disable MemberCanBePrivate.Global

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Provides data for detail item validation events.
    /// </summary>
    public class DetailItemValidatingEventArgs : DetailItemEventArgs
    {
        /// <summary>
        /// Validation data carrying the value about to be applied; a handler may replace NewValue
        /// or set Cancel to reject it.
        /// </summary>
        public DetailItemValidatingEventArgs(DetailItem item, object newValue)
            : base(item)
        {
            NewValue = newValue;
        }

        /// <summary>
        /// Gets or sets the new value of the item.
        /// </summary>
        /// <value>
        /// The new value of the item.
        /// </value>
        public object NewValue { get; set; }

        /// <summary>
        /// Sets or gets a value indicating whether the event should be canceled. Default value: false.
        /// </summary>
        /// <value>
        /// true if the event should be canceled; otherwise, false. Default value: false.
        /// </value>
        public bool Cancel { get; set; }
    }
}
