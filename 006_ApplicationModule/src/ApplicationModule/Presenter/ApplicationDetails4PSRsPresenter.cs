/*
 * Presents power swing recognitions (PSRs) from the project's application config data. A tree id
 * is matched against each PSR's ID and each of its jobs' IDs. A job shows its parent PSR's general
 * data, then its inputs and its outputs, with each output's limits taken from the matching
 * application result. Delete and duplicate share one path: find the PSR, run the config data
 * operation, and save only on success. Each attempt writes a log entry either way.
 */
#region Using Directives

using System;
using System.Globalization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

#endregion

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    /// <summary>
    /// Shows a power swing recognition (PSR) or one of its jobs in the PSR details and
    /// deletes or duplicates PSRs in the project's application data.
    /// </summary>
    public class ApplicationDetails4PSRsPresenter : Presenter<IApplicationDetails4PSRs>
    {
        /// <summary>
        /// Injected through ProjectService; ApplicationConfigData is read from it on every call.
        /// </summary>
        IProjectService _projectService;

        /// <summary>
        /// Shows the PSR or the PSR job whose ID is given (the tag of its tree node).
        /// </summary>
        public bool UpdateAfterTVSelect(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            for (int i = 0; i <= appdata.NoPSRs; i++)
            {
                PSR psr = appdata.PSRs[i];
                // j = -1 stands for the PSR itself and j >= 0 for its jobs, so the PSR's own ID is
                // tested before its jobs. For id "7", a PSR with ID 3 whose job 0 has ID 7 matches
                // at j = 0.
                for (int j = -1; j <= psr.NoJob; j++)
                {
                    uint shownId = j < 0 ? psr.PsrID : psr.Job[j].PsrID;
                    if (shownId.ToString(CultureInfo.InvariantCulture) != id)
                    {
                        continue;
                    }
                    // A job's parent PSR general data is shown as well, before the job itself.
                    View.ShowGeneralInformation4thisPSR(appdata.PSRsName, psr.Name, psr.IsActive, psr.IsEnabledISD);
                    if (j >= 0)
                    {
                        ShowJob(appdata, psr.Job[j]);
                    }
                    return true;
                }
            }
            return false;
        }

        void ShowJob(IConfigData appdata, PSR.SJob job)
        {
            View.ShowGeneralInformation4thisJob(job.Name, job.IsUsingISD, job.IsActive, job.JobMode == PSR.EJobMode.ActivePower);
            // A negative NoInput means the job has no inputs.
            if (job.NoInput >= 0)
            {
                for (int k = 0; k <= job.Input[0].NoInp; k++)
                {
                    // The second value comes from Input[1] at the same index k, so Input[1] must
                    // hold at least as many entries as Input[0]. With only one input set, 0 is
                    // shown.
                    uint second = job.NoInput > 0 ? job.Input[1].Inp[k].RefID : 0;
                    View.ShowInput(job.Input[0].Inp[k].Phase.ToString(), job.Input[0].Inp[k].RefID, second);
                }
            }
            for (int m = 0; m <= job.NoModes; m++)
            {
                for (int o = 0; o <= job.PSModes[m].NoOutput; o++)
                {
                    PSR.SOutput output = job.PSModes[m].Output[o];
                    string name = "";
                    // Stay empty, zero and false when no application result has the output's
                    // RefID.
                    double[] hl = new double[ApplicationResult.cMaxLimits];
                    bool[] active = new bool[ApplicationResult.cMaxLimits];
                    for (int r = 0; r <= appdata.NoApplicationResults; r++)
                    {
                        ApplicationResult result = appdata.ApplicationResults[r];
                        if (result.ID != output.RefID)
                        {
                            continue;
                        }
                        name = result.Name;
                        for (int l = 0; l < ApplicationResult.cMaxLimits; l++)
                        {
                            hl[l] = result.Limit[l].Value;
                            active[l] = result.Limit[l].isActive;
                        }
                        break;
                    }
                    // Modes are shown 1-based, so m = 0 appears as "1".
                    View.ShowOutput((m + 1).ToString(CultureInfo.InvariantCulture), output.PhysType.ToString(), name, hl, active);
                }
            }
        }

        public bool DeletePSR(string id)
        {
            return Change(id, "deleted", delegate(IConfigData appdata, int psr) { return appdata.DeletePSR(psr); });
        }

        public bool DuplicatePSR(string id)
        {
            return Change(id, "duplicated", delegate(IConfigData appdata, int psr) { return appdata.DuplicatePSR(psr); });
        }

        /// <summary>
        /// Returns true whenever a PSR with this id exists, even when the change fails; the outcome
        /// reaches only the log. For id "4" and "deleted", success logs " PSR Nr. 4 has been
        /// deleted".
        /// </summary>
        bool Change(string id, string done, Func<IConfigData, int, bool> change)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            for (int i = 0; i <= appdata.NoPSRs; i++)
            {
                if (appdata.PSRs[i].PsrID.ToString(CultureInfo.InvariantCulture) != id)
                {
                    continue;
                }
                LogEntry le = new LogEntry();
                le.Categories.Add("ApplicationModule");
                // Saves only when the operation reports success, with the wait cursor set first.
                if (change(appdata, (int)appdata.PSRs[i].PsrID))
                {
                    le.Message = " PSR Nr. " + id + " has been " + done;
                    View.SetWaitCursor();
                    appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                }
                else
                {
                    le.Message = " Error: PSR Nr. " + id + " has not been " + done;
                }
                Logger.Write(le);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same index 2 entry that the nose curve check uses for voltages.
        /// </summary>
        public static bool AllowDragAndDropVoltage(int type)
        {
            return type == UnitTypes.UnitTypeId[2];
        }

        /// <summary>
        /// Uses the same index 1 entry that the nose curve check uses for currents.
        /// </summary>
        public static bool AllowDragAndDropCurrent(int type)
        {
            return type == UnitTypes.UnitTypeId[1];
        }

        /// <summary>
        /// Set by the CompositeUI builder when the presenter is created.
        /// </summary>
        [ServiceDependency]
        public IProjectService ProjectService
        {
            get { return _projectService; }
            set { _projectService = value; }
        }
    }
}
