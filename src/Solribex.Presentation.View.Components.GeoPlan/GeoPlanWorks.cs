using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.GeoPlan.Data;
using Solribex.Presentation.View.Components.GeoPlan.Types;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components.GeoPlan
{
    /// <summary>
    /// The field plan of GeoPlanWorksUI: a plan drawn from the settings of its Application, with
    /// the Application's shapes and one vehicle, shaped by the Vehicle… and Implement… settings
    /// and at first on the middle of the selected shape. The shapes that the shape list adds go
    /// into Application.Shapes.
    /// </summary>
    public class GeoPlanWorks : PlanComponent
    {
        private readonly Vehicle vehicle = new Vehicle();

        public GeoPlanWorks(DoublePrecisionScreenFactory screenFactory, ImageFactory imageFactory, OpenShapeFileDialog openShapeFileDialog)
            : base(screenFactory, imageFactory, openShapeFileDialog, new AppGeoPlan())
        {
            ConfigureMachine(vehicle);
        }

        /// <summary>
        /// The settings that the plan is drawn from.
        /// </summary>
        public AppGeoPlan Application => (AppGeoPlan)Settings;

        protected override IReadOnlyList<ObjectShape> PlanShapes => Application.Shapes;
        protected override bool MultiShape => Application.MultiShape;
        protected override IEnumerable<Vehicle> Machines => new[] { vehicle };
        protected override Vehicle SelectedMachine => vehicle;
        protected override bool ShowMachines => Application.ShowVehicles;
        protected override bool ShowSectionBar => Application.ShowImplementBar;
        protected override bool ShowJoystick => Application.ShowJoystick;
        protected override bool Night => Application.DisplayType == DisplayType.Night;
        protected override ShapeListPosition ShapeListPosition => Application.ShapeListPosition;
        protected override ShapeListAligment ShapeListAligment => Application.ShapeListAligment;

        /// <summary>
        /// Adds the shape to Application.Shapes, which gets a collection first when it has none.
        /// </summary>
        protected override void AddShape(Shape shape)
        {
            if (Application.Shapes == null)
                Application.Shapes = new ObservableCollection<ObjectShape>();
            Application.Shapes.Add(new ObjectShape(shape));
        }

        protected override void ConfigureMachine(Vehicle machine)
        {
            machine.BodyLength = Application.VehicleDefaultHeight;
            machine.BodyWidth = Application.VehicleDefaultWidth;
            machine.ImplementAhead = Application.ImplementDefaultType == ImplementType.Front;
            machine.ConfigureImplement(Application.ImplementDefaultWidtht, Application.ImplementDefaultSections, Application.ImplementDefaultColor, Application.ImplementDefaultHeight);
            base.ConfigureMachine(machine);
        }

        /// <summary>
        /// Projects the plan, and puts the vehicle on the middle.
        /// </summary>
        protected override void Project(ArcDegree meridian, Position2D middle)
        {
            base.Project(meridian, middle);
            vehicle.SetPosition(Projection.ToMetres(middle));
        }

        protected override void OnSettingChanged(string name)
        {
            if (name == nameof(AppGeoPlan.Shapes) || name == nameof(AppGeoPlan.MultiShape))
                ComposeDrawing();
            else
                base.OnSettingChanged(name);
        }
    }
}
