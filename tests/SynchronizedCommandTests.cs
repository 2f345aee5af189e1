/*
 * Checks that a SynchronizedCommand with the synchronous main-thread behaviour runs its action on
 * the thread of the context it was built on. Execute must return only after the run, with IsBusy
 * true and CanExecute false during it and CanExecuteChanged raised before and after. ThreadContext
 * supplies that main thread: a single thread drains a queue, and Send blocks the caller until its
 * item has run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Solribex.Presentation.View;
using Xunit;

namespace Solribex.Tests
{
    public class SynchronizedCommandTests
    {
        [Fact]
        public void RunsAtOnceOnItsContextBusyWithCanExecuteChangedAround()
        {
            using var main = new ThreadContext();
            var seen = new List<string>();
            SynchronizedCommand command = null;
            // The command is built on the context's own thread, where that context is current; the
            // run is later reported on that same thread.
            main.Send(_ =>
            {
                command = new SynchronizedCommand(
                    () => seen.Add($"run on main {Thread.CurrentThread == main.Thread}, busy {command.IsBusy}, can {command.CanExecute(null)}"),
                    SynchronizationBehavior.SynchronousMainThreadWithBusyIndicatorAndCommandManager, true);
                command.CanExecuteChanged += (s, e) => seen.Add($"changed, busy {command.IsBusy}");
            }, null);

            // Called from the test thread, not the context's thread.
            command.Execute(null);

            // Execute has returned only after the whole run, which went on the main thread.
            Assert.Equal(new[] { "changed, busy True", "run on main True, busy True, can False", "changed, busy False" }, seen);
            Assert.True(command.CanExecute(null));
        }
    }

    /// <summary>
    /// A synchronization context that runs its work, one item after another, on a thread of its own.
    /// </summary>
    internal sealed class ThreadContext : SynchronizationContext, IDisposable
    {
        /// <summary>
        /// The queue has a single consumer thread, so items run one at a time, in the order they
        /// were added.
        /// </summary>
        private readonly BlockingCollection<(SendOrPostCallback work, object state)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

        public ThreadContext()
        {
            // The thread makes this context current for the code it runs. It is a background
            // thread, so a context that is never disposed does not keep the process alive.
            Thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                // The loop blocks while the queue is empty, and ends once CompleteAdding has been
                // called and the queue is drained.
                foreach (var (work, state) in queue.GetConsumingEnumerable()) work(state);
            }) { IsBackground = true };
            Thread.Start();
        }

        public Thread Thread { get; }

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            // On its own thread the work runs inline; posting it and waiting would make the thread
            // wait for itself.
            if (Thread.CurrentThread == Thread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            Exception error = null;
            // The event is set in finally, so Wait returns even if the work throws; the captured
            // exception is then rethrown on the calling thread.
            Post(s =>
            {
                try { d(s); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }, state);
            done.Wait();
            if (error != null) throw error;
        }

        /// <summary>
        /// After this the thread finishes the queued items and exits; a later Post throws, as
        /// BlockingCollection.Add does after CompleteAdding.
        /// </summary>
        public void Dispose() => queue.CompleteAdding();
    }
}
