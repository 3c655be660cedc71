/*
 * Presenter that reads and edits the ISD entries held in the project's application config data and
 * mirrors them into its IApplicationDetails4ISDs view. UpdateAfterTVSelect looks up one ISD by its
 * string ID and pushes its general settings and each site's measurement names to the view. The
 * UpdateAfterCBChanged and UpdateAfterTextChanged overloads write check-box and text edits back
 * into that ISD's jobs, limits, sites and inputs, then call SaveChanges with
 * eUpdatePresentationLayer only when something was written. The shared donotlistentotextchange
 * flag is raised while the view is being filled, so change handlers fired by that filling return
 * false instead of writing back. Data-touching methods reach the config through the
 * IProjectService set by its ServiceDependency property, so that injection has to happen before
 * they run.
 */
#region Using Directives

using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using System.Globalization;
using SJob = Siemens.Energy.Siguard.Engineer.Common.Interfaces.ISD.SJob;
using SSite = Siemens.Energy.Siguard.Engineer.Common.Interfaces.ISD.SSite;
using SInput = Siemens.Energy.Siguard.Engineer.Common.Interfaces.ISD.SInput;

#endregion

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    /// <summary>
    /// Application details presenter is the controller that handles all the application 
    /// related activities and updates the view(s) with relevant information.
    /// </summary>
    public class ApplicationDetails4ISDsPresenter : Presenter<IApplicationDetails4ISDs>
    {
        #region Service dependencies

        // Project management provides centralized services for tracking project life-cycle events.
        IProjectService _projectService;
        /// <summary>
        /// Set by the ServiceDependency property below, like _projectService.
        /// </summary>
        IApplicationService _applicationService;

        #endregion
        /// <summary>
        /// True while UpdateAfterTVSelect or the check-box overload without a site is working; the
        /// edit, site and delete handlers return false while it is set, so values pushed into the
        /// view are not written straight back into the config.
        /// </summary>
        bool donotlistentotextchange;

        public override void OnViewReady()
        {
            base.OnViewReady();
        }
        /// <summary>
        /// Closes through the base class's CloseView.
        /// </summary>
        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Published by the tab page on selection; resets the view to its initial state for the
        /// tree type carried in e.Data.
        /// </summary>
        [EventSubscription("ApplicationDetailsTabPageSelected_DoCleanup")]
        public void OnTabPageSelected(object sender, EventArgs<TreeTypes> e)
        {
            View.ShowInit(e.Data);
        }

        /// <summary>
        /// Fills the view for the ISD whose ID, written with the invariant culture, equals id. Jobs
        /// are read in two passes and sites in a third, and the general data is sent only after all
        /// site rows. When no ISD matches, the view is only reset to its ISD state. Returns true on
        /// every path.
        /// </summary>
        public bool UpdateAfterTVSelect(string id)
        {
            // Raised first so that the view's change events, fired while its controls are set
            // below, are ignored by the update handlers.
            donotlistentotextchange = true;
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            View.ShowInit(TreeTypes.ISD);

            foreach (ISD item in appdata.ISDs)
            {
                // The counter starts at 0 and the check runs before the match, so positions 0
                // through NoISDs are examined; with NoISDs = 2 the items at 0, 1 and 2 are checked
                // and the fourth item stops the loop.
                if (appdata.NoISDs < i)
                {
                    break;
                }
                if (item.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    int j = 0;
                    bool QLimitActive = false;
                    bool chkNoiseActive = false;
                    bool chkbx_General_If_IsActive = false;
                    bool chkISD_Allow_Freq_Reset_if_below_fmin = false;
                    bool chkISD_Allow_Freq_Reset_if_above_fmax = false;
                    bool Assigned_Sites_are_Active_Flag = false;

                    double ThresholdLower4Noise = 0;
                    double ThresholdUpper4Noise = 0;
                    double ThresholdHigher4Q = 0;
                    double Q4HoldTime = 0;
                    double Noise4HoldTime = 0;
                    string ISDName = "";

                    // Values not found in a job keep the defaults set above (false, 0), and those
                    // defaults go to the view.
                    ISDName = item.Name;
                    chkbx_General_If_IsActive = Convert.ToBoolean(item.IsActive);

                    // First pass: a Dynamic job supplies the noise flag, the upper noise threshold
                    // from Limits[0] and its filter time. A Static job supplies the Q flag,
                    // Limits[0] as the higher Q threshold, Limits[1] as the lower noise threshold
                    // and its filter time. When two jobs share a type, the later one wins.
                    foreach (SJob job in item.Job)
                    {
                        if (item.NoJobs < j)
                        {
                            break;
                        }
                        if (job.Type == ISD.EType.Dynamic)
                        {
                            chkNoiseActive = Convert.ToBoolean(job.IsActive);
                            ThresholdUpper4Noise = job.Limits[0].Value;
                            Noise4HoldTime = job.FilterTimeConstant;
                        }
                        if (job.Type == ISD.EType.Static)
                        {
                            QLimitActive = Convert.ToBoolean(job.IsActive);
                            ThresholdHigher4Q = job.Limits[0].Value;
                            ThresholdLower4Noise = job.Limits[1].Value;
                            Q4HoldTime = job.FilterTimeConstant;
                        }
                        j++;
                    }
                    j = 0;
                    // Second pass reads limit-level active flags. A Static job gives the two reset
                    // flags from Limits[0] and Limits[1]; any job that is not Static, Dynamic
                    // included, sets Assigned_Sites_are_Active_Flag from its Limits[0].
                    foreach (SJob job in item.Job)
                    {
                        if (item.NoJobs < j)
                        {
                            break;
                        }
                        if (job.Type == ISD.EType.Static)
                        {
                            chkISD_Allow_Freq_Reset_if_below_fmin = Convert.ToBoolean(job.Limits[0].IsActive);
                            chkISD_Allow_Freq_Reset_if_above_fmax = Convert.ToBoolean(job.Limits[1].IsActive);
                        }
                        else
                        {
                            Assigned_Sites_are_Active_Flag = Convert.ToBoolean(job.Limits[0].IsActive);
                        }
                        j++;
                    }
                    int k = 0;
                    // Each site gets one view row holding the names of the measurements its inputs
                    // refer to.
                    foreach (SSite site in item.Site)
                    {
                        if (item.NoSites < k)
                        {
                            break;
                        }
                        // Reset for each site; 0 stays when no job has an input for this site.
                        uint QMeasurementID = 0;
                        uint NoiseMeasurementID = 0;
                        j = 0;
                        // Within each job only the first input whose RefSiteID equals this site
                        // counts. A Static job's input gives the Q measurement and any other job's
                        // input gives the noise measurement; a later job of the same kind
                        // overwrites the earlier one.
                        foreach (SJob job in item.Job)
                        {
                            foreach (SInput input in job.Input)
                            {
                                if (site.SiteID == input.RefSiteID)
                                {
                                    if (job.Type == ISD.EType.Static)
                                    {
                                        QMeasurementID = input.RefID;
                                    }
                                    else
                                    {
                                        NoiseMeasurementID = input.RefID;
                                    }
                                    break;
                                }
                            }
                            j++;
                        }
                        string QMeasurementName = "";
                        string NoiseMeasurementName = "";
                        // Counts the names still missing. Starting at 2, it ends the search once
                        // both IDs are matched. Because of the else branch, a single measurement
                        // can fill only one name: when both IDs are equal, only QMeasurementName
                        // gets set.
                        short i0 = 2;
                        // Starts at -1 so the first increment yields 0; positions 0 through
                        // NoMeasurements are scanned.
                        int ii = -1;
                        foreach (Measurement measurement in appdata.Measurements)
                        {
                            ii++;
                            if (ii > appdata.NoMeasurements)
                            {
                                break;
                            }
                            if (measurement.ID == QMeasurementID)
                            {
                                QMeasurementName = measurement.Name;
                                i0--;
                            }
                            else
                            {
                                if (measurement.ID == NoiseMeasurementID)
                                {
                                    NoiseMeasurementName = measurement.Name;
                                    i0--;
                                }
                            }
                            if (i0 < 1)
                            {
                                break;
                            }
                        }
                        // A name left empty means no input referenced the site, or its measurement
                        // was not found within the scanned range.
                        View.ShowInformation4thisSiteusingNames(site.SiteID, (site.IsActive), QMeasurementName, NoiseMeasurementName);

                        k++;
                    }
                    // id equals item.ID's invariant text at this point, so it is parsed back into
                    // the number sent to the view.
                    View.ShowGeneralInformation4thisISD(Convert.ToUInt32(id), ISDName,
                                                        chkbx_General_If_IsActive, chkNoiseActive,
                                                        QLimitActive, chkISD_Allow_Freq_Reset_if_above_fmax,
                                                        chkISD_Allow_Freq_Reset_if_below_fmin, Assigned_Sites_are_Active_Flag,
                                                        ThresholdHigher4Q, ThresholdLower4Noise, ThresholdUpper4Noise,
                                                        Q4HoldTime, Noise4HoldTime);
                    // Only the first ISD with this ID is shown.
                    break;
                }
                i++;
            }
            donotlistentotextchange = false;
            return true;
        }

        /// <summary>
        /// Writes an ISD-level check box into the config. Returns false when the view is being
        /// filled or the position counter passes NoISDs. Otherwise it returns true, even when no
        /// ISD matched. fs records whether any value actually changed, and only then is a save
        /// made.
        /// </summary>
        public bool UpdateAfterCBChanged(string id, ISDsTypeOfInfo etype, bool ischecked)
        {
            if (donotlistentotextchange)
            {
                return false;
            }
            // Raised for the length of this edit so change events set off by it are ignored; every
            // later path clears it again.
            donotlistentotextchange = true;
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            bool fs = false;
            foreach (ISD item in appdata.ISDs)
            {
                if (appdata.NoISDs < i)
                {
                    donotlistentotextchange = false;
                    return false;
                }
                if (item.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    switch (etype)
                    {
                        // Flips the ISD's own IsActive; when it already equals ischecked, fs stays
                        // false and nothing is saved.
                        case ISDsTypeOfInfo.active:
                            if (item.IsActive != ischecked)
                            {
                                fs = true;
                                item.IsActive = ischecked;
                            }
                            break;
                        // Sets Limits[1].IsActive on the first Static job, and csCLK keeps the
                        // resulting state. When nothing changed, the goto skips the job-level
                        // updates below.
                        case ISDsTypeOfInfo.high2_static:
                            {
                                bool csCLK = false;
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Static)
                                    {
                                        if (job.Limits[1].IsActive != ischecked)
                                        {
                                            job.Limits[1].IsActive = ischecked;
                                            fs = true;
                                        }
                                        if (job.Limits[1].IsActive)
                                        {
                                            csCLK = true;
                                        }
                                        else
                                        {
                                            csCLK = false;
                                        }
                                        break;
                                    }
                                }
                                if (!fs)
                                {
                                    goto nodata;
                                }
                                // j ends as the position of the first Static job, so the job's
                                // IsActive is written through item.Job[j].
                                int j = 0;
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Static)
                                    {
                                        item.Job[j].IsActive = ischecked;
                                        break;
                                    }
                                    j++;
                                }
                                j = 0;
                                // When Limits[1] ended up off, the Static job's Limits[0] is
                                // switched off as well. Unchecking clears Limits[1], job IsActive
                                // and Limits[0]; checking sets Limits[1] and job IsActive and
                                // leaves Limits[0] as it was.
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Static)
                                    {
                                        if (!csCLK)
                                        {
                                            job.Limits[0].IsActive = false;
                                            break;
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        // Same pattern for the first Dynamic job's Limits[0]: the job's own
                        // IsActive follows only when the limit changed.
                        case ISDsTypeOfInfo.high1_dynamic:
                            {
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Dynamic)
                                    {
                                        if (job.Limits[0].IsActive != ischecked)
                                        {
                                            job.Limits[0].IsActive = ischecked;
                                            fs = true;
                                        }
                                        break;
                                    }
                                }
                                if (!fs)
                                {
                                    goto nodata;
                                }
                                int j = 0;
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Dynamic)
                                    {
                                        item.Job[j].IsActive = ischecked;
                                        break;
                                    }
                                    j++;
                                }
                                break;
                            }
                        // Changes only the Static job's Limits[0]; unlike the two cases above, the
                        // job's IsActive is not touched.
                        case ISDsTypeOfInfo.high1_static:
                            foreach (SJob job in item.Job)
                            {
                                if (job.Type == ISD.EType.Static)
                                {
                                    if (job.Limits[0].IsActive != ischecked)
                                    {
                                        job.Limits[0].IsActive = ischecked;
                                        fs = true;
                                    }
                                    break;
                                }
                            }
                            break;
                        // Other kinds leave fs false, so nothing is saved.
                        default:
                            break;
                    }
                    break;
                }
                i++;
            }
        // Reached by the goto when a limit was already at the requested state, or after the loop
        // ends. The flag is cleared before saving.
        nodata:
            donotlistentotextchange = false;
            if (fs)
            {
                View.SetWaitCursor();
                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
            }
            return true;
        }

        /// <summary>
        /// Writes a text edit for an ISD-level field. It does not raise the guard flag itself, and
        /// it returns false only while that flag is set or when the counter passes NoISDs. Numbers
        /// are compared as invariant strings and parsed with AllowDecimalPoint and the invariant
        /// culture. Only digits with an optional '.' are accepted, so "2.5" is stored, while "2,5",
        /// "-1" or " 2.5" fail to parse and are ignored without a message.
        /// </summary>
        public bool UpdateAfterTextChanged(string id, ISDsTypeOfInfo etype, string svalue)
        {
            if (donotlistentotextchange)
            {
                return false;
            }
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            int j = 0;
            foreach (ISD item in appdata.ISDs)
            {
                if (appdata.NoISDs < i)
                {
                    return false;
                }
                if (item.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    switch (etype)
                    {
                        case ISDsTypeOfInfo.Name:
                            {
                                // An unchanged name returns at once without saving; any other
                                // text, empty included, is stored and saved.
                                if (item.Name == svalue)
                                {
                                    return true;
                                }
                                item.Name = svalue;
                                View.SetWaitCursor();
                                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                                break;
                            }
                        // The loop has no break, so every Static job gets the new Limits[1] value,
                        // with one save per job written. A value of 2.5 typed as "2.50" differs as
                        // text and is therefore parsed and saved again.
                        case ISDsTypeOfInfo.error_static:
                            {
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Static)
                                    {
                                        if (job.Limits[1].Value.ToString(CultureInfo.InvariantCulture) != svalue)
                                        {
                                            double v;
                                            if (Double.TryParse(svalue, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v))
                                            {
                                                job.Limits[1].Value = v;
                                                View.SetWaitCursor();
                                                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        // Same as the case above, for Limits[0] of the Static jobs.
                        case ISDsTypeOfInfo.warning_static:
                            foreach (SJob job in item.Job)
                            {
                                if (job.Type == ISD.EType.Static)
                                {
                                    if (job.Limits[0].Value.ToString(CultureInfo.InvariantCulture) != svalue)
                                    {
                                        double v;
                                        if (Double.TryParse(svalue, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v))
                                        {
                                            job.Limits[0].Value = v;
                                            View.SetWaitCursor();
                                            appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                                        }
                                    }
                                }
                            }
                            break;
                        // Same comparison and parse, for Limits[0] of the Dynamic jobs.
                        case ISDsTypeOfInfo.warning_dynamic:
                            {
                                foreach(SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Dynamic)
                                    {
                                        if (job.Limits[0].Value.ToString(CultureInfo.InvariantCulture) != svalue)
                                        {
                                            double v;
                                            if (Double.TryParse(svalue, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v))
                                            {
                                                job.Limits[0].Value = v;
                                                View.SetWaitCursor();
                                                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        // j counts every job, not only Dynamic ones, so item.Job[j] is the job
                        // currently being enumerated.
                        case ISDsTypeOfInfo.time_dynamic:
                            {
                                j = 0;
                                foreach (SJob job in item.Job)
                                {
                                    if (job.Type == ISD.EType.Dynamic)
                                    {
                                        double x = job.FilterTimeConstant;
                                        if (x.ToString(CultureInfo.InvariantCulture) != svalue)
                                        {
                                            double v;
                                            if (Double.TryParse(svalue, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v))
                                            {
                                                item.Job[j].FilterTimeConstant = v;
                                                View.SetWaitCursor();
                                                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                                            }
                                        }
                                    }
                                    j++;
                                }
                                break;
                            }
                        // Static counterpart of time_dynamic, with j again tracking the current
                        // job's position.
                        case ISDsTypeOfInfo.time_static:
                            j = 0;
                            foreach (SJob job in item.Job)
                            {
                                if (job.Type == ISD.EType.Static)
                                {
                                    double x = job.FilterTimeConstant;
                                    if (x.ToString(CultureInfo.InvariantCulture) != svalue)
                                    {
                                        double v;
                                        if (Double.TryParse(svalue, System.Globalization.NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out v))
                                        {
                                            item.Job[j].FilterTimeConstant = v;
                                            View.SetWaitCursor();
                                            appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                                        }
                                    }
                                }
                                j++;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                }
                i++;
            }
            return true;
        }

        /// <summary>
        /// Sets IsActive on one site of the ISD whose ID matches, for the site_is_active kind only.
        /// The counter starts at -1 and is incremented first, so the continue for other ISDs still
        /// advances it. The outer loop carries on after a match. Saves right after the matching
        /// site is changed, and returns false only while the guard flag is set or the counter
        /// passes NoISDs.
        /// </summary>
        public bool UpdateAfterCBChanged(string id, ISDsTypeOfInfo etype, uint SiteID, bool ischecked)
        {
            if (donotlistentotextchange)
            {
                return false;
            }
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = -1;
            foreach (ISD item in appdata.ISDs)
            {
                i++;
                if (appdata.NoISDs < i)
                {
                    return false;
                }
                if (item.ID.ToString(CultureInfo.InvariantCulture) != id)
                    continue;
                if (ISDsTypeOfInfo.site_is_active == etype)
                {
                    int j = 0;
                    foreach (SSite site in item.Site)
                    {
                        // Shows a message once the position passes NoSites, but the loop still
                        // compares that site and continues.
                        if (item.NoSites < j)
                        {
                            ErrorInfoHandler.Show(" Site not found: " + SiteID.ToString(CultureInfo.InvariantCulture), " UpdateAfterCBChecked");
                        }
                        if (site.SiteID != SiteID)
                        {
                            j++;
                        }
                        else
                        {
                            // j is advanced only for non-matching sites, so it is the matching
                            // site's position here.
                            item.Site[j].IsActive = ischecked;
                            View.SetWaitCursor();
                            appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Site ID generation is left entirely to the config data for the given ISD ID text.
        /// </summary>
        public Int16 GenerateID4Site(string id4isd)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            return appdata.GenerateID4Site(id4isd);
        }

        /// <summary>
        /// True when a measurement with exactly this name (ordinal, case-sensitive) has
        /// RefUnitTypeId equal to UnitTypes.UnitTypeId[7]. A same-named measurement with another
        /// unit type does not end the search, so a later one can still match. Positions 0 through
        /// NoMeasurements are scanned.
        /// </summary>
        public bool IsValidf(string measurementname)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = -1;
            foreach (Measurement measurement in appdata.Measurements)
            {
                i++;
                if (i > appdata.NoMeasurements)
                {
                    break;
                }
                if (measurement.Name == measurementname)
                {
                    if (measurement.RefUnitTypeId == UnitTypes.UnitTypeId[7])
                    {
                        return true;
                    }
                } 
            }
            return false;
        }

        /// <summary>
        /// Compares a raw unit type with the same table entry that IsValidf uses.
        /// </summary>
        public static bool AllowDragAndDropf(int type)
        {
            return type == UnitTypes.UnitTypeId[7];
        }

        /// <summary>
        /// Compares with the table entry that IsValiddfdt uses.
        /// </summary>
        public static bool AllowDragAndDropdfdt(int type)
        {
            return type == UnitTypes.UnitTypeId[8];
        }

        /// <summary>
        /// Same scan as IsValidf, but against UnitTypes.UnitTypeId[8].
        /// </summary>
        public bool IsValiddfdt(string measurementname)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = -1;
            foreach (Measurement measurement in appdata.Measurements)
            {
                i++;
                if (i > appdata.NoMeasurements)
                {
                    break;
                }
                if (measurement.Name == measurementname)
                {
                    if (measurement.RefUnitTypeId == UnitTypes.UnitTypeId[8])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The duplicate check, including how id is used, is done by the config data.
        /// </summary>
        public bool NameIsDuplicate(string name, string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            return appdata.ISDNameIsDuplicate(name, id);
        }

        /// <summary>
        /// Searches measurements first, then calculations, and returns the first name whose ID
        /// matches, or null when neither list has it.
        /// </summary>
        public string GetNameOfMeasurement(long measurementid)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = -1;
            foreach (Measurement measurement in appdata.Measurements)
            {
                i++;
                if (i > appdata.NoMeasurements)
                {
                    break;
                }
                if (measurement.ID == measurementid)
                {
                    return measurement.Name;
                }
            }
            i = -1;
            // Here the range check runs only after an ID match: a match past NoCalculations breaks
            // out, and the method returns null.
            foreach (Calculation calc in appdata.Calculations)
            {
                i++;
                if (calc.ID == measurementid)
                {
                    if (i > appdata.NoCalculations)
                    {
                        break;
                    }
                    return calc.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Points one site's input at a new measurement or calculation ID. For site_f only Static
        /// jobs are searched, and for site_df_dt only Dynamic ones. The first input whose RefSiteID
        /// is SiteID is rewritten unless it already holds fdfdt, and found_input then ends every
        /// loop. A save and a log entry follow only when b shows a real change. Returns false while
        /// the guard flag is set or when a counter passes NoISDs or NoJobs.
        /// </summary>
        public bool UpdateAfterTextChanged(string id, ISDsTypeOfInfo etype, uint SiteID, long fdfdt)
        {
            if (donotlistentotextchange)
            {
                return false;
            }
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            bool b = false;
            bool found_input = false;
            foreach (ISD isd in appdata.ISDs)
            {
                if (appdata.NoISDs < i)
                {
                    goto dnchg;
                }
                if (isd.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    int j = 0;
                    foreach (SSite site in isd.Site)
                    {
                        // Reports when the site position passes NoSites but does not stop.
                        if (isd.NoSites < j)
                        {
                            ErrorInfoHandler.Show(" SiteID + " + SiteID.ToString(CultureInfo.InvariantCulture) + " not found. ", "Presenter");
                        }
                        if (site.SiteID != SiteID)
                        {
                            j++;
                        }
                        else
                        {
                            int k = 0;
                            foreach (SJob job in isd.Job) // hier See_job und Noise_job
                            {
                                if (isd.NoJobs < k)
                                {
                                    return false;
                                }
                                // Skips the job kind that does not belong to etype. k still
                                // advances so it keeps matching the job's position.
                                if ((job.Type == ISD.EType.Dynamic && etype == ISDsTypeOfInfo.site_f)
                                    || (job.Type == ISD.EType.Static && etype == ISDsTypeOfInfo.site_df_dt))
                                {
                                    k++;
                                    continue;
                                }
                                int l = 0;
                                foreach (SInput input in job.Input)
                                {
                                    // Reports when the input position passes NoInputs, without
                                    // leaving the loop.
                                    if (job.NoInputs < l)
                                    {
                                        ErrorInfoHandler.Show(" Input not found 4 " + SiteID.ToString(CultureInfo.InvariantCulture), " UpdateAfterTextChanged ");
                                    }
                                    if (SiteID == input.RefSiteID)
                                    {
                                        found_input = true;
                                        // With any etype other than site_f or site_df_dt, a
                                        // matching input still sets found_input but neither branch
                                        // writes, so nothing is saved.
                                        if ((etype == ISDsTypeOfInfo.site_f) && (job.Type == ISD.EType.Static))
                                        {
                                            if (isd.Job[k].Input[l].RefID == fdfdt)
                                            {
                                                break;
                                            }
                                            b = true;
                                            // The long is cast to uint in the default unchecked
                                            // context, so out-of-range values wrap; -1 would be
                                            // stored as 4294967295. The equality check above
                                            // compares both as long.
                                            isd.Job[k].Input[l].RefID = (uint)fdfdt;
                                        }
                                        else
                                        {
                                            if ((etype == ISDsTypeOfInfo.site_df_dt) && (job.Type == ISD.EType.Dynamic))
                                            {
                                                found_input = true;
                                                if (isd.Job[k].Input[l].RefID == fdfdt)
                                                {
                                                    break;
                                                }
                                                b = true;
                                                isd.Job[k].Input[l].RefID = (uint)fdfdt;
                                            }
                                        }
                                        break;
                                    }
                                    if (found_input)
                                    {
                                        break;
                                    }
                                    l++;
                                }
                                if (found_input)
                                {
                                    break;
                                }
                                k++;
                            }
                            if (found_input)
                            {
                                break;
                            }
                        }
                    }
                }
                if (found_input)
                {
                    break;
                }
                i++;
            }
            if (b)
            {
                View.SetWaitCursor();
                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                LogEntry le = new LogEntry();
                le.Categories.Add("ApplicationModule");
                le.Message = "SaveChanges ";
                Logger.Write(le);
            }
            return true;
        // Reached only from the goto when the ISD counter passes NoISDs.
        dnchg:
            return false;
        }

        /// <summary>
        /// Ignored while the view is being filled. The config data decides whether the site exists
        /// and removes it, and a save follows only when it reports success.
        /// </summary>
        public bool DeleteSite(string isdid, string siteid)
        {
            if (donotlistentotextchange)
            {
                return false;
            }
            IConfigData appdata = _projectService.ApplicationConfigData;
            if (appdata.DeleteSite(isdid, siteid))
            {
                View.SetWaitCursor();
                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the ISD whose ID text matches and logs success or failure under the
        /// ApplicationModule category. The loop does not stop at the match, so the method returns
        /// true whether or not an ISD was found. It returns false only when the counter passes
        /// NoISDs.
        /// </summary>
        public bool DeleteISD(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            foreach (ISD isd in appdata.ISDs)
            {
                if (appdata.NoISDs < i)
                {
                    return false;
                }
                if (isd.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    LogEntry le = new LogEntry();
                    le.Categories.Add("ApplicationModule");
                    if (appdata.DeleteISD(Convert.ToInt32(id, CultureInfo.InvariantCulture)))
                    {
                        le.Message = " ISD Nr. " + id + " hast been deleted ";
                        View.SetWaitCursor();
                        appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                    }
                    else
                    {
                        le.Message = " Error: Failed to delete ISD Nr. " + id;
                    }
                    Logger.Write(le);
                }
                i++;
            }
            return true;
        }

        /// <summary>
        /// Creation is left to the config data, which also settles the new ISD's values; a save
        /// follows only when it reports success.
        /// </summary>
        public bool NewISD(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            if (appdata.NewISD())
            {
                View.SetWaitCursor();
                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For the matching ISD: duplicates it, saves, calls UndoProject on the project service and
        /// saves again. Shows a message and returns false when the counter passes NoISDs; otherwise
        /// returns true.
        /// </summary>
        public bool Test(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            foreach (ISD item in appdata.ISDs)
            {
                if (appdata.NoISDs < i)
                {
                    ErrorInfoHandler.Show(" Der Test funktioniert nur für ISD. ", "Test");
                    return false;
                }
                if (item.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    View.SetWaitCursor();
                    appdata.DuplicateISD(Convert.ToInt32(id, CultureInfo.InvariantCulture));
                    appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                    _projectService.UndoProject();
                    appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                    break;
                }
                i++;
            }
            return true;
        }

        /// <summary>
        /// The wait cursor is set before the search, so it is set even when no ISD matches. Only
        /// the first matching ISD is duplicated, and the result is logged. Returns false only when
        /// the counter passes NoISDs.
        /// </summary>
        public bool DuplicateISD(string id)
        {
            View.SetWaitCursor();
            IConfigData appdata = _projectService.ApplicationConfigData;
            int i = 0;
            foreach (ISD item in appdata.ISDs)
            {
                if (appdata.NoISDs < i)
                {
                    return false;
                }
                if (item.ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    LogEntry le = new LogEntry();
                    le.Categories.Add("ApplicationModule");
                    if (appdata.DuplicateISD(Convert.ToInt32(id, CultureInfo.InvariantCulture)))
                    {
                        le.Message = " ISD Nr. " + id + " hast been duplicated ";
                        View.SetWaitCursor();
                        appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
                    }
                    else
                    {
                        le.Message = " Error: Failed to duplicate ISD Nr. " + id;
                    }
                    Logger.Write(le);
                    // Leaves the loop after the first match; the label just returns true.
                    goto noisdid;
                }
                i++;
            }
        noisdid:
            return true;
        }
        #region Service properties
        /// <summary>
        /// The CompositeUI container sets this when it builds the presenter; every method that
        /// reads config data goes through the service stored here.
        /// </summary>
        [ServiceDependency]
        public IProjectService ProjectService
        {
            get { return _projectService; }
            set
            {
                _projectService = value;
            }
        }
        /// <summary>
        /// Injected by the container in the same way as ProjectService.
        /// </summary>
        [ServiceDependency]
        public IApplicationService ApplicationService
        {
            get { return _applicationService; }
            set
            {
                _applicationService = value;
            }
        }

        #endregion
    }
}
