using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Class represents information for UI about a Channel 
    /// </summary>
    public class ChannelTypeInfo
    {
        /// <summary>
        /// The same three descriptors ChannelInfo carries, without the name, id and unit.
        /// </summary>
        public eChannelCompression Compression;

        public eChannelDataClass DataClass;

        public eChannelDataType DataType;
    }

    /// <summary>
    /// Class represents Channel 
    /// </summary>
    public class ChannelInfo
    {
        public string Name;

        public Int64 Id;

        public eChannelCompression Compression;

        public eChannelDataClass DataClass;

        public eChannelDataType DataType;

        public Int32 UnitId;
    }
}
