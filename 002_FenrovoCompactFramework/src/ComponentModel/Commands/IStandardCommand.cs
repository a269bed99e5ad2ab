using System.Windows.Input;

namespace Fenrovo.CompactFramework.ComponentModel.Commands
{
    /// <summary>
    /// A command a view can run without knowing what it does.
    /// </summary>
    public interface IStandardCommand : ICommand
    {
        /// <summary>
        /// CanExecute without a parameter.
        /// </summary>
        bool CanExecute();

        /// <summary>
        /// Execute without a parameter.
        /// </summary>
        void Execute();

        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// An object that carries a command, such as an editor that runs one when tapped.
    /// </summary>
    public interface ICommandHolder
    {
        IStandardCommand Command { get; }
    }

    /// <summary>
    /// Gives the commands of a presenter by name.
    /// </summary>
    public interface ICommandProvider
    {
        IStandardCommand GetCommand(string name);
    }
}
