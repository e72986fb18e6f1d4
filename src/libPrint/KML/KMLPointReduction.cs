using System;
using System.Collections.Generic;
using System.Linq;
using PelvoZa.libPrint.BingMapAjaxHelpers;


namespace PelvoZa.libPrint.KML
{
    public static class KMLPointReduction
    {
        // Function to reduce the points used for the generation of a polygon using a Maximum Distance filter in Lat and Long.
        // At each zoom level we reduce the points depending on the distance needed for 1 pixel based on the zoom level.

        public static IList<Point> GeneralizePolyPoints(IList<Point> iPolyPts, int reduceZoomLevel)
        {
            // Go through the polygon points, snapping each one to the grid used to filter the results
            // first to the Longitude:
            List<Point> listPointsReturn = new List<Point>();

            // One output point per input point, in the same order. Points that snap to the same
            // cell are kept here and only removed by CleanPolygons.
            for (int i = 0; i < iPolyPts.Count; i++)
            {
                Point polyPointOut = iPolyPts[i];
                double lng = polyPointOut.Longitude;

                //  depending on the zoom level used for this polygon it will determine how many points to exclude from the original polygon.

                double res = (.01098632 / Math.Pow(2, reduceZoomLevel - 7));
                // Snaps to the nearest multiple of res, which halves with each zoom level above 7.
                // At zoom 7, -81.3/0.01098632 ≈ -7400.11, which rounds to -7400 and gives
                // -81.298768. At very high zooms lng/res leaves the int range and Convert.ToInt32
                // throws.
                double resultFinal = (Convert.ToInt32(lng / res)) * res;

                // now for Latitude..
                double lat = polyPointOut.Latitude;
                double res2 = (.009698274 / Math.Pow(2, reduceZoomLevel - 7));
                double resultFinal2 = (Convert.ToInt32(lat / res2)) * res2;

                // Now we will add this point to list of the polygon points.
                Point pStore = new Point();
                pStore.Longitude = Math.Round(resultFinal, 8);
                pStore.Latitude = Math.Round(resultFinal2, 8);
                listPointsReturn.Add(pStore);
            }

            return listPointsReturn;
        }

        /// <summary>
        /// Keeps the first of each equal set, in input order. A ring's closing point equals its
        /// first point, so it is dropped too.
        /// </summary>
        public static IList<Point> CleanPolygons(IList<Point> iPolyPts)
        {
            //  At higher zooms there are multiple duplicate data points.
            //  Before the polygon is shown we need to reduce this as it causes overlapping highlights.
            var distinctPoints = iPolyPts.Distinct(new DistinctPointComparer());
            return distinctPoints.ToList();
        }

        public class DistinctPointComparer : IEqualityComparer<Point>
        {
            public bool Equals(Point firstPt, Point secondPt)
            {
                return firstPt.Longitude == secondPt.Longitude && firstPt.Latitude == secondPt.Latitude;
            }

            public int GetHashCode(Point obj)
            {
                return (obj.Longitude.GetHashCode()) ^ (obj.Latitude.GetHashCode());
            }
        }
    }


}
