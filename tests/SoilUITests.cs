using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Drawing.Engine.SkiaSharp;
using Solribex.Drawing.Engine.SkiaSharp.Screens.SinglePrecision;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.MapaShape;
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
        public void AShapeMapsPointsShowBeforeLayoutAndAreSizedByTheSideAlongTheirSpread()
        {
            Geometry At(double longitude) => new GeometryFactory().CreatePoint(new Coordinate(longitude, 64));
            // A lone point bound before layout: a dot of 1 m, 3.35 pixels across at zoom level 19.
            var ui = new SoilUI();
            ui.MapaComponent.ZoomValueDefault = 19;
            ui.ShapeMap = Read(Write(ShapeType.Point, At(-22.6)));
            Assert.True(Count(Paint(ui), Plain) > 0);

            // Two points 97.5 m apart east-west on a view 400 wide: dots 97.5 / 400 × 4 m across,
            // about 3 pixels, not four times that by the view's height.
            var wide = new SoilUI();
            wide.MapaComponent.ZoomValueDefault = 19;
            Paint(wide, 400, 100);
            wide.ShapeMap = Read(Write(ShapeType.Point, At(-22.601), At(-22.599)));
            Assert.InRange(Count(Paint(wide, 400, 100), Plain), 2, 60);
        }

        [Fact]
        public void ATouchTellsTheLatitudeAndLongitudeUnderItAsText()
        {
            var ui = new SoilUI();
            // A component set after another control is made tells this control's texts.
            var other = new SoilUI();
            ui.MapaComponent = new MapaComponent(new SkiaSinglePrecisionScreenFactory(), new SkiaImageFactory());
            ui.ShapeMap = new ShapeMap(Read(Write(ShapeType.Polygon, Shapefiles.Field)).Shapes);
            Paint(ui);
            // The view is centred on the field's middle, 64° N 22.6° W, at zoom level 15: 2^23
            // pixels span the equator, so 100 pixels up is 100 × 360° / 2^23 further north.
            SKRasterRenderer.Touch(ui, SKTouchAction.Pressed, 100, 100);
            Assert.Equal(("64.000000", "-22.600000"), (ui.ClickPointLatitudeText, ui.ClickPointLongitudeText));
            Assert.Null(ui.LatitudeText);
            Assert.Null(other.ClickPointLatitudeText);
            SKRasterRenderer.Touch(ui, SKTouchAction.Moved, 100, 0);
            Assert.Equal(((64 + 100 * 360 / Math.Pow(2, 23)).ToString("F6", CultureInfo.InvariantCulture), "-22.600000"), (ui.LatitudeText, ui.LongitudeText));
            Assert.Equal("64.000000", ui.ClickPointLatitudeText);
        }
    }
}
