using System;
using System.Globalization;
using System.IO;
using PelvoZa.libPrint.BingMapAjaxHelpers;
using PelvoZa.libPrint.KML;
using PelvoZa.libPrint.MapBaseLayers;

namespace PelvoZa.libPrint.Examples
{
    // Writes the map page's scripts: districts and counties on the main map, then on an inset map.
    // Usage: MapScripts DISTRICTS.kml WEST NORTH EAST SOUTH   (the counties come from the database that CENSUS_DB names)
    public static class Program
    {
        private const int ZoomLevel = 7;

        public static void Main(string[] args)
        {
            kmlDocument counties = MapBase.GetCountiesBaseShapes();
            kml districts = KMLSerialFunctions.DeserializeKML(File.ReadAllText(args[0]));
            Point[] box =
            {
                new Point(double.Parse(args[1], CultureInfo.InvariantCulture), double.Parse(args[2], CultureInfo.InvariantCulture)),
                new Point(double.Parse(args[3], CultureInfo.InvariantCulture), double.Parse(args[4], CultureInfo.InvariantCulture))
            };

            Console.WriteLine(JavaScriptBuilder.GetDistrictsJavaScript("mainMap", false, districts, ZoomLevel));
            Console.WriteLine(JavaScriptBuilder.GetMainMapCountiesJavaScript("mainMap", counties, ZoomLevel));
            Console.WriteLine(JavaScriptBuilder.GetMapInsetDistrictsJavaScript("insetMap", box, districts));
            Console.WriteLine(JavaScriptBuilder.GetMapInsetCountiesJavaScript("insetMap", box, counties));
        }
    }
}
