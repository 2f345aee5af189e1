using System.Collections.ObjectModel;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.GeoPlan.Data;
using Solribex.Presentation.View.Components.GeoPlan.Types;

namespace Solribex.Presentation.View.Components.GeoPlan
{
    /// <summary>
    /// The settings of a GeoPlanWorks, which GeoPlanWorksUI mirrors: those of every plan, its
    /// shapes, and the look of its vehicle.
    /// </summary>
    public class AppGeoPlan : PlanSettings
    {
        public DisplayType DisplayType { get => Get<DisplayType>(); set => Set(value); }

        /// <summary>
        /// The implement's colour, its depth along the heading and its width across it in metres,
        /// how many sections split it, and where the vehicle carries it.
        /// </summary>
        public Color ImplementDefaultColor { get => Get<Color>(); set => Set(value); }
        public double ImplementDefaultHeight { get => Get<double>(); set => Set(value); }
        public double ImplementDefaultWidtht { get => Get<double>(); set => Set(value); }
        public int ImplementDefaultSections { get => Get<int>(); set => Set(value); }
        public ImplementType ImplementDefaultType { get => Get<ImplementType>(); set => Set(value); }

        /// <summary>
        /// Whether every shape is drawn, or only the one selected in the shape list.
        /// </summary>
        public bool MultiShape { get => Get<bool>(); set => Set(value); }

        public ShapeListAligment ShapeListAligment { get => Get<ShapeListAligment>(); set => Set(value); }
        public ShapeListPosition ShapeListPosition { get => Get<ShapeListPosition>(); set => Set(value); }

        /// <summary>
        /// The shapes on the plan, in the order the shape list shows them; null for none.
        /// </summary>
        public ObservableCollection<ObjectShape> Shapes { get => Get<ObservableCollection<ObjectShape>>(); set => Set(value); }

        /// <summary>
        /// Whether the implement bar (a box a section) is shown at the bottom of the plan.
        /// </summary>
        public bool ShowImplementBar { get => Get<bool>(); set => Set(value); }
        public bool ShowJoystick { get => Get<bool>(); set => Set(value); }
        public bool ShowVehicles { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// The vehicle's length along its heading and its width across it, in metres.
        /// </summary>
        public double VehicleDefaultHeight { get => Get<double>(); set => Set(value); }
        public double VehicleDefaultWidth { get => Get<double>(); set => Set(value); }
    }
}
