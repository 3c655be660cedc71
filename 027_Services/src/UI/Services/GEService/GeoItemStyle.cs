using System;
using System.Linq;
using System.Xml;

#if SIGUARD_UI
namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
    public class GeoItemStyle : IxGeoItemStyle
    {



        public XmlDocument m_StyleElement = new XmlDocument();
        private string m_id = "";
        private string m_name = "";

        public GeoItemStyle(string id, string name, XmlElement styleElement)
        {
            m_id = id;
            m_name = name;

            XmlElement parent = m_StyleElement.CreateElement("Style");
            parent.SetAttribute("id", m_id);
            m_StyleElement.AppendChild(parent);

            //child styles from styleElement
            foreach (XmlNode node in styleElement.ChildNodes)
            {
                
                if (node != null && XmlNodeType.Element == node.NodeType)
                {
                    XmlNode child =  m_StyleElement.ImportNode(node, true);
                    parent.AppendChild(child);
                }
            }


        }




        #region IxGeoItemStyle Members

        public IxGeoItemStyle Clone()
        {
            XmlElement element = null;
            XmlNodeList nodeList = m_StyleElement.GetElementsByTagName("Style");
            if (nodeList.Count > 0 && XmlNodeType.Element == nodeList[0].NodeType)
            {
                element = ((XmlElement)nodeList[0]);
            }

            GeoItemStyle style = new GeoItemStyle(this.m_id, this.m_name, element);

            return style;
        }

        public virtual bool OnMeasurementUpdate(double value)
        {
            return false;
        }

        public bool OnMeasurementUpdate(long value)
        {
            return OnMeasurementUpdate((double)value);
        }

        public bool OnMeasurementUpdate(bool value)
        {
            return OnMeasurementUpdate(Convert.ToDouble(value));
        }

        public bool OnMeasurementUpdate(int value)
        {
            return OnMeasurementUpdate((double)value);
        }

        public System.Xml.XmlElement createFixStyle(System.Xml.XmlDocument xmlDoc)
        {
            XmlElement element = xmlDoc.CreateElement("Style");

            foreach (XmlNode node in m_StyleElement.ChildNodes)
            {
                if (XmlNodeType.Element == node.NodeType
                    && "Style" == node.Name)
                {
                    element = (XmlElement)xmlDoc.ImportNode(node, true);                    
                }
            }

      
            return element;
        }

        public System.Xml.XmlElement createStyleNode(System.Xml.XmlDocument xmlDoc)
        {
            XmlElement element = xmlDoc.CreateElement("Style");

            foreach (XmlNode node in m_StyleElement.ChildNodes)
            {
                if (XmlNodeType.Element == node.NodeType
                    && "Style" == node.Name)
                {
                    element = (XmlElement)xmlDoc.ImportNode(node, true);
                }
            }


            return element;
        }

        public System.Xml.XmlElement updateStyleNode(System.Xml.XmlDocument xmlDoc)
        {
            XmlElement element = xmlDoc.CreateElement("Style");

            XmlNodeList nodeList = m_StyleElement.GetElementsByTagName("Style");
            foreach (XmlNode node in nodeList)
            {        
                if (XmlNodeType.Element == node.NodeType)
                {               
                    element = (XmlElement)xmlDoc.ImportNode(node, true);

                    element.RemoveAttribute("id");
                    element.SetAttribute("targetId", m_id);
                }
                break;
            }

            return element;
        }



        #endregion

        public bool hasMeasurement(long MeasurementId)
        {
            return false;
        }

        public string Id
        {
            get { return m_id; }
        }

        public string StandardIconPath
        {
            get
            {
                if (m_StyleElement != null)
                {
                    XmlNodeList list = m_StyleElement.GetElementsByTagName("href");

                    if (list.Count > 0)
                    {
                        return list[0].InnerText;
                    }
                }
                return "";
            }
        }
    }
}
