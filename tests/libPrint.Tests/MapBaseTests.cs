/*
 * Seeds the county_shapes table with two known counties and checks that
 * MapBase.GetCountiesBaseShapes turns them into placemarks: one plain polygon and one multi-part
 * county, each with a bounding box and a centre point.
 */
using System;
using Npgsql;
using PelvoZa.DataAccess;
using PelvoZa.libPrint.KML;
using PelvoZa.libPrint.MapBaseLayers;
using Xunit;

namespace PelvoZa.libPrint.Tests
{
    // Runs against the census database that test.sh creates and names in CENSUS_DB.
    public class MapBaseTests
    {
        [Fact]
        public void GetCountiesBaseShapes_BuildsCountyPlacemarksFromCensusData()
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(Environment.GetEnvironmentVariable(DAL_CensusData.ConnectionSetting)))
            {
                connection.Open();
                // TRUNCATE runs first so rows left by earlier runs do not change the placemark
                // count. The VALUES carry no column list, so each tuple must follow the table's
                // own column order.
                using (NpgsqlCommand command = new NpgsqlCommand("TRUNCATE county_shapes; INSERT INTO county_shapes VALUES "
                    + "('Alachua', 'POLYGON " + TestMaps.Wkt(-82.5, 29.5, -82, 30) + "', -82.25, 29.75), "
                    + "('Monroe', 'MULTIPOLYGON (" + TestMaps.Wkt(-81.5, 25, -80.5, 25.5) + ", " + TestMaps.Wkt(-82, 24.5, -81.8, 24.75) + ")', -81.1, 25.2)",
                    connection))
                {
                    command.ExecuteNonQuery();
                }
            }

            kmlDocument counties = MapBase.GetCountiesBaseShapes();

            Assert.Equal("Florida Counties", counties.name);
            Assert.Equal(2, counties.Placemark.Length);
            kmlDocumentPlacemark alachua = counties.Placemark[0];
            kmlDocumentPlacemark monroe = counties.Placemark[1];
            Assert.Equal("Alachua", alachua.name);
            Assert.NotNull(Assert.Single(alachua.Polygon));
            Assert.Null(alachua.MultiGeometry);
            Assert.Equal("Monroe", monroe.name);
            Assert.Null(monroe.Polygon);
            Assert.Equal(2, monroe.MultiGeometry[0].Polygon.Length);
            // Monroe's box spans both parts: north 25.5 and east -80.5 come from the first part,
            // and south 24.5 and west -82 from the second.
            Assert.Equal(25.5, double.Parse(monroe.ExtendedData.latLonAltBox.north));
            Assert.Equal(24.5, double.Parse(monroe.ExtendedData.latLonAltBox.south));
            Assert.Equal(-80.5, double.Parse(monroe.ExtendedData.latLonAltBox.east));
            Assert.Equal(-82, double.Parse(monroe.ExtendedData.latLonAltBox.west));
            // Centres are the stored columns, written longitude first, not values worked out from
            // the shapes.
            Assert.Equal("-81.1,25.2", monroe.ExtendedData.centerPoint.coordinates);
            Assert.Equal("-82.25,29.75", alachua.ExtendedData.centerPoint.coordinates);
        }
    }
}
