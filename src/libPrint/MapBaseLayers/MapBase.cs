/*
 * Builds a KML document from county shapes. Each shape's WKT is turned into KML text and
 * deserialized, and the geometry of its first placemark is copied into a new placemark named after
 * the shape. A SQL Server geometry built from the same WKT with SRID 4326 gives a bounding box
 * from its envelope corners. The shape's stored center becomes a KML point, and both go into the
 * placemark's extended data. If any step throws, the loop stops and the partly filled document is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvoZa.DataAccess;
using PelvoZa.LibDTO;
using PelvoZa.libPrint.KML;

namespace PelvoZa.libPrint.MapBaseLayers
{
    public static class MapBase
    {
        public static KML.kmlDocument GetCountiesBaseShapes()
        {
            DAL_CensusData countyDAL = new DAL_CensusData();
            List<ShapeDTO> mShapeList = countyDAL.GetCountyShapes();

            KML.kmlDocument cnty = new KML.kmlDocument();
            // The array is sized to the shape count up front, so slots after a failed shape stay
            // null.
            cnty.Placemark = new KML.kmlDocumentPlacemark[mShapeList.Count];
            cnty.name = "Florida Counties";
            int pCount = 0;

            try
            {
                foreach (ShapeDTO q in mShapeList)
                {
                    string strKml = KMLFunctions.ExportWKTToKml(q.wkt).ToString();

                    // Backslashes are stripped from the exported KML text before it is
                    // deserialized.
                    kml parcelKML = KMLSerialFunctions.DeserializeKML(strKml.Replace("\\", string.Empty));

                    Microsoft.SqlServer.Types.SqlGeometry parcelG = Microsoft.SqlServer.Types.SqlGeometry.STGeomFromText(new System.Data.SqlTypes.SqlChars(q.wkt), 4326);

                    KML.kmlDocumentPlacemark placemark = new KML.kmlDocumentPlacemark();

                    placemark.name = q.name;

                    // Only the first document's first placemark is read.
                    placemark.MultiGeometry = parcelKML.Items[0].Placemark[0].MultiGeometry;
                    placemark.Polygon = parcelKML.Items[0].Placemark[0].Polygon;


                    KML.kmlDocumentPlacemarkExtendedData ed = new KML.kmlDocumentPlacemarkExtendedData();
                    KML.kmlLatLonAltBox llx = new KML.kmlLatLonAltBox();

                    // Envelope point 4 gives north and west, and point 2 gives south and east;
                    // SqlGeometry numbers points from 1.
                    llx.north = parcelG.STEnvelope().STPointN(4).STY.ToString();
                    llx.west = parcelG.STEnvelope().STPointN(4).STX.ToString();
                    llx.south = parcelG.STEnvelope().STPointN(2).STY.ToString();
                    llx.east = parcelG.STEnvelope().STPointN(2).STX.ToString();


                    ed.latLonAltBox = llx;

                    KML.kmlPoint kp = new KML.kmlPoint();

                    BingMapAjaxHelpers.Point cPoint = new BingMapAjaxHelpers.Point();

                    cPoint.Longitude = (double)(q.centerLngX);
                    cPoint.Latitude = (double)(q.centerLatY);

                    // The coordinates are written longitude first, as "lng,lat", which is the
                    // order KML uses.
                    kp.coordinates = cPoint.Longitude.ToString() + "," + cPoint.Latitude.ToString();
                    ed.centerPoint = kp;
                    placemark.ExtendedData = ed;

                    cnty.Placemark[pCount] = placemark;
                    pCount++;

                }
            }
            catch (Exception)
            {
                // The counties converted so far are still returned.
            }


            return cnty;

        }
    }
}
