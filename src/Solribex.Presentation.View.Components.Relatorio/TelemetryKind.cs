namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// What the shapes of a telemetry layer are, in the order a map draws them, bottom first.
    /// </summary>
    public enum TelemetryKind
    {
        Polygons,
        Lines,
        Points,
        /// <summary>Marks of one size in pixels at whatever zoom, as of alarms (the report map makes none).</summary>
        Markers
    }
}
