using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoVectorFactory
    {

        #region drawFunctions

        #region circles

        #region circle

        /// <summary>
        /// creates a KML-String to show a circle
        /// </summary>
        /// <param name="center">Center of the Circle</param>
        /// <param name="radiusInMeter">radius of the Circle</param>
        /// <param name="detail">detail of the circle 1 ==v little -> 10 very precise; low does not mean bad</param>
        /// <returns>returns the KML-String</returns>
        public static String drawCircle(GPSData center, double radiusInMeter, double detail)
        {
            List<GPSData> circle = new List<GPSData>();
            double circ = radiusInMeter * 2 * Math.PI; //circ is the circumference of the Circle
            // There are never fewer than 25 corners. For radius 1 and detail 1 the circumference
            // is about 6.28, giving 0.628, so 25 is used. For radius 100 and detail 10 the count
            // is 628.
            int gonN = (int)Math.Max(25, circ * detail / 10); //gonN = number of "corners" of the circle
            double grad = 0.0;
            // The loop runs to gonN inclusive, so the last point equals the first and the ring is
            // closed. This gives gonN+1 points.
            for (int i = 0; i <= gonN; i++)
            {
                grad = 2 * Math.PI * i / gonN;
                GPSData punkt = new GPSData();
                // Angle 0 lies on the Lon axis and the angle grows counterclockwise toward Lat.
                punkt.Lat = center.Lat + (Math.Sin(grad) * radiusInMeter);
                punkt.Lon = center.Lon + (Math.Cos(grad) * radiusInMeter);
                punkt.Alt = 0;
                circle.Add(punkt);
            }
            return GPSData.toKmlVector(circle);
        }
        
        #endregion circle
        #region circlesector
        
        /// <summary>
        /// creates a KML-String to show a Circlesector
        /// </summary>
        /// <param name="center">center of the Circlesector</param>
        /// <param name="radius">radius of the Circlsector</param>
        /// <param name="detail">detail of the Circlesector 1 == beware of the consequences</param>
        /// <param name="DegreeStart">counterclockwise angle to start from</param>
        /// <param name="DegreeEnd">counterclockwise angle to stop at </param>
        /// <param name="heading">heading of the Circlesector forward or backward</param>
        /// <returns>returns the KML-String</returns>
        public static String drawCircleSector(GPSData center,double radius, double detail, double DegreeStart, double DegreeEnd, double heading)
        {
            StringBuilder KML = new StringBuilder();
            double circ = radius * 2 * Math.PI; //circ is the circumference of the Circlesector
            // The count is cut down to an int. When DegreeEnd is not greater than DegreeStart it
            // is zero or less, and only the start point is emitted.
            int gonN = (int)(Math.Max(25, circ * detail / 10) / 2 * Math.PI *(DegreeEnd-DegreeStart)); //gonN = number of "corners" of the circle
            // The first point sits at DegreeEnd. The loop below then covers DegreeStart up to, but
            // not including, DegreeEnd, and heading shifts both bounds.
            double grad = (DegreeEnd + heading) * Math.PI / 180;
            GPSData start = new GPSData();
            start.Lat = center.Lat + (Math.Sin(grad) * radius);
            start.Lon = center.Lon + (Math.Cos(grad) * radius);
            start.Alt = 0;
            KML.Append(start.toKmlString());

            grad = 0.0;
            for (int i = 0; i < gonN; i++)
            {
                grad = (DegreeStart + heading + (DegreeEnd - DegreeStart) * i / gonN) * Math.PI / 180;
                GPSData punkt = new GPSData();
                punkt.Lat = center.Lat + (Math.Sin(grad) * radius);
                punkt.Lon = center.Lon + (Math.Cos(grad) * radius);
                punkt.Alt = 0;
                KML.Append(punkt.Lat);
                KML.Append(",");
                KML.Append(punkt.Lon);
                KML.Append(",");
                KML.Append(punkt.Alt);
                KML.Append(";");
            }
            return KML.ToString();
        }
        
        #endregion circlesector
        #region rect
        
        /// <summary>
        /// creates a KML-String to show a rectangle
        /// </summary>
        /// <param name="center">Center of the rectangle</param>
        /// <param name="aMeter">side a size in meter</param>
        /// <param name="bMeter">side b size in meter</param>
        /// <param name="heading">heading, counterclockwise angle of the view center in grad</param>
        /// <returns>returns the KML-String</returns>
        public static String drawRect(GPSData center,double aMeter,double bMeter,double heading) {
            List<GPSData> rect = new List<GPSData>();

            double newAMeter = aMeter/2;
            double newBMeter = bMeter/2;
            double centerAlt = center.Alt;

            // The half sides become a delta with a/2 on Lat and b/2 on Lon, since the constructor
            // takes Lat, Lon, Alt in that order, as the corner calls do.
            GPSData delta = new GPSData(newAMeter, newBMeter, centerAlt); 

            double LonY1 = center.Lon - delta.Lon;
            double LatX1 = center.Lat - delta.Lat;
            double AltZ1 = center.Alt;

            double LonY2 = center.Lon - delta.Lon;
            double LatX2 = center.Lat + delta.Lat;
            double AltZ2 = center.Alt;

            double LonY3 = center.Lon + delta.Lon;
            double LatX3 = center.Lat + delta.Lat;
            double AltZ3 = center.Alt;

            double LonY4 = center.Lon + delta.Lon;
            double LatX4 = center.Lat - delta.Lat;
            double AltZ4 = center.Alt;

            GPSData corner1 = new GPSData(LatX1, LonY1, AltZ1);
            GPSData corner2 = new GPSData(LatX2, LonY2, AltZ2);
            GPSData corner3 = new GPSData(LatX3, LonY3, AltZ3);
            GPSData corner4 = new GPSData(LatX4, LonY4, AltZ4);

            // The corners go around the rectangle in order, without repeating the first. For
            // center (0,0), a=4 and b=2 they are (-2,-1), (2,-1), (2,1), (-2,1).
            rect.Add(corner1);
            rect.Add(corner2);
            rect.Add(corner3);
            rect.Add(corner4);

            return GPSData.toKmlVector(rect);
        }
        #endregion rect
        #region triangle
        public static String drawTriangle(GPSData center, long a, long b, long alpha,long heading) {
            StringBuilder KML = new StringBuilder();
            double g = Math.Sqrt(Math.Pow(a/2,2)*Math.Pow(b/2,2));

            return KML.ToString();
        }
        #endregion triangle
        #region elipse

        public static String drawEclipse(GPSData center1, GPSData center2, long radius, int details)
        {
            StringBuilder KML = new StringBuilder();
            return KML.ToString();
        }

        #endregion elipse
        #endregion circles
        #region cyl
        #region cylindre

        public static String drawCylinder(GPSData center, long radius, long height, int details)
        {
            List<GPSData> circle = new List<GPSData>();
            // The circle is drawn as KML and parsed back into points, so the raised cylinder comes
            // from the same outline drawCircle produces.
            circle.AddRange(GPSData.convertKmlVector(drawCircle(center, radius, details)));
            String ret = raisePolygone(circle, height);
            return ret;
        }

        #endregion cylindre
        #region cube
        public static String drawCube(GPSData center, long a, long b, long c, long heading) {
            List<GPSData> rect = new List<GPSData>();
            // The base rectangle is parsed back from its KML, and c becomes the height added to
            // every corner.
            rect.AddRange(GPSData.convertKmlVector(drawRect(center, a, b, heading)));
            String ret = raisePolygone(rect,c);
            return ret;
        }
        #endregion cube
        #endregion cyl
        #region donut
        public static String drawWheel(GPSData center, long innerRadius, long outerRadius, int details)
        {
            StringBuilder KML = new StringBuilder();
            return KML.ToString();
        }
        #endregion donut
        #endregion drawFunctions

        #region modFunctions


        #region scale

        public static String scalePolygon(IEnumerable<GPSData> Polygone, double scale)
        {
            
            List<GPSData> scaledPoly = new List<GPSData>(Polygone);

            return "TODO";
        }

        /// <summary>
        /// scale a polygon around a point
        /// </summary>
        /// <param name="Center">point to scale around</param>
        /// <param name="Polygon">the polygon</param>
        /// <param name="scale">the scaling factor</param>
        /// <returns>scaled polygon</returns>
        public static String scalePolygon(GPSData Center, IEnumerable<GPSData> Polygon, double scale)
        {
            List<GPSData> scaledPoly = new List<GPSData>(Polygon);
            foreach (GPSData punkt in scaledPoly)
            {
            }
            return GPSData.toKmlVector(scaledPoly);
        }

        #endregion scale
        #region rotate

        /// <summary>
        /// Rotates a Polygon around a given Point
        /// </summary>
        /// <param name="Center">GPS-Point around which the Polygon will be rotated</param>
        /// <param name="Polygon">Polygon to rotate</param>
        /// <param name="heading">heading counterclocklwise around in degree</param>
        /// <returns>rotated polygon</returns>
        public static String rotatePolygon(GPSData Center, IEnumerable<GPSData> Polygon, double heading)
        {
            List<GPSData> rotPoly = new List<GPSData>();
            double grad = heading;
            double cosinus = Math.Cos(heading);
            double sinus = Math.Sin(heading);
            foreach (GPSData punkt in Polygon)
            {
            }
            return GPSData.toKmlVector(rotPoly);
        }
        /// <summary>
        /// Rotates a Polygon around a given Point
        /// </summary>
        /// <param name="Polygon">Polygon to rotate</param>
        /// <param name="heading">heading counterclocklwise around in degree</param>
        /// <returns>rotated polygon</returns>
        public static String rotatePolygon(IEnumerable<GPSData> Polygon, double heading)
        {
            GPSData center = centerOfMaxGps(Polygon);
            if (center == null)
            {
                return GPSData.toKmlVector(Polygon);
            }
            return rotatePolygon(center, Polygon, heading);
        }
        #endregion rotate
        #region raise
        public static String raisePolygone(IEnumerable<GPSData> vector, double height)
        {
            // The new list copies only the references, so the caller's points get the added height
            // as well. drawCylinder and drawCube pass points freshly parsed from KML.
            List<GPSData> raisedPolygone = new List<GPSData>(vector);
            foreach (GPSData punkt in raisedPolygone)
            {
                punkt.Alt += height;
            }
            return GPSData.toKmlVector(raisedPolygone);
        }
        #endregion raise
        #region dashedLine
        /// <summary>
        /// creates a KML-list of strings which shows a dashed line
        /// </summary>
        /// <param name="vector">line to draw</param>
        /// <param name="length">lenfth of the dashes</param>
        /// <param name="distance">distance between</param>
        /// <returns>dashed line</returns>
        public static List<String> drawBrokenLine(IEnumerable<GPSData> vector, double length, double distance)
        {
            List<String> lineList = new List<String>();
            List<GPSData> singleLine = new List<GPSData>();
            GPSData lastPoint = null;
            GPSData currentPoint = null;

            foreach (GPSData punkt in vector)
            {
                currentPoint = punkt;

                // The first point only seeds lastPoint, so a vector with fewer than two points
                // returns an empty list. Each dash is added as its own KML string.
                if (lastPoint != null)
                {
                    double totalLength = getLength(lastPoint,currentPoint);
                    double heading = getHeading(lastPoint,currentPoint);
                    double pointer = 0;                     // moves through the total length
                    bool last = true;                       // is there space in the last Line or is it to short
                    bool full = false;                      // is the last point a Start or End point of the last line
                    double allowedLength = 0.0;             // if last dashline is longer then the allowed length, the rest of it is attached to the next space

                    // Each segment is walked on its own: pointer runs from 0 to totalLength, and
                    // last=true means the next step draws a dash while last=false means it skips a
                    // gap of distance. At least one of length and distance must be positive, or
                    // pointer never advances and the loop does not end.
                    while (pointer < totalLength)
                    {
                        singleLine.Clear();
                        if (full)
                        {
                            full = false;
                            // After the leftover part of a cut dash is drawn, the next step is a
                            // gap.
                            last = false;
                            GPSData gpsP1 = moveGps(lastPoint, pointer, heading);
                            pointer += allowedLength;
                            GPSData gpsP2 = moveGps(lastPoint, pointer, heading);
                            singleLine.Add(gpsP1);
                            singleLine.Add(gpsP2);
                            String singleLineStr = GPSData.toKmlVector(singleLine);
                            lineList.Add(singleLineStr);
                        }                        
                        else if(last)
                        {
                            // A dash that would overrun the segment is cut to end exactly on
                            // currentPoint, and allowedLength keeps the part that did not fit.
                            // With totalLength 22, length 10 and distance 5, the dashes are 0 to
                            // 10 and 15 to 22, and allowedLength becomes 3.
                            if (totalLength - pointer < length)
                            {
                                allowedLength = length - (totalLength - pointer);
                                full = true;
                                last = true;
                                GPSData gpsP1 = moveGps(lastPoint, pointer, heading);
                                pointer += length;
                                singleLine.Add(gpsP1);
                                singleLine.Add(currentPoint);
                                String singleLineStr = GPSData.toKmlVector(singleLine);
                                lineList.Add(singleLineStr);
                            } 
                            else
                            {
                                full = false;
                                last = false;
                                allowedLength = 0;
                                GPSData gpsP1 = moveGps(lastPoint, pointer, heading);
                                pointer += length;
                                GPSData gpsP2 = moveGps(lastPoint, pointer, heading);
                                singleLine.Add(gpsP1);
                                singleLine.Add(gpsP2);
                                String singleLineStr = GPSData.toKmlVector(singleLine);
                                lineList.Add(singleLineStr);
                            }

                        }
                        else
                        {
                            last = true;
                            pointer += distance;
                        }
                    }

                }
                lastPoint = currentPoint;

            }

            return lineList;
        }
        #endregion dashedLine
        #region dottedLine
        /// <summary>
        /// creates a KML-list of strings which shows a dotted line
        /// </summary>
        /// <param name="vector">line to draw</param>
        /// <param name="length">lenfth of the dashes</param>
        /// <param name="distance">distance between</param>
        /// <param name="dotrad">radius of the dot</param>
        /// <returns>dotted line</returns>
        public static List<String> drawDottetLine(IEnumerable<GPSData> vector, double length, double distance, double dotrad)
        {
            List<String> dottedLine = new List<string>();

            foreach (GPSData punkt in vector) {
            
            }

            return dottedLine;
        }
        #endregion dottedLine

        /// <summary>
        /// moves the given vector to a newCenter
        /// </summary>
        /// <param name="newCenter">position to move the center to</param>
        /// <param name="vector">vector to move</param>
        /// <returns>newVector</returns>
        public static IEnumerable<GPSData> move(GPSData newCenter, IEnumerable<GPSData> vector)
        {
            // delta is newCenter minus the mean of the points, and every point is shifted by it.
            // New points are returned and the input is left as it is.
            List<GPSData> gpsvectorminus = new List<GPSData>();
            GPSData center = centerOfGps(vector);
            GPSData delta = newCenter - center;
            GPSData punkt;
            foreach (GPSData gps in vector)
            {
                // For mean (10,20,0) and newCenter (11,20,0), each point gains 1 on Lat.
                punkt = new GPSData( gps.Lat + delta.Lat, gps.Lon + delta.Lon, gps.Alt + delta.Alt );
                gpsvectorminus.Add(punkt);
            }
            return gpsvectorminus;
        }

        #region aux


    private static bool posOnVector(GPSData v1,GPSData v2,double Length,out GPSData position)
        {
            position = new GPSData("");
            return false;
        }

        #region centerPoint

        /// <summary>
        /// calculates the center point of a list of gps-Coordinates
        /// </summary>
        /// <param name="gpsvector">list of gps-Coordinates</param>
        /// <returns>center of the gps-List</returns>
        public static GPSData centerOfGps(IEnumerable<GPSData> gpsvector){
            // Empty input returns a default GPSData and not null. The sequence is enumerated more
            // than once, so it must give the same points each time.
            GPSData center = new GPSData();

            if (gpsvector.Count() > 0) //if there are some gps
            {
                double lat = 0;
                double lon = 0;
                double alt = 0;
                double n = gpsvector.Count();
                foreach (GPSData punkt in gpsvector) //dissolve the gps lists so each part can be summed up
                {
                    lat += punkt.Lat/1000;
                    lon += punkt.Lon/1000;
                    alt += punkt.Alt/1000;
                }
                // This is the mean per axis. For latitudes 10 and 20 the sums are 0.01+0.02=0.03,
                // and 0.03/2*1000 is 15.
                center.Lat = lat / n * 1000;
                center.Lon = lon / n * 1000;
                center.Alt = alt / n * 1000;
            }
            return center;
        }

        /// <summary>
        /// calculates the center of the given gps-line
        /// </summary>
        /// <param name="gpsvector">gps-list to get the center of</param>
        public static GPSData centerOfMaxGps(IEnumerable<GPSData> gpsvector)
        {
            // Empty input returns a default GPSData and not null.
            GPSData center = new GPSData();

            if (gpsvector.Count() > 0) //if there are some gps
            {
                GPSData latmax = gpsvector.ElementAt(0);
                GPSData latmin = gpsvector.ElementAt(0);
                GPSData lonmax = gpsvector.ElementAt(0);
                GPSData lonmin = gpsvector.ElementAt(0);
                GPSData altmax = gpsvector.ElementAt(0);
                GPSData altmin = gpsvector.ElementAt(0);
                // The else branches cannot miss an extreme, because min and max both start at the
                // first point, so a value cannot be above max and below min at once.
                foreach (GPSData punkt in gpsvector)
                {
                    if (punkt.Lat > latmax.Lat)
                    {
                        latmax = punkt;
                    }
                    else if (punkt.Lat < latmin.Lat)
                    {
                        latmin = punkt;
                    }
                    if(punkt.Lon > lonmax.Lon)
                    {
                        lonmax = punkt;
                    }
                    else if(punkt.Lon < lonmin.Lon)
                    {
                        lonmin = punkt;
                    }
                    if (punkt.Alt > altmax.Alt)
                    {
                        altmax = punkt;
                    }
                    else if (punkt.Alt < altmin.Alt)
                    {
                        altmin = punkt;
                    }
                }
                center.Lat = (latmin.Lat + latmax.Lat) / 2;
                center.Lon = (lonmin.Lon + lonmax.Lon)/2;
                center.Alt = (altmax.Alt + altmin.Alt)/2;
            }
            return center;
        }

        #endregion centerPoint
        #region getLength
        /// <summary>
        /// calculates the lenth of a line made of two gps-points
        /// </summary>
        /// <param name="gps1">startpoint</param>
        /// <param name="gps2">endpoint</param>
        /// <returns>length of the two points line</returns>
        private static double getLength(GPSData gps1, GPSData gps2)
        {
            double len = 0;
            if (gps1 == null || gps2 == null)
            {
                return len;
            } 
            double lat = Math.Abs(gps1.Lat-gps2.Lat);
            double lon = Math.Abs(gps1.Lon-gps2.Lon);

            // The 0.000001 added to both differences keeps tmp3 finite when the two latitudes are
            // equal. For identical points tmp3 is 1, so the result is small but not zero.
            double tmp1 = 111.08956 * (lat+0.000001);
            double tmp2 = Math.Cos((gps1.Lat + lat / 2) * Math.PI / 180);
            double tmp3 = (lon+0.000001) / (lat+0.000001);

            len = tmp1 / Math.Cos(Math.Atan(tmp2 * tmp3));
            return len;
        }
        #endregion getLenth

        #region getHeading

        /// <summary>
        /// calculates the heading of the vector of two gps-points
        /// </summary>
        /// <param name="gps1">from</param>
        /// <param name="gps2">to</param>
        /// <returns>heading the line drawn through the gps-points</returns>
        private static double getHeading(GPSData gps1, GPSData gps2)
        {
            double heading = 0;
            GPSData gpsdiv = new GPSData(gps2 - gps1); 
            // Atan2(dLat, dLon) gives radians counterclockwise from the Lon axis, which matches
            // moveGps putting Sin on Lat and Cos on Lon. For dLat 1 and dLon 0 the heading is
            // PI/2, and moveGps then changes only Lat.
            heading = Math.Atan2(gpsdiv.Lat, gpsdiv.Lon);
            return heading;
        }
        /// <summary>
        /// moves a gps-point in the given direction for the given length
        /// </summary>
        /// <param name="gps">start-point</param>
        /// <param name="lengthInMeter">length to move</param>
        /// <param name="heading">direction to move</param>
        /// <returns>moved gps-point</returns>
        private static GPSData moveGps(GPSData gps,double lengthInMeter, double heading)
        {
            GPSData gpsBef = new GPSData(gps);
            // heading is in radians here, unlike the degree angles that drawCircleSector takes.
            gpsBef.Lat = gps.Lat + (Math.Sin(heading) * lengthInMeter);
            gpsBef.Lon = gps.Lon + (Math.Cos(heading) * lengthInMeter);
            return gpsBef;
        }
        #endregion getHeading

        /// <summary>
        /// calculates the "real" radius of a Gps-point with a given earth-radius
        /// </summary>
        private static double getRadius(GPSData data, double lengthInMeter)
        {
            // pi holds the degree-to-radian factor PI/180, so data.Lat is taken in degrees.
            double pi = 0.01745329251994329576923690768489;
            double _R = 6.3781e6;
            // The length is divided by the radius of the circle of latitude, _R times the cosine
            // of the latitude.
            double radius = lengthInMeter / (_R * Math.Cos(data.Lat * pi));
            return radius;
        }

        #endregion aux
        #endregion modFunctions
    }
}
