using Solribex.Presentation.View.Components.GeoPlan;
using Solribex.Presentation.View.Components.GeoWorker.Types;

namespace Solribex.Presentation.View.Components.GeoWorker.WorkerSettings
{
    /// <summary>
    /// The controller of a device at work and what it reports, in eight groups: its alarms (shown
    /// as markers), its pontual telemetry (dots), intermittent telemetry (lines) and continuous
    /// telemetry (polygons), and a summarized group of each.
    /// </summary>
    public class DeviceController : Notifier
    {
        public TelemetryGroup Alarms { get; } = new TelemetryGroup();
        public TelemetryGroup AlarmsSummarized { get; } = new TelemetryGroup();
        public TelemetryGroup TelemetryPontuals { get; } = new TelemetryGroup();
        public TelemetryGroup TelemetryPontualsSummarized { get; } = new TelemetryGroup();
        public TelemetryGroup TelemetryIntermittents { get; } = new TelemetryGroup();
        public TelemetryGroup TelemetryIntermittentsSummarized { get; } = new TelemetryGroup();
        public TelemetryGroup TelemetryContinuos { get; } = new TelemetryGroup();
        public TelemetryGroup TelemetryContinuosSummarized { get; } = new TelemetryGroup();
    }
}
