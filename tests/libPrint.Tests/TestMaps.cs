using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using PelvoZa.libPrint.KML;

namespace PelvoZa.libPrint.Tests
{
    // Small maps for the tests: rectangular districts and counties given by west, south, east and north.
    internal static class TestMaps
    {
        public static string Ring(double west, double south, double east, double north)
        {
            // This gives a closed five-point ring from the south-west corner through south-east
            // and north-east to north-west and back.
            return Text(west) + "," + Text(south) + " " + Text(east) + "," + Text(south) + " " + Text(east) + "," + Text(north) + " "
                + Text(west) + "," + Text(north) + " " + Text(west) + "," + Text(south);
        }

        public static string Wkt(double west, double south, double east, double north)
        {
            // The '#' placeholder keeps pair commas apart from the new separators, so
            // Ring(0,0,1,1) becomes ((0 0, 1 0, 1 1, 0 1, 0 0)).
            return "((" + Ring(west, south, east, north).Replace(",", "#").Replace(" ", ", ").Replace("#", " ") + "))";
        }

        // A districts KML text as the map page hands it in: each district a Placemark named by its number.
        public static string DistrictsText(params (int number, double west, double south, double east, double north)[] districts)
        {
            string placemarks = string.Concat(districts.Select(d =>
                "<Placemark><name>" + d.number + "</name><Style><PolyStyle><color>#ff0000</color></PolyStyle></Style>"
                + "<MultiGeometry><Polygon><outerBoundaryIs><LinearRing><coordinates>" + Ring(d.west, d.south, d.east, d.north)
                + "</coordinates></LinearRing></outerBoundaryIs></Polygon></MultiGeometry>" + ExtendedData(d.west, d.south, d.east, d.north)
                + "</Placemark>"));
            return "<kml><Document><name>Districts</name>" + placemarks + "</Document></kml>";
        }

        // A county as MapBase builds it: the KML of its WKT, its name, and its box and centre in ExtendedData.
        public static kmlDocumentPlacemark County(string name, string wkt, double west, double south, double east, double north)
        {
            string countyKml = "<kml><Document><Placemark>" + ExtendedData(west, south, east, north) + "</Placemark></Document></kml>";
            kmlDocumentPlacemark county = KMLSerialFunctions.DeserializeKML(KMLFunctions.ExportWKTToKml(wkt).Value).Items[0].Placemark[0];
            county.name = name;
            // ExtendedData is taken from deserialized KML so it has the same shape MapBase gives
            // it.
            county.ExtendedData = KMLSerialFunctions.DeserializeKML(countyKml).Items[0].Placemark[0].ExtendedData;
            return county;
        }

        // The (latitude, longitude) of every new m.Location(...) in a script.
        public static List<(double latitude, double longitude)> Locations(string script)
        {
            // This matches only ", " separators and plain decimals, with no exponent.
            return Regex.Matches(script, @"new m\.Location\((-?[\d.]+), (-?[\d.]+)\)")
                .Select(m => (double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)))
                .ToList();
        }

        // The text of one generated JavaScript function, up to where the next one starts.
        public static string Function(string script, string name)
        {
            // The function must be in the script.
            int start = script.IndexOf("function " + name + "(");
            // The search starts past start so it doesn't find the function's own header.
            int next = script.IndexOf("function ", start + 1);
            return next < 0 ? script.Substring(start) : script.Substring(start, next - start);
        }

        private static string ExtendedData(double west, double south, double east, double north)
        {
            // The centre is the box midpoint, so west -82 and east -80.5 give -81.25.
            return "<ExtendedData><latLonAltBox><north>" + Text(north) + "</north><south>" + Text(south) + "</south><east>" + Text(east)
                + "</east><west>" + Text(west) + "</west></latLonAltBox><centerPoint><coordinates>" + Text((west + east) / 2) + ","
                + Text((south + north) / 2) + "</coordinates></centerPoint></ExtendedData>";
        }

        private static string Text(double value)
        {
            // Invariant culture keeps '.' as the decimal mark, since commas separate coordinates.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
