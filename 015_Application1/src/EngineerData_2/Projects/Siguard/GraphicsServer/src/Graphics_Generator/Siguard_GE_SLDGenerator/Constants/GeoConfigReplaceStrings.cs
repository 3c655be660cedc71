namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
  /// <summary>
  /// Placeholder tokens wrapped in percent signs. The percent signs are part of the value to match.
  /// </summary>
  public class GeoConfigReplaceStrings
  {
    /// <summary>
    /// Placeholder for physical path of the images
    /// </summary>
    public const string IconPath = "%IconPath%";
    /// <summary>
    /// Replacing the value for Icon Path
    /// </summary>
    public const string InstallPath = "%InstallPath%";
  }
}
