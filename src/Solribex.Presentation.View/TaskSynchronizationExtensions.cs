using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Awaits that go on, after the task, on the synchronization context the await started on.
    /// </summary>
    public static class TaskSynchronizationExtensions
    {
        public static ConfiguredTaskAwaitable WithSync(this Task task) => task.ConfigureAwait(true);

        public static ConfiguredTaskAwaitable<T> WithSync<T>(this Task<T> task) => task.ConfigureAwait(true);
    }
}
