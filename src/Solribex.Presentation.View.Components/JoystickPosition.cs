namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// The corner of a plan that holds its joystick.
    /// </summary>
    public enum JoystickPosition
    {
        BottomRight,
        BottomLeft
    }
}
