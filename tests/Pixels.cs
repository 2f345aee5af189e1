using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xunit;

namespace Solribex.Tests
{
    /// <summary>
    /// Paints a control through the stand-in renderer and reads its pixels.
    /// </summary>
    internal static class Pixels
    {
        public static SKBitmap Paint(View view, int width = 200, int height = 200) => SKRasterRenderer.Render(view, width, height);

        /// <summary>
        /// Paints the view at the size after each change, asserts that every one altered the
        /// painting, and gives the last painting.
        /// </summary>
        public static SKBitmap EachChangesThePainting(View view, int width, int height, params System.Action[] changes)
        {
            var before = Paint(view, width, height);
            for (int k = 0; k < changes.Length; k++)
            {
                changes[k]();
                var after = Paint(view, width, height);
                Assert.True(Difference(before, after) > 0, $"change {k} shows");
                before = after;
            }
            return before;
        }

        public static SKBitmap EachChangesThePainting(View view, params System.Action[] changes) => EachChangesThePainting(view, 200, 200, changes);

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
