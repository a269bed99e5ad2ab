/*
 * Tabs keyed by name: add, remove, update and test them, select one by name or by index, and read
 * the selected tab.
 */
namespace Fenrovo.CompactFramework.Presentation {
    public interface ITabView {

        void AddTab(TabInfo tabInfo);
        void RemoveTab(string tabName);
        bool HasTab(string tabName);
        void ClearTabs();
        void UpdateTab(TabInfo tabInfo);

        void SelectTab(string tabName);
        void SelectTab(int index);
        TabInfo GetSelectedTab();
        bool ShowSingleTab { get; set; }

    }
}
