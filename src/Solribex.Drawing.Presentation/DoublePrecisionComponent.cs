using Solribex.Drawing.Application.Screens.DoublePrecision;

namespace Solribex.Drawing.Presentation
{
    /// <summary>
    /// A component that draws on a double precision screen, such as a map in metres.
    /// </summary>
    public abstract class DoublePrecisionComponent : Component
    {
        private readonly DoublePrecisionScreenFactory screenFactory;

        protected DoublePrecisionComponent(DoublePrecisionScreenFactory screenFactory)
        {
            this.screenFactory = screenFactory;
        }

        public override void Draw(object surface, float width, float height) =>
            Draw(screenFactory.CreateScreen(surface, width, height));

        protected abstract void Draw(DoublePrecisionScreen screen);
    }
}
