namespace Solribex.Presentation.View
{
    /// <summary>
    /// Where and how a SynchronizedCommand runs its action.
    /// </summary>
    public enum SynchronizationBehavior
    {
        /// <summary>
        /// At once, on the synchronization context the command was made on (the main thread),
        /// with the command busy while the action runs and CanExecuteChanged raised before and after.
        /// </summary>
        SynchronousMainThreadWithBusyIndicatorAndCommandManager
    }
}
