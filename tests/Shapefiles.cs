using System.IO;
using System.Threading.Tasks;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using Solribex.Mathematics.Infraestrutura.Shapefile;
using Solribex.Mathematics.Model.GeoMapping;
using Solribex.Presentation.View;

namespace Solribex.Tests
{
    /// <summary>
    /// Writes shapefiles for the tests, reads them back, and hands them over as a picker would.
    /// </summary>
    internal static class Shapefiles
    {
        /// <summary>
        /// A field 0.002° of longitude by 0.001° of latitude at 64° north, about 97.5 m by 111 m,
        /// whose first corner is at longitude -22.601, latitude 63.9995.
        /// </summary>
        public static readonly Geometry Field = new GeometryFactory().CreatePolygon(new[]
        {
            new Coordinate(-22.601, 63.9995), new Coordinate(-22.601, 64.0005), new Coordinate(-22.599, 64.0005),
            new Coordinate(-22.599, 63.9995), new Coordinate(-22.601, 63.9995)
        });

        /// <summary>
        /// Writes the geometries as a shapefile and gives the .shp and .dbf content.
        /// </summary>
        public static (byte[] Shp, byte[] Dbf) Write(ShapeType type, params Geometry[] geometries)
        {
            MemoryStream shp = new MemoryStream(), shx = new MemoryStream(), dbf = new MemoryStream();
            var options = new ShapefileWriterOptions(type);
            options.AddNumericInt32Field("id");
            using (var writer = Shapefile.OpenWrite(shp, shx, dbf, null, options))
                for (int k = 0; k < geometries.Length; k++)
                    writer.Write(new Feature(geometries[k], new AttributesTable { { "id", k } }));
            return (shp.ToArray(), dbf.ToArray());
        }

        public static ShapeMap Read((byte[] Shp, byte[] Dbf) files) =>
            ShapefileParser.ReadShapeFile(new MemoryStream(files.Shp), new MemoryStream(files.Dbf));

        /// <summary>
        /// Hands over the files it is given, a null stream for a missing one, after a yield as a
        /// platform picker would.
        /// </summary>
        public class GivenFiles : OpenShapeFileDialog
        {
            private readonly byte[] shp, dbf;

            public GivenFiles(byte[] shp, byte[] dbf)
            {
                this.shp = shp;
                this.dbf = dbf;
            }

            public override async Task<(Stream shp, Stream dbf)> OpenShapeFileAsync()
            {
                await Task.Yield();
                return (shp == null ? null : new MemoryStream(shp), dbf == null ? null : new MemoryStream(dbf));
            }
        }
    }
}
