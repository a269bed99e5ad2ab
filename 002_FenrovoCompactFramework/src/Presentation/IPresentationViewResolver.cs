/*
 * Resolves a view of type V, either as an instance or as a function that creates one.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IPresentationViewResolver {

        V GetView<V>() where V : IPresentationView;
        Func<V> GetViewCreator<V>() where V : IPresentationView;

    }

}
