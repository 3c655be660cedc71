using ConfigurationServiceInterfaces = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Common settings information
    /// </summary>
    public class CommonData : ConfigurationServiceInterfaces.ICommonData
    {
        /// <summary>
        /// Filled from within the assembly; the interface exposes these values read-only.
        /// </summary>
        internal string _pdpIpAddress;
        /// <summary>
        /// No range check here, and it stays 0 if never assigned.
        /// </summary>
        internal int _pdpPort;

        /// <summary>
        /// IP address of the Power device proxy OS
        /// </summary>
        public string PdpIpAddress
        {
            get
            {
                return _pdpIpAddress;
            }
        }

        /// <summary>
        /// Port of the Power device proxy OS
        /// </summary>
        public int PdpPort
        {
            get
            {
                return _pdpPort;
            }
        }
    }
}
