/*
 * Tests that coordinate text parses into points and that generalizing and then cleaning a polygon
 * keeps one grid-snapped point per cell.
 */
using System;
using System.Collections.Generic;
using PelvoZa.libPrint.BingMapAjaxHelpers;
using PelvoZa.libPrint.KML;
using Xunit;

namespace PelvoZa.libPrint.Tests
{
    public class PointReductionTests
    {
        [Fact]
        public void ParseCoordinates_SplitsTuplesSkipsBadTokensAndConsecutiveDuplicates()
        {
            // The input mixes spaces, tabs and newlines, a token with no digits and a tuple with a
            // third value, so one call exercises splitting, skipping and altitude reading.
            IList<Point> points = JavaScriptBuilder.ParseCoordinates(" -82.5,27.1 -82.4,27.2\t-82.3,27.3\n-82.2, 27.4,10 x,y -82.2,27.4,10 -82.2,27.4 ");

            Point withAltitude = new Point(-82.2, 27.4);
            withAltitude.Altitude = 10;
            // The assertion compares altitude too, so the final tuple without one stays distinct
            // from the altitude-10 point before it.
            Assert.Equal(new[] { new Point(-82.5, 27.1), new Point(-82.4, 27.2), new Point(-82.3, 27.3), withAltitude, new Point(-82.2, 27.4) }, points);
            Assert.Empty(JavaScriptBuilder.ParseCoordinates(""));
            Assert.Empty(JavaScriptBuilder.ParseCoordinates(" \n "));
        }

        [Fact]
        public void GeneralizeThenClean_KeepsOneSnappedPointPerGridCellWithItsSign()
        {
            const int zoom = 7;
            // These are the grid cell widths the test expects at zoom 7.
            double lngCell = .01098632;
            double latCell = .009698274;
            IList<Point> points = new[] { new Point(-82.0001, 28.0001), new Point(-82.0002, 28.0002), new Point(-81.5, -28.5) };

            IList<Point> cleaned = KMLPointReduction.CleanPolygons(KMLPointReduction.GeneralizePolyPoints(points, zoom));

            // The first two points fall in one cell and merge, while the third keeps its negative
            // latitude.
            Assert.Equal(2, cleaned.Count);
            Assert.InRange(cleaned[0].Longitude, -82.0001 - lngCell, -82.0001 + lngCell);
            Assert.InRange(cleaned[0].Latitude, 28.0001 - latCell, 28.0001 + latCell);
            // The longitude and latitude must be whole multiples of the cell size, to five
            // decimals.
            Assert.Equal(Math.Round(cleaned[0].Longitude / lngCell), cleaned[0].Longitude / lngCell, 5);
            Assert.Equal(Math.Round(cleaned[0].Latitude / latCell), cleaned[0].Latitude / latCell, 5);
            Assert.InRange(cleaned[1].Longitude, -81.5 - lngCell, -81.5 + lngCell);
            Assert.InRange(cleaned[1].Latitude, -28.5 - latCell, -28.5 + latCell);
        }
    }
}
