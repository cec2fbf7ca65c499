/*
 * Wraps an asynchronous delegate that takes a typed parameter as an ICommand, with an optional
 * predicate deciding CanExecute. The object parameter is cast to T before either delegate runs.
 * Execute starts the task and discards it without awaiting, while ExecuteAsync returns a task
 * callers can await.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DRAVEVIO.SmartSensor.Logic.Helpers
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Func<T, Task> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommand(Func<T, Task> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Func<T, Task> execute, Predicate<T> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled; a parameter that cannot be cast to
            // T throws here.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            await _execute((T)parameter);
        }
    }
}
