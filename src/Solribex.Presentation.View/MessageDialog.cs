using System.Threading.Tasks;

namespace Solribex.Presentation.View
{
    /// <summary>
    /// Shows a message to the user; the task ends when the user has dismissed it.
    /// </summary>
    public abstract class MessageDialog
    {
        public abstract Task ShowAsync(string title, string message, EventLevel level);
    }
}
