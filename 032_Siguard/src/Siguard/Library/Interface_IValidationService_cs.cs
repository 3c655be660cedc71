using System.Collections.Generic;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// The types of messages used by the validation functions in our project.
    /// </summary>
    public enum eValidationMsgType
    {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// The topics/modules to which belong the validation messages.
    /// </summary>
    public enum eValidationTopic
    {
        eProject,       ///< Project settings
        eApplication,   ///< The rules table
        eCalculation,   ///< The calculation definitions
        eDataDistribution,  ///< The istributions
        ePmu,           ///< The PMU configuration (IPs, protocol types etc.)
        eGraphics       ///< The Graphics configuration
    }

    /// <summary>
    /// Top information about the process of validation. Maintains, for
    /// example, how many messages of Errors, Information & Warnings
    /// take place.
    /// </summary>
    public interface IValidationService
    {
        /// <summary>
        /// This function should be called once ca every validator in the project
        /// in order to make self testing possible!
        /// </summary>
        void AddValidator(IValidator Validator);

        /// <summary>
        /// This functions should be called when closing the project, in order
        /// to clear test load of all validators.
        /// </summary>
        void RemoveValidation(IValidator Validator);

        /// <summary>
        /// Starts full scale validation (Engine builder Project validation). This function
        /// will call #Validate for all attached validators (AddValidator()).
        /// </summary>
        void StartValidation();

        /// <summary>
        /// Checks all validators for general error count. Since warnings might
        /// not be enough in certain cases (building xml i.e.), only error items
        /// are counted.
        /// </summary>
        /// <returns>Quantity of the error messages found in all validators.</returns>
        int ErrorCount();

        /// <summary>
        /// For serviceing the 'show' button of the Validation window which
        /// is accessed from the Output window.
        /// </summary>
        /// <returns>A list of structures of messages containing information about
        /// where an error occured.</returns>
        List<ValidationInfo> GetValidationInfo();
    }
}
