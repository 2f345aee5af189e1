using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// A map of the shapes of a ShapeMap, north up, projected about their middle meridian and
    /// fitted to the view until zoomed. Each call asks for its own repaint.
    /// </summary>
    public class ShapefileMap : DoublePrecisionComponent
    {
        private readonly MapView view = new MapView();
        private ShapeMapLayer layer;

        public ShapefileMap(DoublePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        public void LoadShapefile(ShapeMap shapeMap)
        {
            layer = new ShapeMapLayer(shapeMap, new GeoProjection(ShapeMapLayer.CentralMeridian(shapeMap)), ShapeMapLayer.PlainColor);
            Centralize();
        }

        public void Clear()
        {
            layer = null;
            InvalidateDraw();
        }

        /// <summary>
        /// Fits the shapes to the view again: centred, at zoom 1.
        /// </summary>
        public void Centralize()
        {
            if (layer != null)
                view.Fit(layer.Vertices);
            view.ResetZoom();
            InvalidateDraw();
        }

        public void ZoomIn()
        {
            view.ZoomIn();
            InvalidateDraw();
        }

        public void ZoomOut()
        {
            view.ZoomOut();
            InvalidateDraw();
        }

        protected override void Draw(DoublePrecisionScreen screen)
        {
            if (layer == null) return;
            view.Apply(screen);
            layer.Draw(screen);
        }
    }
}
