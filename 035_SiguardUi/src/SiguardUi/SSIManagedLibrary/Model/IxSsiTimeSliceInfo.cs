/*
 * Describes a stored time slice by ID, name and a From-To time range.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public interface IxTimeSliceInfo
    {
        int Id { get; }
        string Name { get; }
        long From { get; }
        long To { get; }
    };
}
