using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// The readings of one telemetry shape, one for each sensor, by the sensor's number.
    /// </summary>
    public class Sensors : ReadOnlyCollection<float>
    {
        public Sensors(IList<float> readings) : base(readings.ToArray())
        {
        }
    }
}
