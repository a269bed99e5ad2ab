/*
 * List view proxy that also implements IGridView, adding no members of its own.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Reflection;

namespace Fenrovo.CompactFramework.UI
{
    public class GridViewProxy : ListViewProxy, IGridView
    {
        public GridViewProxy(Type viewType) : base(viewType)
        {
        }
    }
}
