/*
 * A base view-model that raises change notifications for a busy flag and a title, and builds async
 * commands that share one view-model-wide switch; flipping CanExecuteAsyncCommand makes every
 * command built through NewAsyncCommand re-query whether it may run.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;

namespace PribeNia.Essentials.Bases
{
    public class BaseVM : ObservableObject
    {
        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // SetProperty calls onChanged only when the value really changes, so bindings to
                // IsNotBusy are refreshed in step with IsBusy.
                SetProperty(ref _isBusy, value, onChanged: () =>
                {
                    OnPropertyChanged(nameof(IsNotBusy));
                });
            }
        }

        public bool IsNotBusy => !IsBusy;

        string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Holds one entry for each command created by either NewAsyncCommand overload; entries are
        /// added but never removed.
        /// </summary>
        readonly List<Action> _raiseCanExecuteChanged = new List<Action>();

        protected AsyncCommand NewAsyncCommand(Func<Task> execute)
        {
            // Each command is enabled only while CanExecuteAsyncCommand is true, and
            // single-execution mode also refuses a second run while one is in progress.
            var command = new AsyncCommand(execute, canExecute: () => CanExecuteAsyncCommand, allowsMultipleExecutions: false);
            _raiseCanExecuteChanged.Add(command.RaiseCanExecuteChanged);
            return command;
        }

        protected AsyncCommand<T> NewAsyncCommand<T>(Func<T, Task> execute)
        {
            var command = new AsyncCommand<T>(execute, canExecute: () => CanExecuteAsyncCommand, allowsMultipleExecutions: false);
            _raiseCanExecuteChanged.Add(command.RaiseCanExecuteChanged);
            return command;
        }

        bool _canExecuteAsyncCommand = true;
        public bool CanExecuteAsyncCommand
        {
            get { return _canExecuteAsyncCommand; }
            set
            {
                SetProperty(ref _canExecuteAsyncCommand, value, onChanged: () =>
                {
                    // Setting the same value again raises nothing, so commands are re-queried only
                    // on a real change.
                    foreach (var raise in _raiseCanExecuteChanged)
                        raise();
                });
            }
        }
    }
}
