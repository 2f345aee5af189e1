namespace Solribex.Mathematics.Model.Geographic
{
    /// <summary>
    /// A straight stretch between two positions.
    /// </summary>
    public readonly struct GeoEdge2D
    {
        public GeoEdge2D(Position2D from, Position2D to)
        {
            From = from;
            To = to;
        }

        public Position2D From { get; }
        public Position2D To { get; }
    }
}
