using System;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// Defines the behavior common to all services.
    /// </summary>
    public interface IPMUConfigService : IValidator
    {
        /// <summary>
        /// Provides access to the root node of the TreeView managed by the
        /// service.
        /// </summary>
        TreeNode RootNode { get; }

        /// <summary>
        /// Finds (recursively) a TreeNode with a specific text.
        /// </summary>
        /// <param name="text">The text of the TreeNode to be searched for.</param>
        /// <returns>A copy of the TreeNode, or null if not found.</returns>
        TreeNode FindTreeNodeByText(string text);

        /// <summary>
        /// Finds (recursively) the TreeNode from the PMUDev tree that has a 
        /// specific Tag attached to it.
        /// </summary>
        /// <param name="tag">The Tag of the node to be searched for.</param>
        /// <returns>A copy of the TreeNode, or null if not found.</returns>
        TreeNode FindTreeNodeByTag(object tag);

        /// <summary>
        /// Gets the PMUDev object of the TreeNode from the PMUDevs TreeView.
        /// </summary>
        /// <param name="node">The TreeNode whose PMUDev is returned.</param>
        /// <returns>The PMUDev object of the TreeNode introduced as parameter.</returns>
        PMUDev GetNodePMUDev(TreeNode node);

        /// <summary>
        /// Gets the properties of a PMUDev object attached to a TreeNode
        /// </summary>
        /// <param name="node">The TreeNode whose PMUDev's properties are returned.</param>
        /// <returns>The properties of the PMUDev object attached to the node.</returns>
        object GetNodeProperties(TreeNode node);

        /// <summary>
        /// Method for updating the PMUDevs TreeView after changing the Properties 
        /// of one or more PMUDev objects. (Note: all the objects writen in the output
        /// XML file must have a valid TreeNode attached to them!)
        /// </summary>
        void UpdatePMUDevsTreeView();

        /// <summary>
        /// Method for creating a new PMUDev. The newly created PMUDev has 
        /// no associated PMUs.
        /// </summary>
        void CreateNewPMUDev();

        /// <summary>
        /// Method for deleting a PMUDev.
        /// </summary>
        /// <param name="idxPMUDev">The index of the PMUDev to be deleted.
        /// </param>
        void DeletePMUDev(int idxPMUDev, bool deleteCascading);

        /// <summary>
        /// Method for duplicating a PMUDevs and its properties.
        /// </summary>
        /// <param name="idxPMUDev">The index of the PMUDev to be duplicated.</param>
        /// <returns>True if the PMUDev was duplicated, else False.</returns>
        bool DuplicatePMUDev(int idxPMUDev);

        /// <summary>
        /// Method for determining if the new PMUDevID is valid (i.e. if it
        /// doesn't exist as the ID of another PMUDev).
        /// </summary>
        /// <param name="pmuDevID">The ID to check for uniqueness.</param>
        /// <returns>True if the ID is unique, else False.</returns>
        bool IsPMUDevIDUnique(Int16 pmuDevID);

        /// <summary>
        /// Method for determining if the new PMUDev name is valid (i.e. if it
        /// doesn't exist as the name of another PMUDev).
        /// </summary>
        /// <param name="pmuDevName">The name to check for uniqueness.</param>
        /// <returns>True if the name is unique, else False.</returns>
        bool IsPMUDevNameUnique (string pmuDevName);

        /// <summary>
        /// Method for determining if the IPAddress - port combination is valid 
        /// (i.e. if it doesn't exist already in the PMU Configuration data).
        /// </summary>
        /// <param name="commType">Protocol communication type</param>
        /// <param name="ipAddr">The IP address to check.</param>
        /// <param name="port">The TCP port to check.</param>
        /// <param name="udpPort">The UDP port to check.</param>
        /// <returns>Returns true if the combination is unique</returns>
        bool IsIPAddrPortCombinationUnique(string commType, System.Net.IPAddress ipAddr, UInt16 port,
            UInt16 udpPort);

        /// <summary>
        /// Method for creating a new PMU associated to the PMUDev identified
        /// by a specific index.
        /// </summary>
        /// <param name="idxPMUDev">The index of the PMUDev with which the
        /// new PMU will be associated.</param>
        /// <returns>Returns True if the PMU could/was created, else returns False.</returns>
        bool CreateNewPMU(int idxPMUDev);

        /// <summary>
        /// Method for deleting a PMU.
        /// </summary>
        /// <param name="idxPMUDev">The index of the PMUDev that contains the
        /// PMU to be deleted.</param>
        /// <param name="idxPMU">The index of the PMU to be deleted.</param>
        void DeletePMU(int idxPMUDev, int idxPMU, bool deleteCascading);

        /// <summary>
        /// Method for duplicating a PMU and its properties.
        /// </summary>
        /// <param name="idxPMUDev">The index of the PMUDev that contains the
        /// PMU to be duplicated.</param>
        /// <param name="idxPMU">The index of the PMU to be duplicated.</param>
        /// <returns>True if the PMU was successfully duplicated, else False.</returns>
        bool DuplicatePMU(int idxPMUDev, int idxPMU);

        /// <summary>
        /// Method for determining if the new PMU ID is valid (i.e. is unique in
        /// the PMUConfiguration).
        /// </summary>
        /// <param name="pmuID">The ID to check for uniqueness.</param>
        /// <returns>True if the ID is unique, else False.</returns>
        bool IsPMUIDUnique(Int16 pmuID);

        /// <summary>
        /// Method for determining if the new PMU Name is valid (i.e. is unique in
        /// the PMUConfiguration).
        /// </summary>
        /// <param name="pmuName">The Name to check for uniqueness.</param>
        /// <returns>True if the Name is unique, else False.</returns>
        bool IsPMUNameUnique(string pmuName);

        /// <summary>
        /// Method for creating a new measurement associated to a certain PMU.
        /// </summary>
        /// <param name="idxPMUDev">The index of the PMUDev containing PMU with
        /// which the new measurement will be associated.</param>
        /// <param name="idxPMU">The index of the PMU with which the
        /// new measurement will be associated.</param>
        void CreateNewMeasurement(int idxPMUDev, int idxPMU);

        /// <summary>
        /// Method for deleting a PMU measurement having its RefID specified.
        /// </summary>
        /// <param name="idxPMUDev">Index of the PMUDev in which the measurement is contained.</param>
        /// <param name="idxPMU">Index inside the PMUDev</param>
        /// <param name="refID">The RefID of the measurement to be deleted.</param>
        void DeletePMUMeasurementRefID(int idxPMUDev, int idxPMU, UInt32 refID);

        /// <summary>
        /// Method for deleting a measurement.
        /// </summary>
        /// <param name="iMeasurement">The index of the PMU measurement 
        /// in the measurements table of the PMUMeasurements TreeView.</param>
        void DeleteMeasurement(int iMeasurement);

        /// <summary>
        /// Method for updating the 'Has limits' property of all the PMUMeasurements
        /// having the same name.
        /// </summary>
        /// <param name="iMeasurement">The index of the measurement that has been
        /// changed by the user.</param>
        /// <returns>True if all the measurements were succesfully updated, else False.</returns>
        bool UpdateMeasurementHasLimit(int iMeasurement);

        /// <summary>
        /// Method for updatingthe PSS Reference ID of all the PMUMeasurements
        /// having the same name.
        /// </summary>
        /// <param name="iMeasurement">The index of the measurement that has been
        /// changed by the user.</param>
        /// <returns>True if all the measurements were succesfully updated, else False.</returns>
        bool UpdateMeasurementPSSRefId(int iMeasurement);

        /// <summary>
        /// Method for deleting of all the PMUMeasurements PSS Reference ID 
        /// having the same name.
        /// </summary>
        /// <param name="iMeasurement">The index of the measurement that has been
        /// changed by the user.</param>
        /// <returns>True if all the measurements were succesfully updated, else False.</returns>
        bool DeleteMeasurementPSSRefId(int iMeasurement); 


       
        /// <summary>
        /// Method for determining if a new measurement name is valid 
        /// (i.e. is unique in the PMUConfiguration or belongs to itself.)
        /// </summary>
        /// <param name="mID">The ID of the measurement to check for uniqueness.</param>
        /// <param name="name">returns the measurement to check with.</param>
        /// <returns>True if the name is unique, else False.</returns>
        bool IsMeasurementNameUnique(UInt32 mID, out string name);

        /// <summary>
        /// Method for determining if a new measurement PMURefIndex is valid 
        /// (i.e. is unique in the PMUConfiguration or belongs to itself.)
        /// </summary>
        /// <param name="mID">The ID of the measurement to check for uniqueness.</param>
        /// <param name="refIndex">returns the measurement PMURefIndex to check with.</param>
        /// <returns>True if the name is unique, else False.</returns>
        bool IsPMUMeasurementRefIndexUnique(UInt32 mID, out Int16 refIndex);

    }
}
