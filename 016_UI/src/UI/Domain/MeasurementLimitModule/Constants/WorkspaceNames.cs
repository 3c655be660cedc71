/*
 * Reuses the shared workspace-name constants unchanged, adding no names of its own.
 */
namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Constants
{
	public class WorkspaceNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.WorkspaceNames
	{

	}
}
