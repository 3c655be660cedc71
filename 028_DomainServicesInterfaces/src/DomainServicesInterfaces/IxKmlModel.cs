/*
 * Tree model for KML files. OpenKmlFile and CloseKmlFile take a file name, and RootNode exposes
 * the tree. Nodes returned by GetSelectedNodes can be passed on to ImportNode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxKmlModel
    public interface IxKmlModel
    {
        #region Methods

        //##ModelId=45AF699B014B
        void OpenKmlFile(String FileName);

        //##ModelId=45B5638F00E0
        void CloseKmlFile(String FileName);

        //##ModelId=45B563D7019B
        void ImportNode(IEnumerable<TreeNode> nodes);

        IEnumerable<TreeNode> GetSelectedNodes();
        #endregion

        #region Properties

        //##ModelId=45AF699A0398
        //##ModelId=45AF699A03E2
        TreeNode RootNode
        {
            get;
        }
        #endregion

    }
    #endregion
}
