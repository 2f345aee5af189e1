namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// The corner of a plan that holds its view options.
    /// </summary>
    public enum ViewOptionsPosition
    {
        TopRight,
        TopLeft
    }
}
