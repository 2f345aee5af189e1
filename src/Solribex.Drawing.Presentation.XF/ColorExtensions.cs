using System;
using Color = Solribex.Mathematics.Model.Drawing.Color;

namespace Solribex.Drawing.Presentation.XF
{
    /// <summary>
    /// Conversions between Color (channels 0 to 255) and Xamarin.Forms.Color (channels 0 to 1),
    /// alpha kept.
    /// </summary>
    public static class ColorExtensions
    {
        public static Color ToVColor(this Xamarin.Forms.Color color) =>
            new Color(Channel(color.A), Channel(color.R), Channel(color.G), Channel(color.B));

        public static Xamarin.Forms.Color ToXFColor(this Color color) =>
            Xamarin.Forms.Color.FromRgba(color.Red, color.Green, color.Blue, color.Alpha);

        // Xamarin.Forms.Color.Default holds -1 in every channel; it maps to 0.
        private static int Channel(double value) => (int)Math.Round(Math.Max(0, Math.Min(1, value)) * 255);
    }
}
