/*
 * Presents and edits nose curves kept in the project's application config data. Each call finds a
 * curve by comparing its ID, written as invariant text, with the id string from the tree, then
 * either sends its values to the view or writes one edited field back. An edit reports whether the
 * stored value really changed. Only a change sets the view's wait cursor and saves the config data
 * for the presentation layer. Measurement and calculation references are shown by name, found by
 * ID in both lists. ProjectService must be injected before any call.
 */
#region Using Directives

using System;
using System.Globalization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;

#endregion

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    /// <summary>
    /// Shows and edits a voltage stability (nose) curve of the project's application data:
    /// a 1-PMU curve of a line (its voltage, current and line parameters) or a 2-PMU curve
    /// of a bus (voltages and currents in and out); creates, deletes and duplicates curves.
    /// </summary>
    public class ApplicationDetails4NoseCurvesPresenter : Presenter<IApplicationDetails4NoseCurves>
    {
        /// <summary>
        /// Injected through ProjectService; every method reads ApplicationConfigData from it afresh
        /// rather than keeping its own copy.
        /// </summary>
        IProjectService _projectService;

        /// <summary>
        /// Clears the view for the tree type carried by the event.
        /// </summary>
        [EventSubscription("ApplicationDetailsTabPageSelected_DoCleanup")]
        public void OnTabPageSelected(object sender, EventArgs<TreeTypes> e)
        {
            View.ShowInit(e.Data);
        }

        /// <summary>
        /// Returns the first curve whose invariant ID text equals id, or null; the loop runs up to
        /// NoNoseCurves inclusive, so that count acts as the highest index.
        /// </summary>
        NoseCurve Find(IConfigData appdata, string id)
        {
            for (int i = 0; i <= appdata.NoNoseCurves; i++)
            {
                if (appdata.NCs[i].ID.ToString(CultureInfo.InvariantCulture) == id)
                {
                    return appdata.NCs[i];
                }
            }
            return null;
        }

        public bool UpdateAfterTVSelect(string id)
        {
            // The view is cleared first, so an unknown id leaves it empty and returns false.
            View.ShowInit(TreeTypes.NoseCurve);
            NoseCurve nc = Find(_projectService.ApplicationConfigData, id);
            if (nc == null)
            {
                return false;
            }
            // Only NC1PMU shows the line parameters; every other type is shown as a 2-PMU curve
            // with the output references instead.
            if (nc.Type == NoseCurve.NCType.NC1PMU)
            {
                View.Show1PMUusingNames(nc.ID, nc.Name, nc.Pmax, nc.Umax, GetNameOfMeasurement(nc.VIRefID), GetNameOfMeasurement(nc.CIRefID),
                                        nc.Line.BMicroSiemens, nc.Line.GMicroSiemens, nc.Line.XOhm, nc.Line.ROhm);
            }
            else
            {
                View.Show2PMUusingNames(nc.ID, nc.Name, nc.Pmax, nc.Umax, GetNameOfMeasurement(nc.VIRefID), GetNameOfMeasurement(nc.CIRefID),
                                        GetNameOfMeasurement(nc.VORefID), GetNameOfMeasurement(nc.CORefID));
            }
            return true;
        }

        /// <summary>
        /// Takes over the name, the type (an NCType name) or a value of the curve.
        /// </summary>
        public bool UpdateAfterTextChanged(string id, NoseCurveTypeOfInfo etype, string svalue)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            NoseCurve nc = Find(appdata, id);
            if (nc == null)
            {
                return false;
            }
            // Stays false for a kind not handled below, so nothing is saved then.
            bool changed = false;
            switch (etype)
            {
                case NoseCurveTypeOfInfo.Name:
                    changed = nc.Name != svalue;
                    nc.Name = svalue;
                    break;
                case NoseCurveTypeOfInfo.Type:
                    // Enum.Parse is case-sensitive and throws when svalue is not an NCType member
                    // name.
                    NoseCurve.NCType type = (NoseCurve.NCType)Enum.Parse(typeof(NoseCurve.NCType), svalue);
                    changed = nc.Type != type;
                    nc.Type = type;
                    break;
                case NoseCurveTypeOfInfo.Pmax:
                    // SetValue takes the field by ref, so the curve is updated in place only when
                    // the text parses to a different number.
                    changed = SetValue(ref nc.Pmax, svalue);
                    break;
                case NoseCurveTypeOfInfo.Umax:
                    changed = SetValue(ref nc.Umax, svalue);
                    break;
                case NoseCurveTypeOfInfo.R:
                    changed = SetValue(ref nc.Line.ROhm, svalue);
                    break;
                case NoseCurveTypeOfInfo.X:
                    changed = SetValue(ref nc.Line.XOhm, svalue);
                    break;
                case NoseCurveTypeOfInfo.G:
                    changed = SetValue(ref nc.Line.GMicroSiemens, svalue);
                    break;
                case NoseCurveTypeOfInfo.B:
                    changed = SetValue(ref nc.Line.BMicroSiemens, svalue);
                    break;
                default:
                    break;
            }
            return Save(appdata, changed);
        }

        /// <summary>
        /// Takes over a measurement dropped as the curve's voltage or current in or out.
        /// </summary>
        public bool UpdateAfterTextChanged(string id, NoseCurveTypeOfInfo etype, long measurementid)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            NoseCurve nc = Find(appdata, id);
            if (nc == null)
            {
                return false;
            }
            // Narrows the long ID to the uint width of the stored references before comparing.
            uint refid = (uint)measurementid;
            bool changed = false;
            switch (etype)
            {
                case NoseCurveTypeOfInfo.VI:
                    changed = nc.VIRefID != refid;
                    nc.VIRefID = refid;
                    break;
                case NoseCurveTypeOfInfo.CI:
                    changed = nc.CIRefID != refid;
                    nc.CIRefID = refid;
                    break;
                case NoseCurveTypeOfInfo.VO:
                    changed = nc.VORefID != refid;
                    nc.VORefID = refid;
                    break;
                case NoseCurveTypeOfInfo.CO:
                    changed = nc.CORefID != refid;
                    nc.CORefID = refid;
                    break;
                default:
                    break;
            }
            return Save(appdata, changed);
        }

        /// <summary>
        /// Parses with invariant culture, so "2.5" is taken and "2,5" fails. With field 2.0, "2.0"
        /// returns false and leaves the field alone, "2.5" stores 2.5 and returns true, and "abc"
        /// returns false.
        /// </summary>
        static bool SetValue(ref double field, string svalue)
        {
            double value;
            if (!Double.TryParse(svalue, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value == field)
            {
                return false;
            }
            field = value;
            return true;
        }

        /// <summary>
        /// Returning changed lets callers pass the edit's result through unchanged, whether or not
        /// a save happened.
        /// </summary>
        bool Save(IConfigData appdata, bool changed)
        {
            if (changed)
            {
                View.SetWaitCursor();
                appdata.SaveChanges(eProjectUpdateType.eUpdatePresentationLayer);
            }
            return changed;
        }

        /// <summary>
        /// Currents are taken for the currents in and out, voltages for the voltages.
        /// </summary>
        public static bool AllowDragAndDrop(NoseCurveTypeOfInfo etype, int type)
        {
            // CI and CO compare the type with the entry at index 1; every other kind compares it
            // with the entry at index 2.
            bool current = etype == NoseCurveTypeOfInfo.CI || etype == NoseCurveTypeOfInfo.CO;
            return type == UnitTypes.UnitTypeId[current ? 1 : 2];
        }

        public bool NameIsDuplicate(string name, string id)
        {
            // The curve's own id is passed along with the name to the config data's check.
            return _projectService.ApplicationConfigData.NCNameIsDuplicate(name, id);
        }

        /// <summary>
        /// The name of the measurement or calculation with this ID ("" if there is none).
        /// </summary>
        public string GetNameOfMeasurement(uint refid)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            // Measurements are searched before calculations, so an ID present in both resolves to
            // the measurement's name.
            for (int i = 0; i <= appdata.NoMeasurements; i++)
            {
                if (appdata.Measurements[i].ID == refid)
                {
                    return appdata.Measurements[i].Name;
                }
            }
            for (int i = 0; i <= appdata.NoCalculations; i++)
            {
                if (appdata.Calculations[i].ID == refid)
                {
                    return appdata.Calculations[i].Name;
                }
            }
            return "";
        }

        public bool NewNoseCurve(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            // Saves only when the config data reports that it created a curve.
            return Save(appdata, appdata.NewNoseCurve());
        }

        public bool DeleteNoseCurve(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            NoseCurve nc = Find(appdata, id);
            // An unknown id returns false without touching the data; otherwise the curve's ID goes
            // to the config data as int, and a save follows only on success.
            return nc != null && Save(appdata, appdata.DeleteNoseCurve((int)nc.ID));
        }

        public bool DuplicateNoseCurve(string id)
        {
            IConfigData appdata = _projectService.ApplicationConfigData;
            NoseCurve nc = Find(appdata, id);
            return nc != null && Save(appdata, appdata.DuplicateNoseCurve((int)nc.ID));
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
