using System.ComponentModel;

namespace Fenrovo.CompactFramework.ComponentModel
{
    public delegate void PropertyChangingExEventHandler(object sender, PropertyChangingExEventArgs e);

    /// <summary>
    /// Raises PropertyChanging with the proposed value, which a handler may replace or cancel.
    /// </summary>
    public interface INotifyPropertyChangingEx
    {
        event PropertyChangingExEventHandler PropertyChanging;
    }

    public class PropertyChangingExEventArgs : PropertyChangingEventArgs
    {
        public PropertyChangingExEventArgs(string propertyName, object proposedValue)
            : base(propertyName)
        {
            this.ProposedValue = proposedValue;
        }

        public object ProposedValue { get; set; }

        public bool Cancel { get; set; }
    }
}
