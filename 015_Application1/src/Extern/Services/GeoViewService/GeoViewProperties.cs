/*
 * Keeps the settings of one geo view node on top of the inherited item properties: a push flag, a
 * child-list flag, a raw href and a network link name. It also keeps two maps from an order number
 * to an id, one for child items and one for subviews. The NetworkLink setter always stores a name
 * ending in ".kml", and Href joins the raw href and that name when read. Validate reads the
 * inherited fields and these two maps to report missing ids, names, content or link names.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System.Collections.Generic;
    using System.Linq;

    using Interfaces;

    using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

    public class GeoViewProperties : GeoItemProperties,
                                     IxGeoViewProperties
    {
        #region Fields

        /// <summary>
        /// Starts empty rather than null, so Href returns just the network link until a raw href is
        /// assigned.
        /// </summary>
        private string _href = string.Empty;
        /// <summary>
        /// Null means the node has no network link, and Validate accepts that. An empty string is
        /// reported as an error.
        /// </summary>
        private string _NetworkLink;
        private bool _isPushing;
        private bool _showChildren;
        #endregion Fields

        #region Constructors and Destructors

        public GeoViewProperties()
        {
        }

        /// <summary>
        /// Copies the inherited part through the base constructor, then the flags, raw href and
        /// link name of this class.
        /// </summary>
        public GeoViewProperties(IxGeoViewProperties properties)
            : base(properties)
        {
            this._isPushing = properties.Pushing;
            this._showChildren = properties.ShowChildrenList;
            GeoViewProperties other = properties as GeoViewProperties;
            // The raw field is read from another GeoViewProperties because its Href getter already
            // appends the link. With "base/" and "a.kml", copying Href would store "base/a.kml" as
            // the raw part, and the copy would then return "base/a.kmla.kml".
            this._href = other != null ? other._href : properties.Href;
            // Assigned to the field directly, so the setter's ".kml" handling is skipped and a
            // null link stays null.
            this._NetworkLink = properties.NetworkLink;
        }

        #endregion Constructors and Destructors

        #region Public Properties

        public virtual bool Pushing
        {
            get
            {
                return this._isPushing;
            }

            set
            {
                this._isPushing = value;
            }
        }

        public virtual bool ShowChildrenList
        {
            get
            {
                return this._showChildren;
            }

            set
            {
                this._showChildren = value;
            }
        }

        /// <summary>
        /// The node names "GoogleRoot" and "root" skip every check and yield an empty list.
        /// Otherwise each problem found adds one entry: an error for an empty id or name, a warning
        /// when there are neither subviews nor items, and an error for an empty link name.
        /// </summary>
        public override List<ValidationInfo> Validate()
        {
            List<ValidationInfo> result = new List<ValidationInfo>();
            if (this._name == "GoogleRoot")
            {
                return result;
            }

            if (this._name == "root")
            {
                return result;
            }

            if (this._id.Length == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Error, eValidationTopic.eGraphics, "No Id on Graphics Element"));
            }

            if (this._name.Length == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Error, 
                        eValidationTopic.eGraphics, 
                        "No Name on Graphics Element with Id: " + this._id));
            }

            if (this._subviews.Count == 0 && this._items.Count == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Warning, 
                        eValidationTopic.eGraphics, 
                        "Graphic Element '" + this._name + "' has no items to be displayed"));
            }

            if (this._NetworkLink != null && this._NetworkLink.Length == 0)
            {
                result.Add(
                    new ValidationInfo(
                        eValidationMsgType.Error, 
                        eValidationTopic.eGraphics, 
                        "Graphic Element '" + this._name + "' has no NetworkLinkName"));
            }

            return result;
        }

        /// <summary>
        /// The setter stores only the raw part, so a value read here and assigned back has the link
        /// inside the raw part as well.
        /// </summary>
        public virtual string Href
        {
            get
            {
                return this._href + this._NetworkLink;
            } // for backward compatibility and elements with network links
            set
            {
                this._href = value;
            }
        }

        public virtual string NetworkLink
        {
            get
            {
                return this._NetworkLink;
            }

            set
            {
                // Normalizes the name to the ".kml" extension: "site.kml" is kept, "site." becomes
                // "site.kml", and "site" or "" becomes "site.kml" or ".kml". A null value throws
                // at EndsWith.
                if (value.EndsWith(".kml"))
                {
                    this._NetworkLink = value;
                }
                else if (value.EndsWith("."))
                {
                    this._NetworkLink = value + "kml";
                }
                else
                {
                    this._NetworkLink = value + ".kml";
                }
            }
        }
        /// <summary>
        /// An order of -1 appends after the highest key, or uses key 1 on an empty map. An order
        /// that is already taken also falls back to the highest key plus one. With keys {1,2,5},
        /// addChild(2,"x") uses 6 and addChild(3,"y") uses 3. The same id may sit under several
        /// keys.
        /// </summary>
        public void addChild(int order, string Id)
        {
            if (order == -1)
            {
                if (this.items.Keys.Count == 0)
                {
                    this.items.Add(1, Id);
                }
                else
                {
                    this.items.Add(this.items.Keys.Max() + 1, Id);
                }
            }
            else
            {
                if (this.items.ContainsKey(order))
                {
                    this.items.Add(this.items.Keys.Max() + 1, Id);
                }
                else
                {
                    this.items.Add(order, Id);
                }
            }
        }

        public void removeChild(string Id)
        {
            if (this.items.ContainsValue(Id))
            {
                foreach (KeyValuePair<int, string> child in this.items)
                {
                    if (child.Value == Id)
                    {
                        // Leaving the loop right after Remove is required, because going on would
                        // enumerate a changed collection. Only the first entry found with this id
                        // is removed.
                        this.items.Remove(child.Key);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Chooses keys for the subview map with the same rules as addChild.
        /// </summary>
        public void addSubview(int order, string Id)
        {
            if (order == -1)
            {
                if (this.subviews.Keys.Count == 0)
                {
                    this.subviews.Add(1, Id);
                }
                else
                {
                    this.subviews.Add(this.subviews.Keys.Max() + 1, Id);
                }
            }
            else
            {
                if (this.subviews.ContainsKey(order))
                {
                    this.subviews.Add(this.subviews.Keys.Max() + 1, Id);
                }
                else
                {
                    this.subviews.Add(order, Id);
                }
            }
        }

        public void removeSubview(string Id)
        {
            if (this.subviews.ContainsValue(Id))
            {
                foreach (KeyValuePair<int, string> view in this.subviews)
                {
                    if (view.Value == Id)
                    {
                        this.subviews.Remove(view.Key);
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
