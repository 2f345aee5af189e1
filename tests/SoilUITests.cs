using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.Relatorio;
using Solribex.Presentation.View.Components.Relatorio.Strategies;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.MapaShapeUITests;
using static Solribex.Tests.Pixels;
using static Solribex.Tests.Shapefiles;

namespace Solribex.Tests
{
    public class SoilUITests
    {
        private static readonly SKColor Plain = new SKColor(0, 200, 255), Red = new SKColor(255, 0, 0);

        [Fact]
        public void SoilUIShowsItsShapeMapsAndTelemetryAndItsVehiclesMoveTurnAndGo()
        {
            // At zoom level 19, 3.35 pixels a metre.
            var ui = new SoilUI();
            ui.MapaComponent.ZoomValueDefault = 19;
            // A V about the middle, its second stroke going up east from the bottom.
            var vee = new GeometryFactory().CreateLineString(new[] { new Coordinate(-22.6004, 64.0002), new Coordinate(-22.6, 63.9998), new Coordinate(-22.5996, 64.0002) });
            ui.ShapeMap = Read(Write(ShapeType.PolyLine, vee));
            var line = Paint(ui);
            // The middle of the second stroke, 9.75 m east of the middle of the view.
            Assert.Contains(Enumerable.Range(90, 20), y => line.GetPixel(133, y) == Plain);

            // Read 15, at the top of the legend from yellow to red.
            ui.AddTelemetriaContinua(new Collection<GeoPolygon2D> { Field() }, new Collection<Sensors> { new Sensors(new[] { 15f }) },
                LegendaAscendingCustomStrategy.ExampleLegenda2());
            Assert.True(Count(Paint(ui), Red) > 0);
            ui.ShapeMapKdTree = new ShapeMap(Read(Write(ShapeType.Polygon, Shapefiles.Field)).Shapes
                .Concat(Read(Write(ShapeType.Point, new GeometryFactory().CreatePoint(new Coordinate(-22.6, 64)))).Shapes));
            Assert.True(Count(Paint(ui), Plain) > Count(line, Plain), "the field and its point in the plain colour");

            EachChangesThePainting(ui,
                () => ui.AddVehicle(6, 3, At(0, 0)),
                () => ui.AddVehicle(4, 2, At(-0.5, 0)),
                () => ui.SetVehiclePosition(At(0.5, 0), 0),
                () => ui.RotateVehicleCompas(new ArcDegree(90), 1),
                () => ui.TurnVehicleWheels(new ArcDegree(30), 1),
                () => ui.ClearSpecificVehicle(0),
                () => ui.PerspectiveMode = true,
                () => ui.SetPerspectiveAngle(new ArcDegree(80)),
                () => ui.NavigationMode = true);
        }

        [Fact]
        public void ATouchTellsTheLatitudeAndLongitudeUnderItAsText()
        {
            var ui = new SoilUI();
            ui.ShapeMap = new ShapeMap(Read(Write(ShapeType.Polygon, Shapefiles.Field)).Shapes);
            Paint(ui);
            // The view is centred on the field's middle, 64° N 22.6° W, at zoom level 15: 2^23
            // pixels span the equator, so 100 pixels up is 100 × 360° / 2^23 further north.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 100, 100);
            Assert.Equal(("64.000000", "-22.600000"), (ui.ClickPointLatitudeText, ui.ClickPointLongitudeText));
            Assert.Null(ui.LatitudeText);
            SKRasterRenderer.Touch(ui, SKTouchAction.Moved, 100, 0);
            Assert.Equal(((64 + 100 * 360 / Math.Pow(2, 23)).ToString("F6", CultureInfo.InvariantCulture), "-22.600000"), (ui.LatitudeText, ui.LongitudeText));
            Assert.Equal("64.000000", ui.ClickPointLatitudeText);
        }
    }
}
