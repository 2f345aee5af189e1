namespace Solribex.Drawing.Application.Screens.DoublePrecision
{
    /// <summary>
    /// Makes the double precision screen through which a component paints onto a platform's
    /// surface.
    /// </summary>
    public abstract class DoublePrecisionScreenFactory
    {
        /// <summary>
        /// Wraps the engine's own surface (for SkiaSharp an SKCanvas) of the given size in pixels.
        /// </summary>
        public abstract DoublePrecisionScreen CreateScreen(object surface, float width, float height);
    }
}
