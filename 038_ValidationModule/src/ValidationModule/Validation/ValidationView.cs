using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Mod501 = Siemens.Energy.Siguard.Engineer.ValidationModule;

namespace Siemens.Energy.Siguard.Engineer.ValidationModule
{
    /// <summary>
    /// Contract the presenter drives. ValidationView runs each call on the UI thread through
    /// Invoke, so the caller's thread does not matter.
    /// </summary>
    public interface IValidationView
    {
        /// <summary>
        /// Enables access to open close button
        /// </summary>
        Button CollapseButton
        {
            get;
        }

        /// <summary>
        /// Add validation log messages
        /// </summary>
        /// <param name="Message">list of log messages to be added</param>
        void AddMessage(List<string> Message);

        /// <summary>
        /// Clear validation log messages
        /// </summary>
        void ClearMessages();


        /// <summary>
        /// set number of error, warnings, infos
        /// </summary>
        /// <param name="Errors"></param>
        /// <param name="Warnings"></param>
        /// <param name="Infos"></param>
        void SetCount(int Errors, int Warnings, int Infos);

        /// <summary>
        /// Show validation is in progress
        /// </summary>
        void ShowValidationInProgress();

        /// <summary>
        /// show validation in progress has been completed
        /// </summary>
        void EndValidationInProgress();
    }
}
