/*
 * A presentation view that holds navigation groups and items. Each add or clear takes a refresh
 * flag that defaults to true. Groups and items are looked up by name, and an item can be looked up
 * within a named group.
 */
using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Presentation {

    public interface ISmartPartContainerView : IPresentationView {

        void AddNavigationGroup(NavigationGroup group, bool refresh = true);
        void AddNavigationGroups(IEnumerable<NavigationGroup> groups, bool refresh = true);
        void ClearNavigationGroups(bool refresh = true);
        IEnumerable<NavigationGroup> GetNavigationGroups();

        NavigationGroup GetNavigationGroup(string groupName);
        NavigationItem GetNavigationItem(string itemName, string groupName = null);

        void Hide();

    }

}
