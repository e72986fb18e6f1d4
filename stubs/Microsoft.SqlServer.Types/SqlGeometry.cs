// Stand-in for Microsoft.SqlServer.Types.SqlGeometry (Microsoft's package does not run on Linux),
// built on top of NetTopologySuite. Only the members that libPrint calls are here.
using System.Data.SqlTypes;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using NetTopologySuite.IO;

namespace Microsoft.SqlServer.Types
{
    public class SqlGeometry
    {
        private readonly Geometry geometry;

        public SqlGeometry()
        {
            geometry = GeometryCollection.Empty;
        }

        private SqlGeometry(Geometry geometry)
        {
            this.geometry = geometry;
        }

        public static SqlGeometry STGeomFromText(SqlChars geometryTaggedText, int srid)
        {
            Geometry read = new WKTReader().Read(new string(geometryTaggedText.Value));
            read.SRID = srid;
            return new SqlGeometry(read);
        }

        public SqlGeometry MakeValid()
        {
            return new SqlGeometry(GeometryFixer.Fix(geometry));
        }

        public SqlGeometry STBuffer(double distance)
        {
            return new SqlGeometry(geometry.Buffer(distance));
        }

        // The box as a polygon with SQL Server's vertex order: (minX minY), (maxX minY), (maxX maxY), (minX maxY).
        public SqlGeometry STEnvelope()
        {
            Envelope box = geometry.EnvelopeInternal;
            if (box.IsNull)
            {
                return new SqlGeometry();
            }
            Coordinate[] ring =
            {
                new Coordinate(box.MinX, box.MinY), new Coordinate(box.MaxX, box.MinY),
                new Coordinate(box.MaxX, box.MaxY), new Coordinate(box.MinX, box.MaxY),
                new Coordinate(box.MinX, box.MinY)
            };
            return new SqlGeometry(geometry.Factory.CreatePolygon(ring));
        }

        public SqlGeometry STIntersection(SqlGeometry other)
        {
            return new SqlGeometry(geometry.Intersection(other.geometry));
        }

        public SqlBoolean STIntersects(SqlGeometry other)
        {
            return geometry.Intersects(other.geometry);
        }

        public SqlBoolean STWithin(SqlGeometry other)
        {
            return geometry.Within(other.geometry);
        }

        public SqlGeometry STCentroid()
        {
            // Gives a centroid for any kind of geometry here, while SQL Server returns null unless
            // the instance is a polygon or multipolygon.
            return new SqlGeometry(geometry.Centroid);
        }

        public SqlGeometry STPointOnSurface()
        {
            return new SqlGeometry(geometry.InteriorPoint);
        }

        public SqlInt32 STNumGeometries()
        {
            return geometry.IsEmpty ? 0 : geometry.NumGeometries;
        }

        // n is 1-based, as in SQL Server.
        public SqlGeometry STGeometryN(int n)
        {
            return new SqlGeometry(geometry.GetGeometryN(n - 1));
        }

        public SqlInt32 STNumPoints()
        {
            return geometry.NumPoints;
        }

        // n is 1-based over all the vertices; on a point, n = 1 is the point itself.
        public SqlGeometry STPointN(int n)
        {
            // An n past the vertex count throws here, while SQL Server returns null.
            return new SqlGeometry(geometry.Factory.CreatePoint(geometry.Coordinates[n - 1]));
        }

        public SqlGeometry STStartPoint()
        {
            return STPointN(1);
        }

        public SqlGeometry STEndPoint()
        {
            return STPointN(geometry.NumPoints);
        }

        public SqlGeometry STExteriorRing()
        {
            // A geometry that is not a polygon throws an InvalidCastException here, while SQL
            // Server returns null.
            return new SqlGeometry(((Polygon)geometry).ExteriorRing);
        }

        public SqlString STGeometryType()
        {
            return geometry.GeometryType;
        }

        public SqlDouble STLength()
        {
            return geometry.Length;
        }

        public SqlDouble STX
        {
            // On a geometry that is not a point this gives the first vertex's X, while SQL Server
            // returns null.
            get { return geometry.Coordinate.X; }
        }

        public SqlDouble STY
        {
            get { return geometry.Coordinate.Y; }
        }

        public SqlChars STAsText()
        {
            return new SqlChars(geometry.AsText());
        }
    }
}
