namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// How a figure is drawn: its colour and the width of its strokes in pixels.
    /// </summary>
    public readonly struct Paint
    {
        public Paint(Color color, float strokeWidth)
        {
            Color = color;
            StrokeWidth = strokeWidth;
        }

        public Color Color { get; }
        public float StrokeWidth { get; }
    }
}
