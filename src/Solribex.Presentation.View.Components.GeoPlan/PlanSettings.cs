using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Presentation.View.Components.GeoPlan
{
    /// <summary>
    /// The settings that every plan is drawn from (see PlanComponent). Each starts at its type's
    /// default, as the bindable properties of the controls that mirror them do.
    /// </summary>
    public abstract class PlanSettings : Notifier
    {
        /// <summary>
        /// Where the view stays centred.
        /// </summary>
        public CameraView CameraView { get => Get<CameraView>(); set => Set(value); }

        /// <summary>
        /// Whether the shapes' rings are outlined as well as filled.
        /// </summary>
        public bool DrawShapeEdges { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Whether the ground carries a grid of lines every PlanComponent.GridSpacing metres.
        /// </summary>
        public bool DrawSquareGrid { get => Get<bool>(); set => Set(value); }

        public JoystickPosition JoystickPosition { get => Get<JoystickPosition>(); set => Set(value); }

        /// <summary>
        /// The degrees by which the view options' tilt buttons change PerspectiveValue.
        /// </summary>
        public double PerspectiveIncrement { get => Get<double>(); set => Set(value); }

        /// <summary>
        /// How far the 3D view is tilted from straight above, in degrees; drawn within
        /// PerspectiveValueMin and PerspectiveValueMax once the maximum is above the minimum.
        /// </summary>
        public double PerspectiveValue { get => Get<double>(); set => Set(value); }
        public double PerspectiveValueMax { get => Get<double>(); set => Set(value); }
        public double PerspectiveValueMin { get => Get<double>(); set => Set(value); }

        /// <summary>
        /// The most points each ring and line of a shape is drawn through (see ShapeMapLayer); 0
        /// draws them all.
        /// </summary>
        public int PointsToRecoverVisibleEdges { get => Get<int>(); set => Set(value); }

        /// <summary>
        /// The colours of a section that is on and of one that is off, and of the ground that
        /// active sections have worked.
        /// </summary>
        public Color SectionDefaultActiveColor { get => Get<Color>(); set => Set(value); }
        public Color SectionDefaultInactiveColor { get => Get<Color>(); set => Set(value); }
        public Color SectionDefaultWorkColor { get => Get<Color>(); set => Set(value); }

        /// <summary>
        /// A section's depth along the heading and its width across it, and how far behind the
        /// implement's front edge it starts, in metres.
        /// </summary>
        public double SectionDefaultHeight { get => Get<double>(); set => Set(value); }
        public double SectionDefaultWidth { get => Get<double>(); set => Set(value); }
        public double SectionDefaultVerticalOffset { get => Get<double>(); set => Set(value); }

        public bool ShowShapeList { get => Get<bool>(); set => Set(value); }
        public bool ShowViewOptions { get => Get<bool>(); set => Set(value); }
        public SimulationType SimulationType { get => Get<SimulationType>(); set => Set(value); }

        /// <summary>
        /// The metres of ground that CalculateZoom fits in the view, across and up.
        /// </summary>
        public double ViewWidth { get => Get<double>(); set => Set(value); }
        public double ViewHeight { get => Get<double>(); set => Set(value); }

        public ViewMode ViewMode { get => Get<ViewMode>(); set => Set(value); }
        public ViewOptionsPosition ViewOptionsPosition { get => Get<ViewOptionsPosition>(); set => Set(value); }

        /// <summary>
        /// The scale of the plan in pixels a metre; drawn within ZoomOutMax and ZoomInMax once
        /// ZoomInMax is above ZoomOutMax.
        /// </summary>
        public double Zoom { get => Get<double>(); set => Set(value); }
        public double ZoomInMax { get => Get<double>(); set => Set(value); }
        public double ZoomOutMax { get => Get<double>(); set => Set(value); }

        /// <summary>
        /// Whether the joystick is driving the selected machine at the moment.
        /// </summary>
        public bool HasVehicleInMovement { get => Get<bool>(); set => Set(value); }
    }
}
