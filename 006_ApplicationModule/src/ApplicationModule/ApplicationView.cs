/*
 * User control that lays out the application screen as three named smart part slots inside two
 * nested split containers: a tree on the left, details in the middle and available measurements on
 * the right. The framework creates its presenter through the Presenter property, which links the
 * presenter back to this view. The presenter is told the view is ready as loading starts. When the
 * ApplicationDetailsTabPageSelected topic arrives with a tree type, the matching detail part is
 * shown in the root work item's ApplicationDetailWorkspace, the other parts are hidden, and a
 * global cleanup event carrying that tree type is raised.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
		[SmartPart]
		public class ApplicationView : UserControl, IApplicationView,ISmartPartInfoProvider
		{

			/// <summary>
			/// Set only by the Presenter setter, and used by OnLoad, OnTabPageSelected and Dispose.
			/// </summary>
			private ApplicationViewPresenter _presenter;
			private System.ComponentModel.IContainer components;
			private System.Windows.Forms.SplitContainer splitContainer1;
			private System.Windows.Forms.SplitContainer splitContainer2;
			private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder1;
			private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder4ApplicationDetails;
			private Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder smartPartPlaceholder3;
			
			public ApplicationView()
			{

                // This runs first so the placeholders exist. The names assigned after it replace
                // the designer's ones, so SmartPartApplicationList becomes AppTreeView, for
                // example.
                InitializeComponent();
                smartPartPlaceholder1.SmartPartName = "AppTreeView";
                smartPartPlaceholder4ApplicationDetails.SmartPartName = "AppDetails";
                smartPartPlaceholder3.SmartPartName = "SmartPart_AvailiableMeasurementsForApp";
			}
			
			 /// <summary>
			 /// With global scope, subscribers in any work item receive this event.
			 /// OnTabPageSelected raises it after it switches the detail part.
			 /// </summary>
			 [EventPublication("ApplicationDetailsTabPageSelected_DoCleanup", PublicationScope.Global)]
        public event EventHandler<EventArgs> ApplicationDetailsTabPageSelected_DoCleanup;
			
			/// <summary>
			/// CreateNew makes the builder construct a new presenter and assign it here. The setter
			/// points the presenter's View at this control, which must happen before OnLoad uses
			/// the presenter.
			/// </summary>
			[CreateNew]
			public ApplicationViewPresenter Presenter
			{
				get { return _presenter; }
				set
				{
					_presenter = value;
					_presenter.View = this;
				}
			}
			

			protected override void OnLoad(EventArgs e)
			{
				// This is called before base.OnLoad, so the presenter's ready step runs ahead of
				// any Load event handlers.
				_presenter.OnViewReady();
				base.OnLoad(e);
			}

			public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
			{
				
                // The requested type needs a public parameterless constructor and must implement
                // ISmartPartInfo, or the create or the cast throws. Only the title is filled in.
                ISmartPartInfo spinfo = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);
                spinfo.Title = "Application";
				return spinfo;
			}

            [EventSubscription("ApplicationDetailsTabPageSelected")]
            public void OnTabPageSelected(object sender, EventArgs<TreeTypes> e)
            {
                // Any exception is shown by its message alone, and the remaining steps of the
                // current case are skipped.
                try
                {
                    object apppart = null;
                    switch (e.Data)
                    {
                        // For the nose curve tab, the ISD and PSR parts are hidden and then the
                        // nose curve part is shown.
                        case TreeTypes.NO_SE_Curve:
                            apppart = _presenter.WorkItem.SmartParts.Get("AppDetails4ISDs");
                            // Contains is checked first, so Hide is asked only for parts the
                            // workspace currently holds.
                            if (_presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].SmartParts.Contains(apppart))
                            {
                                _presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].Hide(apppart);
                            }
                            apppart = _presenter.WorkItem.SmartParts.Get("AppDetails4PSRs");
                            if (_presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].SmartParts.Contains(apppart))
                            {
                                _presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].Hide(apppart);
                            }
                            apppart = _presenter.WorkItem.SmartParts.Get("AppDetails4NoseCurves");
                            _presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].Show(apppart);
                            // The tree type is passed as both the sender and the event data.
                            ApplicationDetailsTabPageSelected_DoCleanup(TreeTypes.NO_SE_Curve, new EventArgs<TreeTypes>(TreeTypes.NO_SE_Curve));
                            break;
                        // The ISD tab mirrors the nose curve case, with the ISD part shown
                        // instead.
                        case TreeTypes.ISD:
                            apppart = _presenter.WorkItem.SmartParts.Get("AppDetails4NoseCurves");
                            if (_presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].SmartParts.Contains(apppart))
                            {
                                _presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].Hide(apppart);
                            }
                            apppart = _presenter.WorkItem.SmartParts.Get("AppDetails4PSRs");
                            if (_presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].SmartParts.Contains(apppart))
                            {
                                _presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].Hide(apppart);
                            }
                            apppart = _presenter.WorkItem.SmartParts.Get("AppDetails4ISDs");
                            _presenter.WorkItem.RootWorkItem.Workspaces["ApplicationDetailWorkspace"].Show(apppart);
                            ApplicationDetailsTabPageSelected_DoCleanup(TreeTypes.ISD, new EventArgs<TreeTypes>(TreeTypes.ISD));
                            break;
                        case TreeTypes.PSR:
                            // PSR only shows a notice, so whichever detail part was shown before
                            // stays visible and no cleanup event is raised.
                            ErrorInfoHandler.Show(" Wait until next Release to see PSR." , " OnTabPageSelected ");
                            break;
                        // PSRMachine, PSRGroup and any other value leave the workspace unchanged.
                        case TreeTypes.PSRMachine:
                            break;
                        case TreeTypes.PSRGroup:
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception E) { ErrorInfoHandler.Show(E.Message, " OnTabPageSelected_xxx "); }
            }
           

			protected override void Dispose(bool disposing)
			{
				 // Managed cleanup runs only for an explicit Dispose, and it disposes the
				 // presenter together with the designer components.
				 if( disposing )
                {
                    if( _presenter != null )
                    {
                        _presenter.Dispose();
                    }
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
			}

			#region Component Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
                this.splitContainer1 = new System.Windows.Forms.SplitContainer();
                this.smartPartPlaceholder1 = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
                this.splitContainer2 = new System.Windows.Forms.SplitContainer();
                this.smartPartPlaceholder4ApplicationDetails = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
                this.smartPartPlaceholder3 = new Microsoft.Practices.CompositeUI.WinForms.SmartPartPlaceholder();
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
                this.splitContainer1.Location = new System.Drawing.Point(0, 0);
                this.splitContainer1.Name = "splitContainer1";
                // 
                // splitContainer1.Panel1
                // 
                this.splitContainer1.Panel1.Controls.Add(this.smartPartPlaceholder1);
                // 
                // splitContainer1.Panel2
                // 
                this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
                this.splitContainer1.Size = new System.Drawing.Size(834, 534);
                this.splitContainer1.SplitterDistance = 179;
                this.splitContainer1.SplitterWidth = 2;
                this.splitContainer1.TabIndex = 0;
                // 
                // smartPartPlaceholder1
                // 
                this.smartPartPlaceholder1.BackColor = System.Drawing.Color.Transparent;
                this.smartPartPlaceholder1.Dock = System.Windows.Forms.DockStyle.Fill;
                this.smartPartPlaceholder1.Location = new System.Drawing.Point(0, 0);
                this.smartPartPlaceholder1.Margin = new System.Windows.Forms.Padding(0);
                this.smartPartPlaceholder1.Name = "smartPartPlaceholder1";
                this.smartPartPlaceholder1.Size = new System.Drawing.Size(179, 534);
                this.smartPartPlaceholder1.SmartPartName = "SmartPartApplicationList";
                this.smartPartPlaceholder1.TabIndex = 0;
                this.smartPartPlaceholder1.Text = "smartPartPlaceholder1";
                // 
                // splitContainer2
                // 
                this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
                this.splitContainer2.Location = new System.Drawing.Point(0, 0);
                this.splitContainer2.Name = "splitContainer2";
                // 
                // splitContainer2.Panel1
                // 
                this.splitContainer2.Panel1.Controls.Add(this.smartPartPlaceholder4ApplicationDetails);
                // 
                // splitContainer2.Panel2
                // 
                this.splitContainer2.Panel2.Controls.Add(this.smartPartPlaceholder3);
                this.splitContainer2.Size = new System.Drawing.Size(653, 534);
                this.splitContainer2.SplitterDistance = 468;
                this.splitContainer2.SplitterWidth = 2;
                this.splitContainer2.TabIndex = 0;
                // 
                // smartPartPlaceholder4ApplicationDetails
                // 
                this.smartPartPlaceholder4ApplicationDetails.BackColor = System.Drawing.Color.Transparent;
                this.smartPartPlaceholder4ApplicationDetails.Dock = System.Windows.Forms.DockStyle.Fill;
                this.smartPartPlaceholder4ApplicationDetails.Location = new System.Drawing.Point(0, 0);
                this.smartPartPlaceholder4ApplicationDetails.Margin = new System.Windows.Forms.Padding(0);
                this.smartPartPlaceholder4ApplicationDetails.Name = "smartPartPlaceholder4ApplicationDetails";
                this.smartPartPlaceholder4ApplicationDetails.Size = new System.Drawing.Size(468, 534);
                this.smartPartPlaceholder4ApplicationDetails.SmartPartName = "SmartPartApplicationDetails";
                this.smartPartPlaceholder4ApplicationDetails.TabIndex = 0;
                this.smartPartPlaceholder4ApplicationDetails.Text = "smartPartPlaceholder4ApplicationDetails";
                // 
                // smartPartPlaceholder3
                // 
                this.smartPartPlaceholder3.BackColor = System.Drawing.Color.Transparent;
                this.smartPartPlaceholder3.Dock = System.Windows.Forms.DockStyle.Fill;
                this.smartPartPlaceholder3.Location = new System.Drawing.Point(0, 0);
                this.smartPartPlaceholder3.Margin = new System.Windows.Forms.Padding(0);
                this.smartPartPlaceholder3.Name = "smartPartPlaceholder3";
                this.smartPartPlaceholder3.Size = new System.Drawing.Size(183, 534);
                this.smartPartPlaceholder3.SmartPartName = "SmartPartAvailiableMeasurements";
                this.smartPartPlaceholder3.TabIndex = 0;
                this.smartPartPlaceholder3.Text = "smartPartPlaceholder3";
                // 
                // ApplicationView
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.Controls.Add(this.splitContainer1);
                this.Name = "ApplicationView";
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
