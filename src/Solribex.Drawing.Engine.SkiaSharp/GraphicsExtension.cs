using SkiaSharp;
using Solribex.Mathematics.Model.Drawing;

namespace Solribex.Drawing.Engine.SkiaSharp
{
    /// <summary>
    /// Conversions between Color and SkiaSharp's SKColor, alpha kept.
    /// </summary>
    public static class GraphicsExtension
    {
        public static SKColor ToColor(this Color color) =>
            new SKColor((byte)color.Red, (byte)color.Green, (byte)color.Blue, (byte)color.Alpha);

        public static Color ToVColor(this SKColor color) => new Color(color.Alpha, color.Red, color.Green, color.Blue);
    }
}
