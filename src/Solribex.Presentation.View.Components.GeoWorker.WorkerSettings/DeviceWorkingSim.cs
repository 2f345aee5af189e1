namespace Solribex.Presentation.View.Components.GeoWorker.WorkerSettings
{
    /// <summary>
    /// A simulated machine: no device reports where it is, its position and heading are set by
    /// hand. The work management plan selects it before the real machines, so the joystick drives
    /// it when the plan is simulated.
    /// </summary>
    public class DeviceWorkingSim : DeviceWorking
    {
    }
}
