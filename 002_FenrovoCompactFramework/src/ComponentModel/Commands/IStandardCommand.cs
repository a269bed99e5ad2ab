using System.Windows.Input;

namespace Fenrovo.CompactFramework.ComponentModel.Commands
{
    /// <summary>
    /// A command a view can run without knowing what it does.
    /// </summary>
    public interface IStandardCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Gives the commands of a presenter by name.
    /// </summary>
    public interface ICommandProvider
    {
        IStandardCommand GetCommand(string name);
    }
}
