using System;
using System.Collections.Generic;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using SinglePoint = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// The points added to a map, each a round dot of its colour and its diameter in pixels, and
    /// the zoom of the view that shows them. A dot is drawn once as an image for each colour and
    /// diameter, and that image is drawn at every point that has them.
    /// </summary>
    public class PointLayer
    {
        private readonly ImageFactory imageFactory;
        private readonly MapView view;
        private readonly List<(Point2D Point, ImageWrapper Dot)> points = new List<(Point2D, ImageWrapper)>();
        private readonly Dictionary<(Color, double), ImageWrapper> dots = new Dictionary<(Color, double), ImageWrapper>();

        public PointLayer(ImageFactory imageFactory, MapView view)
        {
            this.imageFactory = imageFactory;
            this.view = view;
        }

        public void AddPoint(Point2D point, Color color, double diameter)
        {
            if (!dots.TryGetValue((color, diameter), out var dot))
            {
                int size = (int)Math.Ceiling(diameter) + 2;
                dot = imageFactory.CreateImage(size, size, screen => screen.FillCircle(new SinglePoint(size / 2f, size / 2f), (float)diameter / 2, color));
                dots.Add((color, diameter), dot);
            }
            points.Add((point, dot));
        }

        public void ClearPoints() => points.Clear();

        public void ZoomIn() => view.ZoomIn();

        public void ZoomOut() => view.ZoomOut();

        public void ResetZoom() => view.ResetZoom();

        /// <summary>
        /// Draws the dots on a screen set to draw in metres, in the order they were added.
        /// </summary>
        public void Draw(DoublePrecisionScreen screen)
        {
            foreach (var (point, dot) in points)
                screen.DrawImage(dot, point, dot.Width, dot.Height);
        }
    }
}
