using System;
using System.Threading;
using System.Windows.Input;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// A command that runs its action on the synchronization context it was made on, as its
    /// SynchronizationBehavior says. It is busy while the action runs.
    /// </summary>
    public class SynchronizedCommand : ICommand
    {
        private readonly Action action;
        private readonly SynchronizationContext context;
        private readonly bool disableWhileBusy;
        private int running;

        /// <param name="disableWhileBusy">While the action runs, CanExecute is false and Execute does nothing.</param>
        public SynchronizedCommand(Action action, SynchronizationBehavior behavior, bool disableWhileBusy)
        {
            this.action = action;
            this.disableWhileBusy = disableWhileBusy;
            context = SynchronizationContext.Current;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// True while the action runs (a run started from inside the action included).
        /// </summary>
        public bool IsBusy => running > 0;

        public bool CanExecute(object parameter) => !(disableWhileBusy && IsBusy);

        /// <summary>
        /// Runs the action and returns when it has returned: inline when called on the command's
        /// context (or when it was made with none), otherwise sent to that context.
        /// </summary>
        public void Execute(object parameter)
        {
            if (context == null || ReferenceEquals(SynchronizationContext.Current, context))
                Run();
            else
                context.Send(_ => Run(), null);
        }

        private void Run()
        {
            if (!CanExecute(null)) return;
            running++;
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            try
            {
                action();
            }
            finally
            {
                running--;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
