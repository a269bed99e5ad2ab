/*
 * A presentation view that also exposes a Type through ViewType.
 */
using System;

using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public interface IPresentationViewProxy : IPresentationView
    {
        Type ViewType { get; }
    }
}
