using System.Collections.ObjectModel;
using System.Linq;
using SkiaSharp;
using Solribex.Mathematics.Model.Drawing;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Relatorio;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;

namespace Solribex.Tests
{
    public class MapaUITests
    {
        private static readonly SKColor Yellow = new SKColor(255, 255, 0), Red = new SKColor(255, 0, 0), Blue = new SKColor(0, 0, 255);

        /// <summary>
        /// Points 11 m apart eastwards at 64° north.
        /// </summary>
        private static Collection<Position2D> Points(int count) =>
            new Collection<Position2D>(Enumerable.Range(0, count).Select(k => new Position2D(64, -22.6 + k * 0.0002)).ToList());

        /// <summary>
        /// One Sensors entry a reading, holding the reading and the reading plus 2.
        /// </summary>
        private static Collection<Sensors> Readings(params float[] readings) =>
            new Collection<Sensors>(readings.Select(r => new Sensors(new[] { r, r + 2 })).ToList());

        [Fact]
        public void MapaUIPaintsTheSampleByItsLegendsAndEachCallChangesThePainting()
        {
            var ui = new MapaUI();
            Paint(ui);
            ui.LoadTelemetria();
            var sample = Paint(ui);
            // Yellow to red in five steps over 0 to 15: dots read below 3 are yellow, and only the
            // line read 19 is red.
            Assert.True(Count(sample, Yellow) > 0 && Count(sample, Red) > 0);

            // Bigger dots, and back: the same painting, nothing loaded twice.
            ui.ZoomInPoint();
            Assert.True(Difference(sample, Paint(ui)) > 0);
            Assert.Equal(5, ui.GetDadosParaHistogramaAllTelemetriaIntermitente().Sum(legenda => legenda.Count));
            ui.ZoomOutPoint();
            Assert.Equal(0, Difference(sample, Paint(ui)));

            ui.SetLegendaToTelemetriasIntermitente(0, new LegendaAscendingCustomStrategy(new Color(0, 0, 255), new Color(0, 0, 255), 0, 15));
            var recoloured = Paint(ui);
            Assert.Equal(0, Count(recoloured, Red));
            Assert.True(Count(recoloured, Blue) > 0);
            ui.ClearAllTelemetriasIntermitente();
            var cleared = Paint(ui);
            Assert.Equal(0, Count(cleared, Blue));

            ui.ZoomIn();
            Assert.True(Difference(cleared, Paint(ui)) > 0);
            ui.Centralize();
            Assert.Equal(0, Difference(cleared, Paint(ui)));
            // Fitted again, the view follows what is added, about 1 km north-east of the sample.
            var window = EachChangesThePainting(ui,
                () => ui.CrearOuModificarEscala(5, 10, 0.5f),
                () => ui.AddTelemetriaPontoal(Points(3), Readings(0, 5, 10), LegendaAscendingCustomStrategy.ExampleLegenda0(), 0, 4),
                () => ui.AddToLayerPontos(Points(4), Readings(20), 8),
                () => ui.AddToLayerPolygonos(new Collection<GeoPolygon2D> { new GeoPolygon2D(Points(3).Append(new Position2D(64.0002, -22.6)).ToArray()) }, Readings(15)),
                () => ui.ZoomOut(),
                () => ui.SetPixelWidthAndHeight(100, 100));
            // A window of 100 x 100 scaled onto the 200 x 200 surface: the grid still reaches its
            // far corner.
            Assert.Contains(Enumerable.Range(150, 50), x => window.GetPixel(x, 195).Alpha > 0);
        }

        [Fact]
        public void DotsAddedToALayerMadeEmptyStandWhereTheyStandInALayerMadeWithThem()
        {
            var field = new Collection<GeoPolygon2D> { MapaShapeUITests.Field() };
            var dots = new Collection<Position2D> { MapaShapeUITests.At(0, 0) };
            var withDots = new MapaUI();
            withDots.AddTelemetriaContinua(field, Readings(5), LegendaAscendingCustomStrategy.ExampleLegenda0());
            withDots.AddTelemetriaPontoal(dots, Readings(15), LegendaAscendingCustomStrategy.ExampleLegenda0(), 0, 5);
            var empty = new MapaUI();
            empty.AddTelemetriaPontoal(new Collection<Position2D>(), Readings(), LegendaAscendingCustomStrategy.ExampleLegenda0());
            empty.AddTelemetriaContinua(field, Readings(5), LegendaAscendingCustomStrategy.ExampleLegenda0());
            empty.AddToLayerPontos(dots, Readings(15), 5);
            Assert.Equal(0, Difference(Paint(withDots), Paint(empty)));
        }

        [Fact]
        public void HistogramsCountTheShapesOfEachClassPerLayerAndOverAllLayers()
        {
            // Five classes 2 wide over 0 to 10; below 0 counts in the first, above 10 in the last.
            var legend = new LegendaAscendingCustomStrategy(Colors.Yellow, Colors.Red, 0, 10);
            var ui = new MapaUI();
            ui.AddTelemetriaPontoal(Points(4), Readings(-5, 1, 3, 25), legend);
            ui.AddTelemetriaPontoal(Points(3), Readings(3, 9, 10), legend);
            // Into the last layer; the second point has no readings and is not counted.
            ui.AddToLayerPontos(Points(2), Readings(5), 1);
            int[] Counts(Collection<Legenda> classes) => classes.Select(legenda => legenda.Count).ToArray();

            Assert.Equal(new[] { 2, 1, 0, 0, 1 }, Counts(ui.GetDadosParaHistogramaTelemetriaPontoal(0)));
            Assert.Equal(new[] { 0, 1, 1, 0, 2 }, Counts(ui.GetDadosParaHistogramaTelemetriaPontoal(1)));
            var all = ui.GetDadosParaHistogramaAllTelemetriaPontoal();
            Assert.Equal(new[] { 2, 2, 1, 0, 3 }, Counts(all));
            Assert.Equal(new[] { 0f, 2, 4, 6, 8 }, all.Select(legenda => legenda.Min));
            Assert.Equal(new[] { 255, 191, 128, 64, 0 }, all.Select(legenda => legenda.Color.Green));

            // By the second readings (2 more): -3, 3, 5, 27 in the first layer.
            ui.SetLegendaToTelemetriasPontoal(0, legend, 1);
            Assert.Equal(new[] { 1, 1, 1, 0, 1 }, Counts(ui.GetDadosParaHistogramaTelemetriaPontoal(0)));
            // A layer of another legend keeps its own classes beside the first layer's.
            ui.SetLegendaToTelemetriasPontoal(1, LegendaAscendingCustomStrategy.ExampleLegenda0(), 0);
            Assert.Equal(new[] { 1, 1, 1, 0, 1, 4, 0, 0, 0, 0 }, Counts(ui.GetDadosParaHistogramaAllTelemetriaPontoal()));
            ui.ClearAllTelemetriasPontual();
            Assert.Empty(ui.GetDadosParaHistogramaAllTelemetriaPontoal());
        }
    }
}
