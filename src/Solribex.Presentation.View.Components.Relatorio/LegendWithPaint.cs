using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// A legend: splits readings into its classes and paints each reading in its class's colour.
    /// </summary>
    public abstract class LegendWithPaint
    {
        /// <summary>
        /// The classes, lowest readings first, with no shapes counted.
        /// </summary>
        public abstract IReadOnlyList<Legenda> Classes { get; }

        /// <summary>
        /// Where in Classes the class is that the reading falls in.
        /// </summary>
        public abstract int ClassOf(float reading);

        public Color ColorOf(float reading) => Classes[ClassOf(reading)].Color;

        /// <summary>
        /// The classes, each with how many of the readings fall in it.
        /// </summary>
        public IEnumerable<Legenda> Histogram(IEnumerable<float> readings)
        {
            var counts = new int[Classes.Count];
            foreach (var reading in readings)
                counts[ClassOf(reading)]++;
            return Classes.Select((legenda, k) => new Legenda(legenda.Min, legenda.Max, legenda.Color, counts[k])).ToList();
        }
    }
}
