/*
 * Lays out the data distribution tab as three CompositeUI placeholders in nested split containers:
 * list on the left, details in the middle, measurements on the right. Each placeholder gets a
 * smart part name, so the workbench can put the smart part registered under that name into it.
 * GetSmartPartInfo gives the tab its title.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;

using Siemens.Energy.Siguard.Engineer.DataDistributionModule.Constants;

namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    /// <summary>
    /// The data distribution tab: the tree of PDC servers and PMU servers, the details of the selected
    /// one and the measurements that can be dragged onto its channels.
    /// </summary>
    [SmartPart]
    public class DataDistributionView : UserControl, ISmartPartInfoProvider
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder4List;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder4Details;
        private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder4Measurements;

        public DataDistributionView()
        {
            InitializeComponent();
            // The names can only be set after InitializeComponent has created the placeholders.
            smartPartPlaceholder4List.SmartPartName = WorkspaceNames.SmartPart_DataDistributionList;
            smartPartPlaceholder4Details.SmartPartName = WorkspaceNames.SmartPart_DataDistributionDetails;
            // The placeholder is filled only if a smart part is registered under exactly this
            // string.
            smartPartPlaceholder4Measurements.SmartPartName = "SmartPart_AvailiableMeasurementsForData";
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Creates whatever info type the workspace asks for, which needs a public
            // parameterless constructor, and sets only its Title.
            ISmartPartInfo spinfo = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);
            spinfo.Title = "Data distribution";
            return spinfo;
        }

        #region Component Designer generated code
        /// <summary>
        /// splitContainer1 gives the list 179 of 834 pixels, leaving 834 − 179 − 2 for the splitter
        /// = 653 for splitContainer2. That container gives the details 468 pixels and the
        /// measurements the rest. Layout stays suspended while the controls are built.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.smartPartPlaceholder4List = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.smartPartPlaceholder4Details = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.smartPartPlaceholder4Measurements = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.smartPartPlaceholder4List);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(834, 534);
            this.splitContainer1.SplitterDistance = 179;
            this.splitContainer1.SplitterWidth = 2;
            // 
            // smartPartPlaceholder4List
            // 
            this.smartPartPlaceholder4List.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smartPartPlaceholder4List.Name = "smartPartPlaceholder4List";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.smartPartPlaceholder4Details);
            this.splitContainer2.Panel2.Controls.Add(this.smartPartPlaceholder4Measurements);
            this.splitContainer2.Size = new System.Drawing.Size(653, 534);
            this.splitContainer2.SplitterDistance = 468;
            this.splitContainer2.SplitterWidth = 2;
            // 
            // smartPartPlaceholder4Details
            // 
            this.smartPartPlaceholder4Details.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smartPartPlaceholder4Details.Name = "smartPartPlaceholder4Details";
            // 
            // smartPartPlaceholder4Measurements
            // 
            this.smartPartPlaceholder4Measurements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smartPartPlaceholder4Measurements.Name = "smartPartPlaceholder4Measurements";
            // 
            // DataDistributionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "DataDistributionView";
            this.Size = new System.Drawing.Size(834, 534);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
