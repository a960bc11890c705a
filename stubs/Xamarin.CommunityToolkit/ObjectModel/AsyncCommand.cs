// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using System;
using System.Threading.Tasks;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    /// <summary>
    /// Runs a Func&lt;Task&gt;; it can always execute. Execute starts the task on the calling thread
    /// and does not wait for it; an exception from it is written to the error output (the
    /// device's log), not thrown to the caller.
    /// </summary>
    internal sealed class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> _execute;

        public AsyncCommand(Func<Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => Observe(ExecuteAsync());

        public Task ExecuteAsync() => _execute();

        internal static async void Observe(Task task)
        {
            try
            {
                await task;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AsyncCommand: " + e);
            }
        }
    }

    /// <summary>
    /// Runs a Func&lt;T, Task&gt; with the command parameter; it can execute when the parameter is a
    /// T (or null for a T that allows null). Execute behaves as AsyncCommand's.
    /// </summary>
    internal sealed class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;

        public AsyncCommand(Func<T, Task> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => parameter is T || (parameter == null && default(T) == null);

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                AsyncCommand.Observe(ExecuteAsync((T)parameter));
        }

        public Task ExecuteAsync(T parameter) => _execute(parameter);
    }
}
