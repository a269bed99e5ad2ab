/*
 * Disposable presenter with a settable View and a ViewChanged event.
 */
using System;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IPresenter : IDisposable {

        IView View { get; set; }

        event EventHandler ViewChanged;

    }

}
