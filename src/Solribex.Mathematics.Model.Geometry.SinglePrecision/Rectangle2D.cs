namespace Solribex.Mathematics.Model.Geometry.SinglePrecision
{
    /// <summary>
    /// An axis-aligned rectangle: its top left corner and its size.
    /// </summary>
    public readonly struct Rectangle2D
    {
        public Rectangle2D(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; }
        public float Y { get; }
        public float Width { get; }
        public float Height { get; }

        public bool Contains(float x, float y) => x >= X && x <= X + Width && y >= Y && y <= Y + Height;
    }
}
