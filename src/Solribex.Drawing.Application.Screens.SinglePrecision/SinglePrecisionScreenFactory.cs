namespace Solribex.Drawing.Application.Screens.SinglePrecision
{
    /// <summary>
    /// Makes the screen through which a component paints onto a platform's surface.
    /// </summary>
    public abstract class SinglePrecisionScreenFactory
    {
        /// <summary>
        /// Wraps the engine's own surface (for SkiaSharp an SKCanvas) of the given size in pixels.
        /// </summary>
        public abstract SinglePrecisionScreen CreateScreen(object surface, float width, float height);
    }
}
