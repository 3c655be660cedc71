/*
 * Declares paired wait-cursor calls, a TreeTypes-keyed initialisation and two display calls that
 * share an id, name, Pmax, Umax and two reference names.
 */
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    public interface IApplicationDetails4NoseCurves
    {
        void SetWaitCursor();

        void ResetWaitCursor();

        void ShowInit(TreeTypes tt);

        void Show1PMUusingNames(uint id, string Name, double Pmax, double Umax, string VIRefIDname,
                    string CIRefIDname, double BMicroSiemens, double GMicroSiemens, double XOhm, double ROhm);

        /// <summary>
        /// Takes two more reference names in place of the other display call's B, G, X and R
        /// values.
        /// </summary>
        void Show2PMUusingNames(uint id, string Name, double Pmax, double Umax, string VIRefIDname,
                    string CIRefIDname, string VORefIDname, string CORefIDname);
    }
}
