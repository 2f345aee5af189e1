/*
 * Builds double precision screens over an SKCanvas by wrapping a Skia single precision screen.
 */
using SkiaSharp;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;

namespace Solribex.Drawing.Engine.SkiaSharp.Screens.DoublePrecision
{
    /// <summary>
    /// Makes double precision screens on an SKCanvas.
    /// </summary>
    public class SkiaDoublePrecisionScreenFactory : DoublePrecisionScreenFactory
    {
        /// <summary>
        /// The surface must be an SKCanvas, or the cast throws; the double precision screen takes
        /// the screen's own width and height, so no scaling applies.
        /// </summary>
        public override DoublePrecisionScreen CreateScreen(object surface, float width, float height) =>
            new DoublePrecisionScreen(new SkiaSinglePrecisionScreen((SKCanvas)surface, width, height));
    }
}
