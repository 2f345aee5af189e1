/*
 * Checks ground metres for a position: about 111195 m per degree of latitude, and longitude scaled
 * by the cosine of latitude (10° at 60° N gives 555975 m). It also checks that GeoProjection
 * round-trips a field position.
 */
using Solribex.Mathematics.Model.Dimensions.PlaneAngle;
using Solribex.Mathematics.Model.Geographic;
using Xunit;

namespace Solribex.Tests
{
    public class GeoProjectionTests
    {
        [Fact]
        public void ProjectionGivesGroundMetresAndRoundTrips()
        {
            var position = new Position2D(60, 10);
            Assert.Equal(6671705, position.Latitude.Metre.Value, 0);
            Assert.Equal(555975, position.Longitude.Metre.Value, 0);
            var projection = new GeoProjection(new ArcDegree(-22.6));
            var field = new Position2D(63.9915941425806, -22.6055033727519);
            var back = projection.ToPosition(projection.ToMetres(field));
            Assert.Equal(field.Latitude.Degree.Value, back.Latitude.Degree.Value, 10);
            Assert.Equal(field.Longitude.Degree.Value, back.Longitude.Degree.Value, 10);
            // 0.0055034° west of −22.6°, times 111195 m and cos 64° (0.438), lands 268.3 m west.
            Assert.Equal(-268.3, projection.ToMetres(field).X, 1);
        }
    }
}
