using System;

namespace Fenrovo.CompactFramework.ComponentModel.Commands
{
    /// <summary>
    /// A command that runs the given action; canExecute, when given, decides whether it may run.
    /// </summary>
    public class RelayCommand : BaseStandardCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            Guard.ArgumentNull(execute, nameof(execute));
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        /// <summary>
        /// Does nothing while CanExecute is false.
        /// </summary>
        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }
    }

    /// <summary>
    /// A command whose action takes a parameter of type T.
    /// </summary>
    public class RelayCommand<T> : BaseStandardCommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            Guard.ArgumentNull(execute, nameof(execute));
            _execute = execute;
            _canExecute = canExecute;
        }

        public override bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(ConvertParameter(parameter));
        }

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(ConvertParameter(parameter));
            }
        }

        private static T ConvertParameter(object parameter)
        {
            return parameter == null ? default(T) : (T)parameter;
        }
    }
}
