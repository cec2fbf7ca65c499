/*
 * Adapts a parameterless asynchronous delegate to ICommand, ignoring the command parameter, with
 * an optional enable check. Execute is async void, so it returns to its caller at the first await
 * inside the delegate. ExecuteAsync returns the task for callers that must wait for completion.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DRAVEVIO.SmartSensor.Logic.Helpers
{
    public class RelayCommand : ICommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public RelayCommand(Func<Task> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Func<Task> execute, Func<bool> canExecute)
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
            // Without a check delegate the command is always enabled.
            return _canExecute == null || _canExecute();
        }

        public event EventHandler CanExecuteChanged;

        public async void Execute(object parameter)
        {
            await _execute();
        }

        public async Task ExecuteAsync(object parameter)
        {
            await _execute();
        }
    }
}
