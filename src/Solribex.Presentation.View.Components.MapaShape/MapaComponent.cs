using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Dimensions.Length;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Graficos;
using Solribex.Presentation.View.Components.Guide;
using Solribex.Presentation.View.Components.Maps;
using Solribex.Presentation.View.Components.Relatorio;
using static Solribex.Presentation.View.Components.Relatorio.TelemetryKind;
using Point2D = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;
using SinglePoint = Solribex.Mathematics.Model.Geometry.SinglePrecision.Point2D;
using SingleRectangle = Solribex.Mathematics.Model.Geometry.SinglePrecision.Rectangle2D;

namespace Solribex.Presentation.View.Components.MapaShape
{
    /// <summary>
    /// The shape map: the guide map's telemetry layers with any number of vehicles, numbered in
    /// the order added, the last added the selected one; marking layers of points, lines and
    /// polygons, each found again by its number; images and icons at positions; a turn arrow
    /// (manobra); and a view that tilts by the perspective angle and, in navigation mode, follows
    /// the selected vehicle heading up. Until zoomed, the view shows what the layers hold centred
    /// at zoom level ZoomValueDefault, as web maps number their levels. While the layers are
    /// edited, editable copies of the marking layers are drawn in their place: a touch selects the
    /// shape with the vertex nearest it, and a press near a vertex of that shape drags the vertex.
    /// A moving touch and a press tell the latitude and longitude under them as text. Each change
    /// asks for its own repaint.
    /// </summary>
    public class MapaComponent : GuideLayers
    {
        /// <summary>
        /// The lowest perspective angle (90° looks straight down), the perspective angle at first,
        /// and the step of SetPerspectivePlus and SetPerspectiveMinus, in degrees.
        /// </summary>
        public const double MinPerspectiveAngle = 45, FirstPerspectiveAngle = 60, PerspectiveStep = 5;

        /// <summary>
        /// How near a vertex, in pixels, a press takes hold of it.
        /// </summary>
        public const float TouchRadius = 20;

        private const int FlagSize = 24, MarkerSize = 20;

        private static readonly Color ImplementColor = new Color(0, 150, 0), SelectionColor = new Color(255, 0, 255), White = new Color(255, 255, 255);
        private static readonly SingleRectangle MarkerArea = new SingleRectangle(-MarkerSize / 2f, -MarkerSize / 2f, MarkerSize, MarkerSize);

        // The marking layers and, while editing, their editable copies, by TelemetryKind.
        private readonly List<TelemetryLayer>[] marking = NoLayers();
        private List<TelemetryLayer>[] editable = NoLayers();

        private readonly List<(Position2D Position, ImageWrapper Image, SingleRectangle Area)> images = new List<(Position2D, ImageWrapper, SingleRectangle)>();
        private readonly List<IconInformation> icons = new List<IconInformation>();
        // The manobra: where it stands, by latitude and longitude or else by a point of the map's
        // plane, its size in metres, paint, angle and side.
        private (Position2D? Position, Point2D Point, double Size, Paint Paint, ArcDegree Angle, bool Right)? manobra;
        private float telaWidth, telaHeight, zoomValueDefault = 15, backgroundScaleX, backgroundScaleY;
        private bool editShape, editPontos, saveChanges, perspectiveMode;

        // How far the view tilts from straight down while in perspective mode, in degrees.
        private double tilt;

        // The shape selected for editing, and the vertex of it being dragged.
        private (TelemetryLayer Layer, int Shape)? selected;
        private int? dragged;

        // The screen of the last Draw, still set to draw in metres, by which touches are placed.
        private DoublePrecisionScreen lastScreen;

        public MapaComponent(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory) : base(screenFactory, imageFactory)
        {
            Vehicles.Clear();
            ShowVehicle(true);
            PerspectiveAngle = new ArcDegree(FirstPerspectiveAngle);
        }

        /// <summary>
        /// The size of the window the map is laid out in, as SetPixelWidthAndHeight.
        /// </summary>
        public float TelaWidth
        {
            get => telaWidth;
            set
            {
                telaWidth = value;
                SetPixelWidthAndHeight(telaWidth, telaHeight);
            }
        }

        public float TelaHeight
        {
            get => telaHeight;
            set
            {
                telaHeight = value;
                SetPixelWidthAndHeight(telaWidth, telaHeight);
            }
        }

        /// <summary>
        /// The zoom level at which the view shows the layers until zoomed, and again after
        /// Centralize: at level z the equator spans 256 × 2^z pixels.
        /// </summary>
        public float ZoomValueDefault
        {
            get => zoomValueDefault;
            set
            {
                zoomValueDefault = value;
                InvalidateDraw();
            }
        }

        /// <summary>
        /// The metres between the north-south lines of the background grid; 0 for none.
        /// </summary>
        public float BackgroundScaleX
        {
            get => backgroundScaleX;
            set
            {
                backgroundScaleX = value;
                CrearOuModificarEscala(backgroundScaleX, backgroundScaleY, 0);
            }
        }

        /// <summary>
        /// The metres between the east-west lines of the background grid; 0 for none.
        /// </summary>
        public float BackgroundScaleY
        {
            get => backgroundScaleY;
            set
            {
                backgroundScaleY = value;
                CrearOuModificarEscala(backgroundScaleX, backgroundScaleY, 0);
            }
        }

        /// <summary>
        /// How high the tilted view looks down on the ground: 90° straight down, and no lower than
        /// MinPerspectiveAngle, which any lower angle gives.
        /// </summary>
        public ArcDegree PerspectiveAngle
        {
            get => new ArcDegree(90 - tilt);
            set
            {
                tilt = 90 - Math.Min(90, Math.Max(MinPerspectiveAngle, value.Value));
                SetPerspectiveMode(perspectiveMode);
            }
        }

        /// <summary>
        /// Numbers of the last marking layer of each kind, -1 for none; kept by the caller.
        /// </summary>
        public int CurrentLayerPontosIndex { get; set; } = -1;

        public int CurrentLayerPolylineIndex { get; set; } = -1;

        public int CurrentLayerPolygonIndex { get; set; } = -1;

        /// <summary>
        /// The numbers of the images added, by a name the caller gives them.
        /// </summary>
        public Dictionary<string, int> ImageIndexDictionary { get; } = new Dictionary<string, int>();

        /// <summary>
        /// Whether the marking layers are being edited, through editable copies.
        /// </summary>
        public bool LayerEditableCreated { get; private set; }

        /// <summary>
        /// Set true, writes the editable copies back into the marking layers.
        /// </summary>
        public bool SaveChanges
        {
            get => saveChanges;
            set
            {
                saveChanges = value;
                if (!value || !LayerEditableCreated) return;
                for (int k = 0; k < marking.Length; k++)
                    marking[k] = editable[k].Select(layer => layer.Copy()).ToList();
            }
        }

        /// <summary>
        /// Told the latitude and longitude under a moving touch, and of a pressed point, as text.
        /// </summary>
        public Action<string, string> SetLatitudeAndLongitudeTextAction { get; set; }

        public Action<string, string> SetLatitudeAndLongitudeTextClickPointAction { get; set; }

        protected override IEnumerable<TelemetryLayer> AllLayers =>
            base.AllLayers.Concat((LayerEditableCreated ? editable : marking).SelectMany(ofKind => ofKind));

        protected override double CentredScale => 256 * Math.Pow(2, ZoomValueDefault) / (2 * Math.PI * GeoProjection.EarthRadius);

        public void SetInvalidateDrawBoolean(bool invalidate) => InvalidateDraw();

        public void SetPerspectiveMode(bool mode)
        {
            perspectiveMode = mode;
            View.Tilt = mode ? tilt : 0;
            InvalidateDraw();
        }

        /// <summary>
        /// Looks straight down again.
        /// </summary>
        public void VistaAerea() => SetPerspectiveMode(false);

        public void SetPerspectivePlus() => PerspectiveAngle = new ArcDegree(PerspectiveAngle.Value - PerspectiveStep);

        public void SetPerspectiveMinus() => PerspectiveAngle = new ArcDegree(PerspectiveAngle.Value + PerspectiveStep);

        /// <summary>
        /// Adds a vehicle towing an implement as wide as given in metres, split into its sections;
        /// it becomes the selected one.
        /// </summary>
        public void AddVehicle(float implementWidth, int numberOfSections)
        {
            var vehicle = new Vehicle();
            vehicle.ConfigureImplement(implementWidth, numberOfSections, ImplementColor);
            Vehicles.Add((vehicle, Position2D.Zero));
            InvalidateDraw();
        }

        public void ClearAllVehicles()
        {
            Vehicles.Clear();
            InvalidateDraw();
        }

        /// <summary>
        /// Removes the vehicle of the number; those after it take the numbers one lower.
        /// </summary>
        public void ClearSpecificVehicle(int vehicleIndex)
        {
            Vehicles.RemoveAt(vehicleIndex);
            InvalidateDraw();
        }

        public void SetSelectedVehiclePosition(Position2D position) => SetVehiclePosition(position);

        /// <summary>
        /// Turns the selected vehicle, and in navigation mode the view with it.
        /// </summary>
        public void RotateVehicleNavigationModeAbsoluteAngle(ArcDegree angle) => RotateVehicleCompas(angle);

        public void RotateVehicleNavigationModeOnAngleIncrement(double angleIncrement) => RotateVehicleCompasAngleIncrement(new ArcDegree(angleIncrement));

        /// <param name="vehicleIndex">The vehicle's number; -1 for the selected one.</param>
        public void RotateVehicleCompasAbsoluteAngle(ArcDegree angle, int vehicleIndex = -1) => RotateVehicleCompas(angle, vehicleIndex);

        /// <param name="vehicleIndex">The vehicle's number; -1 for the selected one.</param>
        public void RotateVehicleCompasAngleIncrement(ArcDegree angleIncrement, int vehicleIndex = -1) =>
            RotateVehicleCompas(new ArcDegree(VehicleAt(vehicleIndex).Heading.Value + angleIncrement.Value), vehicleIndex);

        /// <summary>
        /// Turns the vehicle's front wheels by the angle from its heading, clockwise positive.
        /// </summary>
        public void TurnVehicleWheels(ArcDegree angle, int vehicleIndex)
        {
            VehicleAt(vehicleIndex).WheelAngle = angle;
            InvalidateDraw();
        }

        /// <summary>
        /// Makes a marking layer of dots size metres across, the k-th point with the k-th readings
        /// painted by the legend, as a new layer (layerIndex -1) or in place of the layer of that
        /// number; centralize fits the view to it.
        /// </summary>
        public void CriarLayerShapePontosKdTree(Collection<Position2D> points, Collection<Sensors> sensoresPoints, LegendWithPaint legendaStrategy, int legendaSensorIndex, bool centralize, int layerIndex, float size = 1) =>
            CriarLayer(Points, points.Select(point => new[] { point }), sensoresPoints, legendaStrategy, legendaSensorIndex, centralize, layerIndex, size);

        public void CriarLayerShapePolyLineKdTree(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas, LegendWithPaint legendaStrategy, int legendaSensorIndex, bool centralize, int layerIndex) =>
            CriarLayer(Lines, geoPolyLine, sensoresArestas, legendaStrategy, legendaSensorIndex, centralize, layerIndex, 0);

        public void CriarLayerShapePolygonosKdTree(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos, LegendWithPaint legendaStrategy, int legendaSensorIndex, bool centralize, int layerIndex) =>
            CriarLayer(Polygons, geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex, centralize, layerIndex, 0);

        /// <summary>
        /// Empties every layer and takes the manobra away.
        /// </summary>
        public void ClearAllPrimitives()
        {
            foreach (var layer in base.AllLayers.Concat(marking.Concat(editable).SelectMany(ofKind => ofKind)))
                layer.Clear();
            manobra = null;
            InvalidateDraw();
        }

        /// <summary>
        /// Clears the telemetry layers of dots if telemetria, else empties the marking ones.
        /// </summary>
        public void ClearPontosPrimitives(bool telemetria) => ClearPrimitives(Points, telemetria);

        public void ClearPolyLinePrimitives(bool telemetria) => ClearPrimitives(Lines, telemetria);

        public void ClearPolygonoPrimitives(bool telemetria) => ClearPrimitives(Polygons, telemetria);

        public void ClearPontosArrayPrimitives(bool telemetria) => ClearPrimitives(Points, telemetria);

        public void ClearPolylinesArrayPrimitives(bool telemetria) => ClearPrimitives(Lines, telemetria);

        public void ClearPolygonArrayPrimitives(bool telemetria) => ClearPrimitives(Polygons, telemetria);

        public void ShowHideSpecificLayerPontual(int index, bool isVisible) => ShowHide(marking[(int)Points][index], isVisible);

        public void ShowHideSpecificLayerPolyline(int index, bool isVisible) => ShowHide(marking[(int)Lines][index], isVisible);

        public void ShowHideSpecificLayerPolygono(int index, bool isVisible) => ShowHide(marking[(int)Polygons][index], isVisible);

        public void ShowHideSpecificPontosArray(int index, bool isVisible) => ShowHide(Of(Points)[index], isVisible);

        public void ShowHideSpecificColecaoPolylineArray(int index, bool isVisible) => ShowHide(Of(Lines)[index], isVisible);

        public void ShowHideSpecificLayerPolygonResumido(int index, bool isVisible) => ShowHide(Of(Polygons)[index], isVisible);

        public void ShowHideSpecificLayerPontualMutable(int index, bool isVisible) => ShowHide(editable[(int)Points][index], isVisible);

        public void ShowHideSpecificLayerPolylineMutable(int index, bool isVisible) => ShowHide(editable[(int)Lines][index], isVisible);

        public void ShowHideSpecificLayerPolygonoMutable(int index, bool isVisible) => ShowHide(editable[(int)Polygons][index], isVisible);

        public void ClearSpecificLayerPontos(int index) => Clear(marking[(int)Points][index]);

        public void ClearSpecificLayerPolyline(int index) => Clear(marking[(int)Lines][index]);

        public void ClearSpecificLayerPolygon(int index) => Clear(marking[(int)Polygons][index]);

        public void ClearSpecificColecaoTelemetriaPontualArray(int index) => Clear(Of(Points)[index]);

        public void ClearSpecificColecaoTelemetriaIntermitenteArray(int index) => Clear(Of(Lines)[index]);

        public void ClearSpecificLayerPolygonResumido(int index) => Clear(Of(Polygons)[index]);

        /// <summary>
        /// Alarm pointings are dots of telemetry: empties the telemetry layer of dots of the number.
        /// </summary>
        public void ClearSpecificColecaoApontamentoAlarme(int index) => Clear(Of(Points)[index]);

        public void ClearSpecificColecaoApontamentoAlarmeResumido(int index) => Clear(Of(Points)[index]);

        public void ClearSpecificLayerPontosMutable(int index) => Clear(editable[(int)Points][index]);

        public void ClearSpecificLayerPolylineMutable(int index) => Clear(editable[(int)Lines][index]);

        public void ClearSpecificLayerPolygonMutable(int index) => Clear(editable[(int)Polygons][index]);

        public void ClearSpecificLayerPontosMutablePontos(int index) => Clear(editable[(int)Points][index]);

        public void ClearSpecificLayerPolylineMutablePolyline(int index) => Clear(editable[(int)Lines][index]);

        public void ClearSpecificLayerPolygonMutablePolygon(int index) => Clear(editable[(int)Polygons][index]);

        /// <summary>
        /// Adds the image at the position, drawn into the area given in pixels from where the
        /// position lands; images are numbered in the order added.
        /// </summary>
        public void AddImage(Position2D position, ImageWrapper image, SingleRectangle area)
        {
            images.Add((position, image, area));
            InvalidateDraw();
        }

        public void SetSpecificImagePosition(Position2D position, int index)
        {
            images[index] = (position, images[index].Image, images[index].Area);
            InvalidateDraw();
        }

        /// <summary>
        /// Removes the images and forgets their names.
        /// </summary>
        public void ClearAllImages()
        {
            images.Clear();
            ImageIndexDictionary.Clear();
            InvalidateDraw();
        }

        /// <summary>
        /// Adds a red flag whose pole stands on the position.
        /// </summary>
        public void AddBandeira(Position2D position) =>
            AddImage(position, ImageFactory.CreateImage(FlagSize, FlagSize, screen =>
            {
                screen.DrawLine(new SinglePoint(2, 0), new SinglePoint(2, FlagSize), new Color(60, 60, 60), 2);
                screen.FillPolygon(new[] { new SinglePoint(3, 1), new SinglePoint(FlagSize - 1, FlagSize / 4f), new SinglePoint(3, FlagSize / 2f) }, Colors.Red);
            }), new SingleRectangle(-2, -FlagSize, FlagSize, FlagSize));

        public void AddPontoA(Position2D position) => AddImage(position, Marker("A", new Color(0, 90, 255)), MarkerArea);

        public void AddPontoB(Position2D position) => AddImage(position, Marker("B", new Color(255, 110, 0)), MarkerArea);

        public void CreateIcon(IconInformation icon)
        {
            icons.Add(icon);
            InvalidateDraw();
        }

        public void RemoveIcon(IconInformation icon)
        {
            icons.Remove(icon);
            InvalidateDraw();
        }

        public void ClearIcons()
        {
            icons.Clear();
            InvalidateDraw();
        }

        /// <summary>
        /// Shows a turn arrow size metres long at the position, pointing along the angle (clockwise
        /// from north) before it turns right (direita) or left.
        /// </summary>
        public void SetManobra(Metre size, Paint paint, Position2D point, ArcDegree angle, bool direita) =>
            SetManobra(size, paint, point, default, angle, direita);

        /// <summary>
        /// Shows a left turn arrow at the point of the map's plane, in metres east and north.
        /// </summary>
        public void SetManobraEsquerda(Metre size, Paint paint, SinglePoint point, ArcDegree angle) =>
            SetManobra(size, paint, null, new Point2D(point.X, point.Y), angle, false);

        public void SetManobraDireita(Metre size, Paint paint, SinglePoint point, ArcDegree angle) =>
            SetManobra(size, paint, null, new Point2D(point.X, point.Y), angle, true);

        /// <summary>
        /// On, makes editable copies of the marking layers and draws them in their place; off,
        /// drops them, with what was not saved.
        /// </summary>
        public void SetEditLayerMode(bool mode)
        {
            LayerEditableCreated = mode;
            editable = mode ? marking.Select(ofKind => ofKind.Select(layer => layer.Copy()).ToList()).ToArray() : NoLayers();
            selected = null;
            dragged = null;
            InvalidateDraw();
        }

        /// <summary>
        /// While on, a touch selects the shape with the vertex nearest it, its vertices ringed.
        /// </summary>
        public void SetEditShapeMode(bool mode)
        {
            editShape = mode;
            if (!mode) selected = null;
            InvalidateDraw();
        }

        /// <summary>
        /// While on, a press within TouchRadius of a vertex of the selected shape drags it.
        /// </summary>
        public void SetEditPontosMode(bool mode)
        {
            editPontos = mode;
            dragged = null;
        }

        public override void Touch(TouchAction action, float x, float y)
        {
            if (lastScreen == null) return;
            var ground = lastScreen.ToCoordinates(x, y);
            var position = Projection.ToPosition(ground);
            var tell = action == TouchAction.Pressed ? SetLatitudeAndLongitudeTextClickPointAction : action == TouchAction.Moved ? SetLatitudeAndLongitudeTextAction : null;
            tell?.Invoke(Text(position.Latitude), Text(position.Longitude));
            if (action == TouchAction.Pressed && LayerEditableCreated)
                Press(ground);
            else if (action == TouchAction.Moved && selected is var (layer, shape) && dragged is int vertex)
            {
                layer.MoveVertex(shape, vertex, ground);
                InvalidateDraw();
            }
            else if (action == TouchAction.Released)
                dragged = null;
        }

        /// <summary>
        /// Turns the view heading up in navigation mode, draws the map, then the selection, the
        /// manobra, the images and the icons.
        /// </summary>
        protected override void Draw(DoublePrecisionScreen screen)
        {
            View.Heading = NavigationMode && Vehicles.Count > 0 ? VehicleAt(-1).Heading : ArcDegree.Zero;
            base.Draw(screen);
            if (selected is var (layer, shape))
                foreach (var vertex in layer.VerticesOf(shape))
                    screen.DrawCircle(vertex, 5, SelectionColor, 2);
            if (manobra is var (place, point, size, paint, angle, right))
            {
                var at = place is Position2D geographic ? Projection.ToMetres(geographic) : point;
                Point2D Arrow(double across, double forward) => at.Ahead(angle, (right ? across : -across) * size, forward * size);
                screen.DrawPolyline(new[] { Arrow(0, -0.5), Arrow(0, 0.2), Arrow(0.3, 0.2) }, paint.Color, paint.StrokeWidth, false);
                screen.FillPolygon(new[] { Arrow(0.3, 0.05), Arrow(0.5, 0.2), Arrow(0.3, 0.35) }, paint.Color);
            }
            foreach (var (position, image, area) in images)
                screen.DrawImage(image, Projection.ToMetres(position), area);
            foreach (var icon in icons)
                screen.DrawImage(icon.Image, Projection.ToMetres(icon.Position), icon.Image.Width, icon.Image.Height);
            lastScreen = screen;
        }

        private static List<TelemetryLayer>[] NoLayers() => new[] { new List<TelemetryLayer>(), new List<TelemetryLayer>(), new List<TelemetryLayer>() };

        private static string Text(GeoCoordinate coordinate) => coordinate.Degree.Value.ToString("F6", CultureInfo.InvariantCulture);

        private void CriarLayer(TelemetryKind kind, IEnumerable<IEnumerable<Position2D>> shapes, IList<Sensors> readings, LegendWithPaint legend, int sensorIndex, bool centralize, int layerIndex, double size)
        {
            var layer = NewLayer(kind, shapes, readings, legend, sensorIndex, size);
            var ofKind = marking[(int)kind];
            if (layerIndex < 0)
                ofKind.Add(layer);
            else
            {
                layer.Visible = ofKind[layerIndex].Visible;
                ofKind[layerIndex] = layer;
            }
            if (centralize)
                FitTo(layer.Vertices);
            InvalidateDraw();
        }

        private void ClearPrimitives(TelemetryKind kind, bool telemetria)
        {
            if (telemetria)
                Of(kind).Clear();
            else
                marking[(int)kind].ForEach(layer => layer.Clear());
            InvalidateDraw();
        }

        private void ShowHide(TelemetryLayer layer, bool isVisible)
        {
            layer.Visible = isVisible;
            InvalidateDraw();
        }

        private void Clear(TelemetryLayer layer)
        {
            layer.Clear();
            InvalidateDraw();
        }

        private ImageWrapper Marker(string letter, Color color) =>
            ImageFactory.CreateImage(MarkerSize, MarkerSize, screen =>
            {
                screen.FillCircle(new SinglePoint(MarkerSize / 2f, MarkerSize / 2f), MarkerSize / 2f - 1, color);
                screen.DrawText(letter, new SinglePoint(MarkerSize / 2f, MarkerSize * 0.7f), MarkerSize * 0.6f, White);
            });

        private void SetManobra(Metre size, Paint paint, Position2D? position, Point2D point, ArcDegree angle, bool right)
        {
            manobra = (position, point, size.Value, paint, angle, right);
            InvalidateDraw();
        }

        /// <summary>
        /// Takes hold of a vertex of the selected shape near the press, or else selects a shape.
        /// </summary>
        private void Press(Point2D ground)
        {
            if (editPontos && selected is var (layer, shape) && layer.Nearest(ground) is var (nearestShape, vertex, distance)
                && nearestShape == shape && lastScreen.ToPixels(distance) <= TouchRadius)
            {
                dragged = vertex;
                return;
            }
            if (!editShape) return;
            var nearest = editable.SelectMany(ofKind => ofKind).Where(candidate => candidate.Visible)
                .Select(candidate => (Layer: candidate, Nearest: candidate.Nearest(ground)))
                .Where(found => found.Nearest != null)
                .OrderBy(found => found.Nearest.Value.Distance)
                .FirstOrDefault();
            selected = nearest.Layer == null ? ((TelemetryLayer, int)?)null : (nearest.Layer, nearest.Nearest.Value.Shape);
            InvalidateDraw();
        }
    }
}
