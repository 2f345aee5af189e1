using System.Collections.Generic;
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
    /// A guide map: the report map's telemetry layers, and vehicles placed by latitude and
    /// longitude and turned to their compass headings, drawn once shown; the guide has one, the
    /// selected one, which calls without a vehicle's number act on. In navigation mode the view
    /// keeps the selected vehicle in its middle. Each change asks for its own repaint.
    /// </summary>
    public class GuideLayers : MapaRelatorioLayers
    {
        private bool vehicleShown;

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

        /// <summary>
        /// While on, the view keeps the selected vehicle in its middle.
        /// </summary>
        public bool NavigationMode { get; private set; }

        /// <summary>
        /// The vehicles, by number, each with where it is; the last is the selected one.
        /// </summary>
        protected List<(Vehicle Vehicle, Position2D Position)> Vehicles { get; } = new List<(Vehicle, Position2D)> { (new Vehicle(), Position2D.Zero) };

        /// <param name="vehicleIndex">The vehicle's number; -1 for the selected one.</param>
        public void SetVehiclePosition(Position2D position, int vehicleIndex = -1)
        {
            int k = IndexOf(vehicleIndex);
            Vehicles[k] = (Vehicles[k].Vehicle, position);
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
        /// <param name="vehicleIndex">The vehicle's number; -1 for the selected one.</param>
        public void RotateVehicleCompas(ArcDegree angle, int vehicleIndex = -1)
        {
            VehicleAt(vehicleIndex).Heading = angle;
            InvalidateDraw();
        }

        public void SetNavigationMode(bool mode)
        {
            NavigationMode = mode;
            InvalidateDraw();
        }

        /// <summary>
        /// The vehicle of the number; -1 for the selected one.
        /// </summary>
        protected Vehicle VehicleAt(int vehicleIndex) => Vehicles[IndexOf(vehicleIndex)].Vehicle;

        protected override void Draw(DoublePrecisionScreen screen)
        {
            foreach (var (vehicle, position) in Vehicles)
                vehicle.SetPosition(Projection.ToMetres(position));
            if (NavigationMode && Vehicles.Count > 0)
                View.Center = VehicleAt(-1).Position;
            base.Draw(screen);
            if (vehicleShown)
                foreach (var (vehicle, _) in Vehicles)
                    vehicle.Draw(screen);
        }

        private int IndexOf(int vehicleIndex) => vehicleIndex < 0 ? Vehicles.Count - 1 : vehicleIndex;
    }
}
