using System;

namespace PelvoZa.libPrint.BingMapAjaxHelpers
{
    // A map vertex. A struct, so two points with the same longitude, latitude and altitude are Equal.
    public struct Point
    {
        public Point(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
            Altitude = null;
        }

        public double Longitude { get; set; }

        public double Latitude { get; set; }

        public double? Altitude { get; set; }
    }
}
