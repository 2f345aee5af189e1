namespace Solribex.Presentation.View.Components.GeoPlan.Types
{
    /// <summary>
    /// The side of a plan that holds its shape list.
    /// </summary>
    public enum ShapeListPosition
    {
        Left,
        Right
    }
}
