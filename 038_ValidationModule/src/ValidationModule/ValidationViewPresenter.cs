/*
 * Turns validation results into the view's display. When an "OnNewValidationResult" event arrives
 * on the UI thread, each ValidationInfo becomes a line made of its type, its topic in parentheses
 * and its message, and is counted by its message type. The view is then cleared, given the counts
 * and marked complete. If any lines were built, the view is filled and opened by publishing
 * "ToggleValidation" with true. An "OnValidationInProgress" event switches the view to its
 * in-progress state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.DataBinding;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using ESIL = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;


namespace Siemens.Energy.Siguard.Engineer.ValidationModule
{
    using Common = Siemens.Energy.Siguard.Engineer.Common.Interfaces;
    /// <summary>
    /// This class is the dispatcher/manager for our Validation feature. It who the presenter from MVP.
    /// </summary>
    public class ValidationViewPresenter : ESIL.Presenter<IValidationView>
    {

        public override void OnViewReady()
        {
      
            base.OnViewReady();
        }

        /// <summary>
        /// Forces close of the main view through the controller
        /// </summary>
        public override void OnCloseView()
        {
            CloseView();
        }

        #region Public Interface

        /// <summary>
        /// Publishes the toggle validation event with a false value.
        /// </summary>
        public void SetViewHeight()
        {
            // Publishes on the same global topic as the controller's ShowValidation command,
            // always with false.
            eventToggleValidation(this, new ESIL.EventArgs<bool>(false));
        }

        #endregion

        #region Event Publications

        /// <summary>
        /// Showing validation view
        /// </summary>
        [EventPublication("ToggleValidation", PublicationScope.Global)]
        public event EventHandler<ESIL.EventArgs<bool>> eventToggleValidation;

        #endregion

        #region eventSubscription
        /// <summary>
        /// Eventhandler for new validation results message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        [EventSubscription("OnNewValidationResult", ThreadOption.UserInterface)]
        public void OnNewValidationResult(object sender, ESIL.EventArgs<IEnumerable<Common.ValidationInfo>> eventArgs)
        {
            // With no data the view keeps whatever it showed before, including an in-progress
            // state.
            if (eventArgs.Data == null)
            {
                return;
            }

            //split results in detail and fill any list for any view
            List<string> summMessage = new List<string>(); //detail log message
            // Copying the sequence into a list enumerates it once, before any line is built.
            List<Common.ValidationInfo> validMessage = new List<Common.ValidationInfo>(eventArgs.Data);

            //detail message
            int errorcount = 0;
            int warningcount = 0;
            int infocount = 0;
            string topic;
            string msgType;
            foreach (Common.ValidationInfo validInfo in validMessage)
            {
                topic = getTopic(validInfo.Topic);
                msgType = getValidation(validInfo.ValidationType);
                // For example, a Warning about Graphics with message "x" gives "Warning (Graphics)
                // :x"; a topic outside the mapped ones gives empty parentheses.
                summMessage.Add(msgType + " (" + topic + ") :" + validInfo.Message);
                // Types other than Error, Info and Warning still get a line, labelled
                // Unclassified, but are not added to any counter.
                switch (validInfo.ValidationType)
                {
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.eValidationMsgType.Error: ++errorcount; break;
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.eValidationMsgType.Info: ++infocount; break;
                    case Siemens.Energy.Siguard.Engineer.Common.Interfaces.eValidationMsgType.Warning: ++warningcount; break;
                    default: break;
                }
            }
            // Clearing before adding stops earlier results from staying in the list, and the
            // counts are set even when there are no lines so they drop back to zero.
            View.ClearMessages();
            View.SetCount(errorcount, warningcount, infocount);
            View.EndValidationInProgress();
            if (summMessage.Count != 0)
            {
                //fill the view
                View.AddMessage(summMessage);
                // The panel is only opened when there is something to read; an empty result leaves
                // its height as it is.
                eventToggleValidation(this, new ESIL.EventArgs<bool>(true));
            } //fill the view
        }

        [EventSubscription("OnValidationInProgress", ThreadOption.UserInterface)]
        public void OnValidationInProgess(object sender, ESIL.EventArgs<DateTime> eventArgs)
        {
            try
            {
                View.ShowValidationInProgress();
                return;
            }
            catch (System.Exception ex) { ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnValidationInProgress"); }
        }

        private string getTopic(Common.eValidationTopic Topic)
        {
            switch (Topic)
            {
                case Common.eValidationTopic.Application: return "Application";
                case Common.eValidationTopic.Calculation: return "Calculation";
                case Common.eValidationTopic.Communication: return "Communication";
                case Common.eValidationTopic.Graphics: return "Graphics";
                case Common.eValidationTopic.Pmu: return "PMU";
                case Common.eValidationTopic.Project: return "Project";
                default: return "";
            }
        }

        /// <summary>
        /// Maps the message type to the label at the start of each line; any unmapped value gives
        /// "Unclassified".
        /// </summary>
        private string getValidation(Common.eValidationMsgType msgType)
        {
            switch (msgType)
            {
                case Common.eValidationMsgType.Error: return "Error";
                case Common.eValidationMsgType.Info: return "Info";
                case Common.eValidationMsgType.Warning: return "Warning";
                default: return "Unclassified";
            }
        }
        #endregion
    }
}
