/*
 * Marker contract for the application view; it declares no members.
 */
namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    public interface IApplicationView
    {
    }
}
