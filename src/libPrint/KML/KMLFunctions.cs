/*
 * Converts WKT polygon geometry into a minimal KML string: ExportWKTToKml parses the text, and
 * AppendPolygon writes each polygon's outer ring into the shared builder, once for a single
 * polygon or once per part inside a MultiGeometry.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.Types;

namespace PelvoZa.libPrint.KML
{
    public static class KMLFunctions
    {
        // Turns the WKT of one POLYGON or MULTIPOLYGON into a KML document with a single Placemark.
        // Only the outer ring of each polygon is written, as "lon,lat lon,lat ...".
        public static SqlString ExportWKTToKml(SqlString wkt)
        {
            SqlGeometry geom = SqlGeometry.STGeomFromText(new SqlChars(wkt), 4326);
            StringBuilder kmlBuilder = new StringBuilder();
            kmlBuilder.Append("<kml><Document><Placemark>");

            // Any other geometry type takes the single-polygon path, where AppendPolygon asks it
            // for an exterior ring.
            if (geom.STGeometryType().Value == "MultiPolygon")
            {
                kmlBuilder.Append("<MultiGeometry>");
                // SqlGeometry numbers parts and points from 1, hence the 1-based inclusive loops
                // here and below.
                for (int n = 1; n <= (int)geom.STNumGeometries(); n++)
                {
                    AppendPolygon(kmlBuilder, geom.STGeometryN(n));
                }
                kmlBuilder.Append("</MultiGeometry>");
            }
            else
            {
                AppendPolygon(kmlBuilder, geom);
            }

            kmlBuilder.Append("</Placemark></Document></kml>");
            return new SqlString(kmlBuilder.ToString());
        }

        private static void AppendPolygon(StringBuilder kmlBuilder, SqlGeometry polygon)
        {
            SqlGeometry ring = polygon.STExteriorRing();
            kmlBuilder.Append("<Polygon><outerBoundaryIs><LinearRing><coordinates>");
            for (int n = 1; n <= (int)ring.STNumPoints(); n++)
            {
                SqlGeometry vertex = ring.STPointN(n);
                if (n > 1)
                {
                    kmlBuilder.Append(" ");
                }
                // X is longitude and Y latitude; invariant culture keeps '.' as the decimal mark,
                // so -81.5 is never written -81,5 and confused with the comma separator. The
                // closing vertex is written too, so a rectangle gives five pairs.
                kmlBuilder.Append(((double)vertex.STX).ToString(CultureInfo.InvariantCulture) + "," + ((double)vertex.STY).ToString(CultureInfo.InvariantCulture));
            }
            kmlBuilder.Append("</coordinates></LinearRing></outerBoundaryIs></Polygon>");
        }
    }
}
