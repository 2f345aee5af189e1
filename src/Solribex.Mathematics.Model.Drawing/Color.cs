/*
 * Holds four integer channels as an immutable value that compares channel by channel and prints as
 * an eight-digit hexadecimal ARGB string.
 */
using System;

namespace Solribex.Mathematics.Model.Drawing
{
    /// <summary>
    /// An ARGB colour with channels from 0 to 255, independent of any UI framework.
    /// </summary>
    public readonly struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Three channels give an opaque colour, with alpha set to 255.
        /// </summary>
        public Color(int red, int green, int blue) : this(255, red, green, blue) { }

        /// <summary>
        /// Channels are stored as given, and nothing holds them to 0 through 255.
        /// </summary>
        public Color(int alpha, int red, int green, int blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public int Alpha { get; }
        public int Red { get; }
        public int Green { get; }
        public int Blue { get; }

        public bool Equals(Color other) =>
            Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue;

        public override bool Equals(object obj) => obj is Color other && Equals(other);

        /// <summary>
        /// Packs the channels as alpha, red, green and blue bytes, so (255, 255, 0, 0) hashes to
        /// 0xFFFF0000.
        /// </summary>
        public override int GetHashCode() => (Alpha << 24) ^ (Red << 16) ^ (Green << 8) ^ Blue;

        public static bool operator ==(Color left, Color right) => left.Equals(right);

        public static bool operator !=(Color left, Color right) => !left.Equals(right);

        public override string ToString() => $"#{Alpha:X2}{Red:X2}{Green:X2}{Blue:X2}";
    }
}
