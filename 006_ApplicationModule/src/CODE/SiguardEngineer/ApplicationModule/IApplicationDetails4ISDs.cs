/*
 * Declares what an ISD details view offers its caller: a wait cursor, clearing for a tree type,
 * and filling with one site's information or with one ISD's flags, thresholds and hold times.
 */
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    public interface IApplicationDetails4ISDs
    {
        void SetWaitCursor();

        void ShowInit(TreeTypes tt);

        void ShowInformation4thisSiteusingNames(uint SiteID, bool IsActive, string fName, string dfdtName);

        void ShowGeneralInformation4thisISD(uint id, string Name, bool IsActive, bool dfdtActive,
                    bool fActive, bool fErrorActive, bool fWarningActive, bool dfdtWarningActive,
                    double fWarning, double fError, double dfdtWarning, double fHoldTime, double dfdtHoldTime);
    }
}
