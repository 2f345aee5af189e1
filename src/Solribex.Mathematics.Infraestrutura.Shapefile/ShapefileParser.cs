using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetTopologySuite.Geometries;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Mathematics.Model.Geometry.DoublePrecision;
using Point2D = Solribex.Mathematics.Model.Geometry.DoublePrecision.Point2D;

namespace Solribex.Mathematics.Infraestrutura.Shapefile
{
    /// <summary>
    /// Reads ESRI shapefiles into shape maps, through NetTopologySuite.IO.Esri.Shapefile.
    /// </summary>
    public static class ShapefileParser
    {
        /// <summary>
        /// Reads the geometry records (the .shp content) and the .dbf table that goes with them into a
        /// ShapeMap: each point gives a PointShape, a polyline record a PolyLineShape with a polyline
        /// per part, a polygon record a PolygonShape with a polygon per ring; X is the longitude and Y
        /// the latitude. Empty records are left out.
        /// </summary>
        /// <exception cref="InvalidOperationException">The files are malformed, do not match or
        /// hold other shapes; the message says why.</exception>
        public static ShapeMap ReadShapeFile(Stream shp, Stream dbf)
        {
            try
            {
                var geometry = new MemoryStream();
                shp.CopyTo(geometry);
                int records = CountRecords(geometry.GetBuffer(), geometry.Length);
                geometry.Position = 0;
                using (var reader = NetTopologySuite.IO.Esri.Shapefile.OpenRead(geometry, dbf))
                {
                    if (reader.RecordCount != records)
                        throw new InvalidDataException($"the files do not match: records in the .dbf table {reader.RecordCount}, in the shapes file {records}.");
                    return new ShapeMap(reader.SelectMany(feature => Shapes(feature.Geometry)).ToList());
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"The shapefile could not be read: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Walks the record headers of the .shp content, which the reader does not check against
        /// its length, and gives how many records it holds.
        /// </summary>
        private static int CountRecords(byte[] shp, long length)
        {
            if (length < 100) throw new InvalidDataException("the shapes file is too short to be a shapefile.");
            if (BigEndian(shp, 24) * 2L != length)
                throw new InvalidDataException($"the shapes file holds {length} bytes where its header says {BigEndian(shp, 24) * 2L}: it is cut short or damaged.");
            int count = 0;
            for (long at = 100; at < length; count++)
            {
                long size = at + 8 <= length ? BigEndian(shp, at + 4) * 2L : -1;
                at += 8 + size;
                if (size < 0 || at > length) throw new InvalidDataException($"record {count + 1} of the shapes file is broken or runs past its end.");
            }
            return count;
        }

        private static int BigEndian(byte[] bytes, long at) => bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];

        private static IEnumerable<Shape> Shapes(Geometry geometry)
        {
            if (geometry == null || geometry.IsEmpty) return Enumerable.Empty<Shape>();
            var parts = Enumerable.Range(0, geometry.NumGeometries).Select(geometry.GetGeometryN).ToList();
            if (parts.All(part => part is NetTopologySuite.Geometries.Point))
                return parts.Select(part => new PointShape(ToPoint(part.Coordinate)));
            if (parts.All(part => part is LineString))
                return new[] { new PolyLineShape(parts.Select(part => new PolyLine2D(part.Coordinates.Select(ToPoint)))) };
            if (parts.All(part => part is Polygon))
                return new[]
                {
                    new PolygonShape(parts.Cast<Polygon>().SelectMany(polygon => new[] { polygon.Shell }.Concat(polygon.Holes))
                        .Select(ring => new Polygon2D(ring.Coordinates.Select(ToPoint))))
                };
            throw new NotSupportedException($"it holds a {geometry.GeometryType}, which is neither points, polylines nor polygons.");
        }

        private static Point2D ToPoint(Coordinate coordinate) => new Point2D(coordinate.X, coordinate.Y);
    }
}
