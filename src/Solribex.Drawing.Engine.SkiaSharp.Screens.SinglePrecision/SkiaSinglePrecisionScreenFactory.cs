/*
 * Wraps an SKCanvas as a single precision screen of the given pixel size.
 */
using SkiaSharp;
using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision
{
    /// <summary>
    /// Makes single precision screens on an SKCanvas.
    /// </summary>
    public class SkiaSinglePrecisionScreenFactory : SinglePrecisionScreenFactory
    {
        /// <summary>
        /// The cast throws if the surface is not an SKCanvas; the size is stored as given and is
        /// not checked against the canvas.
        /// </summary>
        public override SinglePrecisionScreen CreateScreen(object surface, float width, float height) =>
            new SkiaSinglePrecisionScreen((SKCanvas)surface, width, height);
    }
}
