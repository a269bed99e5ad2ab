/*
 * A command that is both a standard command and an ICommand, with an extra Execute overload that
 * also receives the view invoker.
 */
using System.Windows.Input;
using Fenrovo.CompactFramework.ComponentModel.Commands;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IPresentationCommand : IStandardCommand, ICommand {

        void Execute(IPresentationViewInvoker presentationInvoker, object parameter);
    }

}
