using System;
using ConfigurationServiceInterfaces = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using SSIManagedLibrary = Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Chart measurement
    /// </summary>
    public class ChartMeasurement : ConfigurationServiceInterfaces.IChartMeasurement
    {
        /// <summary>
        /// Fields are internal and the properties have no setters, so values are assigned from
        /// inside the assembly and the getters return them unchanged.
        /// </summary>
        internal Int64 _id;
        internal string _name;
        internal ConfigurationServiceInterfaces.IUnitType _uType;
        internal SSIManagedLibrary.eChannelDataType _cType;
        /// <summary>
        /// Kept as text and never parsed here, so null or any string passes through for callers to
        /// interpret.
        /// </summary>
        internal string _multiplier;
        internal SSIManagedLibrary.eChannelDataClass _cClass;

        /// <summary>
        /// Measurement item name
        /// </summary>
        public string Name
        {
            // Null until assigned, with no fallback applied.
            get  { return _name; }
        }

        /// <summary>
        /// Measurement item identification
        /// </summary>
        public Int64 ID
        {
            get { return _id;}
        }

        /// <summary>
        /// Measurement item unit type
        /// </summary>
        public ConfigurationServiceInterfaces.IUnitType UType
        {
            get { return _uType;}
        }


        /// <summary>
        /// Measurement item channel type
        /// </summary>
        public SSIManagedLibrary.eChannelDataType CType
        {
            get { return _cType; }
        }

        /// <summary>
        /// Multiplier for value
        /// </summary>
        public string Multiplier
        {
            get { return _multiplier; }
        }

        /// <summary>
        /// Return SG.NET class
        /// </summary>
        public SSIManagedLibrary.eChannelDataClass Class
        {
            get { return _cClass; }
        }
    }
}
