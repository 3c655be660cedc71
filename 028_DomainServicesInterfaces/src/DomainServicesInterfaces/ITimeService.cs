/*
 * Start and Stop, plus the long values Resolution, StartTime and EndTime, all settable. The
 * interface sets no rule that StartTime comes before EndTime.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface ITimeService
    public interface ITimeService
    {
        #region Methods
        void Start();

        void Stop();
        #endregion

        #region Properties

        long Resolution
        {
            get;
            set;
        }

        long StartTime
        {
            get;
            set;
        }

        long EndTime
        {
            get;
            set;
        }
        #endregion
    }

    #endregion
}
