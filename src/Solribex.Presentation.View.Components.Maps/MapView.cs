using System;
using System.Collections.Generic;
using System.Linq;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;

namespace Solribex.Presentation.View.Components.Maps
{
    /// <summary>
    /// How a map in metres (x east, y north) is shown: the ground point at the centre of the view,
    /// the heading that points up, the zoom, how far the view is tilted from straight above, and
    /// the ground last fitted to the view.
    /// </summary>
    public class MapView
    {
        /// <summary>
        /// How much one ZoomIn enlarges the map and one ZoomOut shrinks it.
        /// </summary>
        public const double ZoomStep = 1.5;

        /// <summary>
        /// How far from straight down a map's tilted view looks at the ground, in degrees.
        /// </summary>
        public const double TiltAngle = 60;

        /// <summary>
        /// The share of the view that fitted ground fills.
        /// </summary>
        public const double FitMargin = 0.9;

        /// <summary>
        /// The least span in metres that fitting shows, so that a single point keeps a scale.
        /// </summary>
        public const double MinimumFittedSpan = 10;

        // The scale relative to the map's own, 1 until zoomed.
        private double zoom = 1;

        // The ground that Fit last put in view, in metres, and the scale it set, 0 for the one at
        // which that ground fills the view.
        private double fittedWidth = MinimumFittedSpan, fittedHeight = MinimumFittedSpan, fittedScale;

        public Point2D Center { get; set; }

        /// <summary>
        /// The direction that points up on the view, in degrees clockwise from north; north at
        /// first.
        /// </summary>
        public ArcDegree Heading { get; set; }

        /// <summary>
        /// How far from straight down the view looks at the ground, in degrees (0 from straight
        /// above): the ground is foreshortened from bottom to top of the view by its cosine,
        /// without a vanishing point.
        /// </summary>
        public double Tilt { get; set; }

        public void ZoomIn() => zoom *= ZoomStep;

        public void ZoomOut() => zoom /= ZoomStep;

        public void ResetZoom() => zoom = 1;

        /// <summary>
        /// Centres the view on the ground that the points span, at zoom 1, and sets the fitted scale
        /// to pixelsPerMetre or, for 0, to the one at which that ground fills FitMargin of the view;
        /// no points change nothing.
        /// </summary>
        public void Fit(IEnumerable<Point2D> ground, double pixelsPerMetre = 0)
        {
            var points = ground.ToList();
            if (points.Count == 0) return;
            double minX = points.Min(p => p.X), maxX = points.Max(p => p.X), minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y);
            Center = new Point2D((minX + maxX) / 2, (minY + maxY) / 2);
            fittedWidth = Math.Max(maxX - minX, MinimumFittedSpan);
            fittedHeight = Math.Max(maxY - minY, MinimumFittedSpan);
            fittedScale = pixelsPerMetre;
            ResetZoom();
        }

        /// <summary>
        /// Apply at the fitted scale (until Fit, that of a square MinimumFittedSpan across).
        /// </summary>
        public (Point2D Min, Point2D Max) Apply(DoublePrecisionScreen screen) =>
            Apply(screen, fittedScale > 0 ? fittedScale : Math.Min(screen.Width / fittedWidth, screen.Height / fittedHeight) * FitMargin);

        /// <summary>
        /// Sets the screen to draw in metres, at pixelsPerMetre times the zoom, and gives the
        /// south-west and north-east corners of the ground that the screen then shows (with a heading
        /// other than north, of the ground around it).
        /// </summary>
        public (Point2D Min, Point2D Max) Apply(DoublePrecisionScreen screen, double pixelsPerMetre)
        {
            double scale = pixelsPerMetre * zoom, squash = Math.Cos(Tilt * Math.PI / 180);
            screen.Translate(screen.Width / 2, screen.Height / 2);
            screen.Scale(scale, -scale * squash);
            screen.Rotate(Heading.Value);
            screen.Translate(-Center.X, -Center.Y);
            double halfWidth = screen.Width / 2 / scale, halfHeight = screen.Height / 2 / (scale * squash);
            double sin = Math.Abs(Math.Sin(Heading.Radians)), cos = Math.Abs(Math.Cos(Heading.Radians));
            double halfX = halfWidth * cos + halfHeight * sin, halfY = halfWidth * sin + halfHeight * cos;
            return (new Point2D(Center.X - halfX, Center.Y - halfY), new Point2D(Center.X + halfX, Center.Y + halfY));
        }
    }
}
