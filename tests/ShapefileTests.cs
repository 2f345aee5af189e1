/*
 * Tests the shapefile parser and ShapefileMapUI on shapefiles written in memory by the Shapefiles
 * helpers. One test round-trips the field polygon, then fits it to the view and checks the painted
 * size after zooming, centring and clearing. It also counts surface invalidations. The other test
 * checks how parts, holes and points are split, and that bad input fails. Extent measures a
 * painting by the bounding box of its non-transparent pixels.
 */
using System;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View.Components.XamarinForms;
using Xunit;
using static Solribex.Tests.Pixels;
using static Solribex.Tests.Shapefiles;

namespace Solribex.Tests
{
    public class ShapefileTests
    {
        [Fact]
        public void ShapefileMapUIPaintsAParsedShapefileFittedToTheView()
        {
            // The round trip keeps longitude as X and latitude as Y to nine decimals.
            var map = Read(Write(ShapeType.Polygon, Field));
            var ring = Assert.Single(Assert.IsType<PolygonShape>(Assert.Single(map.Shapes)).Polygons);
            Assert.Equal(-22.601, ring.PolyLine2D.Points[0].X, 9);
            Assert.Equal(63.9995, ring.PolyLine2D.Points[0].Y, 9);

            var ui = new ShapefileMapUI();
            Paint(ui);
            // The first Paint happens before subscribing, so its own setup is not counted among
            // the repaints.
            int repaints = 0;
            ((SKGLView)ui.Content).SurfaceInvalidated += (sender, e) => repaints++;
            ui.LoadShapefile(map);
            var fitted = Paint(ui);
            // 111 m tall fills 90 % of 200 px; 97.5 m wide keeps the same scale.
            var (width, height) = Extent(fitted);
            // 90 % of 200 px gives a height of 180; the width follows at 180 × 97.5 / 111 ≈ 158.
            // The ranges allow a few pixels for rounding and stroke.
            Assert.InRange(height, 178, 183);
            Assert.InRange(width, 155, 161);

            ui.ZoomIn();
            // Zoomed in, the field overflows the view, so the painting fills the whole 200 px
            // height.
            Assert.Equal(200, Extent(Paint(ui)).Height);
            ui.Centralize();
            // Centralize must restore the fitted painting pixel for pixel.
            Assert.Equal(0, Difference(fitted, Paint(ui)));
            ui.ZoomOut();
            // About 120 px, two thirds of the fitted 180.
            Assert.InRange(Extent(Paint(ui)).Height, 118, 123);
            ui.Clear();
            // Nothing opaque is left, so Extent falls back to (0, 0).
            Assert.Equal(0, Extent(Paint(ui)).Height);
            // Five calls come after subscribing (LoadShapefile, ZoomIn, Centralize, ZoomOut and
            // Clear), and each must invalidate the surface exactly once.
            Assert.Equal(5, repaints);
        }

        [Fact]
        public void ParserSplitsPartsAndRingsAndRejectsBadFiles()
        {
            var factory = new GeometryFactory();
            var lines = factory.CreateMultiLineString(new[]
            {
                factory.CreateLineString(new[] { new Coordinate(1, 2), new Coordinate(3, 4) }),
                factory.CreateLineString(new[] { new Coordinate(5, 6), new Coordinate(7, 8), new Coordinate(9, 10) })
            });
            var shape = Assert.IsType<PolyLineShape>(Assert.Single(Read(Write(ShapeType.PolyLine, lines)).Shapes));
            // The two parts stay separate, with their 2 and 3 points.
            Assert.Equal(new[] { 2, 3 }, shape.PolyLines.Select(line => line.Count()));
            var holed = factory.CreatePolygon(factory.CreateLinearRing(((Polygon)Field).Shell.Coordinates),
                new[] { factory.CreateLinearRing(new[] { new Coordinate(-22.6, 64), new Coordinate(-22.5999, 64), new Coordinate(-22.5999, 64.0001), new Coordinate(-22.6, 64) }) });
            // The shell and the hole come back as two polygons of one shape.
            Assert.Equal(2, Assert.IsType<PolygonShape>(Assert.Single(Read(Write(ShapeType.Polygon, holed)).Shapes)).Polygons.Count);
            var points = Read(Write(ShapeType.Point, factory.CreatePoint(new Coordinate(-22.6, 64)), factory.CreatePoint(new Coordinate(-22.5, 64.1))));
            Assert.Equal(new[] { -22.6, -22.5 }, points.Shapes.Cast<PointShape>().Select(p => p.Point.X));

            var good = Write(ShapeType.Polygon, Field);
            var other = Write(ShapeType.Polygon, Field, Field);
            // The four bad cases are a blank 100-byte .shp, a .shp cut 20 bytes short, a
            // one-record .shp with a two-record .dbf, and a two-record .shp with a one-record
            // .dbf.
            foreach (var bad in new[] { (new byte[100], good.Dbf), (good.Shp.Take(good.Shp.Length - 20).ToArray(), good.Dbf), (good.Shp, other.Dbf), (other.Shp, good.Dbf) })
            {
                var error = Assert.Throws<InvalidOperationException>(() => Read(bad));
                // Whatever the cause, each failure must surface as InvalidOperationException with
                // this prefix.
                Assert.StartsWith("The shapefile could not be read: ", error.Message);
            }
        }

        /// <summary>
        /// The width and height in pixels of what is painted on the transparent background.
        /// </summary>
        private static (int Width, int Height) Extent(SKBitmap bitmap)
        {
            // A maxX of -1 marks that no opaque pixel was found.
            int minX = int.MaxValue, maxX = -1, minY = int.MaxValue, maxY = -1;
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).Alpha > 0)
                    {
                        minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                        minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                    }
            // The bounds are inclusive, so opaque pixels from x 10 to 19 give a width of 10.
            return maxX < 0 ? (0, 0) : (maxX - minX + 1, maxY - minY + 1);
        }
    }
}
