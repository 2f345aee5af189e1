using System;

namespace Solribex.Drawing.Presentation
{
    /// <summary>
    /// Something that paints itself onto a surface and may take touches. The view that hosts it
    /// repaints when the component raises DrawInvalidated.
    /// </summary>
    public abstract class Component
    {
        public event EventHandler DrawInvalidated;

        /// <summary>
        /// Asks the hosting view to paint the component again.
        /// </summary>
        public void InvalidateDraw() => DrawInvalidated?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Paints the component onto the engine's surface (for SkiaSharp an SKCanvas) at the given
        /// size in pixels.
        /// </summary>
        public abstract void Draw(object surface, float width, float height);

        /// <summary>
        /// A touch at the point, in the pixels of the last Draw.
        /// </summary>
        public virtual void Touch(TouchAction action, float x, float y)
        {
        }
    }
}
