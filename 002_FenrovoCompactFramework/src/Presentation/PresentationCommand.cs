using System;
using Fenrovo.CompactFramework.ComponentModel.Commands;

namespace Fenrovo.CompactFramework.Presentation
{
    /// <summary>
    /// Represents a command resolved by a presentation layer using the IPresentationViewInvoker interface.
    /// </summary>
    /// <typeparam name="T">The type of the parameter.</typeparam>
    public class PresentationCommand<T> : BaseStandardCommand, IPresentationCommand
    {
        #region Fields
        /// <summary>
		/// Method to invoke when the command is invoked.
		/// </summary>
        private readonly Action<IPresentationViewInvoker, T> _execute;
		/// <summary>
		/// Method to determine if the command can be invoked
		/// </summary>
        private readonly Func<T, bool> _canExecute;
        #endregion

        #region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PresentationCommand{T}"/> class.
		/// </summary>
		/// <param name="execute">Delegate to execute when Execute is called on the command.</param>
		/// <param name="canExecute">Delegate to execute when CanExecute is called on the command.  This can be null.</param>
		/// <see cref="CanExecute(object)"/>
        public PresentationCommand(Action<IPresentationViewInvoker, T> execute, Func<T, bool> canExecute = null)
        {
            Guard.ArgumentNull(execute, nameof(execute));

            _execute = execute;
            _canExecute = canExecute;
		}
        #endregion

        #region Public Methods
        /// <summary>
        /// Determines whether the command can be executed with the given parameter.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        public override bool CanExecute(object parameter)
        {
            // A null parameter passes the cast only when T is a reference or nullable type; a
            // value-type T throws here before the delegate runs.
            return _canExecute == null || _canExecute((T)parameter);
        }

        /// <summary>
        /// The plain ICommand path always throws, so this command must be run through
        /// Execute(IPresentationViewInvoker, object).
        /// </summary>
        public override void Execute(object parameter)
        {
            throw new BugCheckException("PresentationCommand should be executed using a class that implements IPresentationViewInvoker!");
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="presentationInvoker">The presentation invoker.</param>
        /// <param name="parameter">The command parameter object.</param>
        public void Execute(IPresentationViewInvoker presentationInvoker, object parameter)
        {
            Guard.ArgumentNull(_execute, nameof(_execute));

            // When CanExecute is false the call is ignored silently, with no exception and no
            // result.
            if (CanExecute(parameter))
            {
                // The parameter is cast to T here as well, so a parameter of the wrong type throws
                // InvalidCastException.
                _execute(presentationInvoker, (T)parameter);
            }
        } 
        #endregion
    }
}
