/*
 * Lets a component draw in pixels: each Draw call has the factory passed in at construction wrap
 * the host's surface, at the size given, in a single precision screen, then hands that screen to
 * the subclass's own Draw.
 */
using Solribex.Drawing.Application.Screens.SinglePrecision;

namespace Solribex.Drawing.Presentation
{
    /// <summary>
    /// A component that draws on a single precision screen, in pixels.
    /// </summary>
    public abstract class SinglePrecisionComponent : Component
    {
        private readonly SinglePrecisionScreenFactory screenFactory;

        protected SinglePrecisionComponent(SinglePrecisionScreenFactory screenFactory)
        {
            this.screenFactory = screenFactory;
        }

        public override void Draw(object surface, float width, float height) =>
            Draw(screenFactory.CreateScreen(surface, width, height));

        protected abstract void Draw(SinglePrecisionScreen screen);
    }
}
