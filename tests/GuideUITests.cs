using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using SkiaSharp;
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geographic;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;
using static Solribex.Tests.Shapefiles;

namespace Solribex.Tests
{
    public class GuideUITests
    {
        private static readonly SKColor Red = new SKColor(255, 0, 0), Plain = new SKColor(0, 200, 255), Body = new SKColor(255, 255, 0);

        [Fact]
        public void GuideUIShowsTheSampleThenAShapeMapAndTheVehicleFollowsItsProperties()
        {
            var ui = new GuideUI();
            Paint(ui);
            Assert.Equal(20, ui.LoadPoints().Count);
            ui.LoadTelemetria();
            Assert.True(Count(Paint(ui), Red) > 0, "the line read 19 in the top colour");

            // The field with a line and two points across it, read as ShapefileParser reads them,
            // replaces the sample: painted in the one plain colour, the dots too.
            var factory = new GeometryFactory();
            var diagonal = factory.CreateLineString(new[] { new Coordinate(-22.6008, 63.9997), new Coordinate(-22.5992, 64.0003) });
            var dots = new Geometry[] { factory.CreatePoint(new Coordinate(-22.6005, 64.0002)), factory.CreatePoint(new Coordinate(-22.5995, 63.9998)) };
            ui.ShapeMap = new ShapeMap(Read(Write(ShapeType.Polygon, Field)).Shapes
                .Concat(Read(Write(ShapeType.PolyLine, diagonal)).Shapes)
                .Concat(Read(Write(ShapeType.Point, dots)).Shapes));
            var map = Paint(ui);
            Assert.Equal(0, Count(map, Red));
            Assert.True(Count(map, Plain) > 300);
            Assert.Equal(0, Count(map, Body));
            ui.ClearAllPontos();
            Assert.True(Difference(map, Paint(ui)) > 0, "the dots are cleared");
            // A lone point bound before layout shows as a dot of 1 m.
            var lone = new GuideUI { ShapeMap = Read(Write(ShapeType.Point, factory.CreatePoint(new Coordinate(-22.6, 64)))) };
            Assert.True(Count(Paint(lone), Plain) > 0);

            // Placed on the field, the vehicle shows while VehicleVisibility is on.
            ui.VehiclePosition = new Position2D(64.0002, -22.6002);
            Assert.Equal(0, Count(Paint(ui), Body));
            ui.VehicleVisibility = true;
            Assert.True(Count(Paint(ui), Body) > 0);
            ui.VehicleVisibility = false;
            Assert.Equal(0, Count(Paint(ui), Body));
            ui.VehicleVisibility = true;

            ui.Zoom = 1;
            ui.VehicleOnCenter = true;
            Assert.Equal(Body, Paint(ui).GetPixel(100, 100));
            var centred = EachChangesThePainting(ui,
                () => ui.VehicleAngleCompas = new ArcDegree(90),
                () => ui.VehiclePosition = new Position2D(63.9999, -22.6),
                () => ui.Zoom = 2,
                () => ui.CentralizeVehicle = true);
            Assert.Equal(Body, centred.GetPixel(100, 100));
            // Fitted to the field again, the vehicle 11 m south of its middle.
            ui.VehicleOnCenter = false;
            Assert.NotEqual(Body, Paint(ui).GetPixel(100, 100));
        }
    }
}
