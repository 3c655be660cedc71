using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
#if SIGUARD_UI
using this_Interface = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using this_Interface = Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
  /// <summary>
  /// Providing GPS Coordinates, including the helper methods to convert from Kml/String
  /// </summary>
  public class GPSData : this_Interface.IxGpsData
  {
    // Several different way to provide access. 
    // Yes, I know, that it is not a very good design, to have several values doing the same thing.
    /// <summary>
    /// Converts the given GPSData List to its Interface List
    /// </summary>
    /// <param name="GPSdata">GPSData List</param>
    /// <returns>GPS Interface Data List</returns>
    public static IEnumerable<this_Interface.IxGpsData> convertToInterface(IEnumerable<GPSData> GPSdata)
    {
      List<this_Interface.IxGpsData> returnValue = new List<this_Interface.IxGpsData>();
      foreach (GPSData data in GPSdata)
      {
        returnValue.Add(data);
      }
      return returnValue;
    }
    /// <summary>
    /// Converts a string-vector to a list of GPSData
    /// </summary>
    /// <param name="VectorString">string vector, to be converted</param>
    /// <returns>List of the GPSData</returns>
    public static IEnumerable<GPSData> convertKmlVector(string VectorString)
    {
      List<GPSData> returnValue = new List<GPSData>();
      VectorString = VectorString.Replace("\t", "");
      VectorString = VectorString.Replace("\n", "");
      string[] vectors;
      vectors = VectorString.Split(' ');
      foreach (string vector in vectors)
      {
        if (vector == "Outer/Inner")
        {
          GPSData inner = new GPSData("-181,-181,-181 ");
          returnValue.Add(inner); 
        }
        else if (vector.Length > 0)
        {
          GPSData data = new GPSData(vector);
          returnValue.Add(data);
        }
      }
      return returnValue;
    }
    /// <summary>
    /// Converts string-enumerable vector to a list of GPSData
    /// </summary>
    /// <param name="VectorString">string-enumerable, to be converted</param>
    public static IEnumerable<GPSData> convertKmlVector(IEnumerable<string> VectorString)
    {
      List<GPSData> returnValue = new List<GPSData>();
      foreach (string vector in VectorString)
      {
        if (vector == "Outer/Inner")
        {
          GPSData inner = new GPSData("-181,-181,-181 ");
          returnValue.Add(inner);
        }
        else if (vector.Length > 0)
        {
          GPSData data = new GPSData(vector);
          returnValue.Add(data);
        }
      }
      return returnValue;
    }
    /// <summary>
    /// Converts a List of GPSData to a Kml string
    /// </summary>
    /// <param name="list">GPSData list, to be converted</param>
    /// <returns>Kml string</returns>
    public static string toKmlVector(IEnumerable<GPSData> list)
    {
      StringBuilder data = new StringBuilder();
      foreach (GPSData point in list)
      {
        data.Append(point.toKmlString());
      }
      return data.ToString();
    }
    /// <summary>
    /// Converts a List of strings to a valid kml string
    /// </summary>
    /// <param name="list">string enumerable, to be converted</param>
    /// <returns>kml string</returns>
    public static string toKmlVector(IEnumerable<string> list)
    {
      StringBuilder data = new StringBuilder();
      int index = 0;
      foreach (string vect in list)
      {
        data.Append(vect);
        if (++index < list.Count())
        {
          data.Append(" ");
        }
      }
      return data.ToString();
    }
    /// <summary>
    /// Checking the given polygones, if both polygones are intersecting
    /// It will analyse the polygones and try to find the shortest way
    /// to get a precalculation of the result, may shorten
    /// the calculation time.
    /// </summary>
    /// <param name="poly1">Polygone 1 to analyse</param>
    /// <param name="poly2">Polygone 2 to analyse</param>
    /// <returns>Returns only true, if both polygones are intersecting, otherwise false</returns>
    public static bool Intersecting(IEnumerable<GPSData> poly1, IEnumerable<GPSData> poly2)
    {
      if (poly1 == null || poly1.Count() == 0)
      {
        return false;
      }
      if (poly2 == null || poly2.Count() == 0)
      {
        return false;
      }
      if (poly1.Count() == 1)
      {
        return IntersectingPoint(poly1.ElementAt(0), poly2);
      }
      else if (poly2.Count() == 1)
      {
        return IntersectingPoint(poly2.ElementAt(0), poly1);
      }
      if (contains(poly1, poly2))
      {
        return true;
      }
      if (contains(poly2, poly1))
      {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Checks, if the two given polygones are intersecting
    /// </summary>
    /// <param name="poly1">Polygone 1 to check</param>
    /// <param name="poly2">Polygone 2 to check</param>
    /// <returns>true, if intersecting, otherwise false</returns>
    public static bool IntersectingPolygones(IEnumerable<GPSData> poly1, IEnumerable<GPSData> poly2)
    {
      return contains(poly1, poly2);
    }
    /// <summary>
    /// Checks, if the given line intersects any edge of the given polygone
    /// </summary>
    /// <param name="LineA1">Start point of the line</param>
    /// <param name="LineA2">End point of the line</param>
    /// <param name="poly">Polygone to check</param>
    /// <returns>true, if intersecting, otherwise false</returns>
    public static bool IntersectingLine(GPSData LineA1, GPSData LineA2, IEnumerable<GPSData> poly)
    {
      for (int i = 0; i < poly.Count(); i++)
      {
        GPSData current = poly.ElementAt(i);
        int previousIndex = i - 1;
        if (previousIndex < 0)
        {
          previousIndex = poly.Count() - 1;
        }
        GPSData previous = poly.ElementAt(previousIndex);
        if (IntersectingLines(LineA1, LineA2, current, previous))
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Checks, if the two given lines are intersecting or touching
    /// </summary>
    /// <param name="LineA1">Start point of line A</param>
    /// <param name="LineA2">End point of line A</param>
    /// <param name="LineB1">Start point of line B</param>
    /// <param name="LineB2">End point of line B</param>
    /// <returns>true, if intersecting, otherwise false</returns>
    public static bool IntersectingLines(GPSData LineA1, GPSData LineA2, GPSData LineB1, GPSData LineB2)
    {
      double d1 = direction(LineB1, LineB2, LineA1);
      double d2 = direction(LineB1, LineB2, LineA2);
      double d3 = direction(LineA1, LineA2, LineB1);
      double d4 = direction(LineA1, LineA2, LineB2);
      if ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0))
      {
        if ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))
        {
          return true;
        }
      }
      if (d1 == 0 && tangents(LineB1, LineB2, LineA1))
      {
        return true;
      }
      if (d2 == 0 && tangents(LineB1, LineB2, LineA2))
      {
        return true;
      }
      if (d3 == 0 && tangents(LineA1, LineA2, LineB1))
      {
        return true;
      }
      if (d4 == 0 && tangents(LineA1, LineA2, LineB2))
      {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Helper method, to check, if the given list of polygones 
    /// will be intersecting with the given Point
    /// </summary>
    /// <param name="point">Point to check</param>
    /// <param name="poly">Polygone to check</param>
    /// <returns>true, if intersecting, otherwise false</returns>
    public static bool IntersectingPoint(GPSData point, IEnumerable<GPSData> poly)
    {
      return contains(point, poly);
    }
    /// <summary>
    /// Private sub contains method. It will check, if a given polygone
    /// intersects with a given point
    /// </summary>
    /// <param name="point">Point to check</param>
    /// <param name="poly2">Polygone, to check</param>
    /// <returns>true, if intersecting, otherwise false</returns>
    private static bool contains(GPSData point, IEnumerable<GPSData> poly2)
    {
      bool inList = false;
      int i;
      int j = 0;

      for (i = 0, j = poly2.Count() - 1; i < poly2.Count(); j = i++)
      {
        GPSData pi = poly2.ElementAt(i);
        GPSData pj = poly2.ElementAt(j);
        if ((pi.Y <= point.Y && point.Y < pj.Y) || (pj.Y <= point.Y && point.Y < pi.Y))
        {
          double x = (double)(((pj.X - pi.X) * (point.Y - pi.Y)) / (pj.Y - pi.Y) + pi.X);
          if (point.X < x)
          {
            inList = !inList;
          }
        }
      }
      return inList;
    }
    /// <summary>
    /// Private subcontains method, to check two given list of polygones
    /// </summary>
    /// <param name="poly1">Polygone 1 to check</param>
    /// <param name="poly2">Polygone 2 to check</param>
    /// <returns>true, if are intersecting, otherwise false</returns>
    private static bool contains(IEnumerable<GPSData> poly1, IEnumerable<GPSData> poly2)
    {
      bool result = false;
      if (poly1.Count() < poly2.Count())
      {
        result = Polycontains(poly1, poly2);
      }
      else
      {
        result = Polycontains(poly2, poly1);
      }
      return result;
    }
    /// <summary>
    /// Helper method, to check the polygones if they are intersecting
    /// This method will calculate a direction vector and calculate the 
    /// cross point (See: http://de.wikipedia.org/wiki/Schnittpunkt#Schnittpunktermittlung)
    /// </summary>
    /// <param name="poly1">Polygone 1 to check</param>
    /// <param name="poly2">Polygone 2 to check</param>
    /// <returns>true, if intersecting, otherwise false</returns>
    private static bool Polycontains(IEnumerable<GPSData> poly1, IEnumerable<GPSData> poly2)
    {
      foreach (GPSData p in poly1)
      {
        if (contains(p, poly2))
        {
          return true;
        }
      }
      GPSData P11 = null;
      GPSData P12 = null;
      GPSData P21 = null;
      GPSData P22 = null;
      for (int i = 0; i < poly1.Count(); i++)
      {
        P11 = poly1.ElementAt(i);
        if (P11 == null) { break; }
        if (i < (poly1.Count() - 1))
        {
          P12 = poly1.ElementAt(i + 1);
        }
        else
        {
          P12 = poly1.ElementAt(0);
        }
        for (int j = 0; j < poly2.Count(); j++)
        {
          P21 = poly2.ElementAt(j);
          if (j < (poly2.Count() - 1))
          {
            P22 = poly2.ElementAt(j + 1);
          }
          else
          {
            P22 = poly2.ElementAt(0);
          }
          if (P11 != null && P12 != null && P21 != null && P22 != null)
          {
            double x1 = P11.Lon - P12.Lon;
            double x2 = P11.Lat - P12.Lat;
            if (x2 == 0)
            {
              break;
            }
            double m1 = x1 / x2;
            double c1 = P11.Lon - (m1 * P11.Lat);
            double x3 = P21.Lon - P22.Lon;
            double x4 = P21.Lat - P22.Lat;
            if (x4 == 0)
            {
              continue;
            }
            double m2 = x3 / x4;
            double c2 = P21.Lon - (m2 * P21.Lat);
            double det = m1 - m2;
            if (det == 0)
            {
              continue;
            }
            double SchnittLat = (c2 - c1) / det;
            double SchnittLon = ((m1 * c2) - (m2 * c1)) / det;

            if (SchnittLat > Math.Min(P11.Lat, P12.Lat) && SchnittLat < Math.Max(P11.Lat, P12.Lat) &&
                SchnittLat > Math.Min(P21.Lat, P22.Lat) && SchnittLat < Math.Max(P21.Lat, P22.Lat) &&
                SchnittLon > Math.Min(P11.Lon, P12.Lon) && SchnittLon < Math.Max(P11.Lon, P12.Lon) &&
                SchnittLon > Math.Min(P21.Lon, P22.Lon) && SchnittLon < Math.Max(P21.Lon, P22.Lon))
            {
              return true;
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Convex method, returns the given data unchanged
    /// </summary>
    /// <param name="data">GPS-Data list</param>
    /// <returns>The given GPS-Data list</returns>
    private static IEnumerable<GPSData> convex(IEnumerable<GPSData> data)
    {
      return data;
    }
    /// <summary>
    /// Additinal helper method
    /// </summary>
    /// <param name="pi">Start point of the line</param>
    /// <param name="pj">End point of the line</param>
    /// <param name="pk">Point to check</param>
    /// <returns>Cross product of (pk - pi) and (pj - pi)</returns>
    private static double direction(GPSData pi, GPSData pj, GPSData pk)
    {
      double det = cross(pk - pi, pj - pi);
      return det;
    }
    /// <summary>
    /// Additinal helper method
    /// </summary>
    /// <param name="pi">Start point of the line</param>
    /// <param name="pj">End point of the line</param>
    /// <param name="pk">Point to check</param>
    /// <returns>true, if pk lies within the bounding box of pi and pj</returns>
    private static bool tangents(GPSData pi, GPSData pj, GPSData pk)
    {
      double lmin = Math.Min(pi.Lat, pj.Lat);
      double lmax = Math.Max(pi.Lat, pj.Lat);
      double bmin = Math.Min(pi.Lon, pj.Lon);
      double bmax = Math.Max(pi.Lon, pj.Lon);
      if (lmin <= pk.Lat && lmax >= pk.Lat && bmin <= pk.Lon && bmax >= pk.Lon)
      {
        return true;
      }
      return false;
    }
    // Addition of Coordinates
    /// <summary>
    /// Addition of two coordinates
    /// </summary>
    /// <param name="gps1">first GPS-Data</param>
    /// <param name="gps2">second GPS-Data</param>
    /// <returns>GPS-Data added gps1 and gps2</returns>
    public static GPSData operator +(GPSData gps1, GPSData gps2)
    {
      double x = gps1.Lon + gps2.Lon;
      double y = gps1.Lat + gps2.Lat;
      double z = gps1.Alt + gps2.Alt;
      return new GPSData(y, x, z);
    }
    // Subtraction of Coordinates
    /// <summary>
    /// Subtraction of two coordinates
    /// </summary>
    /// <param name="gps1">first GPS-Data</param>
    /// <param name="gps2">second GPS-Data</param>
    /// <returns>GPS-Data gps2 subtracted from gps1</returns>
    public static GPSData operator -(GPSData gps1, GPSData gps2)
    {
      double x = gps1.Lon - gps2.Lon;
      double y = gps1.Lat - gps2.Lat;
      double z = gps1.Alt + gps2.Alt;
      return new GPSData(y, x, z);
    }
    // Multiplication of Coordinates
    /// <summary>
    /// Multiplies two coordinates
    /// </summary>
    /// <param name="c1">GPS-Data to multiply</param>
    /// <param name="c2">GPS-Data to multiply</param>
    /// <returns>GPS-Data multiplied c1 with c2</returns>
    public static GPSData operator *(GPSData c1, GPSData c2)
    {
      return new GPSData()
      {
        Alt = c1.Alt * c2.Alt,
        Lat = c1.Lat * c2.Lat,
        Lon = c1.Lon * c2.Lon
      };
    }
    // Division of coordinates
    /// <summary>
    /// Division of two coordinates
    /// </summary>
    /// <param name="c1">GPS-Data to divide</param>
    /// <param name="c2">GPS-Data to divide by</param>
    /// <returns>GPS-Data divided by c1 with c2</returns>
    public static GPSData operator /(GPSData c1, GPSData c2)
    {
      GPSData returnValue = new GPSData();
      if (c2.Alt != 0)
      {
        returnValue.Alt = c1.Alt / c2.Alt;
      }
      if (c2.Lat != 0)
      {
        returnValue.Lat = c1.Lat / c2.Lat;
      }
      if (c2.Lon != 0)
      {
        returnValue.Lon = c1.Lon / c2.Lon;
      }
      return returnValue;
    }
    // Comparison of Coordinates
    /// <summary>
    /// Equality operator
    /// </summary>
    /// <param name="c1">GPS-Data</param>
    /// <param name="c2">compare value</param>
    /// <returns>true, if equal</returns>
    public static bool operator ==(GPSData c1, double c2)
    {
      if (c1.Alt != c2)
      {
        return false;
      }
      if (c1.Lat != c2)
      {
        return false;
      }
      if (c1.Lon != c2)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// unEquality operator
    /// </summary>
    /// <param name="c1">GPS-Data</param>
    /// <param name="c2">compare value</param>
    /// <returns>true, if unequal</returns>
    public static bool operator !=(GPSData c1, double c2)
    {
      if (c1.Alt != c2)
      {
        return true;
      }
      if (c1.Lat != c2)
      {
        return true;
      }
      if (c1.Lon != c2)
      {
        return true;
      }
      return false;
    }
    /// <summary>
    /// Smaller operator
    /// </summary>
    /// <param name="c1">GPS-Data</param>
    /// <param name="c2">compare value</param>
    /// <returns>true, if smaller</returns>
    public static bool operator <(GPSData c1, double c2)
    {
      if (c1.Alt >= c2)
      {
        return false;
      }
      if (c1.Lat >= c2)
      {
        return false;
      }
      if (c1.Lon >= c2)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Greater Operator
    /// </summary>
    /// <param name="c1">GPS-Data</param>
    /// <param name="c2">compare value</param>
    /// <returns>true, if greater</returns>
    public static bool operator >(GPSData c1, double c2)
    {
      if (c1.Alt <= c2)
      {
        return false;
      }
      if (c1.Lat <= c2)
      {
        return false;
      }
      if (c1.Lon <= c2)
      {
        return false;
      }
      return true;
    }
    // Because of Compiler Warnings
    /// <summary>
    /// Overriding the equal method
    /// </summary>
    /// <param name="o">Object to compare</param>
    /// <returns>true, if the same, otherwise false</returns>
    public override bool Equals(object o)
    {
      if ((object)o == null || o.GetType() != this.GetType())
      {
        return false;
      }
      if (o.GetHashCode() == this.GetHashCode())
      {
        return true;
      }
      return false;
    }
    // Cross product of coordinates
    /// <summary>
    /// Cross-product of two coordinates
    /// </summary>
    /// <param name="c1">GPS-Data</param>
    /// <param name="c2">GPS-Data</param>
    /// <returns>Cross product of c1 and c2</returns>
    public static double cross(GPSData c1, GPSData c2)
    {
      return (c1.Lat * c2.Lon) - (c2.Lat * c1.Lon);
    }
    /// <summary>
    /// True if this position lies west of the other one
    /// </summary>
    public bool isWestOf(GPSData other)
    {
      return Lon < other.Lon;
    }
    #region Conctructors
    /// <summary>
    /// Default constructor
    /// </summary>
    public GPSData() 
    { 
      Lat = 0.0; 
      Lon = 0.0; 
      Alt = 0.0; 
    }
    /// <summary>
    /// Constructor with Gps-Coordinates as input
    /// </summary>
    /// <param name="la">Latitude in DD</param>
    /// <param name="lo">Longitude in DD</param>
    /// <param name="al">Altitude in m</param>
    public GPSData(double la, double lo, double al)
    {
      Lat = la;
      Lon = lo;
      Alt = al;
    }
    /// <summary>
    /// Constructor with a search-string as input
    /// </summary>
    /// <param name="data">Search-String</param>
    public GPSData(string data)
    {
      string[] values = data.Split(',');
      if (values.Length >= 2)
      {
        this.m_longitude = StringToDouble(values[0]);
        this.m_latitude = StringToDouble(values[1]);
        this.m_altitude = 0.0;
      }
      if (values.Length == 3)
      {
        this.m_altitude = StringToDouble(values[2]);
      }
    }
    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="data">GPSData to copy</param>
    public GPSData(GPSData data) 
    {
      this.Lat = data.Lat;
      this.Lon = data.Lon;
      this.Alt = data.Alt;
    }
    #endregion
    #region Member
    private double m_latitude;
    private double m_longitude;
    private double m_altitude;
    /// <summary>
    /// Latitude member
    /// </summary>
    public double Lat
    {
      get { return this.m_latitude; }
      set { this.m_latitude = value; }
    }
    /// <summary>
    /// Longitude Member
    /// </summary>
    public double Lon
    {
      get { return this.m_longitude; }
      set { this.m_longitude = value; }
    }
    /// <summary>
    /// Altitude Member
    /// </summary>
    public double Alt
    {
      get { return this.m_altitude; }
      set
      {
        if (value > 0.0)
        {
          this.m_altitude = value;
        }
        else
        {
          this.m_altitude = 0.0;
        }
      }
    }
    /// <summary>
    /// X-position of Member
    /// </summary>
    public double X
    {
      get { return Lon; }
    }
    /// <summary>
    /// Y-position of Member
    /// </summary>
    public double Y
    {
      get { return Lat; }
    }
    #endregion
    // --- Gps Data from Kml
    /// <summary>
    /// Convert Gps-Data to a valid kml string
    /// </summary>
    /// <returns>Kml string, representing the GPS-Data</returns>
    public string ToKmlString()
    {
      return toKmlString();
    }
    /// <summary>
    /// Parsing the Gps-Data to a kml string
    /// </summary>
    /// <returns>Kml string, representing the GPS-Data</returns>
    public string toKmlString()
    {
      StringBuilder data = new StringBuilder();
      if (m_longitude == 0.0)
      {
        data.Append("0.0");
      }
      else
      {
        data.Append(m_longitude.ToString("#.##########################", CultureInfo.GetCultureInfo("en-US").NumberFormat));
      }
      data.Append(',');
      if (m_latitude == 0.0)
      {
        data.Append("0.0");
      }
      else
      {
        data.Append(m_latitude.ToString("#.##########################", CultureInfo.GetCultureInfo("en-US").NumberFormat));
      }
      data.Append(',');
      if (m_altitude == 0.0)
      {
        data.Append("0.0");
      }
      else
      {
        data.Append(m_altitude.ToString("#.##########################", CultureInfo.GetCultureInfo("en-US").NumberFormat));
      }
      data.Append(' ');
      return data.ToString();
    }


    #region Gps Data from DB   

    /// <summary>
    /// Converts the GpsData to a string
    /// to be sorted to the database
    /// </summary>
    /// <returns>gps data, as string</returns>
    public string ConvertToString()
    {
      return toKmlString();
    }
    #endregion
    /// <summary>
    /// Private StringToDouble converter
    /// </summary>
    /// <param name="str">string to found out the conversion for double</param>
    /// <returns>double, converted</returns>
    private double StringToDouble(string str)
    {
      double retVal = 0.0;
      bool neg = false;

      str = str.Trim(new char[] { '<', '>', ';', ':', '|', '#', ' ', '\t', '\r', '\n' });
      if (str.Contains("-"))
      {
        neg = true;
        str = str.Trim('-');
      }
      bool succeed = Double.TryParse(str, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.GetCultureInfo("en-US").NumberFormat, out retVal);
      if (!succeed)
      {
        retVal = 0.0;
      }
      if (neg)
      {
        return retVal * (-1.0);
      }
      return retVal;
    }
  }
}
