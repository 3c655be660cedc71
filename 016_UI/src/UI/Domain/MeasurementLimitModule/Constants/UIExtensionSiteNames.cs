/*
 * Reuses the shared UI extension-site constants unchanged, adding no sites of its own.
 */
namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Constants
{
	public class UIExtensionSiteNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.UIExtensionSiteNames
	{
	}
}
