namespace Solribex.Presentation.View.Components.GeoPlan.Types
{
    /// <summary>
    /// Where along its side a plan's shape list lies.
    /// </summary>
    public enum ShapeListAligment
    {
        Top,
        Center,
        Bottom
    }
}
