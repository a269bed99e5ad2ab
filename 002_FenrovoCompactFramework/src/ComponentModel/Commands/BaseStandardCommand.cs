/*
 * Gives commands parameterless forms of CanExecute and Execute, plus a way to notify listeners
 * that availability changed.
 */
using System;

namespace Fenrovo.CompactFramework.ComponentModel.Commands
{
    /// <summary>
    /// Base of the commands: derived types decide CanExecute and Execute.
    /// </summary>
    public abstract class BaseStandardCommand : IStandardCommand
    {
        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        /// <summary>
        /// The parameterless forms pass null as the parameter to the derived implementation.
        /// </summary>
        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute()
        {
            Execute(null);
        }

        /// <summary>
        /// Call this after anything that may change CanExecute, so listeners ask again. It does
        /// nothing when there are no subscribers.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
