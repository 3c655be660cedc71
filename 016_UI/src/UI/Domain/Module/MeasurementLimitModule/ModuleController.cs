/*
 * Drives the measurement-limit windows by reacting to broker events: opening a curve limit view
 * for a measurement, closing it, finishing all curve limits, launching the limit editor and
 * showing a chart report. Each handler changes the views held in the WorkItem and updates the
 * injected limit service. Most handlers then raise the global LimitChangedEvent with a status
 * worked out from the service's state. The controller also subscribes to that same event, so the
 * statuses CloseCurveLimit, CancelAll, ApplyAll and LimitEditorLaunched come back to it and remove
 * an open LimitEditor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Constants;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.LimitEditor;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.ChartReport;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using System.Drawing;


namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule
{
	public class ModuleController : WorkItemController
	{
       
	    /// <summary>
	    /// Global scope lets subscribers in any WorkItem receive the status, including this
	    /// controller's own OnLimitChangedEvent.
	    /// </summary>
	    [EventPublication("LimitChangedEvent", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<eLimitStatus>> LimitChangedEvent;

        /// <summary>
        /// Set through the write-only M_LimitService property when the WorkItem builds the
        /// controller, and used by every handler.
        /// </summary>
        private ILimitService m_LimitService;
        private IConfigurationService m_ConfigService;
        #region Service Dependencies

        /// <summary>
        /// ServiceDependency makes the WorkItem inject the registered ILimitService when it builds
        /// the controller; with no getter, reads go through the field.
        /// </summary>
        [ServiceDependency]
        public ILimitService M_LimitService
        {
            set { this.m_LimitService = value; }
        }

        /// <summary>
        /// Injected the same way as the limit service.
        /// </summary>
        [ServiceDependency]
        public IConfigurationService M_ConfigService
        {
            set { this.m_ConfigService = value; }
        }

        #endregion Service Dependencies


        /// <summary>
        /// The four setup helpers are empty, so the only effect is creating a LimitHandler through
        /// the WorkItem, which wires up its dependencies and subscriptions.
        /// </summary>
        public override void Run()
        {
			AddServices();
			ExtendMenu();
			ExtendToolStrip();
			AddViews();

			WorkItem.Items.AddNew<LimitHandler>();

		}

        
        private void AddServices()
        {
        }
        private void ExtendMenu()
        {
        }
        private void ExtendToolStrip()
        {
        }
        private void AddViews()
        {
        }
		/// <summary>
		/// Runs on the UI thread because it creates and shows a control; the payload supplies the
		/// target DeckWorkspace, the measurement id, its class and its signal number.
		/// </summary>
		[EventSubscription("CreateCurveLimitEvent", ThreadOption.UserInterface)]
		public void OnCreateCurveLimitEvent(Object sender, DataEventArgs<LimitInfoViewData> eventArgs)
		{										
			DeckWorkspace workspace = eventArgs.Data.LimitViewWorkspace;
			CurveLimitView view = WorkItem.Items.AddNew<CurveLimitView>();
            Int64 iMeasID = eventArgs.Data.Id;
            Int16 signalNumber =  eventArgs.Data.SignalNumber;
            Siemens.Energy.Siguard.UI.SSIManagedLibrary.eChannelDataClass class1 = eventArgs.Data.Class;
            CloseLimitViewTagData tag = new CloseLimitViewTagData();   // to hold close view data
            tag.MeasurementId = iMeasID;
            tag.MeasurementClass = class1;
            view.Tag = tag;
            // Records the class for this measurement id; OnCloseLimitViewEvent drops that mapping
            // again with RemoveMeasurementClass.
            m_LimitService.SetMeasurementClass(iMeasID, class1);

            // trace color for curve limit display
            Color color1 = Constants.DefaultLimitSettings.SignalColors[signalNumber - 1];
            // The frame color comes from the one-based signal number, so signal 3 uses
            // SignalColors[2].
            view.SetFrameColor(color1);

			workspace.Show(view);
			if (m_LimitService != null)
			{
				m_LimitService.GetMeasurementLimit(iMeasID);
			}
			if (LimitChangedEvent != null)
			{
				// CHANGED_TO_NEW when CheckTableLimitValues returns true, otherwise
				// CHANGED_TO_CONFIG; neither status makes OnLimitChangedEvent close the editor.
				if (m_LimitService.CheckTableLimitValues())	//Avtive limit values2.0
					LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_NEW));
				else
					LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CHANGED_TO_CONFIG));
			}

			// Tells the service a curve limit view opened; the close and finish handlers call
			// CurveLimitViewClosed to match.
			m_LimitService.CurveLimitViewLaunched();
		}
		
		/// <summary>
		/// The payload names the closed smart part, the measurement id and class, and whether the
		/// diagram itself was closed.
		/// </summary>
		[EventSubscription("CloseLimitViewEvent", ThreadOption.UserInterface)]
		public void OnCloseLimitViewEvent(Object sender, DataEventArgs<CloseLimitViewData> eventArgs)
		{
            CloseLimitViewData closeLimitViewData = eventArgs.Data;
            Control view = closeLimitViewData.SmartPart;
            Int64 iMeasID = closeLimitViewData.MeasurementId;
            Siemens.Energy.Siguard.UI.SSIManagedLibrary.eChannelDataClass class1 = closeLimitViewData.MeasurementClass;

            // remove only curve limit view (editor view is persistent)
            if (view is CurveLimitView)
            {
                CurveLimitView limitView = (CurveLimitView)view;
                // removal of limit view will close CurveLimitView window
                WorkItem.Items.Remove(limitView);
            }
			// Class C measurements whose diagram closed are dropped from the curve list, the class
			// mapping and the table limits; every other close keeps the data by saving curve
			// values into the table limits and updating the table from the view.
			if (m_LimitService != null)
			{                                
                // Remove limit table measurements only in Manage Diagram screen
                if ((eChannelDataClass.CLASS_C == class1) & closeLimitViewData.DiagramClosed)
                {
                    // remove limit table entry
                    foreach (LimitTable table in m_LimitService.CurveLimitList)
                    {
                        // Only the first table with a matching MeasId is removed, and the break
                        // stops the foreach right after the list changes.
                        if (table.MeasId == iMeasID)
                        {
                            m_LimitService.CurveLimitList.Remove(table);
                            break;
                        }
                    }
                    // remove limit table mapping
                    m_LimitService.RemoveMeasurementClass(iMeasID);
                    // remove measurement from limit list
                    m_LimitService.RemoveTableLimitEntry(iMeasID);
                }
                else
                {
                    // save the curve limit data to table limit
                    m_LimitService.SaveCurveLimitValues();
                    // update limit table with curve limit on close
                    m_LimitService.UpdateLimitTable(view);
                }                
				// Called once per close event in either branch, whatever kind of view was closed.
				m_LimitService.CurveLimitViewClosed();
			}
			if (LimitChangedEvent != null)
			{                
				// Either status makes OnLimitChangedEvent remove an open LimitEditor; the choice
				// only tells other subscribers what CheckTableLimitValues returned.
				if (m_LimitService.CheckTableLimitValues())	//Avtive limit values2.0
					LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CloseCurveLimit));
				else
					LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.LimitEditorLaunched));
			}
		}
		
		/// <summary>
		/// Saves the curve values and applies them to any open editor, then closes every
		/// CurveLimitView in the WorkItem.
		/// </summary>
		[EventSubscription("FinishCurveLimitEvent", ThreadOption.UserInterface)]
		public void OnFinishCurveLimitEvent(Object sender, EventArgs eventArgs)
		{
			if (m_LimitService != null)
			{
				m_LimitService.SaveCurveLimitValues();
			}
			// if any editor window is opened modify to the current values
			m_LimitService.FinishLimitValues();

			foreach (CurveLimitView curveView in WorkItem.Items.FindByType<CurveLimitView>())
			{
                WorkItem.Items.Remove(curveView);
                // CurveLimitViewClosed is called once per removed view, so three open views give
                // three calls.
                m_LimitService.CurveLimitViewClosed();
			}

			if (LimitChangedEvent != null)
			{
				// An empty CurveLimitList yields ApplyAll and a non-empty one yields CancelAll;
				// both make OnLimitChangedEvent remove the editor.
				if (m_LimitService.CurveLimitList.Count == 0)
					LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.ApplyAll));  //Finish to close all limit windows;
				else
					LimitChangedEvent(this, new DataEventArgs<eLimitStatus>(eLimitStatus.CancelAll));
			}
		}

		/// <summary>
		/// Launch limit editor on edit limit button clicked event in diagram->limit menu.
		/// </summary>
		[EventSubscription("CallLimitEditorEvent", ThreadOption.UserInterface)]
		public void OnCallLimitEditorEvent(Object sender, EventArgs eventArgs)
		{
			// Building the editor through the WorkItem lets OnLimitChangedEvent later find it in
			// WorkItem.Items; InitializeLimitData runs before Show so the data is in place when it
			// appears.
			LimitEditor.LimitEditor editor = WorkItem.Items.AddNew<LimitEditor.LimitEditor>();
			editor.InitializeLimitData();
			editor.Show();
			m_LimitService.LimitEditorLaunched();
		}

		/// <summary>
		/// Launch chart report on Report menu click in diagram->limit menu.
		/// </summary>
		[EventSubscription("CreateReportEvent", ThreadOption.UserInterface)]
		public void OnCreateReportEvent(Object sender, EventArgs eventArgs)
		{
			ChartReport.ChartReport report = new Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.ChartReport.ChartReport();	//Create limit report.
			// ShowDialog blocks until the report closes; the report is never added to the
			// WorkItem.
			report.ShowDialog();
		}		


		/// <summary>
		/// OnLimitChangedEvent to remove the LimitEditor when curve limits are closed, applied or cancelled.
		/// </summary>
		[EventSubscription("LimitChangedEvent", ThreadOption.UserInterface)]
        public void OnLimitChangedEvent(Object sender, DataEventArgs<eLimitStatus> eventArgs)
		{
            // CHANGED_TO_NEW and CHANGED_TO_CONFIG, raised when a curve view opens, leave the
            // editor open; only these four statuses close it.
            if (eLimitStatus.CloseCurveLimit == eventArgs.Data | eLimitStatus.CancelAll == eventArgs.Data |
                eLimitStatus.ApplyAll == eventArgs.Data | eLimitStatus.LimitEditorLaunched == eventArgs.Data)
            {
                foreach (KeyValuePair<String, Object> item in WorkItem.Items)
                {
                    if (item.Value is  LimitEditor.LimitEditor)
                    {
                        LimitEditor.LimitEditor editor = (LimitEditor.LimitEditor)item.Value;
                        // Only the first LimitEditor found is removed, and the break ends the
                        // enumeration of WorkItem.Items right after it changes.
                        WorkItem.Items.Remove(editor);
                        break;
                    }
                }
            }
		}
	}
}
