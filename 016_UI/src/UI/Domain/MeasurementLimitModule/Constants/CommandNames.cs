/*
 * Reuses the shared command-name constants unchanged, adding no names of its own.
 */
namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Constants
{
	public class CommandNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.CommandNames
	{
	}		
}
