namespace Siemens.Energy.Siguard.Engineer.ProjectService.Constants
{
    /// <summary>
    /// Constant strings for known siguard configuration files
    /// </summary>
    public class ConfigurationFiles
    {
        /// <summary>
        /// Each value is a compile-time constant, so assemblies that use it embed the string and
        /// must be rebuilt if it changes.
        /// </summary>
        public const string GraphicConfig = "GraphicConfig";
        public const string PMUFile = "PMUConfig";
        public const string CalculationFile = "CalculationConfig";
        public const string DataDistributionFile = "DataDistributionFile";

    }
}
