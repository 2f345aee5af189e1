using System.Collections.ObjectModel;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Maps;
using Solribex.Presentation.View.Components.Relatorio;

namespace Solribex.Presentation.View.Components.Guide
{
    /// <summary>
    /// A guide map: the report map's telemetry layers, and a vehicle placed by latitude and
    /// longitude and turned to its compass heading, drawn once shown. In navigation mode the view
    /// keeps the vehicle in its middle. Each change asks for its own repaint.
    /// </summary>
    public class GuideLayers : MapaRelatorioLayers
    {
        private readonly Vehicle vehicle = new Vehicle();
        private Position2D vehiclePosition = Position2D.Zero;
        private bool vehicleShown, navigationMode;

        public GuideLayers(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory) : base(screenFactory, imageFactory)
        {
        }

        public void AddToLayerPolyLine(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas) =>
            AddToLastLayer(TelemetryKind.Lines, geoPolyLine, sensoresArestas, 0);

        public void ClearAllPontos() => ClearAllTelemetriasPontual();

        public void ClearAllPolyLines() => ClearAllTelemetriasIntermitente();

        public void ClearAllPolygonos() => ClearAllTelemetriasContinua();

        public void ShowVehicle(bool showVehicle)
        {
            vehicleShown = showVehicle;
            InvalidateDraw();
        }

        public void SetVehiclePosition(Position2D position)
        {
            vehiclePosition = position;
            InvalidateDraw();
        }

        public void SetVehiclePositionAndAngle(Position2D position, ArcDegree angle)
        {
            SetVehiclePosition(position);
            RotateVehicleCompas(angle);
        }

        /// <summary>
        /// Turns the vehicle to the heading, in degrees clockwise from north.
        /// </summary>
        public void RotateVehicleCompas(ArcDegree angle)
        {
            vehicle.Heading = angle;
            InvalidateDraw();
        }

        /// <summary>
        /// While on, the view keeps the vehicle in its middle.
        /// </summary>
        public void SetNavigationMode(bool mode)
        {
            navigationMode = mode;
            InvalidateDraw();
        }

        protected override void Draw(DoublePrecisionScreen screen)
        {
            vehicle.SetPosition(Projection.ToMetres(vehiclePosition));
            if (navigationMode)
                View.Center = vehicle.Position;
            base.Draw(screen);
            if (vehicleShown)
                vehicle.Draw(screen);
        }
    }
}
