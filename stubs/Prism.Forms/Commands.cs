// Stand-in for Prism 7.2's Prism.Commands.DelegateCommand and DelegateCommand<T>.
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        bool ICommand.CanExecute(object parameter) => CanExecuteParameter(parameter);
        void ICommand.Execute(object parameter) => ExecuteParameter(parameter);
        protected abstract bool CanExecuteParameter(object parameter);
        protected abstract void ExecuteParameter(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        readonly Action _execute;
        readonly Func<bool> _canExecute;

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod ?? (() => true);
        }

        public void Execute() => _execute();
        public bool CanExecute() => _canExecute();
        protected override void ExecuteParameter(object parameter) => Execute();
        protected override bool CanExecuteParameter(object parameter) => CanExecute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        readonly Action<T> _execute;
        readonly Func<T, bool> _canExecute;

        /// <summary>
        /// Unlike Prism, a non-nullable value type is accepted for T, and a null parameter becomes
        /// default(T) instead of failing the cast.
        /// </summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            _execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecute = canExecuteMethod ?? (_ => true);
        }

        public void Execute(T parameter) => _execute(parameter);
        public bool CanExecute(T parameter) => _canExecute(parameter);
        protected override void ExecuteParameter(object parameter) => Execute(parameter == null ? default : (T)parameter);
        protected override bool CanExecuteParameter(object parameter) => CanExecute(parameter == null ? default : (T)parameter);
    }
}
