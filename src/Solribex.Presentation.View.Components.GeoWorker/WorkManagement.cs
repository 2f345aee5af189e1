using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.GeoPlan;
using Solribex.Presentation.View.Components.GeoPlan.Data;
using Solribex.Presentation.View.Components.GeoWorker.Types;
using Solribex.Presentation.View.Components.GeoWorker.WorkerSettings;
using Solribex.Presentation.View.Components.Maps;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.GeoWorker
{
    /// <summary>
    /// The work management plan of WorkerManagementUI: a plan drawn from the settings of its
    /// Worker, with the Worker's shapes and a machine for each of its DeviceWorkings, shaped by the
    /// DeviceWorking… settings, its sections on or off as the machine's Sections say, and standing
    /// where ChangeDeviceWorkingPosition last placed it (at first where the machine was when it
    /// joined DeviceWorkings). Over the ground it draws the telemetry of the controller last given to
    /// ShowTelemetries, or of the first of the Worker's Controllers when they change, each group
    /// while its Show… setting is on. The selected machine is the first DeviceWorkingSim, or
    /// without one the first machine; the joystick is always shown. The first shapes, machines or
    /// telemetry of a plan without a projection project it.
    /// </summary>
    public class WorkManagement : PlanComponent
    {
        /// <summary>
        /// The diameter in metres of the dots of pontual telemetry.
        /// </summary>
        public const double DotSize = 2;

        private readonly Dictionary<DeviceWorking, Machine> machines = new Dictionary<DeviceWorking, Machine>();
        private List<Machine> placed = new List<Machine>();
        private Machine selected;
        private List<(Func<bool> Shown, TelemetryLayer Layer)> telemetries = new List<(Func<bool>, TelemetryLayer)>();

        public WorkManagement(DoublePrecisionScreenFactory screenFactory, ImageFactory imageFactory, OpenShapeFileDialog openShapeFileDialog)
            : base(screenFactory, imageFactory, openShapeFileDialog, new Worker())
        {
            Worker.DeviceWorkings.CollectionChanged += (sender, e) =>
            {
                Place();
                TryRedraw();
            };
            Worker.Controllers.CollectionChanged += (sender, e) => ShowTelemetries(Worker.Controllers.FirstOrDefault());
            ComposeDrawing();
        }

        /// <summary>
        /// The settings that the plan is drawn from.
        /// </summary>
        public Worker Worker => (Worker)Settings;

        protected override IReadOnlyList<ObjectShape> PlanShapes => Worker.Shapes;
        protected override IEnumerable<Vehicle> Machines => placed;
        protected override Vehicle SelectedMachine => selected;

        protected override bool ShowMachines => Worker.ShowDeviceWorkings;
        protected override bool ShowSectionBar => Worker.SectionShowManagementBar;
        protected override bool ShowJoystick => true;

        /// <summary>
        /// Places each machine at its latitude, longitude and heading; one that moves works the
        /// ground that its active sections pass over on the way. The view follows as CameraView
        /// says.
        /// </summary>
        public void ChangeDeviceWorkingPosition()
        {
            foreach (var machine in placed)
            {
                var at = Projection.ToMetres(PositionOf(machine.Device));
                var heading = new ArcDegree(machine.Device.Heading);
                if (!at.Equals(machine.Position) || heading != machine.Heading)
                    machine.MoveTo(at, heading);
            }
            Follow();
        }

        /// <summary>
        /// Shows the controller's alarms (as markers) and telemetry (dots, lines and polygons) as
        /// they are now, in place of those shown before; null shows none.
        /// </summary>
        public void ShowTelemetries(DeviceController controller)
        {
            var groups = GroupsOf(controller).ToList();
            ProjectAbout(groups.SelectMany(group => group.Group.Items).SelectMany(shape => shape.Positions));
            telemetries = groups.Select(group =>
            {
                var layer = new TelemetryLayer(group.Kind, () => Projection, group.Group.Legend, group.Group.SensorIndex);
                layer.Add(group.Group.Items.Select(shape => shape.Positions), group.Group.Items.Select(shape => shape.Readings).ToList(), DotSize);
                return (group.Shown, layer);
            }).ToList();
            TryRedraw();
        }

        /// <summary>
        /// Adds the shape to Worker.Shapes.
        /// </summary>
        protected override void AddShape(Shape shape) => Worker.AddShapeGraph(new ShapeGraph(shape));

        /// <summary>
        /// Shapes the machine by the DeviceWorking… settings, its implement split into
        /// DeviceWorkingApplyingDefaultSections sections, each on when the machine has a section
        /// there that is on; the implement takes its work colour while any is.
        /// </summary>
        protected override void ConfigureMachine(Vehicle machine)
        {
            var sections = ((Machine)machine).Device.Sections;
            int count = Worker.DeviceWorkingApplyingDefaultSections;
            bool applying = sections.Take(count).Any(section => section.Active);
            machine.BodyLength = Worker.DeviceWorkingDefaultHeight;
            machine.BodyWidth = Worker.DeviceWorkingDefaultWidth;
            machine.ConfigureImplement(Worker.DeviceWorkingApplyingDefaultWidtht, count,
                applying ? Worker.DeviceWorkingApplyingDefaultWorkColor : Worker.DeviceWorkingApplyingDefaultColor, Worker.DeviceWorkingApplyingDefaultHeight);
            for (int k = 0; k < count; k++)
                machine.SetActive(k, k < sections.Count && sections[k].Active);
            base.ConfigureMachine(machine);
        }

        /// <summary>
        /// Switches the section of the selected machine, which gets sections that are off up to it
        /// when it has fewer.
        /// </summary>
        protected override void ToggleSection(int section)
        {
            var sections = selected.Device.Sections;
            while (sections.Count <= section)
                sections.Add(new Section());
            sections[section].Active = !sections[section].Active;
        }

        /// <summary>
        /// Sets the selected machine's position and heading where driving takes it, and places it
        /// there.
        /// </summary>
        protected override void Drive(double forward, double turn)
        {
            var (position, heading) = selected.Destination(forward, turn);
            var at = Projection.ToPosition(position);
            selected.Device.MoveTo(at.Latitude.Degree.Value, at.Longitude.Degree.Value, heading.Value);
            ChangeDeviceWorkingPosition();
        }

        protected override void DrawOnGround(DoublePrecisionScreen screen)
        {
            foreach (var (shown, layer) in telemetries)
                if (shown())
                    layer.Draw(screen);
        }

        /// <summary>
        /// The controller's groups, bottom first, each with the kind of its shapes and whether it is
        /// shown; none for no controller.
        /// </summary>
        private IEnumerable<(TelemetryKind Kind, TelemetryGroup Group, Func<bool> Shown)> GroupsOf(DeviceController controller)
        {
            if (controller == null) yield break;
            yield return (TelemetryKind.Polygons, controller.TelemetryContinuos, () => Worker.ShowTelemetryContinuos);
            yield return (TelemetryKind.Polygons, controller.TelemetryContinuosSummarized, () => Worker.ShowTelemetryContinuosSummarized);
            yield return (TelemetryKind.Lines, controller.TelemetryIntermittents, () => Worker.ShowTelemetryIntemittent);
            yield return (TelemetryKind.Lines, controller.TelemetryIntermittentsSummarized, () => Worker.ShowTelemetryIntemittentSummarized);
            yield return (TelemetryKind.Points, controller.TelemetryPontuals, () => Worker.ShowTelemetryPontual);
            yield return (TelemetryKind.Points, controller.TelemetryPontualsSummarized, () => Worker.ShowTelemetryPontualSummarized);
            yield return (TelemetryKind.Markers, controller.Alarms, () => Worker.ShowAlarm);
            yield return (TelemetryKind.Markers, controller.AlarmsSummarized, () => Worker.ShowAlarmSummarized);
        }

        private static Position2D PositionOf(DeviceWorking device) => new Position2D(device.Latitude, device.Longitude);

        /// <summary>
        /// Keeps a machine for each of Worker.DeviceWorkings, in its order, after a change: those
        /// that came are placed where they are and set to the settings' look, those that left are
        /// forgotten; and selects the first DeviceWorkingSim, or without one the first machine.
        /// </summary>
        private void Place()
        {
            var devices = Worker.DeviceWorkings.ToList();
            ProjectAbout(devices.Select(PositionOf));
            foreach (var gone in machines.Keys.Except(devices).ToList())
                machines.Remove(gone);
            foreach (var device in devices.Where(device => !machines.ContainsKey(device)))
            {
                var machine = new Machine(device) { Heading = new ArcDegree(device.Heading) };
                machine.SetPosition(Projection.ToMetres(PositionOf(device)));
                ConfigureMachine(machine);
                machines.Add(device, machine);
            }
            placed = devices.Select(device => machines[device]).ToList();
            selected = placed.FirstOrDefault(machine => machine.Device is DeviceWorkingSim) ?? placed.FirstOrDefault();
        }

        /// <summary>
        /// The vehicle that draws a machine on the plan.
        /// </summary>
        private sealed class Machine : Vehicle
        {
            public Machine(DeviceWorking device) => Device = device;

            public DeviceWorking Device { get; }
        }
    }
}
