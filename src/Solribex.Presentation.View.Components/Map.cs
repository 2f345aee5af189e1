using System;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components
{
    /// <summary>
    /// A vehicle map in metres, north up: a grid, the points added, and the vehicle with its
    /// implement, seen from above or tilted and centred where CenterView last put it (at first on
    /// the origin). At zoom 1 the shorter side of the view spans viewSpan metres.
    /// </summary>
    public class Map : DoublePrecisionComponent
    {
        private readonly MapView view = new MapView();
        private readonly double viewSpan;

        /// <param name="gridSpacing">Metres between the grid lines.</param>
        /// <param name="viewSpan">Metres across the shorter side of the view at zoom 1.</param>
        public Map(DoublePrecisionScreenFactory screenFactory, ImageFactory imageFactory, double gridSpacing, double viewSpan) : base(screenFactory)
        {
            this.viewSpan = viewSpan;
            Grid = new MapGrid(gridSpacing);
            Points = new PointLayer(imageFactory, view);
        }

        public Vehicle Vehicle { get; } = new Vehicle();

        public MapGrid Grid { get; }

        /// <summary>
        /// The points shown on the map, and the zoom of the view (ZoomIn, ZoomOut, ResetZoom).
        /// </summary>
        public PointLayer Points { get; }

        /// <summary>
        /// Turns the vehicle to the heading, in degrees clockwise from north.
        /// </summary>
        public void RotateVehicle(double degrees) => Vehicle.Heading = new ArcDegree(degrees);

        public void SwitchToTopView() => view.Tilt = 0;

        public void SwitchToPerspectiveView() => view.Tilt = MapView.TiltAngle;

        public void CenterView() => view.Center = Vehicle.Position;

        protected override void Draw(DoublePrecisionScreen screen)
        {
            var (min, max) = view.Apply(screen, Math.Min(screen.Width, screen.Height) / viewSpan);
            Grid.Draw(screen, min, max);
            Points.Draw(screen);
            Vehicle.Draw(screen);
        }
    }
}
