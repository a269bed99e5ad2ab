/*
 * A disposable view linked to its presenter through a settable property.
 */
using System;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IView : IDisposable {

        IPresenter Presenter { get; set; }

    }

}
