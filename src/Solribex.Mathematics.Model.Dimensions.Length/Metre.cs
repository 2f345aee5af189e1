/*
 * A length in metres, held as an immutable double that is compared and hashed by its value.
 */
using System;

namespace Solribex.Mathematics.Model.Dimensions.Length
{
    /// <summary>
    /// A length in metres.
    /// </summary>
    public readonly struct Metre : IEquatable<Metre>
    {
        public Metre(double value)
        {
            Value = value;
        }

        public double Value { get; }

        /// <summary>
        /// double.Equals treats NaN as equal to NaN, unlike ==, and treats 0.0 and -0.0 as equal.
        /// </summary>
        public bool Equals(Metre other) => Value.Equals(other.Value);

        public override bool Equals(object obj) => obj is Metre other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();

        public static bool operator ==(Metre left, Metre right) => left.Equals(right);

        public static bool operator !=(Metre left, Metre right) => !left.Equals(right);

        /// <summary>
        /// Formats in the current culture: 1.5 gives "1.5 m" or "1,5 m".
        /// </summary>
        public override string ToString() => $"{Value} m";
    }
}
