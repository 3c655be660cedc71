namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// The view that tells that the PDP has no valid licence.
    /// </summary>
    public interface ILicenseCheckDialog
    {
    }
}
