/*
 * Round-trips KML through the serializer classes. WKT exported by ExportWKTToKml must read back as
 * a Polygon or a MultiGeometry, and a districts document built by TestMaps must fill names,
 * styles, rings and extended data.
 */
using PelvoZa.libPrint.KML;
using Xunit;

namespace PelvoZa.libPrint.Tests
{
    public class KMLTests
    {
        [Fact]
        public void ExportWKTToKml_ReadsBackAsPolygonOrMultiGeometry()
        {
            kmlDocumentPlacemark polygon = KMLSerialFunctions.DeserializeKML(
                KMLFunctions.ExportWKTToKml("POLYGON " + TestMaps.Wkt(-82, 28, -81.5, 28.25)).Value).Items[0].Placemark[0];
            // A plain POLYGON fills only Polygon; the MultiGeometry array stays null because no
            // such element is written.
            Assert.Null(polygon.MultiGeometry);
            // The ring comes back as lon,lat pairs starting at the south-west corner and closing
            // on its first point.
            Assert.Equal("-82,28 -81.5,28 -81.5,28.25 -82,28.25 -82,28", Assert.Single(polygon.Polygon).outerBoundaryIs.linearRing.coordinates);

            kmlDocumentPlacemark multi = KMLSerialFunctions.DeserializeKML(KMLFunctions.ExportWKTToKml(
                "MULTIPOLYGON (" + TestMaps.Wkt(-82, 28, -81, 29) + ", " + TestMaps.Wkt(-80, 27, -79, 28) + ")").Value).Items[0].Placemark[0];
            Assert.Null(multi.Polygon);
            // A two-part MULTIPOLYGON gives one MultiGeometry holding both parts in WKT order.
            kmlDocumentPlacemarkMultiGeometryPolygon[] parts = Assert.Single(multi.MultiGeometry).Polygon;
            Assert.Equal(2, parts.Length);
            Assert.Equal(TestMaps.Ring(-82, 28, -81, 29), parts[0].outerBoundaryIs.linearRing.coordinates);
            Assert.Equal(TestMaps.Ring(-80, 27, -79, 28), parts[1].outerBoundaryIs.linearRing.coordinates);
        }

        [Fact]
        public void DeserializeKML_ReadsDistrictsDocument()
        {
            kmlDocument districts = KMLSerialFunctions.DeserializeKML(TestMaps.DistrictsText((1, -82, 28, -81, 29), (2, -80, 27, -79, 28))).Items[0];

            Assert.Equal("Districts", districts.name);
            Assert.Equal(2, districts.Placemark.Length);
            kmlDocumentPlacemark second = districts.Placemark[1];
            Assert.Equal("2", second.name);
            Assert.Equal("#ff0000", second.Style[0].PolyStyle[0].color);
            Assert.Equal(TestMaps.Ring(-80, 27, -79, 28), second.MultiGeometry[0].Polygon[0].outerBoundaryIs.linearRing.coordinates);
            // Box edges and the centre stay strings exactly as written; the centre -79.5,27.5 is
            // longitude first, midway across -80..-79 and 27..28.
            Assert.Equal("28", second.ExtendedData.latLonAltBox.north);
            Assert.Equal("27", second.ExtendedData.latLonAltBox.south);
            Assert.Equal("-79", second.ExtendedData.latLonAltBox.east);
            Assert.Equal("-80", second.ExtendedData.latLonAltBox.west);
            Assert.Equal("-79.5,27.5", second.ExtendedData.centerPoint.coordinates);
        }
    }
}
