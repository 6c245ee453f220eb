// Stand-in for Xamarin.CommunityToolkit.ObjectModel: ObservableObject and the async commands.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores the value and raises PropertyChanged when it differs; onChanging runs before the store, onChanged after.</summary>
        protected virtual bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "",
            Action onChanging = null, Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            onChanging?.Invoke();
            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();
        void RaiseCanExecuteChanged();
    }

    /// <summary>Runs a Task-returning action; unless allowsMultipleExecutions, it cannot execute again while a run is pending.</summary>
    public abstract class BaseAsyncCommand : ICommand
    {
        readonly Func<object, bool> _canExecute;
        readonly Action<Exception> _onException;
        readonly bool _continueOnCapturedContext, _allowsMultipleExecutions;
        int _executions;

        protected BaseAsyncCommand(Func<object, bool> canExecute, Action<Exception> onException, bool continueOnCapturedContext, bool allowsMultipleExecutions)
        {
            _canExecute = canExecute ?? (_ => true);
            _onException = onException;
            _continueOnCapturedContext = continueOnCapturedContext;
            _allowsMultipleExecutions = allowsMultipleExecutions;
        }

        /// <summary>
        /// A plain event keeps every listener reachable for as long as the command lives, unlike
        /// the toolkit, which holds CanExecuteChanged handlers through a weak event manager.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool IsExecuting => _executions > 0;

        public bool CanExecute(object parameter) => (_allowsMultipleExecutions || !IsExecuting) && _canExecute(parameter);

        /// <summary>Fire and forget: an exception goes to onException, or is thrown where an unhandled one would be.</summary>
        public async void Execute(object parameter)
        {
            try
            {
                await Run(parameter).ConfigureAwait(_continueOnCapturedContext);
            }
            catch (Exception e) when (_onException != null)
            {
                _onException(e);
            }
        }

        protected async Task Run(object parameter)
        {
            if (_executions++ == 0 && !_allowsMultipleExecutions)
                RaiseCanExecuteChanged();
            try
            {
                await Start(parameter).ConfigureAwait(_continueOnCapturedContext);
            }
            finally
            {
                if (--_executions == 0 && !_allowsMultipleExecutions)
                    RaiseCanExecuteChanged();
            }
        }

        protected abstract Task Start(object parameter);

        /// <summary>Listeners (the bound buttons) are told on the UI thread.</summary>
        public void RaiseCanExecuteChanged()
        {
            bool onMain;
            try { onMain = !Device.IsInvokeRequired; }
            catch (InvalidOperationException) { onMain = true; } // no platform yet: the caller's thread is the only one
            if (onMain)
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            else
                Device.BeginInvokeOnMainThread(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
        }
    }

    public class AsyncCommand : BaseAsyncCommand, IAsyncCommand
    {
        readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions) =>
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));

        public AsyncCommand(Func<Task> execute, Func<bool> canExecute, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : this(execute, canExecute == null ? null : _ => canExecute(), onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
        }

        public Task ExecuteAsync() => Run(null);

        protected override Task Start(object parameter) => _execute();
    }

    public class AsyncCommand<T> : BaseAsyncCommand
    {
        readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute, Func<object, bool> canExecute = null, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : base(canExecute, onException, continueOnCapturedContext, allowsMultipleExecutions) =>
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));

        public AsyncCommand(Func<T, Task> execute, Func<bool> canExecute, Action<Exception> onException = null,
            bool continueOnCapturedContext = false, bool allowsMultipleExecutions = true)
            : this(execute, canExecute == null ? null : _ => canExecute(), onException, continueOnCapturedContext, allowsMultipleExecutions)
        {
        }

        /// <summary>
        /// Here a null parameter becomes default(T) even when T is a value type, and a parameter of
        /// the wrong type throws InvalidCastException inside the awaited run, so Execute hands it
        /// to onException. The toolkit instead throws its InvalidCommandParameterException in both
        /// of these cases.
        /// </summary>
        protected override Task Start(object parameter) =>
            _execute(parameter is T value ? value : parameter == null ? default : throw new InvalidCastException($"The command expects a {typeof(T).Name}."));
    }
}
