namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// What a plan's joystick moves.
    /// </summary>
    public enum SimulationType
    {
        /// <summary>No machine is simulated: the joystick pans the view.</summary>
        None,
        /// <summary>The selected machine is simulated: the joystick drives it.</summary>
        Vehicle
    }
}
