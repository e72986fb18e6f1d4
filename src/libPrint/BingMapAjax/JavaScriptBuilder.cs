/*
 * Turns KML county and district boundaries into JavaScript source text that draws them as polygons
 * with name pushpins through an object named m. Each Get...JavaScript method walks the placemarks
 * of a deserialized KML document. It reduces or clips each ring with the point-reduction helpers
 * or the SQL Server spatial types, then emits named JavaScript functions that push the shapes onto
 * the map's entities. On the main map these functions form a chain, each scheduling the next with
 * setTimeout, and the district chain hands off to AddCountyPoly1. Inset-map functions are instead
 * scheduled one by one right after their definitions and carry the map name in their own names.
 * ParseCoordinates, CreateClippedPolyFromBoundingBox and GetLabelLocation are the shared helpers:
 * they turn KML coordinate text into points, cut a ring to a box and pick a label position inside
 * a shape.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data.SqlTypes;
using PelvoZa.libPrint.KML;
using Microsoft.SqlServer.Types;
using System.Drawing;

namespace PelvoZa.libPrint.BingMapAjaxHelpers
{
    /// <summary>
    /// Holds no state; every method builds its result only from its arguments. The scripts it
    /// produces depend on one another only through the JavaScript function names they define and
    /// call.
    /// </summary>
    public static class JavaScriptBuilder
    {
        /// <summary>
        /// Emits one AddCountyPolyN function per placemark, numbered from 1 in document order. Each
        /// function draws its rings and label, then schedules AddCountyPoly(N+1), so the chain
        /// walks the placemarks in the order they appear. reduceZoomLevel goes to
        /// KMLPointReduction.GeneralizePolyPoints for every ring, and CleanPolygons then runs on
        /// the result.
        /// </summary>
        public static string GetMainMapCountiesJavaScript(string mapName, kmlDocument countyBaseLayersKml, int reduceZoomLevel)
        {
            // Placemark number used in the generated function names. It advances once per
            // placemark, so every MultiGeometry of one placemark gets a function with the same
            // number.
            var count = 1;
            // All generated functions are appended into this one builder and returned as a single
            // script with no separators between statements.
            var scriptBuilder = new StringBuilder();
            // Copies the placemarks into a list; a null Placemark array makes Select throw.
            List<kmlDocumentPlacemark> countyPMlist = countyBaseLayersKml.Placemark.Select(pm => pm).ToList();
            IList<Point> myCoordinates;

            foreach (kmlDocumentPlacemark kdp in countyPMlist)
            {
                
                // Every county gets the same fill statement, an m.Color with all four arguments
                // zero. It is appended before each m.Polygon so that polygoncolor, which the
                // polygon options read, is already assigned.
                string fillColor = "polygoncolor = new m.Color(0,0,0,0);";
                // Placemarks with a MultiGeometry take this branch. All others are read as a
                // single polygon, and only the first entry of kdp.Polygon is used.
                if (kdp.MultiGeometry != null)
                {
                    List<kmlDocumentPlacemarkMultiGeometry> pmmglist = kdp.MultiGeometry.Select(mg => mg).ToList();
                    foreach (kmlDocumentPlacemarkMultiGeometry kdpmg in pmmglist)
                    {
                        // The generated function takes its map as a JavaScript parameter that is
                        // also called mapName. The pushes inside use that parameter; the C#
                        // mapName value only appears in the setTimeout text.
                        scriptBuilder.Append("function AddCountyPoly" + count + "(mapName){");
                        // cnt numbers the rings within this function, giving names vertices0,
                        // polygon0, vertices1 and so on. It advances even for skipped rings, so
                        // the emitted names can have gaps.
                        int cnt = 0;
                        foreach (kmlDocumentPlacemarkMultiGeometryPolygon pmp in kdpmg.Polygon)
                        {
                            // A space is inserted before every minus sign so that tuples written
                            // back to back split apart when the next one starts negative. For
                            // example, '-84.1,30.2-84.0,30.3' becomes ' -84.1,30.2 -84.0,30.3'. A
                            // space that lands after a comma, as in '30.2, -84.0', is collapsed
                            // again by ParseCoordinates.
                            myCoordinates = ParseCoordinates(pmp.outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                            // Generalization runs before cleaning, and each helper's output list
                            // replaces the one it was given.
                            myCoordinates = KMLPointReduction.GeneralizePolyPoints(myCoordinates, reduceZoomLevel);
                            myCoordinates = KMLPointReduction.CleanPolygons(myCoordinates);
                            // skip polygons whose first vertex falls inside the excluded box
                            SqlGeometry excludedBoxGeom = SqlGeometry.STGeomFromText(new SqlChars(new SqlString("POLYGON ((-82.987476999999984 24.575284000000082, -82.7665090000001 24.575284000000082, -82.7665090000001 24.726282000000133, -82.987476999999984 24.726282000000133, -82.987476999999984 24.575284000000082))")), 4326).MakeValid();
                            // myCoordinates[0] needs at least one point to survive reduction; an
                            // empty list throws here. The first vertex is buffered by 0.005
                            // coordinate units into a small polygon, so a vertex that close to the
                            // box edge still counts as touching the box.
                            SqlGeometry myPolyGeom = SqlGeometry.STGeomFromText(new SqlChars(new SqlString("POINT (" + myCoordinates[0].Longitude + " " +
                                                                                     myCoordinates[0].Latitude + ")")), 4326).MakeValid().STBuffer(.005);
                            // Only the first vertex is tested. A ring whose first vertex is clear
                            // of the box is drawn whole, even if other vertices lie inside it.
                            if (myPolyGeom.STIntersects(excludedBoxGeom) == false)
                            {
                                // Opens a JavaScript array literal. The loop below writes one
                                // m.Location per point, passing Latitude before Longitude.
                                scriptBuilder.Append("var vertices" + cnt + " = new Array(");
                                int vcnt = myCoordinates.Count();
                                int cnt2 = 1;
                                foreach (var myCoordinate in myCoordinates)
                                {

                                    // Every location except the last is followed by a comma. With
                                    // 3 points, cnt2 is 1 and 2 for the first two (both less than
                                    // vcnt 3) and 3 for the last, which closes the list with no
                                    // trailing comma.
                                    if (cnt2 < vcnt)
                                    {
                                        scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                    }
                                    else
                                    {
                                        scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + ")");
                                    }
                                    cnt2++;
                                }
                                scriptBuilder.Append(");");
                                scriptBuilder.Append(fillColor);
                                // Stroke color and thickness are the same for every county ring;
                                // only the fill comes from the statement above.
                                scriptBuilder.Append("var polygon" + cnt + " = new m.Polygon(vertices" + cnt + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                scriptBuilder.Append("mapName.entities.push(polygon" + cnt + ");");
                            }
                            // Advanced after every ring, drawn or skipped, so names keep the
                            // ring's position within the MultiGeometry.
                            cnt++;
                        } // finish loop through polygons that make up the 'MultiGeometry'
                        // add county names

                        // split kmlDocumentPlacemark.ExtendedData.centerPoint.coordinates into lat and long
                        var centerPointLatLongString = kdp.ExtendedData.centerPoint.coordinates;
                        // centerPoint coordinates are read as 'longitude,latitude', so index 1
                        // goes first in the m.Location call below. A string with no comma makes
                        // centerPointLatLong[1] throw.
                        var centerPointLatLong = centerPointLatLongString.Split(',');
                        scriptBuilder.Append("var pushpin;");
                        scriptBuilder.Append("var pushpinOptions;");
                        // The label text is the placemark name placed inside a single-quoted
                        // JavaScript string. MultiGeometry labels here are 20 wide, while
                        // single-polygon labels are 40.
                        scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 20, typeName: 'countyLabel'};");
                        scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + centerPointLatLong[1] + ", " + centerPointLatLong[0] + "), pushpinOptions);");
                        scriptBuilder.Append("mapName.entities.push(pushpin);");

                        var nextCount = count + 1;
                        // The next function's name comes from count + 1, and the map expression is
                        // the C# mapName text itself. For example, mapName 'mainMap' and count 4
                        // give setTimeout('AddCountyPoly5(mainMap)', 1). In this branch the call
                        // has no mapName==mainMap test.
                        scriptBuilder.Append("setTimeout('AddCountyPoly" + nextCount + "(" + mapName + ")', 1);}");
                    } // finish loop though 'MultiGeometry's' that make up the 'Placemark'
                }
                else // the Placemark only has a single 'Polygon' and no 'MultiGeometry'
                {
                    // Only the first polygon is read, so kdp.Polygon must hold at least one entry.
                    var pmpolyarray = kdp.Polygon;
                    var thecoords = "";
                    thecoords = pmpolyarray[0].outerBoundaryIs.linearRing.coordinates.ToString();
                    thecoords = thecoords.Replace("-", " -");
                    myCoordinates = ParseCoordinates(thecoords);

                    // reduce number of points....
                    myCoordinates = KMLPointReduction.GeneralizePolyPoints(myCoordinates, reduceZoomLevel);
                    myCoordinates = KMLPointReduction.CleanPolygons(myCoordinates);

                    // Same form as the MultiGeometry branch, but with one ring, and the vertices
                    // and polygon names carry no number.
                    scriptBuilder.Append("function AddCountyPoly" + count + "(mapName){");
                    scriptBuilder.Append("vertices = new Array(");
                    var vcnt = myCoordinates.Count();
                    var cnt2 = 1;
                    foreach (var myCoordinate in myCoordinates)
                    {

                        if (cnt2 < vcnt)
                        {
                            scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                        }
                        else
                        {
                            scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + ")");
                        }
                        cnt2++;
                    }
                    scriptBuilder.Append(");");
                    scriptBuilder.Append(fillColor);
                    // polygon and vertices are assigned here without var, whereas the
                    // MultiGeometry branch declares numbered vars.
                    scriptBuilder.Append("polygon = new m.Polygon(vertices,{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                    scriptBuilder.Append("mapName.entities.push(polygon);");
                    // add county names

                    // split kmlDocumentPlacemark.ExtendedData.centerPoint.coordinates into lat and long
                    var centerPointLatLongString = kdp.ExtendedData.centerPoint.coordinates;
                    var centerPointLatLong = centerPointLatLongString.Split(',');
                    scriptBuilder.Append("var pushpin;");
                    scriptBuilder.Append("var pushpinOptions;");
                    // Single-polygon labels are 40 wide, against 20 in the MultiGeometry branch.
                    scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 40, typeName: 'countyLabel'};");
                    scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + centerPointLatLong[1] + ", " + centerPointLatLong[0] + "), pushpinOptions);");
                    scriptBuilder.Append("mapName.entities.push(pushpin);");

                    var nextCount = count + 1;
                    // The chain only continues when the JavaScript variable mainMap is the map
                    // passed in. Called for any other map, this function draws its own county and
                    // stops, which GetMapInsetCountiesJavaScript relies on when it reuses these
                    // functions.
                    scriptBuilder.Append("if (mapName==mainMap){setTimeout('AddCountyPoly" + nextCount + "(" + mapName + ")', 1);}}");
                }

                // Advanced once per placemark whichever branch ran, so function numbers follow
                // placemark order from 1.
                count++;
            } // finish loop through the 'placemarks' that make up the kml doc of the state counties base layer

            return scriptBuilder.ToString();
        }
        /// <summary>
        /// Builds the district chain AddPoly1, AddPoly2 and so on, with one function per
        /// MultiGeometry in placemark order. It ends with one extra AddPoly function that either
        /// starts the county chain or calls the next AddPoly. Only kmlDeserialized.Items[0] is
        /// read. Each placemark must have a MultiGeometry, a Style with a PolyStyle,
        /// ExtendedData.centerPoint and an integer name.
        /// </summary>
        public static string GetDistrictsJavaScript(string mapName, bool moreMapsLeft, kml kmlDeserialized, int reduceZoomLevel)
        {
            var count = 1;
            // One builder collects every function; the closing AddPoly function is appended after
            // the loop.
            var scriptBuilder = new StringBuilder();
            // Items[0] must be the document holding the placemarks; an empty Items array throws.
            List<kmlDocumentPlacemark> pmlist = kmlDeserialized.Items[0].Placemark.Select(pm => pm).ToList();
            IList<Point> myCoordinates;

            foreach (kmlDocumentPlacemark kdp in pmlist)
            {

                var colorVal = kdp.Style[0].PolyStyle[0].color;
                colorVal = colorVal.Replace("#", string.Empty);
                var colorIndexer = new PreDefinedColorsForBingAjax();
                // The fill is chosen by the placemark name, parsed as an integer and passed to
                // PreDefinedColorsForBingAjax.GetColorFromIndex. The result, prefixed with '#', is
                // read as an HTML hex color. A non-numeric name throws FormatException.
                var polygoncolor = ColorTranslator.FromHtml("#" + colorIndexer.GetColorFromIndex(Int32.Parse(kdp.name)));
                // The first m.Color argument is fixed at 100 and the rest are the red, green and
                // blue bytes. For example, #FF8000 yields 'new m.Color(100,255,128,0)'.
                var fillColor = "polygoncolor = new m.Color(100," + polygoncolor.R + "," + polygoncolor.G + "," + polygoncolor.B + ");";

                // There is no single-polygon branch here, so a null MultiGeometry makes Select
                // throw.
                List<kmlDocumentPlacemarkMultiGeometry> pmmglist = kdp.MultiGeometry.Select(mg => mg).ToList();
                foreach (kmlDocumentPlacemarkMultiGeometry kdpmg in pmmglist)
                {
                    // count advances once per MultiGeometry here, not once per placemark, so a
                    // placemark with two MultiGeometry entries produces two consecutive functions.
                    scriptBuilder.Append("function AddPoly" + count + "(mapName){");
                    int cnt2 = 0;
                    foreach (kmlDocumentPlacemarkMultiGeometryPolygon pmp in kdpmg.Polygon)
                    {
                        // District coordinates are parsed without the minus-sign spacing used for
                        // counties, so each tuple must already be separated by whitespace.
                        myCoordinates = ParseCoordinates(pmp.outerBoundaryIs.linearRing.coordinates.ToString());

                        // reduce total points distribution....
                        myCoordinates = KMLPointReduction.GeneralizePolyPoints(myCoordinates, reduceZoomLevel);
                        myCoordinates = KMLPointReduction.CleanPolygons(myCoordinates);

                        // skip polygons whose first vertex falls inside the excluded box
                        SqlGeometry excludedBoxGeom = SqlGeometry.STGeomFromText(new SqlChars(new SqlString("POLYGON ((-82.987476999999984 24.575284000000082, -82.7665090000001 24.575284000000082, -82.7665090000001 24.726282000000133, -82.987476999999984 24.726282000000133, -82.987476999999984 24.575284000000082))")), 4326).MakeValid();
                        // Same excluded-box test as in the county method: the first vertex,
                        // buffered by 0.005, must not touch the box, or the ring is skipped.
                        SqlGeometry myPolyGeom = SqlGeometry.STGeomFromText(new SqlChars(new SqlString("POINT (" + myCoordinates[0].Longitude + " " +
                                                                                 myCoordinates[0].Latitude + ")")), 4326).MakeValid().STBuffer(.005);
                        if (myPolyGeom.STIntersects(excludedBoxGeom) == false)
                        {

                            // Here cnt2 counts rings and cnt counts vertices, the reverse of the
                            // county method. Names are vertices0, polygon0 and so on by ring
                            // position.
                            scriptBuilder.Append("var vertices" + cnt2 + " = new Array(");
                            var vcnt = myCoordinates.Count();
                            var cnt = 1;
                            foreach (var myCoordinate in myCoordinates)
                            {

                                // Same trailing-comma rule: a comma follows every location but the
                                // last.
                                if (cnt < vcnt)
                                {
                                    scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                }
                                else
                                {
                                    scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + ")");
                                }
                                cnt++;
                            }
                            scriptBuilder.Append(");");
                            scriptBuilder.Append(fillColor);
                            scriptBuilder.Append("var polygon" + cnt2 + " = new m.Polygon(vertices" + cnt2 + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");

                            scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + ");");
                        }
                        // Advanced for skipped rings too, so the emitted names can have gaps.
                        cnt2++;
                    } // finish loop through polygons that make up the 'MultiGeometry'
                    // add district name

                    // split kmlDocumentPlacemark.ExtendedData.centerPoint.coordinates into lat and long
                    var centerPointLatLongString = kdp.ExtendedData.centerPoint.coordinates;
                    // Index 0 is read as longitude and index 1 as latitude.
                    var centerPointLatLong = centerPointLatLongString.Split(new[] { ',', ' ' });
                    // On the main map the label moves 0.01 east and 0.1 south of the center. For
                    // example, a center of '-84.28,30.44' puts it at latitude 30.34, longitude
                    // -84.27. Other maps use the unshifted center.
                    var tempLong = (Double.Parse(centerPointLatLong[0]) + .01);
                    var tempLat = (Double.Parse(centerPointLatLong[1]) - .1);
                    scriptBuilder.Append("var pushpin;");
                    scriptBuilder.Append("var pushpinOptions;");
                    // The four guarded statements choose options and position by comparing the map
                    // argument with the JavaScript variable mainMap. Both option objects are the
                    // same; only the position differs.
                    scriptBuilder.Append("if (mapName==mainMap){pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 20, typeName: 'districtLabel'};}");
                    scriptBuilder.Append("if (mapName==mainMap){pushpin = new m.Pushpin(new m.Location(" + tempLat + ", " + tempLong + "), pushpinOptions);}");
                    scriptBuilder.Append("if (mapName!=mainMap){pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 20, typeName: 'districtLabel'};}");
                    scriptBuilder.Append("if (mapName!=mainMap){pushpin = new m.Pushpin(new m.Location(" + centerPointLatLong[1] + ", " + centerPointLatLong[0] + "), pushpinOptions);}");
                    scriptBuilder.Append("mapName.entities.push(pushpin);");

                    var ccount = count + 1;
                    // The chain advances only on the main map. For any other map the function
                    // draws its district and stops.
                    scriptBuilder.Append("if (mapName==mainMap){setTimeout('AddPoly" + ccount + "(" + mapName + ")', 1);}}");

                    // Advanced per MultiGeometry, so after the loop count is one past the last
                    // generated function number.
                    count++;
                } // finish loop though 'MultiGeometry's' that make up the 'Placemark'
            } // finish loop through the 'placemarks' that make up the kml doc of the districts layer

            // After the last MultiGeometry, this appends AddPoly(count) for the next free number.
            // With three district functions it defines AddPoly4.
            if (!moreMapsLeft)
            {
                // With no more maps to follow, the closing function starts the county chain on the
                // same map after 100 ms by scheduling AddCountyPoly1, but only when that map is
                // mainMap.
                scriptBuilder.Append("function AddPoly" + count + "(mapName){if (mapName==mainMap){setTimeout('AddCountyPoly1(" + mapName + ")', 100);}}");
            }
            else
            {
                var ccount = count + 1;
                // Otherwise the closing function calls AddPoly(count+1) directly, on the main map
                // only; this output does not define that function.
                scriptBuilder.Append("function AddPoly" + count + "(mapName){if (mapName==mainMap){AddPoly" + ccount + "(mapName);}}");
            }
            return scriptBuilder.ToString();
        }
        /// <summary>
        /// Emits county drawing code for an inset map whose box is given by the two corner points
        /// in mapInsetBoxPts. A placemark whose ExtendedData.latLonAltBox misses the box produces
        /// nothing. One that crosses the box is clipped to it and drawn in a function named
        /// AddCountyPoly plus mapName plus the placemark number, scheduled right after its
        /// definition. A single-polygon placemark lying wholly inside reuses the main map's
        /// function of the same number. No point reduction or excluded-box test is applied here.
        /// </summary>
        public static string GetMapInsetCountiesJavaScript(string mapName, Point[] mapInsetBoxPts, kmlDocument kmlDeserialized)
        {
            var counter = 1;
            // One fill statement shared by every county drawn in the inset.
            var fillColor = "polygoncolor = new m.Color(0,0,0,0);";
            var scriptBuilder = new StringBuilder();
            List<kmlDocumentPlacemark> kmlDocList = kmlDeserialized.Placemark.Select(pm => pm).ToList();
            IList<Point> myCoordinates;

            foreach (kmlDocumentPlacemark kdp in kmlDocList)
            {
                var BoxPtsInset = new Point[2];
                // West/north and east/south give opposite corners of the placemark's bounding box.
                // A missing or non-numeric value throws from Double.Parse.
                BoxPtsInset[0] = new Point(Double.Parse(kdp.ExtendedData.latLonAltBox.west), Double.Parse(kdp.ExtendedData.latLonAltBox.north));
                BoxPtsInset[1] = new Point(Double.Parse(kdp.ExtendedData.latLonAltBox.east), Double.Parse(kdp.ExtendedData.latLonAltBox.south));

                // create sqlgeometry from the corner points of the inset map box....
                var part1 = new SqlChars(new SqlString("LINESTRING(" + mapInsetBoxPts[0].Longitude + " " + mapInsetBoxPts[0].Latitude + ", " + mapInsetBoxPts[1].Longitude + " " + mapInsetBoxPts[1].Latitude + ")"));
                // The inset box is kept as the diagonal line between its two corners. The tests
                // below take STEnvelope of that line, which gives the full rectangle.
                var insetRegionGeom = SqlGeometry.STGeomFromText(part1, 4326);

                // create sqlgeometry from West, East, North, and South bounding box coordinates of the kml county polygon inset block...
                var part2 = new SqlChars(new SqlString("LINESTRING(" + BoxPtsInset[0].Longitude + " " + BoxPtsInset[0].Latitude + ", " + BoxPtsInset[1].Longitude + " " + BoxPtsInset[1].Latitude + ")"));
                var kmlRegionGeom = SqlGeometry.STGeomFromText(part2, 4326);

                // A placemark with a MultiGeometry clips each MultiGeometry's rings. Others go to
                // the single-polygon path, which has a whole-inside shortcut.
                if (kdp.MultiGeometry != null)
                {
                    var multiGeomList = kdp.MultiGeometry.Select(mg => mg).ToList();
                    foreach (var multiGeom in multiGeomList)
                    {
                        // The test uses the placemark's bounding box, not its outline. A county
                        // whose box touches the inset but whose outline does not still gets a
                        // function, which draws nothing because every clip comes back EMPTY.
                        if (kmlRegionGeom.STEnvelope().STIntersects(insetRegionGeom.STEnvelope()) == true)
                        {
                            
                            // let's just clip the intersection area...
                            scriptBuilder.Append("function AddCountyPoly" + mapName + counter + "(mapName){");

                            // cnt2 numbers the source rings within this function and is combined
                            // with cntr below to name each piece.
                            int cnt2 = 0;
                            foreach (var poly in multiGeom.Polygon)
                            {
                                // Rings are clipped at full resolution; no GeneralizePolyPoints
                                // call is made for insets.
                                myCoordinates = ParseCoordinates(poly.outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));

                                // clip the polygon to the inset box....
                                var clippedMapBoxGeom = CreateClippedPolyFromBoundingBox(myCoordinates, insetRegionGeom);

                                // STIntersection yields an empty geometry when the ring lies
                                // outside the box, and its WKT then contains 'EMPTY'. Such rings
                                // add nothing but still advance cnt2.
                                if (!clippedMapBoxGeom.STAsText().ToSqlString().ToString().Contains("EMPTY"))
                                {

                                    // The clipped shape makes a round trip through KML.
                                    // KMLFunctions.ExportWKTToKml turns the WKT into KML,
                                    // backslashes are stripped from that text, and
                                    // KMLSerialFunctions.DeserializeKML parses it, so the pieces
                                    // can be read with ParseCoordinates like the source rings.
                                    var createMultiPolyKml = KMLFunctions.ExportWKTToKml((SqlString)clippedMapBoxGeom.STAsText());
                                    var createMultiPolyKmlDeserialized = KMLSerialFunctions.DeserializeKML(createMultiPolyKml.ToString().Replace("\\", string.Empty));
                                    // A MULTIPOLYGON result means the box cut the ring into
                                    // several pieces. These come back as the polygons of
                                    // MultiGeometry[0] in the first placemark, while a single
                                    // piece comes back as Polygon[0]. Only outer boundaries are
                                    // read, so holes in the clipped shape are not drawn.
                                    if (clippedMapBoxGeom.STAsText().ToSqlString().ToString().Contains("MULTIPOLYGON"))
                                    {
                                        var cntr = 0;
                                        // cntr tracks the loop position and indexes the same
                                        // Polygon array the loop walks.
                                        foreach (var multiPoly in createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon)
                                        {
                                            myCoordinates = ParseCoordinates(createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon[cntr].outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                                            int vsize = myCoordinates.Count();
                                            // Pieces that parse to no points are left out.
                                            if (vsize > 0) // only add something if they return any vertices (not NULL)
                                            {
                                                // Names join cnt2 and cntr as digits; for example,
                                                // ring 1 piece 2 gives vertices12 and polygon12.
                                                scriptBuilder.Append("var vertices" + cnt2 + cntr + " = new Array(");
                                                foreach (var myCoordinate in myCoordinates)
                                                {
                                                    scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                                }
                                                // Every location is written with a trailing comma,
                                                // and the last comma is removed here. The vsize
                                                // check above stops this from removing the '(' of
                                                // 'new Array(' when no location was written.
                                                scriptBuilder.Remove(scriptBuilder.Length - 1, 1);
                                                scriptBuilder.Append(");");
                                                scriptBuilder.Append(fillColor);
                                                scriptBuilder.Append("var polygon" + cnt2 + cntr + " = new m.Polygon(vertices" + cnt2 + cntr + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                                scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + cntr + ");");
                                            }

                                            cntr++;
                                        } // finish createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon

                                        // add county names
                                        var countyLabelLoaction = GetLabelLocation(clippedMapBoxGeom);
                                        // The label goes at GetLabelLocation of the whole clipped
                                        // shape. Each ring that survives clipping pushes its own
                                        // pushpin with the county name.
                                        scriptBuilder.Append("var pushpin;");
                                        scriptBuilder.Append("var pushpinOptions;");
                                        scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 40, typeName: 'countyLabel'};");
                                        scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + countyLabelLoaction.Latitude + ", " + countyLabelLoaction.Longitude + "), pushpinOptions);");
                                        scriptBuilder.Append("mapName.entities.push(pushpin);");
                                    }
                                    else
                                    {
                                        // A single piece is read from Polygon[0] of the first
                                        // placemark, with no vertex-count check before the
                                        // trailing comma is removed.
                                        myCoordinates = ParseCoordinates(createMultiPolyKmlDeserialized.Items[0].Placemark[0].Polygon[0].outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                                        scriptBuilder.Append("var vertices" + cnt2 + " = new Array(");
                                        foreach (var myCoordinate in myCoordinates)
                                        {
                                            scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                        }
                                        scriptBuilder.Remove(scriptBuilder.Length - 1, 1);
                                        scriptBuilder.Append(");");
                                        scriptBuilder.Append(fillColor);
                                        scriptBuilder.Append("var polygon" + cnt2 + " = new m.Polygon(vertices" + cnt2 + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                        scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + ");");
                                        var countyLabelLoaction = GetLabelLocation(clippedMapBoxGeom);
                                        scriptBuilder.Append("var pushpin;");
                                        scriptBuilder.Append("var pushpinOptions;");
                                        scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 40, typeName: 'countyLabel'};");
                                        scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + countyLabelLoaction.Latitude + ", " + countyLabelLoaction.Longitude + "), pushpinOptions);");
                                        scriptBuilder.Append("mapName.entities.push(pushpin);");
                                    }
                                }
                                // Advanced for every source ring, whether it was drawn or came
                                // back empty.
                                cnt2++;
                            } // finish loop through polygons that make up the 'MultiGeometry'


                            // The function is closed and then scheduled at once rather than
                            // chained, so each inset county function runs on its own 1 ms timer.
                            scriptBuilder.Append("}");
                            scriptBuilder.Append("setTimeout('AddCountyPoly" + mapName + counter + "(" + mapName + ")', 1);");

                        }
                    }
                }
                else // the Placemark only has a single 'Polygon' and no 'MultiGeometry'
                {
                    // For a single-polygon placemark the bounding-box test has two outcomes: a box
                    // wholly inside the inset reuses the main map function, and one partly inside
                    // is clipped as above.
                    if (kmlRegionGeom.STEnvelope().STIntersects(insetRegionGeom.STEnvelope()) == true)
                    {
                        if (kmlRegionGeom.STEnvelope().STWithin(insetRegionGeom.STEnvelope()) == true)
                        {
                            // Calls the main map's AddCountyPoly with the same counter, on this
                            // map. Both methods number placemarks from 1 in document order, so the
                            // numbers match when both are built from the same document.
                            // Single-polygon main-map functions continue their chain only when the
                            // map is mainMap. The reused function draws the point-reduced ring,
                            // not a clipped one.
                            scriptBuilder.Append("setTimeout('AddCountyPoly" + counter + "(" + mapName + ")', 1);");
                        }
                        else
                        {
                            // let's just clip the intersection area...
                            scriptBuilder.Append("function AddCountyPoly" + mapName + counter + "(mapName){");

                            int cnt2 = 0;
                            // Every ring in kdp.Polygon is clipped here, while the main map reads
                            // only the first.
                            foreach (var poly in kdp.Polygon)
                            {
                                myCoordinates = ParseCoordinates(poly.outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));

                                // clip the polygon to the inset box....
                                var clippedMapBoxGeom = CreateClippedPolyFromBoundingBox(myCoordinates, insetRegionGeom);

                                if (!clippedMapBoxGeom.STAsText().ToSqlString().ToString().Contains("EMPTY"))
                                {

                                    var createMultiPolyKml = KMLFunctions.ExportWKTToKml((SqlString)clippedMapBoxGeom.STAsText());
                                    var createMultiPolyKmlDeserialized = KMLSerialFunctions.DeserializeKML(createMultiPolyKml.ToString().Replace("\\", string.Empty));
                                    if (clippedMapBoxGeom.STAsText().ToSqlString().ToString().Contains("MULTIPOLYGON"))
                                    {

                                        var cntr = 0;
                                        foreach (var multiPoly in createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon)
                                        {
                                            myCoordinates = ParseCoordinates(createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon[cntr].outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                                            int vsize = myCoordinates.Count();
                                            if (vsize > 0) // only add something if they return any vertices (not NULL)
                                            {
                                                scriptBuilder.Append("var vertices" + cnt2 + cntr + " = new Array(");
                                                foreach (var myCoordinate in myCoordinates)
                                                {
                                                    scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                                }
                                                scriptBuilder.Remove(scriptBuilder.Length - 1, 1);
                                                scriptBuilder.Append(");");
                                                scriptBuilder.Append(fillColor);
                                                scriptBuilder.Append("var polygon" + cnt2 + cntr + " = new m.Polygon(vertices" + cnt2 + cntr + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                                scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + cntr + ");");
                                            }

                                            cntr++;
                                        } // finish createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon

                                        // add county names
                                        var countyLabelLoaction = GetLabelLocation(clippedMapBoxGeom);
                                        scriptBuilder.Append("var pushpin;");
                                        scriptBuilder.Append("var pushpinOptions;");
                                        scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 40, typeName: 'countyLabel'};");
                                        scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + countyLabelLoaction.Latitude + ", " + countyLabelLoaction.Longitude + "), pushpinOptions);");
                                        scriptBuilder.Append("mapName.entities.push(pushpin);");
                                    }
                                    else
                                    {
                                        myCoordinates = ParseCoordinates(createMultiPolyKmlDeserialized.Items[0].Placemark[0].Polygon[0].outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                                        scriptBuilder.Append("var vertices" + cnt2 + " = new Array(");
                                        foreach (var myCoordinate in myCoordinates)
                                        {
                                            scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                        }
                                        scriptBuilder.Remove(scriptBuilder.Length - 1, 1);
                                        scriptBuilder.Append(");");
                                        scriptBuilder.Append(fillColor);
                                        scriptBuilder.Append("var polygon" + cnt2 + " = new m.Polygon(vertices" + cnt2 + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                        scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + ");");
                                        var countyLabelLoaction = GetLabelLocation(clippedMapBoxGeom);
                                        scriptBuilder.Append("var pushpin;");
                                        scriptBuilder.Append("var pushpinOptions;");
                                        scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 40, typeName: 'countyLabel'};");
                                        scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + countyLabelLoaction.Latitude + ", " + countyLabelLoaction.Longitude + "), pushpinOptions);");
                                        scriptBuilder.Append("mapName.entities.push(pushpin);");
                                    }
                                }
                                // Advanced for every ring, so piece names stay tied to ring
                                // position.
                                cnt2++;
                            } // finish loop through polygons that make up the 'Placemark'


                            scriptBuilder.Append("}");
                            scriptBuilder.Append("setTimeout('AddCountyPoly" + mapName + counter + "(" + mapName + ")', 1);");

                        }
                    }
                }
                
                // counter advances for every placemark, including those that produce no output, so
                // it stays in step with the main map numbering.
                counter++;
            } // finish loop through the 'placemarks' that make up the kml doc of the state counties base layer

            return scriptBuilder.ToString();
        }
        /// <summary>
        /// Clips district MultiGeometry rings to an inset box and draws them with the same
        /// name-based colors as GetDistrictsJavaScript. Each function is named AddPoly plus mapName
        /// plus counter and is scheduled right after its definition. There is no whole-inside
        /// shortcut and no single-polygon branch, so every placemark must have a MultiGeometry.
        /// </summary>
        public static string GetMapInsetDistrictsJavaScript(string mapName, Point[] mapInsetBoxPts, kml kmlDeserialized)
        {
            var counter = 1;
            var scriptBuilder = new StringBuilder();
            // Only Items[0] of the KML is read, as in GetDistrictsJavaScript.
            List<kmlDocumentPlacemark> kmlDocList = kmlDeserialized.Items[0].Placemark.Select(pm => pm).ToList();
            IList<Point> myCoordinates;
            foreach (kmlDocumentPlacemark kdp in kmlDocList)
            {
                var BoxPtsInset = new Point[2];
                BoxPtsInset[0] = new Point(Double.Parse(kdp.ExtendedData.latLonAltBox.west), Double.Parse(kdp.ExtendedData.latLonAltBox.north));
                BoxPtsInset[1] = new Point(Double.Parse(kdp.ExtendedData.latLonAltBox.east), Double.Parse(kdp.ExtendedData.latLonAltBox.south));

                // create sqlgeometry from the corner points of the inset map box....
                var part1 = new SqlChars(new SqlString("LINESTRING(" + mapInsetBoxPts[0].Longitude + " " + mapInsetBoxPts[0].Latitude + ", " + mapInsetBoxPts[1].Longitude + " " + mapInsetBoxPts[1].Latitude + ")"));
                var insetRegionGeom = SqlGeometry.STGeomFromText(part1, 4326);

                // create sqlgeometry from West, East, North, and South bounding box coordinates of the kml district polygon inset block...
                var part2 = new SqlChars(new SqlString("LINESTRING(" + BoxPtsInset[0].Longitude + " " + BoxPtsInset[0].Latitude + ", " + BoxPtsInset[1].Longitude + " " + BoxPtsInset[1].Latitude + ")"));
                var kmlRegionGeom = SqlGeometry.STGeomFromText(part2, 4326);

                // counter advances at the end of each MultiGeometry pass, whether or not the
                // bounding boxes meet.
                var multiGeomList = kdp.MultiGeometry.Select(mg => mg).ToList();
                foreach (var multiGeom in multiGeomList)
                {
                    if (kmlRegionGeom.STEnvelope().STIntersects(insetRegionGeom.STEnvelope()) == true)
                    {
                        var colorVal = kdp.Style[0].PolyStyle[0].color;
                        colorVal = colorVal.Replace("#", string.Empty);
                        var colorIndexer = new PreDefinedColorsForBingAjax();
                        // Same name-to-color lookup as the main map. It runs only for placemarks
                        // whose box meets the inset, so names of placemarks outside the inset are
                        // never parsed here.
                        var polygoncolor = ColorTranslator.FromHtml("#" + colorIndexer.GetColorFromIndex(Int32.Parse(kdp.name)));

                        var fillColor = "polygoncolor = new m.Color(100," + polygoncolor.R + "," + polygoncolor.G + "," + polygoncolor.B + ");";
                        // let's just clip the intersection area...
                        scriptBuilder.Append("function AddPoly" + mapName + counter + "(mapName){");

                        // Ring position within this MultiGeometry, combined with cntr to name each
                        // clipped piece.
                        int cnt2 = 0;
                        foreach (var poly in multiGeom.Polygon)
                        {
                            // Source ring text is parsed without the minus-sign spacing, as in
                            // GetDistrictsJavaScript; the clipped pieces read back below do get
                            // it.
                            myCoordinates = ParseCoordinates(poly.outerBoundaryIs.linearRing.coordinates.ToString());

                            // clip the polygon to the inset box....
                            var clippedMapBoxGeom = CreateClippedPolyFromBoundingBox(myCoordinates, insetRegionGeom);

                            // Empty clips add nothing and only advance cnt2.
                            if (!clippedMapBoxGeom.STAsText().ToSqlString().ToString().Contains("EMPTY"))
                            {

                                var createMultiPolyKml = KMLFunctions.ExportWKTToKml((SqlString)clippedMapBoxGeom.STAsText());
                                var createMultiPolyKmlDeserialized = KMLSerialFunctions.DeserializeKML(createMultiPolyKml.ToString().Replace("\\", string.Empty));
                                // Several pieces come back under MultiGeometry[0] and a single
                                // piece under Polygon[0].
                                if (clippedMapBoxGeom.STAsText().ToSqlString().ToString().Contains("MULTIPOLYGON"))
                                {

                                    var cntr = 0;
                                    foreach (var multiPoly in createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon)
                                    {
                                        myCoordinates = ParseCoordinates(createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon[cntr].outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                                        int vsize = myCoordinates.Count();

                                        if (vsize > 0) // only add something if they return any vertices (not NULL)
                                        {
                                            scriptBuilder.Append("var vertices" + cnt2 + cntr + " = new Array(");
                                            foreach (var myCoordinate in myCoordinates)
                                            {
                                                scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                            }
                                            scriptBuilder.Remove(scriptBuilder.Length - 1, 1);
                                            scriptBuilder.Append(");");
                                            scriptBuilder.Append(fillColor);
                                            scriptBuilder.Append("var polygon" + cnt2 + cntr + " = new m.Polygon(vertices" + cnt2 + cntr + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                            scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + cntr + ");");
                                        }

                                        cntr++;
                                    } // finish createMultiPolyKmlDeserialized.Items[0].Placemark[0].MultiGeometry[0].Polygon

                                    // add district name
                                    var districtLabelLoaction = GetLabelLocation(clippedMapBoxGeom);
                                    // District labels are 20 wide, half the width of inset county
                                    // labels.
                                    scriptBuilder.Append("var pushpin;");
                                    scriptBuilder.Append("var pushpinOptions;");
                                    scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 20, typeName: 'districtLabel'};");
                                    scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + districtLabelLoaction.Latitude + ", " + districtLabelLoaction.Longitude + "), pushpinOptions);");
                                    scriptBuilder.Append("mapName.entities.push(pushpin);");
                                }
                                else
                                {
                                    // A single piece is read from Polygon[0] of the first
                                    // placemark and drawn with the same name-based fill.
                                    myCoordinates = ParseCoordinates(createMultiPolyKmlDeserialized.Items[0].Placemark[0].Polygon[0].outerBoundaryIs.linearRing.coordinates.ToString().Replace("-", " -"));
                                    scriptBuilder.Append("var vertices" + cnt2 + " = new Array(");
                                    foreach (var myCoordinate in myCoordinates)
                                    {
                                        scriptBuilder.Append("new m.Location(" + myCoordinate.Latitude + ", " + myCoordinate.Longitude + "),");
                                    }
                                    scriptBuilder.Remove(scriptBuilder.Length - 1, 1);
                                    scriptBuilder.Append(");");
                                    scriptBuilder.Append(fillColor);
                                    scriptBuilder.Append("var polygon" + cnt2 + " = new m.Polygon(vertices" + cnt2 + ",{fillColor: polygoncolor, strokeColor: '255,0,0,0', strokeThickness: .25});");
                                    scriptBuilder.Append("mapName.entities.push(polygon" + cnt2 + ");");
                                    var districtLabelLoaction = GetLabelLocation(clippedMapBoxGeom);
                                    scriptBuilder.Append("var pushpin;");
                                    scriptBuilder.Append("var pushpinOptions;");
                                    scriptBuilder.Append("pushpinOptions = { icon: '../images/blank.png', text: '" + kdp.name + "', height: 20, width: 20, typeName: 'districtLabel'};");
                                    scriptBuilder.Append("pushpin = new m.Pushpin(new m.Location(" + districtLabelLoaction.Latitude + ", " + districtLabelLoaction.Longitude + "), pushpinOptions);");
                                    scriptBuilder.Append("mapName.entities.push(pushpin);");
                                }
                            }
                            cnt2++;
                        } // finish loop through polygons that make up the 'MultiGeometry'
                        scriptBuilder.Append("}");
                        // Each inset district function is scheduled on its own 1 ms timer right
                        // after it is defined.
                        scriptBuilder.Append("setTimeout('AddPoly" + mapName + counter + "(" + mapName + ")', 1);");

                    }

                    counter++;
                }
            } // finish loop through the 'placemarks' that make up the kml doc of the districts layer

            return scriptBuilder.ToString();
        }
        /// <summary>
        /// Writes PolyPts as a WKT polygon with one outer ring and makes it valid with MakeValid.
        /// If that yields a geometry collection, it keeps one polygon from it, then returns the
        /// intersection with the envelope of mapBoxGeom. Any exception while building or reading
        /// the polygon is swallowed, and the intersection is then taken with whatever sqlgObject
        /// held at that point.
        /// </summary>
        public static SqlGeometry CreateClippedPolyFromBoundingBox(IList<Point> PolyPts, SqlGeometry mapBoxGeom)
        {
            SqlGeometry sqlgObject = new SqlGeometry();
            StringBuilder sw = new StringBuilder();
            try
            {
                // Holds the first vertex so the ring can be closed by repeating it.
                double startLong = 0;
                double startLat = 0;

                // convert the poly to wkt
                sw.Append("POLYGON((");
                // Each vertex is written in order with a trailing comma; the closing vertex
                // appended after the loop ends the list.
                for (int i = 0; i < PolyPts.Count; i++)
                {
                    Point v = PolyPts[i];
                    double lon = v.Longitude;
                    double lat = v.Latitude;
                    // WKT puts longitude first; for example, latitude 30.2, longitude -84.1 is
                    // written as '-84.1 30.2,'.
                    sw.Append(lon + " " + lat + ",");
                    if (i == 0)
                    {
                        startLong = lon;
                        startLat = lat;
                    }
                }

                // close it up nice with the starting vertex...
                sw.Append(startLong + " " + startLat + "))");

                // put polygon into geometry type variable
                SqlChars dso = new SqlChars(new SqlString(sw.ToString()));
                // The ring is closed even when its last point already equals the first, which
                // repeats a vertex before MakeValid. An empty PolyPts gives 'POLYGON((0 0))',
                // which cannot form a polygon and ends in the catch.
                sqlgObject = SqlGeometry.STGeomFromText(dso, 4326).MakeValid();

                //check to see if STGeomFromText returned a polygon or not
                SqlString sgCheck = sqlgObject.STAsText().ToSqlString();
                // MakeValid can turn a self-touching ring into a GEOMETRYCOLLECTION that mixes
                // polygons with points or lines; only a polygonal member is kept.
                if (sgCheck.ToString().Contains("GEOMETRYCOLLECTION"))
                {
                    SqlGeometry geomHolder = new SqlGeometry();

                    // collection could either contain a point or line, we only want polygons
                    for (int n = 1; ((SqlInt32)n <= sqlgObject.STNumGeometries()).IsTrue; n++)
                    {
                        // STGeometryN is 1-based, so n runs from 1 through STNumGeometries.
                        SqlGeometry tempPoly = sqlgObject.STGeometryN(n);
                        sgCheck = tempPoly.STAsText().ToSqlString();
                        // 'POLYGON' also matches 'MULTIPOLYGON'. Each match overwrites geomHolder,
                        // so only the last polygonal member is kept; if none match, geomHolder
                        // stays the SqlGeometry created above.
                        if (sgCheck.ToString().Contains("POLYGON"))
                        {
                            geomHolder = tempPoly;
                        }
                    }
                    sqlgObject = geomHolder;
                }
            }
            catch (Exception) // WKT is invalid
            {
            }
            // The box is the envelope of mapBoxGeom, so a diagonal LINESTRING between two corners
            // works as the clipping rectangle. MakeValid runs on the intersection before callers
            // read its WKT.
            SqlGeometry sgInter = sqlgObject.STIntersection(mapBoxGeom.STEnvelope()).MakeValid();
            return sgInter;
        }
        /// <summary>
        /// Picks a label point inside geom. It crosses the envelope center with a horizontal and a
        /// vertical line, clips both to geom and keeps the longest piece of each. It then uses the
        /// midpoint of the longer piece if that point lies within geom, otherwise geom's centroid,
        /// and returns Latitude from Y and Longitude from X.
        /// </summary>
        public static Point GetLabelLocation(SqlGeometry geom)
        {
            SqlGeometry labelGeom;
            Point pt = new Point();
            SqlGeometry sqlCentroid;
            // get the envelope of geom so we can get the min and max x and y coords
            SqlGeometry sqlEnvelope = geom.STEnvelope();

            // cenX and cenY first hold the envelope center and are later overwritten with the
            // chosen chord's midpoint.
            double maxY, maxX, minY, minX, cenY, cenX;
            try
            {
                // Envelope points 2 and 4 are opposite corners of the rectangle ring, so the
                // midpoint computed below is the box center whichever of them holds the larger X.
                maxY = (double)sqlEnvelope.STPointN(4).STY;
                maxX = (double)sqlEnvelope.STPointN(4).STX;
                minY = (double)sqlEnvelope.STPointN(2).STY;
                minX = (double)sqlEnvelope.STPointN(2).STX;

                // For example, corners (-85, 30) and (-84, 31) give cenX -84.5 and cenY 30.5.
                cenY = ((maxY - minY) / 2) + minY;
                cenX = ((maxX - minX) / 2) + minX;

                // set up the horizontal line to get our first point
                SqlChars sqlc = new SqlChars(new SqlString("LINESTRING(" + maxX + " " + cenY + ", " + minX + " " + cenY + ")"));
                // The horizontal line spans the whole envelope at cenY, so its intersection with
                // geom holds every stretch of geom along that row.
                SqlGeometry tempLineH = SqlGeometry.STGeomFromText(sqlc, 4326);

                // new line made from creating an intersection betwenn our map geom and our horizontal line
                SqlGeometry tempLineH2 = tempLineH.STIntersection(geom);

                // now lets get the longest line for the horizontal line in cases where the temp line runs into a hole area inside the polygon/s
                // if so, it will intersect with a portion of the poly, creating multiple splits and multiple results so we want only the larges piece
                if ((tempLineH2.STNumGeometries() > 1).IsTrue)
                {
                    // The longest piece wins with a strict >, so on equal lengths the earlier
                    // piece stays.
                    double tempLength = 0;
                    SqlGeometry tempLineS = new SqlGeometry();

                    // splits, let's grab the longest one
                    for (int n = 1; ((SqlInt32)n <= tempLineH2.STNumGeometries()).IsTrue; n++)
                    {
                        SqlGeometry tempLineH3 = tempLineH2.STGeometryN(n);

                        if ((tempLineH3.STLength() > (SqlDouble)tempLength).IsTrue)
                        {
                            tempLineS = tempLineH3;
                            // The running maximum is kept as a double so the next comparison can
                            // cast it back to SqlDouble.
                            tempLength = (double)tempLineH3.STLength();
                        }
                    }
                    // no more splits....
                    tempLineH2 = tempLineS;
                }

                // set up the vertical line to get our second point
                SqlChars sqlc2 = new SqlChars(new SqlString("LINESTRING(" + cenX + " " + maxY + ", " + cenX + " " + minY + ")"));
                // Same approach with a vertical line through cenX across the full envelope height.
                SqlGeometry tempLineV = SqlGeometry.STGeomFromText(sqlc2, 4326);

                // new line made from creating an intersection betwenn our map geom and our line
                SqlGeometry tempLineV2 = tempLineV.STIntersection(geom);

                // now lets get the longest line for the vertical line in cases where the temp line runs into a hole area inside the polygon/s
                // if so, it will intersect with a portion of the poly, creating multiple splits and multiple results so we want only the larges piece
                if ((tempLineV2.STNumGeometries() > 1).IsTrue)
                {
                    // Longest vertical piece, chosen by the same strict > rule as the horizontal
                    // one.
                    double tempLength = 0;
                    SqlGeometry tempLineS = new SqlGeometry();

                    // splits, let's grab the longest one
                    for (int n = 1; ((SqlInt32)n <= tempLineV2.STNumGeometries()).IsTrue; n++)
                    {
                        SqlGeometry tempLineV3 = tempLineV2.STGeometryN(n);

                        if ((tempLineV3.STLength() > (SqlDouble)tempLength).IsTrue)
                        {
                            tempLineS = tempLineV3;
                            tempLength = (double)tempLineV3.STLength();
                        }
                    }
                    // no more splits....
                    tempLineV2 = tempLineS;
                }

                // use the midpoint of the longer of the two lines
                if ((tempLineH2.STLength() > tempLineV2.STLength()).IsTrue)
                {
                    // Midpoint of the chosen piece: half the start-to-end difference added to the
                    // end point. A piece from x -84.9 to -84.3 at y 30.5 gives cenX -84.6 and cenY
                    // 30.5. On equal lengths the vertical piece is used, because the test is a
                    // strict >.
                    cenY = (((double)tempLineH2.STStartPoint().STY - (double)tempLineH2.STEndPoint().STY) / 2) + (double)tempLineH2.STEndPoint().STY;
                    cenX = (((double)tempLineH2.STStartPoint().STX - (double)tempLineH2.STEndPoint().STX) / 2) + (double)tempLineH2.STEndPoint().STX;
                    SqlChars sqlc3 = new SqlChars(new SqlString("POINT(" + cenX + " " + cenY + ")"));
                    sqlCentroid = SqlGeometry.STGeomFromText(sqlc3, 4326);
                }
                else
                {
                    cenY = (((double)tempLineV2.STStartPoint().STY - (double)tempLineV2.STEndPoint().STY) / 2) + (double)tempLineV2.STEndPoint().STY;
                    cenX = (((double)tempLineV2.STStartPoint().STX - (double)tempLineV2.STEndPoint().STX) / 2) + (double)tempLineV2.STEndPoint().STX;
                    SqlChars sqlc3 = new SqlChars(new SqlString("POINT(" + cenX + " " + cenY + ")"));
                    sqlCentroid = SqlGeometry.STGeomFromText(sqlc3, 4326);
                }

                // if the midpoint is not within our region, fall back to the regular centroid
                if (sqlCentroid.STWithin(geom).IsTrue)
                {
                    // The chord midpoint is used only when STWithin confirms it lies inside geom.
                    labelGeom = sqlCentroid;
                }
                else
                {
                    // STCentroid gives the center of mass, which for a concave or multi-part shape
                    // can lie outside the shape; it is used here only as the fallback.
                    labelGeom = geom.STCentroid();
                }

                // convert from WKT to Point type
                pt.Latitude = (double)labelGeom.STPointN(1).STY;
                // STPointN(1) of a point geometry is the point itself, and its Y is stored as
                // latitude.
                pt.Longitude = (double)labelGeom.STPointN(1).STX;

            }
            catch (Exception)
            {
                // On any exception, pt is returned with only the fields assigned before the throw.
                labelGeom = geom.STCentroid();
                return pt;
            }
            return pt;
        }
        /// <summary>
        /// Returns STPointOnSurface of the geometry, a point lying within it, which in general is
        /// not its centroid.
        /// </summary>
        public static SqlGeometry simplePolygonCentroid(SqlGeometry districtBoxGeom)
        {
            //get the WKT geography string of the centroid
            SqlGeometry sqlCentroid = districtBoxGeom.STPointOnSurface();

            return sqlCentroid;
        }
        /// <summary>
        /// Reads KML coordinate text, made of 'longitude,latitude[,altitude]' tuples separated by
        /// whitespace, into Points. Null or blank input gives an empty list, tuples that fail to
        /// parse are skipped, and a tuple equal to the one before it is dropped. For example,
        /// '-84.1,30.2,0 -84.1,30.2,0 -84.0,30.3' yields two points, the second with no altitude.
        /// </summary>
        public static IList<Point> ParseCoordinates(string coordinates)
        {
            List<Point> xmlParsedPoints = new List<Point>();

            // check to see if the coordinates even exists...
            if (string.IsNullOrEmpty(coordinates) || coordinates.Trim().Length == 0)
            {
                // An empty list, not null, so callers can count or loop over the result without a
                // check.
                return xmlParsedPoints;
            }

            // Loops until no ', ' is left, so runs of spaces after a comma also collapse; '30.2,
            // -84.0' ends as '30.2,-84.0'. This undoes the space callers insert before minus signs
            // when that space lands after a comma.
            while (coordinates.Contains(", "))
            {
                coordinates = coordinates.Replace(", ", ",");
            }

            string trimmedCoordinates = coordinates.Trim();

            // Tuples are split on space, tab and newline. A carriage return stays on its token and
            // is removed by the Trim below, and consecutive separators give empty tokens, which
            // are skipped next.
            string[] points = trimmedCoordinates.Split(new char[] { ' ', '\t', '\n' });

            // if we find no split, we're done here...
            if (points == null)
            {
                return xmlParsedPoints;
            }

            foreach (string point in points)
            {
                //get rid of leading and trailing whitespace
                string trimmedPoint = point.Trim();

                // Empty tokens from doubled separators are skipped before parsing.
                if (trimmedPoint.Length == 0)
                {
                    continue;
                }

                // Tokens are split on commas: [0] is longitude, [1] latitude and an optional [2]
                // altitude. A tuple with a single value throws on tokens[1] and is skipped by the
                // catch.
                string[] tokens = trimmedPoint.Split(new char[] { ',' });

                try
                {
                    //parse the tokens
                    double longitude = double.Parse(tokens[0], NumberStyles.Float, CultureInfo.InvariantCulture);
                    // Parsing uses the invariant culture, so '.' is always the decimal separator
                    // whatever the server's culture.
                    double latitude = double.Parse(tokens[1], NumberStyles.Float, CultureInfo.InvariantCulture);
                    double? altitude = null;

                    // Altitude is set only when there are exactly three values. With four or more
                    // it stays null and the extra values are ignored.
                    if (tokens.Length == 3)
                    {
                        altitude = double.Parse(tokens[2], NumberStyles.Float, CultureInfo.InvariantCulture);
                    }

                    //create a new point, and initialize it
                    Point p = new Point();
                    p.Longitude = longitude;
                    p.Latitude = latitude;
                    p.Altitude = altitude;

                    //eliminate consecutive duplicates
                    if (xmlParsedPoints.Count > 0 && xmlParsedPoints[xmlParsedPoints.Count - 1].Equals(p))
                    {
                        continue;
                    }

                    xmlParsedPoints.Add(p);
                }
                catch (Exception)
                {
                }
            }

            // Points keep the order of the input text.
            return xmlParsedPoints;
        }
    }
}
