/*
 * Shows validation results in a user control: a state label, three counter labels and a message
 * list, plus a collapse button that the controller binds to its ShowValidation command. Each
 * public method runs its UI work through Invoke, so callers on any thread block until the UI
 * thread has applied the change. The framework fills the Presenter setter with a new
 * ValidationViewPresenter and hands it this view, which is how the presenter's event handlers
 * reach these methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.DataBinding;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using ESIL = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.ValidationModule
{
    using Common = Siemens.Energy.Siguard.Engineer.Common.Interfaces;
    /// <summary>
    /// UI component showing the validation messages
    /// </summary>
    public partial class ValidationView : UserControl, IValidationView
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public ValidationView()
        {
            InitializeComponent();

        }
        #region Public methods
        /// <summary>
        /// Shows validation in progress
        /// </summary>
        public void ShowValidationInProgress()
        {
            // Invoke runs the delegate synchronously on the thread that owns the control, so the
            // control's handle must already exist when this is called.
            this.Invoke((MethodInvoker)delegate()
            {
                if (this.InvokeRequired)
                    return;
                else
                {
                    this.labelValidationState.Text = Common.ValidationMessage.ValidationInProgress;
                    // Starting a run empties the message list so results from the previous run are
                    // not shown beside the new state.
                    this.View_Message.Clear();
                }
            });
        }

        /// <summary>
        /// End validation in progress
        /// </summary>
        public void EndValidationInProgress()
        {
            this.Invoke((MethodInvoker)delegate()
            {
                if (this.InvokeRequired)
                    return;
                else
                {
                    this.labelValidationState.Text = Common.ValidationMessage.ValidationComplete;
                }
            });
        }

        /// <summary>
        /// Clear log messages
        /// </summary>
        public void ClearMessages()
        {
            this.Invoke((MethodInvoker)delegate()
            {
                View_Message.Clear();
            });
        }

        /// <summary>
        ///  Add validation log message
        /// </summary>
        /// <param name="message"></param>
        public void AddMessage(List<string> message)
        {
            // Lines are appended in list order, one item each, after whatever is already shown;
            // the presenter clears the list first.
            this.Invoke((MethodInvoker)delegate()
            {
                foreach (string line in message)
                {
                    View_Message.Items.Add(line);
                }
            });
        }

        /// <summary>
        /// Set counter information
        /// </summary>
        /// <param name="Errors"></param>
        /// <param name="Warnings"></param>
        /// <param name="Infos"></param>
        public void SetCount(int Errors, int Warnings, int Infos)
        {
            this.Invoke((MethodInvoker)delegate()
            {
                if (InvokeRequired)
                    return;
                else
                {
                    // All three labels are reset to black first so a red colour left from an
                    // earlier run does not carry over.
                    labelErrors.ForeColor = Color.Black;
                    labelWarnings.ForeColor = Color.Black;
                    labelInfos.ForeColor = Color.Black;
                    // Only the most severe non-zero counter turns red: counts (0, 3, 5) make
                    // Warnings red and leave Infos black, and (0, 0, 0) leaves all three black.
                    if (Errors > 0)
                        labelErrors.ForeColor = Color.Red;
                    else
                        if (Warnings > 0)
                            labelWarnings.ForeColor = Color.Red;
                        else
                            if (Infos > 0)
                                labelInfos.ForeColor = Color.Red;
                    labelErrors.Text = "Errors : " + Errors.ToString();
                    labelWarnings.Text = "Warnings : " + Warnings.ToString();
                    labelInfos.Text = "Infos : " + Infos.ToString();
                }
            });
        }
        #endregion

        #region Events

        #region UI

        private void panelSeparator_Paint(object sender, PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        private void buttonOpenClosePanel_Click(object sender, EventArgs e)
        {
        }

        public Button CollapseButton
        {
            get
            {
                return this.buttonOpenClosePanel;
            }
        }
        #endregion

        private ValidationViewPresenter _presenter;

        [CreateNew]
        public ValidationViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Giving the presenter this view is what lets it call the IValidationView methods
                // above.
                _presenter.View = this;
            }
        }


        #endregion

    }
}
