using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solribex.Drawing.Application;
using Solribex.Drawing.Application.Screens.DoublePrecision;
using Solribex.Drawing.Application.Screens.SinglePrecision;
using Solribex.Drawing.Presentation;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Solribex.Presentation.View.Components.Maps;

namespace Solribex.Presentation.View.Components.Relatorio
{
    /// <summary>
    /// A report map of telemetry, north up: layers of dots (pontual), lines (intermitente) and
    /// polygons (contínua) placed by latitude and longitude and painted by their legends, over a
    /// grid once one is made. The projection's meridian is taken from the first positions given to
    /// a map whose layers hold none, and places every shape added after. Until zoomed, the view
    /// fits whatever the layers hold; Centralize makes it do so again. Each change asks for its
    /// own repaint.
    /// </summary>
    public class MapaRelatorioLayers : SinglePrecisionComponent
    {
        // The layers of each kind, by TelemetryKind, in the order they were made.
        private readonly List<TelemetryLayer>[] layers = { new List<TelemetryLayer>(), new List<TelemetryLayer>(), new List<TelemetryLayer>() };
        private MapGrid grid;
        private bool fitting = true;
        private double pixelWidth, pixelHeight;

        public MapaRelatorioLayers(SinglePrecisionScreenFactory screenFactory, ImageFactory imageFactory) : base(screenFactory)
        {
            ImageFactory = imageFactory;
        }

        /// <summary>
        /// Makes the images that maps built on this one draw.
        /// </summary>
        protected ImageFactory ImageFactory { get; }

        protected MapView View { get; } = new MapView();

        /// <summary>
        /// Places latitudes and longitudes in metres; about Greenwich until the first positions.
        /// </summary>
        protected GeoProjection Projection { get; private set; } = GeoProjection.Greenwich;

        /// <summary>
        /// Every layer the map draws, bottom first, and fits the view to.
        /// </summary>
        protected virtual IEnumerable<TelemetryLayer> AllLayers => layers.SelectMany(ofKind => ofKind);

        /// <summary>
        /// The scale, in pixels a metre, at which the view shows the layers while it follows them;
        /// 0 fits them into the view.
        /// </summary>
        protected virtual double CentredScale => 0;

        /// <summary>
        /// Adds a layer of dots size metres across, the k-th point with the k-th readings.
        /// </summary>
        public void AddTelemetriaPontoal(Collection<Position2D> points, Collection<Sensors> sensoresPoints, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0, float size = 1) =>
            AddLayer(TelemetryKind.Points, points.Select(point => new[] { point }), sensoresPoints, legendaStrategy, legendaSensorIndex, size);

        public void AddTelemetriaIntermitente(Collection<GeoPolyLine2D> geoPolyLine, Collection<Sensors> sensoresArestas, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0) =>
            AddLayer(TelemetryKind.Lines, geoPolyLine, sensoresArestas, legendaStrategy, legendaSensorIndex, 0);

        public void AddTelemetriaContinua(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos, LegendWithPaint legendaStrategy, int legendaSensorIndex = 0) =>
            AddLayer(TelemetryKind.Polygons, geoPoly, sensoresPolygonos, legendaStrategy, legendaSensorIndex, 0);

        public void AddToLayerPontos(Collection<Position2D> points, Collection<Sensors> sensoresPoints, float size) =>
            AddToLastLayer(TelemetryKind.Points, points.Select(point => new[] { point }), sensoresPoints, size);

        public void AddToLayerPolygonos(Collection<GeoPolygon2D> geoPoly, Collection<Sensors> sensoresPolygonos) =>
            AddToLastLayer(TelemetryKind.Polygons, geoPoly, sensoresPolygonos, 0);

        /// <summary>
        /// Draws a grid of cells width by height metres, its lines thickness metres thick (at least
        /// a pixel), in place of any grid before.
        /// </summary>
        public void CrearOuModificarEscala(float width, float height, float thickness)
        {
            grid = new MapGrid(width, height, thickness);
            InvalidateDraw();
        }

        /// <summary>
        /// Fits the view to what the layers hold, and keeps it fitted until zoomed.
        /// </summary>
        public void Centralize()
        {
            fitting = true;
            View.ResetZoom();
            InvalidateDraw();
        }

        public void ZoomIn()
        {
            StopFitting();
            View.ZoomIn();
            InvalidateDraw();
        }

        public void ZoomOut()
        {
            StopFitting();
            View.ZoomOut();
            InvalidateDraw();
        }

        /// <summary>
        /// The size in pixels of the window the map is laid out in (for Xamarin.Forms the view's
        /// size in its units), drawn scaled onto the whole surface. A size that is not positive,
        /// as of a view not laid out yet, lays the map out in the surface's own pixels.
        /// </summary>
        public void SetPixelWidthAndHeight(double pixelWidth, double pixelHeight)
        {
            this.pixelWidth = pixelWidth;
            this.pixelHeight = pixelHeight;
            InvalidateDraw();
        }

        /// <summary>
        /// Paints the layer of dots at the index by the legend from each point's reading of the
        /// sensor numbered legendaSensorIndex.
        /// </summary>
        public void SetLegendaToTelemetriasPontoal(LegendWithPaint legendaStrategy, int legendaSensorIndex, int layerIndex) =>
            SetLegend(new[] { Of(TelemetryKind.Points)[layerIndex] }, legendaStrategy, legendaSensorIndex);

        public void SetLegendaToTelemetriasIntermitente(LegendWithPaint legendaStrategy, int legendaSensorIndex, int layerIndex) =>
            SetLegend(new[] { Of(TelemetryKind.Lines)[layerIndex] }, legendaStrategy, legendaSensorIndex);

        public void SetLegendaToTelemetriasContinua(LegendWithPaint legendaStrategy, int legendaSensorIndex, int layerIndex) =>
            SetLegend(new[] { Of(TelemetryKind.Polygons)[layerIndex] }, legendaStrategy, legendaSensorIndex);

        public void SetLegendaToAllTelemetriasPontoal(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0) =>
            SetLegend(Of(TelemetryKind.Points), legendaStrategy, legendaSensorIndex);

        public void SetLegendaToAllTelemetriasIntermitente(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0) =>
            SetLegend(Of(TelemetryKind.Lines), legendaStrategy, legendaSensorIndex);

        public void SetLegendaToAllTelemetriasContinua(LegendWithPaint legendaStrategy, int legendaSensorIndex = 0) =>
            SetLegend(Of(TelemetryKind.Polygons), legendaStrategy, legendaSensorIndex);

        /// <summary>
        /// The classes of the legend of the layer of dots at the index, each with how many of its
        /// points with readings fall in it.
        /// </summary>
        public Collection<Legenda> GetDadosParaHistogramaTelemetriaPontoal(int telemetriaIndex) =>
            Histogram(new[] { Of(TelemetryKind.Points)[telemetriaIndex] });

        /// <summary>
        /// The classes of the legends of every layer of dots, each with how many points fall in it
        /// over all those layers; layers with the same legend share its classes.
        /// </summary>
        public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaPontoal() => Histogram(Of(TelemetryKind.Points));

        public Collection<Legenda> GetDadosParaHistogramaTelemetriaIntermitente(int telemetriaIndex) =>
            Histogram(new[] { Of(TelemetryKind.Lines)[telemetriaIndex] });

        public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaIntermitente() => Histogram(Of(TelemetryKind.Lines));

        public Collection<Legenda> GetDadosParaHistogramaTelemetriaContinua(int telemetriaIndex) =>
            Histogram(new[] { Of(TelemetryKind.Polygons)[telemetriaIndex] });

        public Collection<Legenda> GetDadosParaHistogramaAllTelemetriaContinua() => Histogram(Of(TelemetryKind.Polygons));

        public void ClearAllTelemetriasPontual() => Clear(TelemetryKind.Points);

        public void ClearAllTelemetriasIntermitente() => Clear(TelemetryKind.Lines);

        public void ClearAllTelemetriasContinua() => Clear(TelemetryKind.Polygons);

        /// <summary>
        /// Adds the shapes with their readings to the last layer of the kind, or to a new one
        /// without a legend if there is none.
        /// </summary>
        protected void AddToLastLayer(TelemetryKind kind, IEnumerable<IEnumerable<Position2D>> shapes, IList<Sensors> readings, double size)
        {
            var ofKind = Of(kind);
            if (ofKind.Count == 0)
            {
                AddLayer(kind, shapes, readings, null, 0, size);
                return;
            }
            Add(ofKind[ofKind.Count - 1], shapes, readings, size);
            InvalidateDraw();
        }

        /// <summary>
        /// Lays the map out in the window's pixels scaled onto the surface, the view fitted first
        /// while it follows the layers.
        /// </summary>
        protected override void Draw(SinglePrecisionScreen screen)
        {
            bool window = pixelWidth > 0 && pixelHeight > 0;
            double width = window ? pixelWidth : screen.Width, height = window ? pixelHeight : screen.Height;
            screen.Scale((float)(screen.Width / width), (float)(screen.Height / height));
            if (fitting)
                FitToLayers();
            Draw(new DoublePrecisionScreen(screen, width, height));
        }

        /// <summary>
        /// Sets the screen to draw in metres as the view shows them, and draws the grid and the
        /// layers: polygons, then lines, then dots.
        /// </summary>
        protected virtual void Draw(DoublePrecisionScreen screen)
        {
            var (min, max) = View.Apply(screen);
            grid?.Draw(screen, min, max);
            foreach (var layer in AllLayers)
                layer.Draw(screen);
        }

        /// <summary>
        /// The telemetry layers of the kind, in the order they were made.
        /// </summary>
        protected List<TelemetryLayer> Of(TelemetryKind kind) => layers[(int)kind];

        /// <summary>
        /// A layer of the shapes with their readings, not yet drawn.
        /// </summary>
        protected TelemetryLayer NewLayer(TelemetryKind kind, IEnumerable<IEnumerable<Position2D>> shapes, IList<Sensors> readings, LegendWithPaint legend, int sensorIndex, double size)
        {
            var layer = new TelemetryLayer(kind, () => Projection, legend, sensorIndex);
            Add(layer, shapes, readings, size);
            return layer;
        }

        /// <summary>
        /// Centres the view on the ground once, at CentredScale (for 0, the ground filling the
        /// view), no longer following the layers.
        /// </summary>
        protected void FitTo(IEnumerable<Point2D> ground)
        {
            fitting = false;
            View.Fit(ground, CentredScale);
        }

        /// <summary>
        /// Adds the shapes to the layer; the first positions given to a map whose layers hold
        /// none take the projection's meridian.
        /// </summary>
        private void Add(TelemetryLayer layer, IEnumerable<IEnumerable<Position2D>> shapes, IList<Sensors> readings, double size)
        {
            var positions = shapes.ToList();
            if (positions.Any(shape => shape.Any()) && !AllLayers.SelectMany(other => other.Vertices).Any())
                Projection = new GeoProjection(GeoProjection.MiddleMeridian(positions.SelectMany(shape => shape)));
            layer.Add(positions, readings, size);
        }

        private void AddLayer(TelemetryKind kind, IEnumerable<IEnumerable<Position2D>> shapes, IList<Sensors> readings, LegendWithPaint legend, int sensorIndex, double size)
        {
            Of(kind).Add(NewLayer(kind, shapes, readings, legend, sensorIndex, size));
            InvalidateDraw();
        }

        private void SetLegend(IEnumerable<TelemetryLayer> ofKind, LegendWithPaint legend, int sensorIndex)
        {
            foreach (var layer in ofKind)
                layer.SetLegend(legend, sensorIndex);
            InvalidateDraw();
        }

        /// <summary>
        /// The layers' histograms, with the counts of classes alike (range and colour) added up.
        /// </summary>
        private static Collection<Legenda> Histogram(IEnumerable<TelemetryLayer> ofKind) =>
            new Collection<Legenda>(ofKind.SelectMany(layer => layer.Histogram())
                .GroupBy(legenda => (legenda.Min, legenda.Max, legenda.Color))
                .Select(alike => new Legenda(alike.Key.Min, alike.Key.Max, alike.Key.Color, alike.Sum(legenda => legenda.Count)))
                .ToList());

        private void Clear(TelemetryKind kind)
        {
            Of(kind).Clear();
            InvalidateDraw();
        }

        /// <summary>
        /// Leaves the view fitted as it is to what the layers hold now, for zooming from there.
        /// </summary>
        private void StopFitting()
        {
            if (fitting)
                FitToLayers();
            fitting = false;
        }

        private void FitToLayers() => View.Fit(AllLayers.SelectMany(layer => layer.Vertices), CentredScale);
    }
}
