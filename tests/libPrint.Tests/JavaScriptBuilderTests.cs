/*
 * Checks the JavaScript that JavaScriptBuilder emits for districts and counties on the main and
 * inset maps by pulling single generated functions out of the script text with TestMaps and
 * reading back the map locations inside them. The geometry helpers behind clipping and label
 * placement are tested directly on small SqlGeometry shapes. In the shared district set, district
 * 1 partly overlaps the inset box and district 2 lies well outside it.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.SqlServer.Types;
using PelvoZa.libPrint.BingMapAjaxHelpers;
using PelvoZa.libPrint.KML;
using Xunit;

namespace PelvoZa.libPrint.Tests
{
    public class JavaScriptBuilderTests
    {
        // The inset map box: west -81.5, north 29.5, east -80.5, south 28.5.
        private static readonly Point[] insetBox = { new Point(-81.5, 29.5), new Point(-80.5, 28.5) };

        private static kml Districts()
        {
            return KMLSerialFunctions.DeserializeKML(TestMaps.DistrictsText((1, -82, 28, -81, 29), (2, -79, 26, -78, 27)));
        }

        private static void AssertInsideInsetBox(IEnumerable<(double latitude, double longitude)> locations)
        {
            // Assert.All passes on an empty sequence, so this check stops a script with no
            // locations from passing.
            Assert.NotEmpty(locations);
            Assert.All(locations, l => Assert.InRange(l.latitude, 28.5, 29.5));
            Assert.All(locations, l => Assert.InRange(l.longitude, -81.5, -80.5));
        }

        private static SqlGeometry Geometry(string wkt)
        {
            return SqlGeometry.STGeomFromText(new SqlChars(wkt), 4326);
        }

        [Fact]
        public void GetMainMapCountiesJavaScript_DrawsAndLabelsEachCountySkippingTheExcludedBox()
        {
            kmlDocument counties = new kmlDocument();
            counties.Placemark = new[]
            {
                TestMaps.County("Alachua", "POLYGON " + TestMaps.Wkt(-82.5, 29.5, -82, 30), -82.5, 29.5, -82, 30),
                TestMaps.County("Monroe", "MULTIPOLYGON (" + TestMaps.Wkt(-81.5, 25, -80.5, 25.5) + ", " + TestMaps.Wkt(-82.95, 24.6, -82.8, 24.7) + ")", -82.95, 24.6, -80.5, 25.5)
            };

            string script = JavaScriptBuilder.GetMainMapCountiesJavaScript("mainMap", counties, 7);

            string alachua = TestMaps.Function(script, "AddCountyPoly1");
            List<(double latitude, double longitude)> alachuaVertices = TestMaps.Locations(alachua);
            // Alachua gives five locations: four within its square, with 0.01 of slack, and a
            // fifth equal to the square's centre, latitude 29.75 and longitude -82.25.
            Assert.Equal(5, alachuaVertices.Count);
            Assert.All(alachuaVertices.Take(4), v => Assert.InRange(v.latitude, 29.49, 30.01));
            Assert.All(alachuaVertices.Take(4), v => Assert.InRange(v.longitude, -82.51, -81.99));
            Assert.Contains("text: 'Alachua'", alachua);
            Assert.Equal((29.75, -82.25), alachuaVertices[4]);
            // Each county function ends by scheduling the next one a millisecond later, and only
            // when it was called for the main map.
            Assert.Contains("if (mapName==mainMap){setTimeout('AddCountyPoly2(mainMap)', 1);}}", alachua);

            string monroe = TestMaps.Function(script, "AddCountyPoly2");
            // The test expects only Monroe's first part to be drawn: vertices0 exists and
            // vertices1 does not.
            Assert.Contains("var vertices0", monroe);
            Assert.DoesNotContain("var vertices1", monroe);
            Assert.Contains("text: 'Monroe'", monroe);
            Assert.Equal((25.05, -81.725), TestMaps.Locations(monroe).Last());
        }

        [Fact]
        public void GetDistrictsJavaScript_FillsEachDistrictByNumberAndChainsOn()
        {
            string lastMap = JavaScriptBuilder.GetDistrictsJavaScript("mainMap", false, Districts(), 7);
            string moreMaps = JavaScriptBuilder.GetDistrictsJavaScript("mainMap", true, Districts(), 7);

            for (int number = 1; number <= 2; number++)
            {
                // The palette is indexed by the district number itself, so district 1 uses the
                // second palette entry; the html colour is expected as R,G,B after a leading 100.
                System.Drawing.Color fill = System.Drawing.ColorTranslator.FromHtml("#" + new PreDefinedColorsForBingAjax().GetColorFromIndex(number));
                string district = TestMaps.Function(lastMap, "AddPoly" + number);
                Assert.Contains("polygoncolor = new m.Color(100," + fill.R + "," + fill.G + "," + fill.B + ");", district);
                Assert.Contains("text: '" + number + "', height: 20, width: 20, typeName: 'districtLabel'", district);
            }
            // With two districts, the next function in the chain is AddPoly3. It either hands over
            // to the first county function after 100 ms or, when more maps follow, calls AddPoly4
            // directly.
            Assert.EndsWith("function AddPoly3(mapName){if (mapName==mainMap){setTimeout('AddCountyPoly1(mainMap)', 100);}}", lastMap);
            Assert.EndsWith("function AddPoly3(mapName){if (mapName==mainMap){AddPoly4(mapName);}}", moreMaps);
            Assert.Equal(moreMaps.Count(c => c == '{'), moreMaps.Count(c => c == '}'));
        }

        [Fact]
        public void GetMapInsetCountiesJavaScript_ClipsCrossingCountiesToTheBox()
        {
            kmlDocument counties = new kmlDocument();
            counties.Placemark = new[]
            {
                TestMaps.County("Crossing", "POLYGON " + TestMaps.Wkt(-82, 28, -81, 29), -82, 28, -81, 29),
                TestMaps.County("Inside", "POLYGON " + TestMaps.Wkt(-81.2, 28.8, -80.8, 29.2), -81.2, 28.8, -80.8, 29.2),
                TestMaps.County("Outside", "POLYGON " + TestMaps.Wkt(-79, 26, -78, 27), -79, 26, -78, 27),
                TestMaps.County("Parts", "MULTIPOLYGON (" + TestMaps.Wkt(-80.7, 29, -80, 30) + ", " + TestMaps.Wkt(-79, 29, -78, 30) + ")", -80.7, 29, -78, 30)
            };

            string script = JavaScriptBuilder.GetMapInsetCountiesJavaScript("insetMap", insetBox, counties);

            // Crossing spans -82..-81 by 28..29 and overlaps the box, so it gets an inset-named
            // function holding clipped locations.
            string crossing = TestMaps.Function(script, "AddCountyPolyinsetMap1");
            AssertInsideInsetBox(TestMaps.Locations(crossing));
            Assert.Contains("text: 'Crossing'", crossing);
            Assert.Contains("setTimeout('AddCountyPolyinsetMap1(insetMap)', 1);", script);
            // Inside lies wholly in the box and is called through the main map's function name,
            // AddCountyPoly2, with insetMap.
            Assert.Contains("setTimeout('AddCountyPoly2(insetMap)', 1);", script);
            // Outside is dropped entirely, yet numbering keeps placemark positions, so Parts stays
            // number 4.
            Assert.DoesNotContain("Outside", script);
            Assert.DoesNotContain("AddCountyPolyinsetMap3", script);
            Assert.DoesNotContain("AddCountyPoly3", script);
            // Only the first piece of Parts, -80.7..-80 by 29..30, reaches the box, and its
            // clipped locations must still fall within it.
            string parts = TestMaps.Function(script, "AddCountyPolyinsetMap4");
            AssertInsideInsetBox(TestMaps.Locations(parts));
            Assert.Contains("text: 'Parts'", parts);
        }

        [Fact]
        public void GetMapInsetDistrictsJavaScript_ClipsCrossingDistrictsToTheBox()
        {
            string script = JavaScriptBuilder.GetMapInsetDistrictsJavaScript("insetMap", insetBox, Districts());

            string crossing = TestMaps.Function(script, "AddPolyinsetMap1");
            AssertInsideInsetBox(TestMaps.Locations(crossing));
            Assert.Contains("text: '1', height: 20, width: 20, typeName: 'districtLabel'", crossing);
            Assert.Contains("setTimeout('AddPolyinsetMap1(insetMap)', 1);", script);
            Assert.DoesNotContain("AddPolyinsetMap2", script);
        }

        [Fact]
        public void CreateClippedPolyFromBoundingBox_ClipsPolygonToBox()
        {
            IList<Point> square = JavaScriptBuilder.ParseCoordinates(TestMaps.Ring(-82, 28, -81, 29));

            // The box is passed as a line from its north-west corner to its south-east corner, the
            // same order as insetBox.
            SqlGeometry clipped = JavaScriptBuilder.CreateClippedPolyFromBoundingBox(square, Geometry("LINESTRING(-81.5 29.5, -80.5 28.5)"));

            Assert.Equal("POLYGON", clipped.STAsText().ToSqlString().Value.Split(' ')[0]);
            SqlGeometry box = clipped.STEnvelope();
            // The square -82..-81 by 28..29 meets the box -81.5..-80.5 by 28.5..29.5 in -81.5..-81
            // by 28.5..29; envelope points 2 and 4 are its south-east and north-west corners.
            Assert.Equal((-81.0, 28.5), ((double)box.STPointN(2).STX, (double)box.STPointN(2).STY));
            Assert.Equal((-81.5, 29.0), ((double)box.STPointN(4).STX, (double)box.STPointN(4).STY));
        }

        [Fact]
        public void GetLabelLocation_PutsLabelInsideUShapeNotAtCentroid()
        {
            SqlGeometry uShape = Geometry("POLYGON((0 0, 3 0, 3 3, 2 3, 2 1, 1 1, 1 3, 0 3, 0 0))");

            Point label = JavaScriptBuilder.GetLabelLocation(uShape);

            // The U is 3 by 3 with a 1-by-2 notch cut from the top middle. Its centroid, about
            // (1.5, 1.36), falls in the notch, while the label goes to (1.5, 0.5), the middle of
            // the bottom bar.
            Assert.Equal((1.5, 0.5), (label.Longitude, label.Latitude));
            Assert.False(uShape.STCentroid().STWithin(uShape).IsTrue);
        }

        [Fact]
        public void SimplePolygonCentroid_ReturnsPointInsidePolygon()
        {
            SqlGeometry uShape = Geometry("POLYGON((0 0, 3 0, 3 3, 2 3, 2 1, 1 1, 1 3, 0 3, 0 0))");

            Assert.True(JavaScriptBuilder.simplePolygonCentroid(uShape).STWithin(uShape).IsTrue);
        }
    }
}
