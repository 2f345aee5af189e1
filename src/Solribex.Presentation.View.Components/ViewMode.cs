namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// How a plan is seen: from straight above, or tilted by its perspective value.
    /// </summary>
    public enum ViewMode
    {
        View2D,
        View3D
    }
}
