namespace Solribex.Mathematics.Model.Geometry.SinglePrecision
{
    /// <summary>
    /// A point in the plane in single precision coordinates, as drawn on a screen.
    /// </summary>
    public readonly struct Point2D
    {
        public Point2D(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }
        public float Y { get; }

        public override string ToString() => $"({X}, {Y})";
    }
}
