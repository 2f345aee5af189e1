using System;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// A map of the shapes of a ShapeMap, north up, projected about their middle meridian and
    /// fitted to the view until zoomed. Each call asks for its own repaint.
    /// </summary>
    public class ShapefileMap : DoublePrecisionComponent
    {
        /// <summary>
        /// The share of the view that the fitted shapes fill.
        /// </summary>
        public const double FitMargin = 0.9;

        /// <summary>
        /// The least span in metres that fitting shows, so that a single point keeps a scale.
        /// </summary>
        public const double MinimumFittedSpan = 10;

        private static readonly Color ShapeColor = new Color(0, 200, 255);

        private readonly MapView view = new MapView();
        private ShapeMapLayer layer;

        public ShapefileMap(DoublePrecisionScreenFactory screenFactory) : base(screenFactory)
        {
        }

        public void LoadShapefile(ShapeMap shapeMap)
        {
            layer = new ShapeMapLayer(shapeMap, new GeoProjection(ShapeMapLayer.CentralMeridian(shapeMap)), ShapeColor);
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
                view.Center = new Point2D((layer.Min.X + layer.Max.X) / 2, (layer.Min.Y + layer.Max.Y) / 2);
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
            double width = Math.Max(layer.Max.X - layer.Min.X, MinimumFittedSpan), height = Math.Max(layer.Max.Y - layer.Min.Y, MinimumFittedSpan);
            view.Apply(screen, Math.Min(screen.Width / width, screen.Height / height) * FitMargin);
            layer.Draw(screen);
        }
    }
}
