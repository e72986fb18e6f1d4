using System;

namespace PelvoZa.LibDTO
{
    // One county shape from the census data: its WKT (lon/lat, SRID 4326) and its centre point.
    public class ShapeDTO
    {
        public string name { get; set; }

        public string wkt { get; set; }

        /// <summary>
        /// Kept as decimal; MapBase casts both centre values to double.
        /// </summary>
        public decimal centerLngX { get; set; }

        public decimal centerLatY { get; set; }
    }
}
