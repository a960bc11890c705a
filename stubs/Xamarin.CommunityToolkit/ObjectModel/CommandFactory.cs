// Stand-in for Xamarin.CommunityToolkit (not served by NuGet here): only the members pririto uses.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.ObjectModel
{
    /// <summary>
    /// Makes commands: a Xamarin.Forms Command for an action, an IAsyncCommand for a Task.
    /// </summary>
    public static class CommandFactory
    {
        public static Command Create(Action execute) => new Command(execute);

        public static Command<T> Create<T>(Action<T> execute) => new Command<T>(execute);

        public static IAsyncCommand Create(Func<Task> execute) => new AsyncCommand(execute);

        public static IAsyncCommand<TExecute> Create<TExecute>(Func<TExecute, Task> execute) => new AsyncCommand<TExecute>(execute);
    }
}
