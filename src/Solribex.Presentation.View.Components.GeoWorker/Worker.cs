using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Presentation.View.Components.GeoPlan;
using Solribex.Presentation.View.Components.GeoWorker.WorkerSettings;

namespace Solribex.Presentation.View.Components.GeoWorker
{
    /// <summary>
    /// The settings of a WorkManagement, which WorkerManagementUI writes: those of every plan, the
    /// look of the machines, which groups of telemetry show, and the controllers, machines and
    /// shapes of the work.
    /// </summary>
    public class Worker : PlanSettings
    {
        /// <summary>
        /// The controllers whose telemetry the plan may show.
        /// </summary>
        public ObservableCollection<DeviceController> Controllers { get; } = new ObservableCollection<DeviceController>();

        /// <summary>
        /// The machines on the plan; the first DeviceWorkingSim, or without one the first machine,
        /// is the selected one.
        /// </summary>
        public ObservableCollection<DeviceWorking> DeviceWorkings { get; } = new ObservableCollection<DeviceWorking>();

        /// <summary>
        /// The shapes on the plan, in the order the shape list shows them.
        /// </summary>
        public ObservableCollection<ShapeGraph> Shapes { get; } = new ObservableCollection<ShapeGraph>();

        /// <summary>
        /// Each machine's implement: its colour, and its colour while any of its sections is on;
        /// its depth along the heading and its width across it in metres; and how many sections
        /// split it.
        /// </summary>
        public Color DeviceWorkingApplyingDefaultColor { get => Get<Color>(); set => Set(value); }
        public Color DeviceWorkingApplyingDefaultWorkColor { get => Get<Color>(); set => Set(value); }
        public double DeviceWorkingApplyingDefaultHeight { get => Get<double>(); set => Set(value); }
        public double DeviceWorkingApplyingDefaultWidtht { get => Get<double>(); set => Set(value); }
        public int DeviceWorkingApplyingDefaultSections { get => Get<int>(); set => Set(value); }

        /// <summary>
        /// Each machine's length along its heading and its width across it, in metres.
        /// </summary>
        public double DeviceWorkingDefaultHeight { get => Get<double>(); set => Set(value); }
        public double DeviceWorkingDefaultWidth { get => Get<double>(); set => Set(value); }

        /// <summary>
        /// Whether the machines are drawn (the ground they have worked shows either way).
        /// </summary>
        public bool ShowDeviceWorkings { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Whether the section management bar (a box a section of the selected machine) is shown at
        /// the bottom of the plan.
        /// </summary>
        public bool SectionShowManagementBar { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// Whether each group of the shown controller's telemetry is drawn.
        /// </summary>
        public bool ShowAlarm { get => Get<bool>(); set => Set(value); }
        public bool ShowAlarmSummarized { get => Get<bool>(); set => Set(value); }
        public bool ShowTelemetryPontual { get => Get<bool>(); set => Set(value); }
        public bool ShowTelemetryPontualSummarized { get => Get<bool>(); set => Set(value); }
        public bool ShowTelemetryIntemittent { get => Get<bool>(); set => Set(value); }
        public bool ShowTelemetryIntemittentSummarized { get => Get<bool>(); set => Set(value); }
        public bool ShowTelemetryContinuos { get => Get<bool>(); set => Set(value); }
        public bool ShowTelemetryContinuosSummarized { get => Get<bool>(); set => Set(value); }

        public void AddDeviceController(DeviceController controller) => Controllers.Add(controller);
        public void RemoveDeviceController(DeviceController controller) => Controllers.Remove(controller);
        public void AddRangeDeviceController(IEnumerable<DeviceController> controllers) => AddRange(Controllers, controllers);

        public void AddDeviceWorking(DeviceWorking deviceWorking) => DeviceWorkings.Add(deviceWorking);
        public void RemoveDeviceWorking(DeviceWorking deviceWorking) => DeviceWorkings.Remove(deviceWorking);
        public void AddRangeDeviceWorking(IEnumerable<DeviceWorking> deviceWorkings) => AddRange(DeviceWorkings, deviceWorkings);

        public void AddShapeGraph(ShapeGraph shape) => Shapes.Add(shape);
        public void RemoveShapeGraph(ShapeGraph shape) => Shapes.Remove(shape);
        public void AddRangeShapeGraph(IEnumerable<ShapeGraph> shapes) => AddRange(Shapes, shapes);
        public void ResetShapeGraph() => Shapes.Clear();

        private static void AddRange<T>(ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }
    }
}
