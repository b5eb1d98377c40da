using System;
using System.Windows.Input;

namespace CommonNetLib.MvvmFramework.Commands
{
    /// <summary>
    /// Command which calls the given delegates; CanExecute is asked again whenever WPF requeries.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return (null == _canExecute) || _canExecute();
        }

        public void Execute(object parameter)
        {
            if (null != _execute)
            {
                _execute();
            }
        }
    }

    /// <summary>
    /// Command with a typed parameter, e.g. the event arguments handed on by an event trigger.
    /// </summary>
    /// <typeparam name="T">Type of the command parameter.</typeparam>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return (null == _canExecute) || _canExecute(Convert(parameter));
        }

        public void Execute(object parameter)
        {
            if (null != _execute)
            {
                _execute(Convert(parameter));
            }
        }

        private static T Convert(object parameter)
        {
            // Value types such as uint may come as their boxed value, as a string from XAML, or not at all.
            if (parameter is T || null == parameter)
            {
                return (null == parameter) ? default(T) : (T)parameter;
            }
            return (T)System.Convert.ChangeType(parameter, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
