/*
 * Contracts for tabular rows: a row showing a bound item, expanded or not, with highlighted text;
 * an expanded row updated by key; a row raising selection changes; and a view describing its
 * divider.
 */
using Android.Views;

using Fenrovo.CompactFramework.UI.Layouts;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public interface ISelectableDataRow
    {
        event System.EventHandler SelectionChanged;
    }

    public interface ITabularDataRow
    {
        object BindedItem { get; }
        void Update(object item, bool isExpanded, string highlightedText);
        void EndEditing();
    }

    public interface ITabularExpandedDataRow
    {
        void Update(object item, string key);
    }

    public interface IDividerView 
    {
        bool HasDivider { get; }
        int DividerMarginLeft { get; }
        int DividerMarginRight { get; }
        UXColor DividerColor { get; }
    }
}
