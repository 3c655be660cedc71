using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
#if SIGUARD_UI
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
#else
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
#endif
{
    /// <summary>
    /// This class contains description all various properties of a geoitem.
    /// </summary>
    public partial class GeoItemProperties : IxGeoItemProperties, ICloneable
    {
        #region no frills protected members

        protected bool _selectable;
        protected bool _decoration;
        protected bool _hiddenonstart;
        protected LOD _lod;
        protected IxGeoCameraData _data;
        protected IxGeoCameraData _camInfo;
        protected ImageList _imList;

        private List<long> _pmuId = new List<long>();

        #endregion no frills protected members

        /// <summary>
        /// initializes GeoItemProperties
        /// </summary>
        public GeoItemProperties()
        {
        }

        /// <summary>
        /// initializes a clone of GeoItemProperties based on another
        /// one.
        /// </summary>
        /// <param name="iproperties">the GeoItemProperties to clone.</param>
        public GeoItemProperties(IxGeoItemProperties iproperties)
        {
            GeoItemProperties properties = (GeoItemProperties)iproperties;

            _id = properties.Id;
            _typeid = properties.TypeId;
            _typename = properties.TypeName;
            _name = properties.Name;
            _displayedname = properties.DisplayedName;
            _description = properties.Description;
            _snippet = properties.Snippet;

            _selectable = properties.IsSelectable;
            _decoration = properties.IsDecoration;
            _hiddenonstart = properties.IsHiddenOnStart;

            _gps.AddRange(properties.GPS);
            _maxCoordinates = properties.MaxCoordinates;

            _channelids.AddRange(properties.ChannelIds);

            _styleReferences.AddRange(properties.StyleReferences);

            _lod = properties.LevelOfDetail;
            _camInfo = properties.CameraInfo;
            _imList = properties.Images;

            foreach (KeyValuePair<int, string> kvp in properties.items)
            {
                _items.Add(kvp.Key, kvp.Value);
            }

            foreach (KeyValuePair<int, string> kvp in properties.subviews)
            {
                _subviews.Add(kvp.Key, kvp.Value);
            }

            foreach (KeyValuePair<string, string> kvp in properties.GeometryProperties)
            {
                _geoProps.Add(kvp.Key, kvp.Value);
            }

        }

        /// <summary>
        /// creates a deep copy of GeoItemProperties.
        /// </summary>
        /// <returns>the clone.</returns>
        public object Clone()
        {
            GeoItemProperties clone =
                new GeoItemProperties();
            clone.Id = _id;
            clone.Name = _name;
            clone.Snippet = _snippet;
            clone.Description = _description;
            clone.DisplayedName = _displayedname;
            clone.TypeId = _typeid;
            clone.TypeName = _typename;
            clone.CameraInfo = CameraInfo;
            clone.IsDecoration = _decoration;
            clone.IsHiddenOnStart = _hiddenonstart;
            clone.IsSelectable = _selectable;
            clone.StyleReferences = _styleReferences;
            clone.LevelOfDetail = _lod;
            clone.MaxCoordinates = MaxCoordinates;
            clone._gps.AddRange(_gps);
            clone.ChannelIds = _channelids;
            clone.PmuIds = _pmuId;
            clone.items = _items;
            clone.subviews = _subviews;
            clone.GeometryProperties = _geoProps;

            return clone;
        }


        /// <summary>
        /// gets or sets the unique id of this geo item.
        /// </summary>
        public virtual string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// gets or sets the type id.
        /// </summary>
        public virtual string TypeId
        {
            get { return _typeid; }
            set { _typeid = value; }
        }

        /// <summary>
        /// gets or sets the type name.
        /// </summary>
        public virtual string TypeName
        {
            get { return _typename; }
            set { _typename = value; }
        }

        /// <summary>
        /// gets or sets the name.
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// gets or sets the displayed name.
        /// </summary>
        public virtual string DisplayedName
        {
            get { return _displayedname; }
            set { _displayedname = value; }
        }

        /// <summary>
        /// gets or sets the description
        /// </summary>
        public virtual string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// gets or sets the one-line snippet description.
        /// </summary>
        public virtual string Snippet
        {
            get { return _snippet; }
            set { _snippet = value; }
        }

        /// <summary>
        /// gets or sets the selectable flag.
        /// </summary>
        public virtual bool IsSelectable
        {
            get { return _selectable; }
            set { _selectable = value; }
        }

        /// <summary>
        /// gets or sets the decoration marker flag.
        /// </summary>
        public virtual bool IsDecoration
        {
            get { return _decoration; }
            set { _decoration = value; }
        }

        /// <summary>
        /// gets or sets the hidden on start flag.
        /// </summary>
        public virtual bool IsHiddenOnStart
        {
            get { return _hiddenonstart; }
            set { _hiddenonstart = value; }
        }

        /// <summary>
        /// gets a list of coordinates in KML-Record format
        /// describing the found location.
        /// </summary>
        public virtual IEnumerable<string> GPS
        {
            get { return _gps; }
        }

        /// <summary>
        /// gets a list of coordinates describing
        /// the current location.
        /// </summary>
        public virtual IEnumerable<IxGpsData> GPSdata
        {
            get
            {
                List<IxGpsData> gpsdata = new List<IxGpsData>();
                foreach (string geopos in _gps)
                {
                    GPSData buildgps = new GPSData(geopos);
                    gpsdata.Add((IxGpsData)buildgps);
                }
                return (gpsdata);
            }
        }


        public IDictionary<string, string> GeometryProperties
        {
            get { return _geoProps; }
            set
            {
                _geoProps.Clear();
                foreach (KeyValuePair<string, string> kvp in value)
                {
                    _geoProps.Add(kvp.Key, kvp.Value);
                }
            }
        }

        #region positioning functions

        /// <summary>
        /// removes all coordinates in GPSProperties and replaces them
        /// with the ones in the supplied list.
        /// </summary>
        /// <param name="GpsData">a list of GPS data records.</param>
        public virtual void SetCoordinates(IEnumerable<IxGpsData> GpsData)
        {
            _gps.Clear();
            foreach (IxGpsData data in GpsData)
            {
                _gps.Add(data.ToKmlString());
            }
        }

        /// <summary>
        /// adds a new coordinates at a specified index in the
        /// coordinate list and replaces coordinates on that position.
        /// the position can be higher then the number of coordinates, no
        /// exception is thrown.
        /// </summary>
        /// <param name="index">the index to place the coordinates at.
        /// must be in range 0 and maximum number of user assigned
        /// coordinates in any path - 1.
        /// -1 adds the position at the end.</param>
        /// <param name="gpsdata">the coordinates to add.</param>
        public virtual void AddCoordinate(int index, IxGpsData gpsdata)
        {
            if (index == -1)
            {
                if (_gps.Count < _maxCoordinates)
                {
                    _gps.Add(gpsdata.ToKmlString());
                }
                else
                {
                    _gps.RemoveAt(_gps.Count - 1);
                    _gps.Add(gpsdata.ToKmlString());
                }
                return;

            }
            else
            {

                if (_gps.Count > index)
                {

                    if (_gps.Count < _maxCoordinates)
                    {
                        _gps.Insert(index, gpsdata.ToKmlString());
                    }
                    else
                    {
                        _gps.RemoveAt(index);
                        _gps.Insert(index, gpsdata.ToKmlString());
                    }

                }
                else
                {

                    if (_gps.Count < _maxCoordinates)
                    {
                        _gps.Add(gpsdata.ToKmlString());
                    }
                    else
                    {
                        _gps.RemoveAt(_gps.Count - 1);
                        _gps.Add(gpsdata.ToKmlString());
                    }

                }
            }

        }

        /// <summary>
        /// creates a list of coordinates from the supplied coordinates string
        /// and add all new coordinates at a specified index in the coordinate
        /// list and replaces coordinates on that position.
        /// </summary>
        /// <param name="index">the index to place the coordinates at. 
        /// must be in range 0 and maximum number of user assigned 
        /// coordinates in any path - 1.
        /// -1 adds the position at the end.</param>
        /// <param name="GpsData">a valid kml gps string, i.e all coordinates 
        /// separated by blank chars.</param>
        public virtual void AddCoordinate(int index, string GpsData)
        {
            IEnumerable<GPSData> gpsanswer =
                GPSData.convertKmlVector(GpsData);

            foreach (GPSData gpsdata in gpsanswer)
            {

                if (index == -1)
                {
                    if (_gps.Count < _maxCoordinates)
                    {
                        _gps.Add(gpsdata.ToKmlString());
                    }
                    else
                    {
                        _gps.RemoveAt(_gps.Count - 1);
                        _gps.Add(gpsdata.ToKmlString());
                    }

                }
                else
                {

                    if (_gps.Count > index)
                    {

                        if (_gps.Count < _maxCoordinates)
                        {
                            _gps.Insert(index, gpsdata.ToKmlString());
                        }
                        else
                        {
                            _gps.RemoveAt(index);
                            _gps.Insert(index, gpsdata.ToKmlString());
                        }
                        index++;

                    }
                    else
                    {

                        if (_gps.Count < _maxCoordinates)
                        {
                            _gps.Add(gpsdata.ToKmlString());
                        }
                        else
                        {
                            _gps.RemoveAt(_gps.Count - 1);
                            _gps.Add(gpsdata.ToKmlString());
                        }


                    }
                }
            }
        }

        /// <summary>
        /// removes a coordinates based on a string gps coordinates
        /// from the coordinates list.
        /// </summary>
        /// <param name="GpsData">a valid Kml gps coordinates string</param>
        public virtual void RemoveCoordinate(string GpsData)
        {
            _gps.Remove(GpsData);
        }

        /// <summary>
        /// removes a coordinates based on a GPS KML record
        /// from the coordinates list.
        /// </summary>
        /// <param name="GpsData">a valid GPS record</param>
        public virtual void RemoveCoordinate(IxGpsData GpsData)
        {
            _gps.Remove(GpsData.ToKmlString());
        }

        /// <summary>
        /// removes a coordinates based on the index in the coordinate list
        /// from the coordinates list.
        /// </summary>
        /// <param name="index">an index of a valid gps coordinates position
        /// position from zo-n</param>
        public virtual void RemoveCoordinate(int index)
        {
            if (_gps.Count > index)
            {
                _gps.RemoveAt(index);
            }
        }

        /// <summary>
        /// replaces the coordinates at a specific coordinate
        /// set with a new one.
        /// </summary>
        /// <param name="OldPosition">the old coordinates as Gps Kml string</param>
        /// <param name="NewGpsData">the new coordinates to put in the.
        /// position of the first ones and 
        /// the number of coordinates as supplied in the strings.</param>
        public virtual void ReplaceCoordinate(string OldPosition, string NewGpsData)
        {
            // find position...
            int position = _gps.IndexOf(OldPosition);
            if (position < 0)
            {
                return;
            }
            // remove it...
            _gps.Remove(OldPosition);
            // add new one on position...
            _gps.Insert(position, NewGpsData);
        }

        #endregion

        /// <summary>
        /// gets or sets the maximum number of 
        /// allowed coordinates in a GeoItem. Default is 50000.
        /// </summary>
        public virtual int MaxCoordinates
        {
            get { return _maxCoordinates; }
            set { _maxCoordinates = value; }
        }

        #region channelId & event id functions

        /// <summary>
        /// gets a list of the style ids assigned to this
        /// GeoItem.
        /// </summary>
        public virtual IEnumerable<string> StyleNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (GeoStyleReference cbp in _styleReferences)
                {
                    names.Add(cbp.StyleId);
                }
                return (names);
            }
        }


        public virtual IEnumerable<GeoStyleReference> StyleReferences
        {
            get { return (_styleReferences); }
            set 
            {
                _styleReferences.Clear();
                _styleReferences.AddRange(value);
            }
        }

        /// <summary>
        /// adds a new channel id to the list
        /// </summary>
        /// <param name="ChannelId">the channelid.</param>
        public virtual void AddChannel(long ChannelId)
        {
            if (!_channelids.Contains(ChannelId))
            {
                _channelids.Add(ChannelId);
            }
        }

        /// <summary>
        /// deletes an existing channel id in the list.
        /// </summary>
        /// <param name="ChannelId">the channelId to remove.</param>
        public virtual void RemoveChannel(long ChannelId)
        {

            if (_channelids.Contains(ChannelId))
            {
                _channelids.Remove(ChannelId);
            }
        }

        /// <summary>
        /// gets or sets the list of ids of channels for which this 
        /// geoitem should recieve it's live-updates.
        /// </summary>
        public virtual List<long> ChannelIds
        {
            get { return (_channelids); }
            set
            {
                _channelids.Clear();
                _channelids.AddRange(value);
            }
        }

        /// <summary>
        /// stores all PMU ids that are assigned to this GeoItem.
        /// 
        /// List might be empty if no assignment 
        /// was yet done or choosen.
        /// </summary>
        public virtual List<long> PmuIds
        {
            get { return _pmuId; }
            set
            {
                _pmuId.Clear();
                _pmuId.AddRange(value);
            }
        }

        #endregion

        /// <summary>
        /// gets the LDO.
        /// </summary>
        public virtual IxLevelOfDetail LevelOfDetails
        {
            get { return _lod; }
        }

        /// <summary>
        /// gets or sets the level of detail element of this GeoItem.
        /// This defines where and when rendering of this GeoItem occurs.
        /// </summary>
        public virtual LOD LevelOfDetail
        {
            get { return (_lod); }
            set
            {
                _lod = new LOD(value);
            }
        }

        /// <summary>
        /// gets or sets the geocameradata class for this GeoItem.
        /// </summary>
        public virtual IxGeoCameraData CameraInfo
        {
            get { return (_camInfo); }
            set
            {
                if (value == null)
                {
                    _camInfo = null;
                }
                else
                {
                    _camInfo = new GeoCameraData(value);
                }
            }
        }

        protected int _maxCoordinates = 50000;

        protected string _id = "";
        protected string _name = "";
        protected string _description = "";
        protected string _snippet = "";
        protected string _typename = "";
        protected string _typeid = "";
        protected string _displayedname = "";

        protected List<string> _gps =
            new List<string>();
        protected List<GeoStyleReference> _styleReferences =
            new List<GeoStyleReference>();
        protected List<long> _channelids =
            new List<long>();
        protected List<string> styles =
            new List<string>();
        protected Dictionary<int, string> _items =
            new Dictionary<int, string>();
        protected Dictionary<int, string> _subviews =
            new Dictionary<int, string>();
        protected Dictionary<string, string> _geoProps =
            new Dictionary<string, string>();

        #region properties


        /// <summary>
        /// stores a collection of views for a geoitem
        /// </summary>
        public virtual Dictionary<int, string> items
        {
            get { return (_items); }
            set
            {
                _items.Clear();
                foreach (KeyValuePair<int, string> kvp in value)
                {
                    _items.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// stores a collection of subviews for a geoitem
        /// </summary>
        public virtual Dictionary<int, string> subviews
        {
            get { return (_subviews); }
            set
            {
                _subviews.Clear();
                foreach (KeyValuePair<int, string> kvp in value)
                {
                    _subviews.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// gets or sets an imagelist for this geoitem.
        /// </summary>
        public virtual ImageList Images
        {
            get { return (_imList); }
            set
            {
                _imList = value;
            }
        }
        #endregion

    }
}
