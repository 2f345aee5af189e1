using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Presentation.View.Components.Relatorio.Strategies
{
    /// <summary>
    /// An ascending legend: the readings from min to max split into ClassCount classes of equal
    /// width, coloured in steps from one colour at min to another at max. A reading below min
    /// falls in the first class, one above max in the last.
    /// </summary>
    public class LegendaAscendingCustomStrategy : LegendWithPaint
    {
        public const int ClassCount = 5;

        private readonly float min, width;

        public LegendaAscendingCustomStrategy(Color from, Color to, float min, float max)
        {
            this.min = min;
            width = (max - min) / ClassCount;
            Classes = Enumerable.Range(0, ClassCount)
                .Select(k => new Legenda(min + k * width, min + (k + 1) * width, Mix(from, to, k / (ClassCount - 1.0))))
                .ToList();
        }

        public override IReadOnlyList<Legenda> Classes { get; }

        /// <summary>
        /// Blue to red over 0 to 100.
        /// </summary>
        public static LegendaAscendingCustomStrategy ExampleLegenda0() => new LegendaAscendingCustomStrategy(new Color(0, 0, 255), Colors.Red, 0, 100);

        /// <summary>
        /// Green to red over 0 to 100.
        /// </summary>
        public static LegendaAscendingCustomStrategy ExampleLegenda1() => new LegendaAscendingCustomStrategy(new Color(0, 160, 0), Colors.Red, 0, 100);

        /// <summary>
        /// Yellow to red over 0 to 15.
        /// </summary>
        public static LegendaAscendingCustomStrategy ExampleLegenda2() => new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 15);

        public override int ClassOf(float reading) => Math.Max(0, Math.Min(ClassCount - 1, (int)Math.Floor((reading - min) / width)));

        /// <summary>
        /// The colour the share of the way from one colour to the other.
        /// </summary>
        private static Color Mix(Color from, Color to, double share)
        {
            int Channel(int a, int b) => (int)Math.Round(a + (b - a) * share);
            return new Color(Channel(from.Alpha, to.Alpha), Channel(from.Red, to.Red), Channel(from.Green, to.Green), Channel(from.Blue, to.Blue));
        }
    }
}
