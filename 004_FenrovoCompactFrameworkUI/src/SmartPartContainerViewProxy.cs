/*
 * Proxy implementation of ISmartPartContainerView that hands a view type to PresentationViewProxy.
 * The navigation-group add and clear calls are accepted and ignored, while the lookups and Hide
 * throw NotSupportedException, so callers using this proxy can configure groups but not query
 * them.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public class SmartPartContainerViewProxy : PresentationViewProxy, ISmartPartContainerView
    {
        public SmartPartContainerViewProxy(Type viewType)
            : base(viewType)
        { }

        void ISmartPartContainerView.AddNavigationGroup(NavigationGroup group, bool refresh)
        {
        }

        void ISmartPartContainerView.AddNavigationGroups(IEnumerable<NavigationGroup> groups, bool refresh)
        {
        }

        void ISmartPartContainerView.ClearNavigationGroups(bool refresh)
        {
        }

        /// <summary>
        /// Queries throw instead of returning empty results, because no groups are ever stored.
        /// </summary>
        IEnumerable<NavigationGroup> ISmartPartContainerView.GetNavigationGroups()
        {
            throw new NotSupportedException();
        }

        NavigationGroup ISmartPartContainerView.GetNavigationGroup(string groupName)
        {
            throw new NotSupportedException();
        }

        NavigationItem ISmartPartContainerView.GetNavigationItem(string itemName, string groupName)
        {
            throw new NotSupportedException();
        }

        void ISmartPartContainerView.Hide()
        {
            throw new NotSupportedException();
        }
    }
}
