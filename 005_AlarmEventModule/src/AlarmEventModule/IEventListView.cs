/*
 * Contracts for presenter-driven list views. Rows are added and removed as serialized object
 * arrays inside StartUpdate and EndUpdate batches, and IEventListView adds time-range removals,
 * locator updates and dock-state notifications.
 */
namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    public interface IAlarmListView
    {
        void StartUpdate(int rowsCount);
        void EndUpdate();
        void AddRow(ref object[] obj);
        void RemoveRow(ref object[] obj);
        void LocatorChanged(long currentLocator);
    }

    /// <summary>
    /// View interface of the IncidentManagement.
    /// </summary>
    public interface IEventListView
    {
        void StartUpdate(int rowsCount);
        void EndUpdate();
        void AddRow(ref object[] obj);
        void RemoveRow(ref object[] obj);
        void LocatorChanged(long currentLocator);
        void RemoveRowsOutsideLeftRightLocator(long leftLocator, long rightLocator);
        
        void RemoveRowsInTimeRange(long left, long right);
        void DockStateChanged();
        string GetTitle();
    }
}
