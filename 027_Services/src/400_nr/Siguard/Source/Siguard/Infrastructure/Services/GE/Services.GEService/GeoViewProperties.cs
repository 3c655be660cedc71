/*
 * Holds the settings of one geo view on top of the inherited item properties: a push flag, a
 * child-list flag, a threaded flag, a base href and a network link file name. The NetworkLink
 * setter makes the stored name end in .kml, and Href joins the base with that name, so callers get
 * the full address from a single property.
 */
using System;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    [Serializable]
    public class GeoViewProperties : GeoItemProperties, IxGeoViewProperties
    {
        #region Private Variables
        private string      _NetworkLink;
        private bool        _isPushing;
        private bool        _showChildren;
        /// <summary>
        /// Threaded starts as true, while the default constructor leaves the other flags false and
        /// the link null.
        /// </summary>
        private bool        _threaded = true;
        private string      _href = "";
        #endregion


        public GeoViewProperties() { }

        public GeoViewProperties(IxGeoViewProperties properties)
            : base(properties)
        {         
            this._isPushing = properties.Pushing;
            this._showChildren = properties.ShowChildrenList;
            // Reading Href on another GeoViewProperties would return base plus link, and the link
            // is copied again on the next line, so the raw base field is read instead to avoid
            // doubling the file name.
            this._href = (properties is GeoViewProperties) ? ((GeoViewProperties)properties)._href : properties.Href;
            this._NetworkLink = properties.NetworkLink;
            this._threaded = properties.Threaded;
        }

        #region IxGeoViewProperties Members

        public virtual bool Pushing
        {
            get { return this._isPushing; }
            set { this._isPushing = value; }
        }

        public virtual bool ShowChildrenList
        {
            get { return this._showChildren; }
            set { this._showChildren = value; }
        }

        public virtual string Href
        {
            get 
            {
                // Example: base "files/" and link "view.kml" give "files/view.kml"; before any
                // link is set the link is null and the result is just the base.
                return this._href + _NetworkLink; 
            }
            set { this._href = value; }
        }

        public virtual string NetworkLink
        {
            get { return this._NetworkLink; }
            set 
            {
                // Example: "a.kml" is kept, "a." becomes "a.kml" and "a" becomes "a.kml".
                if (value.EndsWith(".kml",StringComparison.CurrentCulture))
                {
                    this._NetworkLink = value;
                }
                else
                {
                    if (value.EndsWith(".", StringComparison.CurrentCulture))
                    {
                        this._NetworkLink = value + "kml";
                    }
                    else
                    {
                        this._NetworkLink = value + ".kml";
                    }
                }
            }
        }

        public bool Threaded
        {
            get { return _threaded; }
            set { _threaded = value; }
        }

        #endregion
    }
}
