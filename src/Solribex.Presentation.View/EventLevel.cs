namespace Solribex.Presentation.View
{
    /// <summary>
    /// How much a message shown to the user matters.
    /// </summary>
    public enum EventLevel
    {
        High
    }
}
