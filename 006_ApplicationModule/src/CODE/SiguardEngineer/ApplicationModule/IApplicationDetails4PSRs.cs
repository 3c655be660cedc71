/*
 * Declares paired wait-cursor calls, a TreeTypes-keyed initialisation, and display calls for
 * general, input and output details.
 */
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    public interface IApplicationDetails4PSRs
    {
        void SetWaitCursor();

        void ResetWaitCursor();

        void ShowInit(TreeTypes tt);

        void ShowGeneralInformation4thisPSR(string Name4ALL_PSRs, string NamePSR, bool bIsActivePSR, bool bIsEnabledISD4PSR);

        void ShowGeneralInformation4thisJob(string Name4Job, bool bIsEnabledISD4Job, bool bIsActiveJob, bool bActivePower);

        void ShowInput(string sInput, uint Voltage, uint VoltageOrCurrent);

        /// <summary>
        /// HL and arrayactive are separate arrays, and the signature does not tie their lengths
        /// together.
        /// </summary>
        void ShowOutput(string modeNr, string PhysType, string Name, double[] HL, bool[] arrayactive);
    }
}
