/*
 * Hierarchy view contract parameterized by a custom attribute ID and an OnlyUsed flag.
 */
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public interface ICustomAttributeHierarchyView: IHierarchyView
    {
        Int32 AttributeID { get; set; }
        Boolean OnlyUsed { get; set; }
    }
}
