using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// One class of a legend: the readings from Min to Max, the colour they are painted in, and
    /// how many shapes fall in it.
    /// </summary>
    public class Legenda
    {
        public Legenda(float min, float max, Color color, int count = 0)
        {
            Min = min;
            Max = max;
            Color = color;
            Count = count;
        }

        public float Min { get; }
        public float Max { get; }
        public Color Color { get; }
        public int Count { get; }
    }
}
