/*
 * Builds point lists for map shapes and turns them into KML coordinate strings through
 * GPSData.toKmlVector. Circles and sectors are made by stepping an angle and adding sine and
 * cosine offsets to a center, and rectangles from four corner offsets. drawCylinder and drawCube
 * parse a flat shape's string back into points with GPSData.convertKmlVector, then hand them to
 * raisePolygone to lift the altitude. drawBrokenLine cuts a path into dashes using the helpers
 * getLength, getHeading and moveGps. Other helpers find centers and extreme points of point sets
 * and build a four-point outline from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// All members are static and keep no shared state; each call works only on its arguments,
    /// though raisePolygone changes the objects it is given.
    /// </summary>
    public class GeoVectorFactory
    {
        public static string drawCircle(GPSData center, double radiusInMeter, double detail)
        {
            List<GPSData> vector = new List<GPSData>();
            double circumference = radiusInMeter * 2.0 * Math.PI;
            // The point count scales with circumference × detail / 10 but never drops below 25.
            // For example, radius 100 and detail 1 give a circumference of 628.3, so 62.83 is
            // truncated to 62.
            int details = (int)Math.Max(25, circumference * detail / 10);

            double degree = 0.0;
            // The bound is inclusive, so details + 1 points are emitted, and the last one, at
            // angle 2π, lands on the first and closes the ring; radius 100 with detail 1 yields 63
            // points.
            for(int i=0;i<=details;i++)
            {
                degree = 2.0 * Math.PI * i / details;

                
                GPSData data = new GPSData();
                // The radius is added straight onto the coordinates, with the sine going to Lat
                // and the cosine to Lon, so angle 0 lies at center.Lon + radius.
                data.Lat = center.Lat + Math.Sin(degree) * radiusInMeter;
                data.Lon = center.Lon + Math.Cos(degree) * radiusInMeter;
                data.Alt = 0.0;

                vector.Add(data);
            }
            return GPSData.toKmlVector(vector);
        }

        public static string drawCircleSector(GPSData center, double radius, double detail, double DegreeStart, double DegreeEnd, double heading)
        {
            StringBuilder printVector = new StringBuilder();
   

            double circumference = radius * 2.0 * Math.PI;
            // The count is the minimum-25 value halved, times π, times the span in degrees, then
            // truncated. Radius 100, detail 1 and a span of 0 to 90 give 62.83 / 2 × π × 90 ≈
            // 8882. A span of zero or less gives no stepped points.
            int details = (int)(Math.Max(25, circumference * detail / 10)/2*Math.PI*(DegreeEnd-DegreeStart));

            // The sector opens with its end edge: the point at DegreeEnd + heading, written
            // through toKmlString, comes before the stepped points.
            double degree = (DegreeEnd + heading) * Math.PI / 180.0;
            GPSData data = new GPSData();
            data.Lat = center.Lat + Math.Sin(degree) * radius;
            data.Lon = center.Lon + Math.Cos(degree) * radius;
            data.Alt = 0.0;
            printVector.Append(data.toKmlString());


            degree = 0.0;
            // The bound is exclusive, so the stepped points run from DegreeStart + heading toward,
            // but not onto, DegreeEnd + heading; angles are given in degrees and converted to
            // radians.
            for (int i = 0; i < details; i++)
            {
                degree = (DegreeStart + heading + (DegreeEnd - DegreeStart) * i / details) * Math.PI / 180.0;


                data = new GPSData();
                data.Lat = center.Lat + Math.Sin(degree) * radius;
                data.Lon = center.Lon + Math.Cos(degree) * radius;
                data.Alt = 0.0;

                // Loop points are written by hand as Lat,Lon,Alt followed by a semicolon rather
                // than through GPSData's own formatting.
                printVector.Append(data.Lat);
                printVector.Append(",");
                printVector.Append(data.Lon);
                printVector.Append(",");
                printVector.Append(data.Alt);
                printVector.Append(";");
            }
            return printVector.ToString();
        }

        public static string drawRect(GPSData center, double aMeter, double bMeter, double heading)
        {
            List<GPSData> newVector = new List<GPSData>();

            //   O        a        O
            //  //b
            //   O        O        O
            //                //b
            //   O        a        O
            double a = aMeter / 2;
            // a and b are the half side lengths, so sides of 20 and 10 give 10 and 5. v1 wraps
            // them, together with the center's altitude, as the corner offset.
            double b = bMeter / 2;
            double height = center.Alt;
            GPSData v1 = new GPSData(a, b, height);
            double Lat1 = center.Lon - v1.Lon;
            double Lon1 = center.Lat - v1.Lat;
            double alt1 = center.Alt;

            double Lat2 = center.Lon - v1.Lon;
            double Lon2 = center.Lat + v1.Lat;
            double alt2 = center.Alt;

            double Lat3 = center.Lon + v1.Lon;
            double Lon3 = center.Lat + v1.Lat;
            double alt3 = center.Alt;

            double Lat4 = center.Lon + v1.Lon;
            double Lon4 = center.Lat - v1.Lat;
            double alt4 = center.Alt;


            
            // Whatever the local names say, each corner's first argument is built from center.Lat
            // and v1.Lat, and its second from center.Lon and v1.Lon. The signs run (−,−), (+,−),
            // (+,+), (−,+), which walks the corners in order around the rectangle. All four altN
            // values equal center.Alt.
            GPSData data1 = new GPSData(Lon1, Lat1, alt4);
            GPSData data2 = new GPSData(Lon2, Lat2, alt3);
            GPSData data3 = new GPSData(Lon3, Lat3, alt2);
            GPSData data4 = new GPSData(Lon4, Lat4, alt1);
            newVector.Add(data1);
            newVector.Add(data2);
            newVector.Add(data3);
            newVector.Add(data4);

            return GPSData.toKmlVector(newVector);
        }

        public static string drawTriangle(GPSData center, long a,long b, long alpha, long heading)
        {
            StringBuilder printVector = new StringBuilder();
          

            double sinAlpha = Math.Sqrt(Math.Pow(a / 2, 2) * Math.Pow(b / 2, 2));

             

            return printVector.ToString();
        }

        public static string drawEclipse(GPSData center1, GPSData center2, long radius, int details)
        {
            StringBuilder printVector = new StringBuilder();
            return printVector.ToString();
        }

        public static string drawCylinder(GPSData center, long radius, long height, int details)
        {
            List<GPSData> vector = new List<GPSData>();
            // The circle is round-tripped through text: drawCircle's string is parsed back into
            // points, so raisePolygone can add height to the altitude of 0 that drawCircle set.
            vector.AddRange(GPSData.convertKmlVector(drawCircle(center, radius, details)));
            string newVector = raisePolygone(vector, height);
            return newVector;
        }

        public static string drawCube(GPSData center, long a, long b, long c, long heading)
        {
            List<GPSData> vector = new List<GPSData>();
            // Follows the same route as drawCylinder, using drawRect's corners, which sit at
            // center.Alt before c is added.
            vector.AddRange(GPSData.convertKmlVector(drawRect(center, a, b, heading)));
            string newVector = raisePolygone(vector, c);
            return newVector;
        }

        public static string drawWheel(GPSData center, long innerRadius, long outerRadius, int details)
        {
            StringBuilder printVector = new StringBuilder();
            return printVector.ToString();
        }

        

        public static string scalePolygon(IEnumerable<GPSData> Polygone,double scale)
        {
          
            var newPolygon = new List<GPSData>(Polygone);
            
            return "TODO";
            
          
        }
        public static string scalePolygon(GPSData Center, IEnumerable<GPSData> Polygon, double scale)
        {
          
            var newPolygon = new List<GPSData>(Polygon);
            foreach (GPSData data in newPolygon)
            {
                
            }
            return GPSData.toKmlVector(newPolygon);
        }
        public static string rotatePolygon(GPSData Center, IEnumerable<GPSData> Polygon, double heading)
        {
            List<GPSData> newPolygon = new List<GPSData>();

            double cosineAngle = Math.Cos(heading);
            double sineAngle = Math.Sin(heading);
            foreach (GPSData data in Polygon)
            {
                
            }
            return GPSData.toKmlVector(newPolygon);
        }
        /// <summary>
        /// Rotates about the midpoint of the bounding extremes from centerOfMaxGps, not about the
        /// average point.
        /// </summary>
        public static string rotatePolygon(IEnumerable<GPSData> Polygon, double heading)
        {
            GPSData Center = centerOfMaxGps(Polygon);
            if(Center==null)
                return GPSData.toKmlVector(Polygon);
            
            return rotatePolygon(Center, Polygon, heading);
        }

        public static string raisePolygone(IEnumerable<GPSData> vector, double height)
        {
            // Only the list is new. It holds the same GPSData references, which are class
            // instances since other methods compare them with null. The caller's points are
            // therefore raised as well, and a second call adds height again.
            var newVector = new List<GPSData>(vector);

            foreach (GPSData data in newVector)
            {
                data.Alt += height;
            }
            return GPSData.toKmlVector(newVector);
        }
        
        /// <summary>
        /// Splits a path into dashes of the given length separated by gaps of distance, and returns
        /// each dash as its own two-point KML string. The pattern restarts at every vertex, and a
        /// dash that would run past the end of a leg is cut off at that leg's end point. For
        /// example, a leg of 23 with length 10 and distance 5 gives the dashes 0–10 and 15–23.
        /// length and distance must be positive, or pos may never reach len. Fewer than two points
        /// give an empty list.
        /// </summary>
        public static List<string> drawBrokenLine(IEnumerable<GPSData> vector, double length, double distance)
        {
            List<string> result = new List<string>();
            List<GPSData> subVector = new List<GPSData>();
            GPSData last = null;
            GPSData current=null;
            foreach (GPSData data in vector)
            {
                current = data;
                if (last != null)
                {
                    // len comes from getLength and head from getHeading; moveGps then places each
                    // dash end pos units along head from last.
                    double len = getLength(last, current);
                    double head = getHeading(last, current);
                    double pos = 0.0;
                    bool flipflop = true;
                    bool breakLine=false;
                    double lastStepLength=0.0;

                    while(pos<len)
                    {
                        if (breakLine == true)
                        {
                            breakLine = false;
                            flipflop = false;
                            GPSData pos1 = moveGps(last, pos, head);

                            pos += lastStepLength;
                            GPSData pos2 = moveGps(last, pos, head);

                            subVector.Clear();
                            subVector.Add(pos1);
                            subVector.Add(pos2);

                            string newVector = GPSData.toKmlVector(subVector);
                            result.Add(newVector);
                        }
                        else if(flipflop==true)
                        {
                            // The rest of the leg is shorter than a dash, so this dash ends at
                            // current and pos moves past len, which ends the loop for this leg.
                            if (len - pos < length)
                            {
                                lastStepLength = length - (len - pos);
                                breakLine = true;
                                flipflop = true;

                                GPSData pos1 = moveGps(last, pos, head);

                                pos += length;

                                // Clearing the reused subVector leaves earlier dashes untouched,
                                // because result keeps the string built by toKmlVector, not the
                                // list.
                                subVector.Clear();
                                subVector.Add(pos1);
                                subVector.Add(current);

                                string newVector = GPSData.toKmlVector(subVector);
                                result.Add(newVector);
                            }
                            else
                            {
                                breakLine = false;
                                flipflop = false;
                                lastStepLength=0.0;

                                GPSData pos1 = moveGps(last, pos, head);

                                pos += length;

                                GPSData pos2 = moveGps(last, pos, head);

                                subVector.Clear();
                                subVector.Add(pos1);
                                subVector.Add(pos2);

                                string newVector = GPSData.toKmlVector(subVector);
                                result.Add(newVector);
                            }                            
                        }
                        else
                        {
                            // Gap phase: skip distance without emitting anything, then draw the
                            // next dash.
                            flipflop = true;
                            pos += distance;
                        }
                    }                    
                }                
                // Each leg starts from the previous point, so the first point only primes last.
                last = current;
            }
            return result;
        }

        public static List<string> drawDottetLine(IEnumerable<GPSData> vector, double length, double distance, double dotrad)
        {
            List<string> result = new List<string>();

            foreach (GPSData data in vector)
            {

            }
            return result;
        }

        /// <summary>
        /// Shifts the points so that their average center from centerOfGps moves to newCenter.
        /// delta comes from GPSData's minus operator and is added to each coordinate. New GPSData
        /// objects are built, so the input points stay unchanged.
        /// </summary>
        public static IEnumerable<GPSData> move(GPSData newCenter, IEnumerable<GPSData> vector)
        {
            List<GPSData> list = new List<GPSData>();
            GPSData oldCenter = centerOfGps(vector);
            GPSData delta = newCenter - oldCenter;

            GPSData newdata;
            foreach (GPSData data in vector)
            {
                newdata = new GPSData(data.Lat + delta.Lat, data.Lon + delta.Lon, data.Alt + delta.Alt);
                list.Add(newdata);
            }
            return list;
        }

        private static bool posOnVector(GPSData v1, GPSData v2, double Length, out GPSData position)
        {
            position = new GPSData("");
            return false;
        }

        public static GPSData centerOfGps(IEnumerable<GPSData> gpsvector)
        {
            GPSData center = new GPSData();

            // Empty input returns a default-constructed GPSData. Count() runs twice and the
            // foreach walks the sequence again, so a lazily produced sequence is enumerated three
            // times.
            if (gpsvector.Count() > 0)
            {
                double Lon = 0.0;
                double Lat = 0.0;
                double Alt = 0.0;
                double count = gpsvector.Count();
                foreach (GPSData gpsData in gpsvector)
                {
                    // The accumulators are named crosswise, but each sum returns to its own field:
                    // Lon collects the Lat values and feeds center.Lat. Dividing by 1000 before
                    // summing and multiplying back afterwards keeps the same average; Lat values
                    // of 10 and 20 give 0.03 / 2 × 1000 = 15.
                    Lon += gpsData.Lat / 1000.0;
                    Lat += gpsData.Lon / 1000.0;
                    Alt += gpsData.Alt / 1000.0;
                }
                center.Lat =  Lon / count * 1000.0;
                center.Lon = Lat / count * 1000.0;
                center.Alt = Alt / count * 1000.0;
            }
            return center;
        }
        public static GPSData centerOfMaxGps(IEnumerable<GPSData> gpsvector)
        {
            GPSData center = new GPSData();
            // Empty input returns a default-constructed GPSData; otherwise all six trackers are
            // seeded with the first element.
            if (gpsvector.Count() > 0)
            {
                GPSData Maxlon = gpsvector.ElementAt(0);
                GPSData Minlon = gpsvector.ElementAt(0);
                 GPSData NMaxlon = gpsvector.ElementAt(0);
                GPSData NMinlon = gpsvector.ElementAt(0);
                GPSData Malt = gpsvector.ElementAt(0);
                GPSData Nalt = gpsvector.ElementAt(0);

                foreach (GPSData gpsData in gpsvector)
                {
                    // else if is enough here: both trackers start at the first element, so a value
                    // above the current maximum can't also be below the current minimum.
                    if (gpsData.Lat > Maxlon.Lat)
                    {
                        Maxlon = gpsData;
                    }
                    else if (gpsData.Lat < Minlon.Lat)
                    {
                        Minlon = gpsData;
                    }
                    if (gpsData.Lon > NMaxlon.Lon)
                    {
                        NMaxlon = gpsData;
                    }
                    else if (gpsData.Lon < NMinlon.Lon)
                    {
                        NMinlon = gpsData;
                    }

                    if (gpsData.Alt > Malt.Alt)
                    {
                        Malt = gpsData;
                    }
                    else if (gpsData.Alt < Nalt.Alt)
                    {
                        Nalt = gpsData;
                    }
                }

                // Each axis takes the middle of its range, regardless of how many points lie on
                // either side; Lat values of 3, 9 and 5 give (3 + 9) / 2 = 6.
                center.Lat = (Minlon.Lat + Maxlon.Lat) / 2.0;
                center.Lon = (NMaxlon.Lon + NMinlon.Lon) / 2.0;
                center.Alt = (Malt.Alt + Nalt.Alt) / 2.0;
            }
            return center;
        }

        public static List<GPSData> createSplitPolygone(IEnumerable<GPSData> gpsData)
        {
            List<GPSData> newPolygone = new List<GPSData>();
            // Three or more points are reduced to four extreme points, in the order smallest Lat,
            // largest Lon, largest Lat, smallest Lon. One point can fill two slots, so duplicates
            // are possible. Fewer points get an outline from createWidth.
            if (gpsData.Count() > 2)
            {
                GPSData left = maxLeft(gpsData);
                GPSData right = maxRight(gpsData);
                GPSData top = maxTop(gpsData);
                GPSData bottom = maxBottom(gpsData);

                newPolygone.Add(left);
                newPolygone.Add(top);
                newPolygone.Add(right);
                newPolygone.Add(bottom);
            }
            else
            {
                newPolygone.AddRange(createWidth(gpsData));
            }
            return newPolygone;
        }


        private static double getLength(GPSData gps1, GPSData gps2)
        {
            double length = 0.0;
            if (gps1 == null || gps2 == null)
                return length;

            double deltaLat = Math.Abs(gps1.Lat - gps2.Lat);
            double deltaLon = Math.Abs(gps1.Lon - gps2.Lon);

            // The +1e-6 on both deltas keeps tn finite when the points share a Lat. Since 1 /
            // cos(atan(x)) equals √(1 + x²), the result is 111.08956 × √(dLat² + (t·dLon)²). From
            // Lat 0 to Lat 1 at the same Lon, this gives about 111.09.
            double tmp = 111.08956 * (deltaLat + 1e-6);
            double t =Math.Cos((gps1.Lat + deltaLat / 2.0) * Math.PI / 180.0);
            double tn = (deltaLon + 1e-6) / (deltaLat + 1e-6);


            length = tmp / Math.Cos(Math.Atan(t * tn));

            return length;
        }
        private static double getHeading(GPSData gps1, GPSData gps2)
        {
            double heading = 0.0;
          
            GPSData delta = new GPSData(gps1 - gps2);

            // Lat is the y argument and Lon the x argument of Atan2, the same pairing moveGps uses
            // (sine to Lat, cosine to Lon); the result is in radians, from −π to π.
            heading = Math.Atan2(-delta.Lat, -delta.Lon);

            return heading;
        }

        private static GPSData moveGps(GPSData gps, double lengthInMeter, double heading)
        {
            GPSData data = new GPSData(gps);

            // heading is in radians and 0 points along +Lon; a heading of π/2 with length 5 adds 5
            // to Lat.
            data.Lat = gps.Lat + Math.Sin(heading) * lengthInMeter;
            data.Lon = gps.Lon + Math.Cos(heading) * lengthInMeter;

            return data;
            
        }
        private static double getRadius(GPSData data, double lengthInMeter)
        {
            double pi = Math.PI / 180.0;
            double equator = 6378100.0;
            // Lat is taken in degrees. At Lat 60 the cosine is 0.5, so a length of 3189050 gives
            // 1.0; near ±90 the result grows very large.
            double radius = lengthInMeter / (equator * Math.Cos(data.Lat * pi));
            return radius;
        }

        private static GPSData maxLeft(IEnumerable<GPSData> gpsData)
        {
            GPSData lat = null;

            foreach (GPSData data in gpsData)
            {
                if (lat == null)
                {
                    lat = data;
                }
                // The result is seeded with the first element, the strict comparison keeps the
                // earliest of tied points, and empty input returns null. maxRight, maxTop and
                // maxBottom apply the same pattern to the largest Lat, the largest Lon and the
                // smallest Lon.
                if (data.Lat < lat.Lat)
                {
                    lat = data;
                }
            }
            return lat;
        }

        private static GPSData maxRight(IEnumerable<GPSData> gpsData)
        {
            GPSData lat = null;

            foreach (GPSData data in gpsData)
            {
                if (lat == null)
                {
                    lat = data;
                }
                if (data.Lat > lat.Lat)
                {
                    lat = data;
                }
            }
            return lat;
        }

        private static GPSData maxTop(IEnumerable<GPSData> gpsData)
        {
            GPSData lat = null;

            foreach (GPSData data in gpsData)
            {
                if (lat == null)
                {
                    lat = data;
                }
                if (data.Lon > lat.Lon)
                {
                    lat = data;
                }
            }
            return lat;
        }

        private static GPSData maxBottom(IEnumerable<GPSData> gpsData)
        {
            GPSData lat = null;

            foreach (GPSData data in gpsData)
            {
                if (lat == null)
                {
                    lat = data;
                }
                if (data.Lon < lat.Lon)
                {
                    lat = data;
                }
            }
            return lat;
        }

        private static IEnumerable<GPSData> createWidth(IEnumerable<GPSData> gpsData)
        {
            List<GPSData> newPolygone = new List<GPSData>();

            if (gpsData.Count() == 1)
            {
                GPSData p1 = gpsData.First();
                
                // One point becomes four points one unit away: −90° lowers Lat, 90° raises Lat, 0°
                // raises Lon and 180° lowers Lon, in that order.
                newPolygone.Add(moveGps(p1, 1, -90.0 * Math.PI / 180.0));
                newPolygone.Add(moveGps(p1, 1, 90.0 * Math.PI / 180.0));
                newPolygone.Add(moveGps(p1, 1, 0.0));
                newPolygone.Add(moveGps(p1, 1, 180.0 * Math.PI / 180.0));
            }
            else if (gpsData.Count() == 2)
            {
                GPSData p1 = gpsData.First();
                GPSData p2 = gpsData.Last();
                if (p1.isWestOf(p2))
                {
                    // The corners sit at ±45° from p1, with a1 at 1 unit and a2 at 10, and at
                    // ±135° from p2 at 1 unit. They are emitted as a4, a1, a3, a2.
                    GPSData a1 = moveGps(p1, 1, 45.0 * Math.PI / 180.0);
                    GPSData a2 = moveGps(p1, 10, -45.0 * Math.PI / 180.0);
                    GPSData a3 = moveGps(p2, 1, 135.0 * Math.PI / 180.0);
                    GPSData a4 = moveGps(p2, 1, -135.0 * Math.PI / 180.0);

                    newPolygone.Add(a4);
                    newPolygone.Add(a1);
                    newPolygone.Add(a3);
                    newPolygone.Add(a2);
                }
                else
                {
                    GPSData a1 = moveGps(p1, 1, 45.0 * Math.PI / 180.0);
                    GPSData a2 = moveGps(p1, 10, -45.0 * Math.PI / 180.0);
                    GPSData a3 = moveGps(p2, 1, 135.0 * Math.PI / 180.0);
                    GPSData a4 = moveGps(p2, 1, -135.0 * Math.PI / 180.0);

                    newPolygone.Add(a4);
                    newPolygone.Add(a1);
                    newPolygone.Add(a3);
                    newPolygone.Add(a2);
                }
            }
            // A count other than 1 or 2, including zero, returns an empty list.
            return newPolygone;
            
        }

    }
}
