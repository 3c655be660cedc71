/*
 * Two panel states: Collapsed is 0 and Expanded, by enum rules, 1.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Views.PropertyListView
{
	public enum PanelStateOptions
	{
		Collapsed = 0,
		Expanded
	}
}
