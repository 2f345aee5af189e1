using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.GeoWorker.Types
{
    /// <summary>
    /// One shape of a device controller's telemetry, by latitude and longitude (a dot or an alarm
    /// by one position, a line by its points, a polygon by its ring), with its sensors' readings.
    /// </summary>
    public class TelemetryShape
    {
        public TelemetryShape(IEnumerable<Position2D> positions, Sensors readings = null)
        {
            Positions = positions.ToList();
            Readings = readings;
        }

        public IReadOnlyList<Position2D> Positions { get; }

        /// <summary>
        /// The readings, by the sensor's number; null for none.
        /// </summary>
        public Sensors Readings { get; }
    }
}
