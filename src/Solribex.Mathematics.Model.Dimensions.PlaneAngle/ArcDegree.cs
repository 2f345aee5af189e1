/*
 * Wraps a degree count in an immutable value that compares, hashes and prints by that number, and
 * turns it into radians for trigonometry.
 */
using System;

namespace Solribex.Mathematics.Model.Dimensions.PlaneAngle
{
    /// <summary>
    /// A plane angle in degrees.
    /// </summary>
    public readonly struct ArcDegree : IEquatable<ArcDegree>
    {
        public static readonly ArcDegree Zero = new ArcDegree(0);

        public ArcDegree(double value)
        {
            Value = value;
        }

        public double Value { get; }

        /// <summary>
        /// Scales by π/180, so 180 gives π and 90 gives about 1.5708.
        /// </summary>
        public double Radians => Value * Math.PI / 180.0;

        /// <summary>
        /// Uses double.Equals, so two NaN values count as equal here, and 0.0 equals -0.0.
        /// </summary>
        public bool Equals(ArcDegree other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is ArcDegree other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(ArcDegree left, ArcDegree right) => left.Equals(right);

        public static bool operator !=(ArcDegree left, ArcDegree right) => !left.Equals(right);

        public override string ToString() => $"{Value}°";
    }
}
