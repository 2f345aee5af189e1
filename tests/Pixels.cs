using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Solribex.Tests
{
    /// <summary>
    /// Paints a control through the stand-in renderer and reads its pixels.
    /// </summary>
    internal static class Pixels
    {
        public static SKBitmap Paint(View view, int width = 200, int height = 200) => SKRasterRenderer.Render(view, width, height);

        /// <summary>
        /// How many pixels of the two paintings differ.
        /// </summary>
        public static int Difference(SKBitmap a, SKBitmap b)
        {
            int count = 0;
            for (int y = 0; y < a.Height; y++)
                for (int x = 0; x < a.Width; x++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) count++;
            return count;
        }

        /// <summary>
        /// How many pixels are near the colour.
        /// </summary>
        public static int Count(SKBitmap bitmap, SKColor color, int tolerance = 8)
        {
            int count = 0;
            foreach (var p in bitmap.Pixels)
                if (System.Math.Abs(p.Red - color.Red) <= tolerance && System.Math.Abs(p.Green - color.Green) <= tolerance
                    && System.Math.Abs(p.Blue - color.Blue) <= tolerance && System.Math.Abs(p.Alpha - color.Alpha) <= tolerance)
                    count++;
            return count;
        }
    }
}
