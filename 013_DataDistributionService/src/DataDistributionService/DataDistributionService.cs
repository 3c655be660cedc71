using System;
using System.Collections.Generic;

using System.Collections;
using System.Globalization;

using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Win32;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.DataDistributionService.Constants;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
namespace Siemens.Energy.Siguard.Engineer.DataDistributionService
{
    [Service(typeof(IDataDistributionService))]
    public class DataDistributionService : IDataDistributionService, IValidator
    {
        #region fields
        private IValidationService _ValidatorService = null;
        private IProjectService _ProjectService = null;
        private ITree treeDD = null;
        #endregion
        #region public methods
        public DataDistributionService()
        {
        }

        public ITree GetTree(TreeTypes etype)
        {
            ITree root = null;
            switch (etype)
            {

                case TreeTypes.DataDistributionsTree:
                    // Callers get a copy, so changing it leaves the cached tree alone.
                    // UpdateApplicationTrees must run first or treeDD is still null.
                    root = treeDD.DeepCopy();
                    break;

                default:
                    return null;
            }
            return root;
        }

        public void UpdateApplicationTrees()
        {
            // Each call discards the previous tree and rebuilds it from the current application
            // config data.
            treeDD = NodeTree.NewTree(typeof(Element)); //root node for DataDistribution

            IConfigData dd = this.ProjectService.ApplicationConfigData;
            int pdcSrvr = 0;
            foreach (PDCServer Server in dd.PDCServers)
            {
                // This limit returns from the whole method, not just the loop. With NoPDCServers
                // 2, servers at positions 0, 1 and 2 are added.
                if (dd.NoPDCServers < pdcSrvr)
                    return;
                if (treeDD.Root == null)
                    break;
                // A server with no name is labelled by its position in brackets, e.g. position 3
                // with ID 17 gives "[3]@17".
                INode pdcServer = treeDD.Root.AddChild(
                    new Element(
                        (string.IsNullOrEmpty(Server.PDCServerName) ? pdcSrvr.ToString("[0]") : Server.PDCServerName) + "@" + Server.internalPDCServerID.ToString(CultureInfo.InvariantCulture), Server.ToString()));
                int pmuSrvr = 0;
                foreach (PMUServer pmu in Server.PMUServers)
                {
                    // This limit only ends the PMU loop, so later PDC servers are still added.
                    if (Server.NoPMUServers < pmuSrvr)
                        break;
                    // The PMU label suffix is the PMU's position under its server, not its
                    // PMUServerID.
                    pdcServer.AddChild(
                        new Element(
                            (string.IsNullOrEmpty(pmu.stationName) ? pmuSrvr.ToString("[0]") : pmu.stationName) + "@" + pmuSrvr.ToString(CultureInfo.InvariantCulture), pmu.ToString()));
                    pmuSrvr++;
                }
                pdcSrvr++;
            }
       }

        public System.Collections.Generic.IEnumerable<ValidationInfo> Validate()
        {
            IConfigData ProjectData = ProjectService.DataDistributionData;

            List<ValidationInfo> retVal = new List<ValidationInfo>();
            ValidationInfo validationInfo;
            // With no data loaded, the only result is a single error, and no duplicate checks run.
            if (ProjectData == null)
            {
                validationInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                                "No Data is loaded");
                retVal.Add(validationInfo);
                return retVal;
            }

            // The index starts at -1 and is raised before the limit test, so positions 0 to
            // NoPDCServers are checked.
            int pdcSrvr = -1; 
            foreach (PDCServer Server in ProjectData.PDCServers)
            {
                pdcSrvr++;
                if (pdcSrvr > ProjectData.NoPDCServers)
                    break;
                // Check doublette pdc server names
                if (ProjectData.PDCServerNameIsDuplicate(Server.PDCServerName, Server.internalPDCServerID.ToString()))
                {
                    validationInfo = new ValidationInfo(eValidationMsgType.Warning, eValidationTopic.eDataDistribution,
                                      " Duplicate PDCServer-Name: " + Server.PDCServerName);
                    retVal.Add(validationInfo);
                }
                // pmuSrvr counts PMUs that were actually checked and is passed to the duplicate
                // checks as the position of the current PMU.
                int pmuSrvr = 0;
                int i = -1;
                foreach (PMUServer pmu in Server.PMUServers)
                {
                    i++;
                    if (i > Server.NoPMUServers)
                        break;
                    // Double pmu server stationName
                    if (ProjectData.PMUStationNameIsDuplicate(pmu.stationName, Server.internalPDCServerID.ToString(),
                                                              pmuSrvr.ToString()))
                    {
                        validationInfo = new ValidationInfo(eValidationMsgType.Warning, eValidationTopic.eDataDistribution, String.Format(" Dupliate PMUServer Name PDC-Server: {0} Stationname: {1} "
                                                                   , Server.PDCServerName, pmu.stationName));
                        retVal.Add(validationInfo);
                    }
                    // Pmu Server ID
                    if (ProjectData.PMUServerIDIsDuplicate(Server.internalPDCServerID.ToString(), pmu.PMUServerID.ToString(),
                                                        pmuSrvr.ToString()))
                    {
                        validationInfo = new ValidationInfo(eValidationMsgType.Warning, eValidationTopic.eDataDistribution, String.Format(" Dupliate PMUServerID PDC-Server: {0} Stationname: {1}", Server.PDCServerName,
                                                                   pmu.stationName));
                        retVal.Add(validationInfo);
                    }
                    pmuSrvr++;
                }
            }
            // An empty list means no findings.
            return retVal;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Injecting the validation service also registers this instance, so Validate is picked up
        /// with no other wiring. Each assignment registers again.
        /// </summary>
        [ServiceDependency]
        public IValidationService ValidationService
        {
            set
            {
                _ValidatorService = value;
                _ValidatorService.AddValidator(this);
            }
        }

        [ServiceDependency]
        public IProjectService ProjectService
        {
            get
            {
                return _ProjectService;
            }
            set
            {
                _ProjectService = value;
            }
        }
        #endregion

        [Serializable]
        public class Element
        {
            #region fields
            public string data;
            public string type;
            #endregion
            #region public methods
            public Element(string Data, string Type)
            {
                data = Data;
                type = Type;
            }

            public Element(Element o)
            {
                data = o.data;
                type = o.type;
            }

            public override string ToString()
            {
                // No separator is inserted between data and type.
                return data + type;
            }

            public object CreateDeepCopy()
            {
                return new Element(data, type);
            }
            #endregion
        }
    }
}
