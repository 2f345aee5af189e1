namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// Where a plan's view stays centred.
    /// </summary>
    public enum CameraView
    {
        /// <summary>Where it was put, and where the joystick pans it.</summary>
        Free,
        /// <summary>On the selected machine, wherever it goes.</summary>
        FollowVehicle,
        /// <summary>On the selected shape, wherever it is placed.</summary>
        FollowShape
    }
}
