using System;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;

namespace Solribex.Mathematics.Model.Geometry.DoublePrecision
{
    /// <summary>
    /// A point in the plane in double precision coordinates.
    /// </summary>
    public readonly struct Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }

        /// <summary>
        /// The point that lies right units to the right of this one and forward units ahead of it,
        /// facing the heading (clockwise from y, as from north on a map with x east).
        /// </summary>
        public Point2D Ahead(ArcDegree heading, double right, double forward)
        {
            double sin = Math.Sin(heading.Radians), cos = Math.Cos(heading.Radians);
            return new Point2D(X + right * cos + forward * sin, Y - right * sin + forward * cos);
        }

        public override string ToString() => $"({X}, {Y})";
    }
}
