/*
 * Turns XML configuration elements for geo items into style and reference objects. The reading
 * helpers walk child elements and their attributes by name: a StyleSets element yields plain
 * styles and state styles, each State under a state style becomes an interval element with lower
 * and upper bounds, Measurement children become style references keyed by channel, and a geometry
 * element is flattened into a name/value table. Attributes with other names are ignored, and
 * missing ones keep defaults such as empty ids and zero bounds.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Step-into in a debugger passes over this class's methods.
    /// </summary>
    [DebuggerStepThrough]
    public class GeoXmlHandler
    {
        #region XML Writing

        public XmlDocument CreateGeoFile(List<IxGeoViewProperties> GeoViews, List<IxGeoItemProperties> GeoItems, List<IxGeoItemType> GeoItemTypes, Dictionary<string, bool> GoogleLayers, GeoWebServerData WebServerData)
        {
            XmlDocument xDoc = new XmlDocument();

            return xDoc;
        }

        private XmlElement createDocument(XmlDocument xmlDoc)
        {
            XmlElement xmlEl = xmlDoc.CreateElement("");

            return xmlEl;
        }

        private XmlElement createWebserverData(XmlDocument xmlDoc, GeoWebServerData data)
        {
            XmlElement xmlEl = xmlDoc.CreateElement("");

            return xmlEl;
        }

        private XmlElement createGoogleLayer(XmlDocument xmlDoc, Dictionary<string, bool> GoogleLayer)
        {

            XmlElement xmlEl = xmlDoc.CreateElement("");

            return xmlEl;
        }

        private XmlElement createGeoItemTypes(XmlDocument xmlDoc, Dictionary<string, IxGeoItemType> GeoItemTypes)
        {

            XmlElement xmlEl = xmlDoc.CreateElement("");

            return xmlEl;
        }

        private XmlElement createGeoItems(XmlDocument xmlDoc, Dictionary<string, IxGeoItem> GeoItems)
        {
            XmlElement xmlEl = xmlDoc.CreateElement("");

            return xmlEl;
        }

        private XmlElement createGeoViews(XmlDocument xmlDoc, Dictionary<string, IxGeoView> GeoViews)
        {
            XmlElement xmlEl = xmlDoc.CreateElement("");

            return xmlEl;
        }
        #endregion

        #region XML Reading
        public void LoadGeoFile(XmlDocument xmlDoc, List<IxGeoItemProperties> GeoItems, List<IxGeoViewProperties> GeoViews, List<IxGeoItemTypeProperties> GeoItemTypes, Dictionary<string, bool> GoogleLayers, GeoWebServerData WebServerData)
        {

        }

        private List<IxGeoItemProperties> extractGeoItems(XmlDocument xmlDoc)
        {
            List<IxGeoItemProperties> retValue = new List<IxGeoItemProperties>();
            
            return retValue;
        }

        private List<IxGeoItemTypeProperties> extractGeoItemTypes(XmlDocument xmlDoc)
        {
            List<IxGeoItemTypeProperties> retValue = new List<IxGeoItemTypeProperties>();

            return retValue;
        }

        /// <summary>
        /// Each Measurement child element becomes one GeoStyleReference; comments, text and
        /// elements with other names are skipped. Example: Measurement with GeoStyleId "s1" and
        /// ChannelId "42" gives StyleId s1 and ChannelId 42.
        /// </summary>
        private IEnumerable<GeoStyleReference> xExtractMeasuremenMatching(XmlElement MeasuremntReferences)
        {
            List<GeoStyleReference> retValue = new List<GeoStyleReference>();
            foreach (XmlNode node in MeasuremntReferences.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element &&
                    node.Name == "Measurement")
                {
                    GeoStyleReference measRef = new GeoStyleReference();
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        if(node.Attributes[i].Name == "GeoStyleId")
                        {
                            measRef.StyleId = node.Attributes[i].Value;
                        }
                        else if (node.Attributes[i].Name == "ChannelDataType")
                        {
                            measRef.ValueType = measRef.ConvertToValueType(node.Attributes[i].Value);
                        }
                        else if (node.Attributes[i].Name == "ChannelId")
                        {
                            // Parsed with the en-US number format so the result does not depend on
                            // the machine culture; text that is not a whole number throws, and
                            // nothing in this method catches it.
                            measRef.ChannelId = System.Convert.ToInt64(node.Attributes[i].Value, CultureInfo.GetCultureInfo("en-US").NumberFormat);
                        }
                    }
                    // A Measurement with no matching attributes is still added, carrying the
                    // defaults of GeoStyleReference.
                    retValue.Add(measRef);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Builds the list in document order; if an exception occurs during the walk it is caught,
        /// and the styles gathered so far are returned.
        /// </summary>
        private IEnumerable<IxGeoItemStyle> xExtractGeoStyles(XmlElement StyleSets)
        {
            List<IxGeoItemStyle> retValue = new List<IxGeoItemStyle>();
            try
            {
                if (StyleSets == null || StyleSets.Name != "StyleSets")
                {
                    return retValue;
                }

                foreach (XmlNode node in StyleSets.ChildNodes)
                {
                    if (node != null && node.NodeType == XmlNodeType.Element)
                    {
                        switch (node.Name)
                        {
                            // A plain style is built from its id, its name and the element itself;
                            // a missing id or name stays empty.
                            case "Style":
                                string id = "";
                                string name = "";

                                for (int i = 0; i < node.Attributes.Count; i++)
                                {
                                    if (node.Attributes[i].Name == "id")
                                    {
                                        id = node.Attributes[i].Value;
                                    }
                                    else if (node.Attributes[i].Name == "name")
                                    {
                                        name = node.Attributes[i].Value;
                                    }
                                }
                            
                                GeoItemStyle style = new GeoItemStyle(id, name, (XmlElement)node);
                                retValue.Add(style);
                                break;
                            case "StateStyle":
                                // State styles are parsed by their own helper, and a null result
                                // is not added.
                                GeoItemStyle_State stateStyle = xExtractStateStyle((XmlElement)node);
                                if (stateStyle != null)
                                {
                                    retValue.Add(stateStyle);
                                }
                                break;
                            case "DynamicColor":
                            case "DynamicSize":
                            case "DynamicTransparency":
                            case "DynamicHeight":
                            case "DynamicHeading":
                            case "DynamicPosition":
                            case "DynamicGeometry":
                                break;
                        }
                    }
                }

            }
            catch (XmlException xe)
            {
                string msg = xe.Message;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Reads id and DefaultState from the attributes, turns every State element into an
        /// interval element and wraps them all in one GeoItemStyle_State. GetElementsByTagName
        /// finds State elements at any depth, not only direct children.
        /// </summary>
        private GeoItemStyle_State xExtractStateStyle(XmlElement StateStyle)
        {
            List<GeoItemStyle_StateElement> States = new List<GeoItemStyle_StateElement>();
            string id = "";
            string defaultState = "";

            for (int i = 0; i < StateStyle.Attributes.Count; i++)
            {
                if (StateStyle.Attributes[i].Name == "id")
                {
                    id = StateStyle.Attributes[i].Value;
                }
                else if (StateStyle.Attributes[i].Name == "name")
                {
                    string name = StateStyle.Attributes[i].Value;
                }
                else if (StateStyle.Attributes[i].Name == "MeasurementType")
                {
                    string measurementType = StateStyle.Attributes[i].Value;
                }
                else if (StateStyle.Attributes[i].Name == "DefaultState")
                {
                    defaultState = StateStyle.Attributes[i].Value;
                }
            }

            XmlNodeList stateList = StateStyle.GetElementsByTagName("State");

            foreach (XmlNode node in stateList)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "State")
                {
                    GeoItemStyle_StateElement tmp = xExtractStateStyleElement((XmlElement)node);
                    if (tmp != null)
                    {
                        States.Add(tmp);
                    }
                }
            }

            GeoItemStyle_State retValue = new GeoItemStyle_State(id, States, defaultState);

            return retValue;
        }


        /// <summary>
        /// Builds one interval from a State element. Bounds default to 0, and each end is included
        /// unless its attribute reads false in any letter case; any other text counts as true.
        /// Example: MinValue "10.5", MaxValue "20" and MinInIntervall "False" give a lower bound of
        /// 10.5 that is excluded and an upper bound of 20 that is included.
        /// </summary>
        private GeoItemStyle_StateElement xExtractStateStyleElement(XmlElement StateStyle)
        {
            string id = "";
            double maxValue = 0;
            double minValue = 0;
            bool MinIn = true;
            bool MaxIn = true;

            for (int i = 0; i < StateStyle.Attributes.Count; i++)
            {
                if (StateStyle.Attributes[i].Name == "id")
                {
                    id = StateStyle.Attributes[i].Value;
                }
                if (StateStyle.Attributes[i].Name == "MaxValue")
                {
                    string tmp = StateStyle.Attributes[i].Value;
                    // The invariant culture makes the dot the decimal separator; text that fails
                    // to parse, such as "10,5", leaves the bound at 0 because TryParse writes 0 on
                    // failure.
                    double.TryParse(tmp, NumberStyles.Float, CultureInfo.InvariantCulture, out maxValue);
                }
                else if (StateStyle.Attributes[i].Name == "MinValue")
                {
                    string tmp = StateStyle.Attributes[i].Value;
                    double.TryParse(tmp, NumberStyles.Float, CultureInfo.InvariantCulture, out minValue);
                }
                else if (StateStyle.Attributes[i].Name == "MinInIntervall")
                {
                    string tmp = StateStyle.Attributes[i].Value;
                    if (tmp.ToLower() == "false")
                    {
                        MinIn = false;
                    }
                    else
                    {
                        MinIn = true;
                    }
                }
                else if (StateStyle.Attributes[i].Name == "MaxInIntervall")
                {
                    string tmp = StateStyle.Attributes[i].Value;
                    if (tmp.ToLower() == "false")
                    {
                        MaxIn = false;
                    }
                    else
                    {
                        MaxIn = true;
                    }
                }
            }


            GeoItemStyle_StateElement retvalue = new GeoItemStyle_StateElement(id, maxValue, MaxIn, minValue, MinIn, StateStyle);

                

            return retvalue;
        }

        /// <summary>
        /// Flattens a geometry element: each element child stores its own name under the key
        /// Geometry and each of its attributes under the attribute's name. Example: a Point child
        /// with lat "1" and lon "2" gives Geometry=Point, lat=1, lon=2. Hashtable.Add throws
        /// ArgumentException on a duplicate key, so a second element child, or an attribute named
        /// Geometry, ends the call with that exception.
        /// </summary>
        private Hashtable xExtractGeometryProperties(XmlElement Geometry)
        {
            Hashtable retValue = new Hashtable();
            foreach (XmlNode node in Geometry.ChildNodes)
            {
                if (node != null && node.NodeType == XmlNodeType.Element)
                {
                    retValue.Add("Geometry", node.Name);
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        retValue.Add(node.Attributes[i].Name, node.Attributes[i].Value);
                    }
                }
            }
            return retValue;
        }
        #endregion
    }
}
