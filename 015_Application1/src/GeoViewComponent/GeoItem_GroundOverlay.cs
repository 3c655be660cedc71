/*
 * Produces KML for a ground overlay. create takes its element from createGroundOverlay. update
 * builds a fresh GroundOverlay element aimed at the existing one through a targetId, and adds a
 * child only for the parts whose change check is true. delete, hide and show use the base
 * placemark helpers. The constructor reads an optional picture reference from the geometry
 * properties. Unlike the sibling items, it does not set MaxCoordinates.
 */
using System;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItem_GroundOverlay : GeoItem
    {

        

        /// <summary>
        /// Stays empty unless the geometry properties contain a "Picture" key.
        /// </summary>
        private System.String m_PictureHref = "";

       
        public GeoItem_GroundOverlay(IxGeoItemProperties prop, IxGeoItemType ItemType)
            : base(prop, ItemType)
        {
            // Reads the base field _properties rather than the prop argument.
            if (_properties.GeometryProperties.ContainsKey("Picture"))
            {
                m_PictureHref  = _properties.GeometryProperties["Picture"];
            }  
        }

        public override eGeoItemSubType SubType
        {
            get { return eGeoItemSubType.Overlay; }
        }


        public override XmlElement build(XmlDocument kmlDoc)
        {
            XmlElement result = create(kmlDoc);

            return result;
        }

        public override XmlElement create(XmlDocument kmlDoc)
        {
          

            // Cleared first so an exception in createGroundOverlay leaves the item not valid.
            _valid = false;

            XmlElement kmlOverlay = createGroundOverlay(kmlDoc);

            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlOverlay;
        }


        /// <summary>
        /// This method never checks _created, so it always yields a partial element, never a full
        /// build.
        /// </summary>
        public override XmlElement update(XmlDocument kmlDoc)
        {

            _valid = false;

            XmlElement kmlElement = kmlDoc.CreateElement("GroundOverlay");
            // For example, an Id of 7 gives the target "SiguardElement7".
            kmlElement.SetAttribute("targetId", "SiguardElement" + _properties.Id); //Id is mandatory to overwrite existing overlay

            if (hasDescriptionChanged())
            {
                XmlElement kmlDescription = createDescription(kmlDoc);
                kmlElement.AppendChild(kmlDescription);
            }

            // The snippet is gated on the description check, so the description and the snippet
            // are either both added or both left out.
            if (hasDescriptionChanged())
            {
                XmlElement kmlSnippet = createSnippet(kmlDoc);
                kmlElement.AppendChild(kmlSnippet);
            }

            

            // LookAt and Region are each added only on a geometry change and only when their
            // builder returns a non-null element.
            if (hasGeometryChanged())
            {
                XmlElement kmlLookAt = createLookAt(kmlDoc);
                if (kmlLookAt != null)
                {
                    kmlElement.AppendChild(kmlLookAt);
                }
            }

            if (hasGeometryChanged())
            {
                XmlElement kmlRegion = createRegion(kmlDoc);
                if (kmlRegion != null)
                {
                    kmlElement.AppendChild(kmlRegion);
                }
            }


            // Unlike in the placemark-based items, the style is appended without checking whether
            // it has any text.
            if (hasStyleChanged())
            {
                XmlElement kmlStyle = createStyle(kmlDoc);
                kmlElement.AppendChild(kmlStyle);
            }

            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = true;

            return kmlElement;
        }

        public override XmlElement delete(XmlDocument kmlDoc)
        {
            _valid = false;

            XmlElement kmlPlacemark = deletePlacemark(kmlDoc);

            _LastUpdate = DateTime.Now;
            _valid = true;
            _created = false;

            return kmlPlacemark;
        }


        public override XmlElement hide(XmlDocument kmlDoc)
        {
            _hidden = true;
            return updateVisibilityPlacemark(kmlDoc);
        }

        public override XmlElement show(XmlDocument kmlDoc)
        {
            _hidden = false;
            return updateVisibilityPlacemark(kmlDoc);
        }


        /// <summary>
        /// Builds one LineString holding the item's coordinates as createCoordinates returns them,
        /// with extrude 0, tessellate 1 and clampToGround.
        /// </summary>
        protected XmlElement createLine(XmlDocument kmlDoc)
        {

            XmlElement kmlLine = kmlDoc.CreateElement("LineString");
            XmlElement kmlLineExtrude = kmlDoc.CreateElement("extrude");
            kmlLineExtrude.InnerText = "0";
            kmlLine.AppendChild(kmlLineExtrude);
            XmlElement kmlLineTessellate = kmlDoc.CreateElement("tessellate");
            kmlLineTessellate.InnerText = "1";
            kmlLine.AppendChild(kmlLineTessellate);
            XmlElement kmlLineAltitudeMode = kmlDoc.CreateElement("altitudeMode");
            kmlLineAltitudeMode.InnerText = "clampToGround";
            kmlLine.AppendChild(kmlLineAltitudeMode);
            XmlElement kmlCoordinates = createCoordinates(kmlDoc);
            kmlLine.AppendChild(kmlCoordinates);
            return kmlLine;
        }
    }
}
