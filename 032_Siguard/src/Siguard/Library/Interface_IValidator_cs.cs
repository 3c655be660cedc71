using System.Collections.Generic;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// Class defining the behaviour of a singleton component capable of
    /// validating the internal data from our project, according to the current
    /// perspecitve.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Validates the current perspective according to certain rules.
        /// Validate() functions exist in each module of the application.
        /// </summary>
        /// <returns>Returns a list of messages structures ready to be
        /// displayed at the Output.Validation window and to be used 
        /// for the 'show' button of the Validation window.</returns>
        IEnumerable<ValidationInfo> Validate();
    }
}
