namespace Solribex.Presentation.View.Components.GeoPlan.Types
{
    /// <summary>
    /// The ground a plan is drawn on: the control's own background by day, a dark one by night.
    /// </summary>
    public enum DisplayType
    {
        Day,
        Night
    }
}
