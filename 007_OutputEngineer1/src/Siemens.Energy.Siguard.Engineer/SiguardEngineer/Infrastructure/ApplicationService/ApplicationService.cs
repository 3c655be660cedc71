/*
 * Validates the loaded application configuration and keeps three in-memory trees, one each for
 * ISDs, nose curves and PSRs. Methods that need the configuration read it through the injected
 * project service at call time, so only the trees are kept between calls. Validate walks every
 * ISD, nose curve and PDC server and collects messages from the overloads of Validate_item. Those
 * overloads rely on the IsValid* reference checks and on duplicate checks handed to the
 * configuration. UpdateApplicationTrees must run before GetTree or InsertNodeIntoApplicationTree,
 * because both read the tree fields it fills, and the service registers itself as a validator when
 * the validation service is injected.
 */
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;


namespace Siemens.Energy.Siguard.Engineer.ApplicationService
{
  /// <summary>
  /// Registered with the CompositeUI container as the IApplicationService. Its two dependencies
  /// arrive through the [ServiceDependency] properties at the end, not through the constructor.
  /// </summary>
  [Service(typeof(IApplicationService))]
  public class ApplicationService : IApplicationService, IValidator
  {
    /// <summary>
    /// Payload of each tree node. data holds the label, either "Name@ID" as built by
    /// UpdateApplicationTrees or "New Element n" from InsertNodeIntoApplicationTree. type holds the
    /// ToString text of the configuration object the node stands for.
    /// </summary>
    [Serializable]
    public class Element
    {
      public string data;
      public string type;

      public Element(string Data, string Type)
      {
        data = Data;
        type = Type;
      }

      /// <summary>
      /// Copy constructor; both fields are strings, which are immutable, so the copy shares nothing
      /// mutable with o.
      /// </summary>
      public Element(Element o)
      {
        data = o.data;
        type = o.type;
      }

      /// <summary>
      /// Joins the two fields with no separator, e.g. data "Feeder@4" and type "X" give
      /// "Feeder@4X".
      /// </summary>
      public override string ToString()
      {
        return data + type;
      }

      /// <summary>
      /// Builds a new Element from the same two strings, which gives the same result as the copy
      /// constructor.
      /// </summary>
      public object CreateDeepCopy()
      {
        return new Element(data, type);
      }
    }

    /// <summary>
    /// Set by the ValidationService property, which also registers this instance with it.
    /// </summary>
    private IValidationService _ValidatorService;
    /// <summary>
    /// Null until the container injects it; every method that reads configuration dereferences it
    /// without a check.
    /// </summary>
    private IProjectService _projectService = null;
    /// <summary>
    /// These trees are rebuilt by UpdateApplicationTrees and read by GetTree and
    /// InsertNodeIntoApplicationTree; they are null until the first rebuild.
    /// </summary>
    private ITree treeISDs;
    private ITree treePSRs;
    private ITree treeNoseCurves;

  
    /// <summary>
    /// Empty because the container fills the dependencies through property injection after
    /// construction.
    /// </summary>
    public ApplicationService()
    {
    }

    /// <summary>
    /// True only when a measurement with this ID has the unit type UnitTypes.UnitTypeId[7]; unlike
    /// IsValidCurrent and IsValidVoltage, calculations are not searched. The counter allows entries
    /// at positions 0 through NoMeasurements. There is no check for refid 0 or for missing
    /// configuration data.
    /// </summary>
    public bool IsValidf(uint refid)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;

      int i = -1;
      foreach (Measurement lMeasurement in lConfigData.Measurements)
      {
        i++;
        if (i > lConfigData.NoMeasurements)
          break;
        if (lMeasurement.ID == refid)
          if (lMeasurement.RefUnitTypeId == UnitTypes.UnitTypeId[7])
            return true;
      }
      return false;
    }

    /// <summary>
    /// Same search as IsValidf but for UnitTypes.UnitTypeId[8]; used for the inputs of Dynamic ISD
    /// jobs.
    /// </summary>
    public bool IsValiddfdt(uint refid)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;

      int i = -1;
      foreach (Measurement lMeasurement in lConfigData.Measurements)
      {
        i++;
        if (i > lConfigData.NoMeasurements)
          break;
        if (lMeasurement.ID == refid)
          if (lMeasurement.RefUnitTypeId == UnitTypes.UnitTypeId[8])
            return true;
      }
      return false;
    }

    /// <summary>
    /// Searches measurements first and then calculations, each bounded by its count field as in
    /// IsValidf. Returns true on the first item whose ID matches and whose unit type is
    /// UnitTypes.UnitTypeId[1]; an ID match with another unit type does not end the search.
    /// </summary>
    public bool IsValidCurrent(uint refid)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;

      int i = -1;
      foreach (Measurement lMeasurement in lConfigData.Measurements)
      {
        i++;
        if (i > lConfigData.NoMeasurements)
          break;
        if (lMeasurement.ID == refid)
          if (lMeasurement.RefUnitTypeId == UnitTypes.UnitTypeId[1])
            return true;
      }
      i = -1;
      foreach (Calculation lCalculation in lConfigData.Calculations)
      {
        i++;
        if (i > lConfigData.NoCalculations)
          break;
        if (lCalculation.ID == refid)
          if (lCalculation.RefUnitTypeId == UnitTypes.UnitTypeId[1])
            return true;
      }
      return false;
    }

    /// <summary>
    /// Like IsValidCurrent but for UnitTypes.UnitTypeId[2]; refid 0 is rejected before the
    /// configuration is read.
    /// </summary>
    public bool IsValidVoltage(uint refid)
    {
      if (refid == 0)
        return false;

      IConfigData lConfigData = _projectService.ApplicationConfigData;

      int i = -1;
      foreach (Measurement lMeasurement in lConfigData.Measurements)
      {
        i++;
        if (i > lConfigData.NoMeasurements)
          break;
        if (lMeasurement.ID == refid)
          if (lMeasurement.RefUnitTypeId == UnitTypes.UnitTypeId[2])
            return true;
      }
      i = -1;
      foreach (Calculation lCalculation in lConfigData.Calculations)
      {
        i++;
        if (i > lConfigData.NoCalculations)
          break;
        if (lCalculation.ID == refid)
          if (lCalculation.RefUnitTypeId == UnitTypes.UnitTypeId[2])
            return true;
      }
      return false;
    }

    /// <summary>
    /// Accepts any measurement or calculation with this ID, whatever its unit type; 0 is never a
    /// valid reference.
    /// </summary>
    public bool IsValid(uint refid)
    {
      if (refid == 0)
        return false;

      IConfigData lConfigData = _projectService.ApplicationConfigData;

      int i = -1;
      foreach (Measurement lMeasurement in lConfigData.Measurements)
      {
        i++;
        if (i > lConfigData.NoMeasurements)
          break;
        if (lMeasurement.ID == refid)
          return true;
      }
      i = -1;
      foreach (Calculation lCalculation in lConfigData.Calculations)
      {
        i++;
        if (i > lConfigData.NoCalculations)
          break;
        if (lCalculation.ID == refid)
          return true;
      }
      return false;
    }


    /// <summary>
    /// Validates one PMU server inside one PDC server. The PDC is found by its internal ID and the
    /// PMU by its position in that PDC's list. Only TreeTypes.PDC is handled, so any other type
    /// gives an empty list, and missing configuration data gives a single Info message instead.
    /// </summary>
    public IEnumerable<ValidationInfo> Validate_item(TreeTypes tt, int internalpdc, int pmu_index)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;

      List<ValidationInfo> lValidationInfo = new List<ValidationInfo>();

      if (lConfigData == null)
      {
        ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Info, eValidationTopic.eApplication, "No Data is loaded");
        lValidationInfo.Add(lInfo);
        return lValidationInfo;
      }

      switch (tt)
      {
        case TreeTypes.PDC:
          int i = -1;
          foreach (PDCServer pdc in lConfigData.PDCServers)
          {
            i++;
            if (i > lConfigData.NoPDCServers)
              break;
            // Once the PDC is found, its checks run and the break below ends the PDC search, so
            // later PDCs with the same internal ID are not examined.
            if ((long)pdc.internalPDCServerID == internalpdc)
            {
              // These PDC-level checks run on every call. When Validate_item(tt, ID) calls this
              // overload once per PMU, the same PDC message can be added once per PMU.
              if (PDCServerNameIsDuplicate(pdc.name, pdc.internalPDCServerID.ToString()))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                " PDCServerName is duplicate  " + pdc.name);
                lValidationInfo.Add(lInfo);
              }
              if (PDCServerIDIsDuplicate(pdc.PDCServerID.ToString(), pdc.internalPDCServerID.ToString()))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                " PDCServerID is duplicate  " + pdc.PDCServerID.ToString());
                lValidationInfo.Add(lInfo);
              }
              int j = -1;
              foreach (PMUServer pMUServer in pdc.PMUServers)
              {
                j++;
                if (j > pdc.NoPMUServers)
                  break;
                // The loop keeps running past the match, and only the entry at position pmu_index
                // is checked. A negative or out-of-range pmu_index produces no PMU messages.
                if (j == pmu_index)
                {
                  if (PMUStationNameIsDuplicate(pMUServer.stationName, pdc.internalPDCServerID.ToString(), j.ToString()))
                  {
                    ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                    " Stationname of PMU is duplicate:  " + pMUServer.stationName);
                    lValidationInfo.Add(lInfo);
                  }
                  if (PMUServerIDIsDuplicate(pMUServer.PMUServerID.ToString(), pdc.internalPDCServerID.ToString(), j.ToString()))
                  {
                    ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                    " PMUServerID is duplicate  " + pMUServer.PMUServerID.ToString());
                    lValidationInfo.Add(lInfo);
                  }
                  int k = -1;
                  foreach (PMUServerMC pMUServerMC in pMUServer.PMUServerMCs)
                  {
                    k++;
                    if (k > pMUServer.NoMeasurementChannels)
                      break;
                    // A channel reference of 0 gets its own error and skips the existence check.
                    // Any other value must name an existing measurement or calculation, of any
                    // unit type.
                    if (pMUServerMC.refID == 0)
                    {
                      ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                      " (Communication) '0' is an invalid value. ");
                      lValidationInfo.Add(lInfo);
                    }
                    else
                    {
                      if (!IsValid(pMUServerMC.refID))
                      {
                        ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution,
                        " (Communication) The element you are referring to no longer exists. " + pMUServerMC.refID.ToString());
                        lValidationInfo.Add(lInfo);
                      }
                    }
                  }
                }
              }
              break;
            }
          }
          break;
        default:
          break;
      }
      return lValidationInfo;
    }

    public IEnumerable<ValidationInfo> Validate_item(TreeTypes tt, uint ID)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;

      List<ValidationInfo> lValidationInfo = new List<ValidationInfo>();
      IEnumerable<ValidationInfo> interimResult = new List<ValidationInfo>();

      if (lConfigData == null)
      {
        ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Info, eValidationTopic.eApplication, "No Data is loaded");
        lValidationInfo.Add(lInfo);
        return lValidationInfo;
      }

      switch (tt)
      {
        case TreeTypes.PDC:
          PDCServer lPDC = null;
          int i = -1;
          foreach (PDCServer lPDC1 in lConfigData.PDCServers)
          {
            i++;
            if (i > lConfigData.NoPDCServers)
              break;
            // The search stops at the first PDC with this internal ID. If none matches, lPDC stays
            // null and nothing is reported for the PDC case.
            if (lPDC1.internalPDCServerID == ID)
            {
              lPDC = lPDC1;
              break;
            }
          }
          if (lPDC != null)
            {
              if (PDCServerNameIsDuplicate(lPDC.PDCServerName, lPDC.internalPDCServerID.ToString()))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution, "name of PDCServer is duplicate: " + lPDC.PDCServerName);
                lValidationInfo.Add(lInfo);
              }
              if (PDCInternalNameIsDuplicate(lPDC.name, lPDC.internalPDCServerID.ToString()))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution, "internal name of PDCServer is duplicate: " + lPDC.name);
                lValidationInfo.Add(lInfo);
              }
              if (PDCServerIDIsDuplicate(lPDC.PDCServerID.ToString(), lPDC.internalPDCServerID.ToString()))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eDataDistribution, "ID of PDCServer is duplicate: " + lPDC.PDCServerID.ToString());
                lValidationInfo.Add(lInfo);
              }
              // Only this finding is a Warning; all other PDC findings are Errors.
              if (Remote_identical_2_LocalAddress(lPDC.internalPDCServerID.ToString()))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Warning, eValidationTopic.eDataDistribution,
                " Remote and Local Address are identical: " + lPDC.PDCServerName);
                lValidationInfo.Add(lInfo);
              }
              int j = -1;
              foreach (PMUServer lPMUServer in lPDC.PMUServers)
              {
                j++;
                if (j > lPDC.NoPMUServers)
                  break;

                // Hands each PMU, by its position j, to the other overload and appends its
                // messages. Positions run 0 through NoPMUServers, as in the other count-bounded
                // loops.
                interimResult = Validate_item(TreeTypes.PDC, (int)lPDC.internalPDCServerID, j);
                foreach (ValidationInfo interimResult1 in interimResult)
                {
                  lValidationInfo.Add(interimResult1);
                }
              }
            }
          break;
        case TreeTypes.ISD:
          // Unlike the count-bounded loops, the ISD list is walked without a count limit until the
          // first ID match; the break below ends the walk after that ISD's checks.
          foreach (ISD lISD in lConfigData.ISDs)
          {
            if (lISD.ID == ID)
            {
              if (lConfigData.ISDNameIsDuplicate(lISD.Name, lISD.ID.ToString(CultureInfo.InvariantCulture)))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " Name of ISD is not unique: " + lISD.Name);
                lValidationInfo.Add(lInfo);
              }
              if (string.IsNullOrEmpty(lISD.Name))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " Name of ISD is empty: " + lISD.Name);
                lValidationInfo.Add(lInfo);
              }
              // Fires only when NoSites is 0 or negative; a count of 1 passes this check.
              if (lISD.NoSites < 1)
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " You should define at least 2 sites  " + (string.IsNullOrEmpty(lISD.Name) ? " " : "for" + lISD.Name));
                lValidationInfo.Add(lInfo);
              }
              int n = 0;
              int k = 0;
              // Each site needs a [Hz] input from a Static job and a [Hz/s] input from a Dynamic
              // job. n counts visited sites, so sites at positions 0 through NoSites are examined.
              foreach (ISD.SSite lSite in lISD.Site)
              {
                if (lISD.NoSites < n)
                  break;
                // Reset for each site. They stay 0 unless some job has a nonzero input referring
                // to this site, and once set they are never set back to 0 within the site. So the
                // errors below fire only when no job supplied that input.
                uint f_1 = 0;
                uint df_dt_1 = 0;
                k = 0;
                foreach (ISD.SJob lJob in lISD.Job)
                {
                  foreach (ISD.SInput lInput in lJob.Input)
                  {
                    // Only the first input of a job that refers to this site is used; the break
                    // below ends the input loop whether or not that input had a reference.
                    if (lSite.SiteID == lInput.RefSiteID)
                    {
                      // Static and Dynamic jobs are checked against different unit types: Static
                      // inputs through IsValidf, Dynamic inputs through IsValiddfdt. A job of any
                      // other type, or a reference of 0, records nothing.
                      if ((lJob.Type == ISD.EType.Static) && (lInput.RefID != 0))
                      {
                        f_1 = lInput.RefID;
                        if (!IsValidf(f_1))
                        {
                          ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                          " The element you are referring to no longer exists. " + f_1.ToString());
                          lValidationInfo.Add(lInfo);
                        }
                        break;
                      }
                      // Uses the non-short-circuit & operator, so both comparisons are always
                      // evaluated; the result is the same as with &&.
                      if ((lInput.RefID != 0) & (lJob.Type == ISD.EType.Dynamic))
                      {
                        df_dt_1 = lInput.RefID;
                        if (!IsValiddfdt(df_dt_1))
                        {
                          ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                          " The element you are referring to no longer exists. " + df_dt_1.ToString());
                          lValidationInfo.Add(lInfo);
                        }
                      }
                      break;
                    }
                  }
                  k += 1;
                }
                // Example: one Static job has an input for this site with RefID 12, and no Dynamic
                // job has one. f_1 becomes 12, df_dt_1 stays 0, and only the [Hz/s] error is
                // added.
                if (f_1 == 0)
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " You should define a Measurement for this Site ([Hz])");
                  lValidationInfo.Add(lInfo);
                }
                if (df_dt_1 == 0)
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " You should define a Measurement for this Site ([Hz/s])");
                  lValidationInfo.Add(lInfo);
                }
                n += 1;
              }
              // Job settings are checked independently of sites. Limits[0] is read for every job
              // and Limits[1] only for non-Dynamic jobs, so non-Dynamic jobs need at least two
              // limit entries.
              foreach (ISD.SJob lJob in lISD.Job)
              {
                if (lJob.Limits[0].IsActive)
                {
                  if (lJob.Limits[0].Value == 0d)
                  {
                    ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                    " You should not use a value of ZERO in case the Limit is active . " + lISD.Name);
                    lValidationInfo.Add(lInfo);
                  }
                }
                // FilterTimeConstant is checked whether or not any limit is active.
                if (lJob.FilterTimeConstant == 0d)
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " You should not use a value of ZERO for Time Constants. ");
                  lValidationInfo.Add(lInfo);
                }
                if (lJob.Type != ISD.EType.Dynamic)
                  if (lJob.Limits[1].IsActive)
                  {
                    if (lJob.Limits[1].Value == 0d)
                    {
                      ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                      " You should not use a value of ZERO in case the Limit is active . " + lISD.Name);
                      lValidationInfo.Add(lInfo);
                    }
                  }
              }
              break;
            }
          }
          break;
        case TreeTypes.NoseCurve:
          // CIRefID must name a current and VIRefID a voltage for every nose curve. CORefID and
          // VORefID are checked the same way only when Type is NC2PMU.
          foreach (NoseCurve lNC in lConfigData.NCs)
          {
            if (lNC.ID == ID)
            {
              if (lConfigData.NCNameIsDuplicate(lNC.Name, lNC.ID.ToString(CultureInfo.InvariantCulture)))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " Name of NoseCurve is not unique: " + lNC.Name);
                lValidationInfo.Add(lInfo);
              }
              if (string.IsNullOrEmpty(lNC.Name))
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " Name of VSC is empty: " + lNC.Name);
                lValidationInfo.Add(lInfo);
              }
              // A zero reference gets an "empty" error, and a nonzero one is checked with the
              // matching unit type. An ID that exists with the wrong unit type therefore also gets
              // the "no longer exists" message.
              if (lNC.CIRefID == 0)
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " The Element Iin must not be empty.  ");
                lValidationInfo.Add(lInfo);
              }
              else
              {
                if (!IsValidCurrent(lNC.CIRefID))
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " The element you are referring to no longer exists. " + lNC.CIRefID.ToString());
                  lValidationInfo.Add(lInfo);
                }
              }
              if (lNC.VIRefID == 0)
              {
                ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                " The Element Vin must not be empty.  ");
                lValidationInfo.Add(lInfo);
              }
              else
              {
                if (!IsValidVoltage(lNC.VIRefID))
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " The element you are referring to no longer exists. " + lNC.VIRefID.ToString());
                  lValidationInfo.Add(lInfo);
                }
              }
              if (lNC.Type == NoseCurve.NCType.NC2PMU)
              {
                if (lNC.CORefID == 0)
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " The element Iout must not be empty. ");
                  lValidationInfo.Add(lInfo);
                }
                else
                {
                  if (!IsValidCurrent(lNC.CORefID))
                  {
                    ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                    " The element you are referring to no longer exists. " + lNC.CORefID.ToString());
                    lValidationInfo.Add(lInfo);
                  }
                }
                if (lNC.VORefID == 0)
                {
                  ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                  " The Element Vout must not be empty.  ");
                  lValidationInfo.Add(lInfo);
                }
                else
                {
                  if (!IsValidVoltage(lNC.VORefID))
                  {
                    ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eApplication,
                    " The element you are referring to no longer exists. " + lNC.VORefID.ToString());
                    lValidationInfo.Add(lInfo);
                  }
                }
              }
              break;
            }
          }
          break;
        default:
          break;
      }
      return lValidationInfo;
    }

    /// <summary>
    /// This and the following duplicate checks pass straight through to the configuration data,
    /// with the owner's internal PDC server ID as a string. None of them checks for missing
    /// configuration data.
    /// </summary>
    public bool PDCServerNameIsDuplicate(string name, string internalpdcServerId)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      return lConfigData.PDCServerNameIsDuplicate(name, internalpdcServerId);
    }

    public bool PDCInternalNameIsDuplicate(string name, string internalpdcServerId)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      return lConfigData.PDCInternalNameIsDuplicate(name, internalpdcServerId);
    }

    public bool PDCServerIDIsDuplicate(string id, string internalpdcServerId)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      return lConfigData.PDCServerIDIsDuplicate(id, internalpdcServerId);
    }

    public bool Remote_identical_2_LocalAddress(string internalpdcServerId)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      return lConfigData.Remote_identical_2_LocalAddress(internalpdcServerId);
    }

    public bool PMUStationNameIsDuplicate(string stationname, string internalpdcServerId, string pmuinarray)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      return lConfigData.PMUStationNameIsDuplicate(stationname, internalpdcServerId, pmuinarray);
    }

    public bool PMUServerIDIsDuplicate(string pmuServerId, string internalpdcServerId, string pmuinarray)
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      // The configuration receives the internal PDC server ID first and the PMU server ID second,
      // the reverse of this method's parameter order.
      return lConfigData.PMUServerIDIsDuplicate(internalpdcServerId, pmuServerId, pmuinarray);
    }

    /// <summary>
    /// Returns the digits after the first '@' as an int, or -1 when no '@' followed by digits
    /// occurs. Example: "Feeder@12@3" gives 12. A digit run too large for Int32 makes
    /// Convert.ToInt32 throw.
    /// </summary>
    public int ExtractinternalPDCServerID(string s)
    {
      const string pattern = "@[0-9]+";

      Regex r = new Regex(pattern);
      MatchCollection mc = r.Matches(s);

      foreach (Match m in mc)
      {
        return Convert.ToInt32(m.ToString().Replace("@", ""));
      }
      return -1;
    }

    /// <summary>
    /// Same pattern as ExtractinternalPDCServerID, but each match overwrites index, so the last one
    /// wins: "Feeder@12@3" gives 3. With a single match both methods return the same value.
    /// </summary>
    public int ExtractIndex4PMUServer(string s)
    {
      const string pattern = "@[0-9]+";
      Regex r = new Regex(pattern);

      MatchCollection mc = r.Matches(s);
      int index = -1;
      foreach (Match m in mc)
      {
        index = Convert.ToInt32(m.ToString().Replace("@", ""));
      }
      return index;
    }


    /// <summary>
    /// Checks ISDs, then nose curves, then PDC servers, so the messages come grouped in that order.
    /// Each collection is bounded by its count field and visits positions 0 through that count.
    /// </summary>
    public IEnumerable<ValidationInfo> Validate()
    {
      IConfigData lConfigData = _projectService.ApplicationConfigData;

      List<ValidationInfo> lValidationInfo = new List<ValidationInfo>();
      IEnumerable<ValidationInfo> interimResult = new List<ValidationInfo>();

      if (lConfigData == null)
      {
        ValidationInfo lInfo = new ValidationInfo(eValidationMsgType.Info, eValidationTopic.eApplication, "No Data is loaded");
        lValidationInfo.Add(lInfo);
        return lValidationInfo;
      }

      int i = -1;
      foreach (ISD isd in lConfigData.ISDs)
      {
        i++;
        if (i > lConfigData.NoISDs)
          break;
        interimResult = Validate_item(TreeTypes.ISD, (uint)isd.ID);
        foreach (ValidationInfo interimResult1 in interimResult)
        {
          lValidationInfo.Add(interimResult1);
        }
      }
      i = -1;
      foreach (NoseCurve nc in lConfigData.NCs)
      {
        i++;
        if (i > lConfigData.NoNoseCurves)
          break;
        interimResult = Validate_item(TreeTypes.NoseCurve, nc.ID);
        foreach (ValidationInfo interimResult1 in interimResult)
        {
          lValidationInfo.Add(interimResult1);
        }
      }
      i = -1;
      foreach (PDCServer pdc in lConfigData.PDCServers)
      {
        i++;
        if (i > lConfigData.NoPDCServers)
          break;
        interimResult = Validate_item(TreeTypes.PDC, (uint)pdc.internalPDCServerID);
        foreach (ValidationInfo interimResult1 in interimResult)
        {
          lValidationInfo.Add(interimResult1);
        }
      }
      return lValidationInfo;
    }


    /// <summary>
    /// Resolves a backslash-separated path to a node and inserts a "New Element n" entry next to
    /// it. Returns the new label, or null when the path could not be fully resolved. The first
    /// segment must be a TreeTypes member name and the rest must match node labels level by level;
    /// etype is not read.
    /// </summary>
    public string InsertNodeIntoApplicationTree(string sWhereIAm, TreeTypes etype)
    {
      // The added backslash lets the lazy pattern below match every segment, including the last.
      // Example: "ISD\Feeder@3" becomes "ISD\Feeder@3\", which gives the matches "ISD\" and
      // "Feeder@3\", so amax starts at 2.
      string s = sWhereIAm + "\\";

      Regex rex = new Regex(@".+?\\");
      string b = "";
      ITree tree = null;
      INode lInsertPoint = null;

      MatchCollection a = rex.Matches(s);
      // amax counts segments not yet resolved; each resolved segment subtracts one, and only 0
      // allows the insert.
      int amax = a.Count;

      int x;
      for (int i = 0; i < a.Count; i++)
      {
        b = a[i].Value;
        b = b.Substring(0, b.LastIndexOf(@"\"));
        if (i == 0)
        {
          TreeTypes? ete = (TreeTypes)Enum.Parse(typeof(TreeTypes), b);
          switch (ete)
          {
            case TreeTypes.ISD:
              tree =treeISDs;
              amax -= 1;
              break;
            case TreeTypes.NoseCurve:
              tree = treeNoseCurves;
              amax -= 1;
              break;
            case TreeTypes.PSR:
              tree = treePSRs;
              amax -= 1;
              break;
          }
          lInsertPoint = tree.Root;
        }
        else
        {
          // Searches only the children of the node resolved so far. If a segment has no match,
          // lInsertPoint stays where it was and amax stays above 0, so the method returns null.
          foreach (INode child in lInsertPoint)
          {
            if (child._data() == b)
            {
              lInsertPoint = child;
              amax -= 1;
              break;
            }
          }
        }
      }

      if (amax == 0)
      {
        // Counts root children whose label contains "New Element", not the children of the
        // insertion node. Example: root children "New Element 0" and "New Element 1" give x = 2,
        // so the new label is "New Element 2".
        x = 0;
        foreach (INode child in tree.Root)
        {
          if (child._data().IndexOf("New Element") >= 0)
          {
            x += 1;
          }
        }
        // The new element takes the type string of the node it is inserted next to.
        lInsertPoint.InsertNext(new Element("New Element " + x.ToString(CultureInfo.InvariantCulture), lInsertPoint._type()));
        return "New Element " + x.ToString(CultureInfo.InvariantCulture);
      }
      return null;
    }

    public void UpdateApplicationTrees()
    {
      treeISDs = NodeTree.NewTree(typeof(Element));
      treeNoseCurves = NodeTree.NewTree(typeof(Element));
      treePSRs = NodeTree.NewTree(typeof(Element));
      IConfigData lConfigData = _projectService.ApplicationConfigData;
      int i = 0;
      int x = 0;

      foreach (NoseCurve nc in lConfigData.NCs)
      {
        // Adds items at positions 0 through NoNoseCurves, the same bounds used by the validation
        // loops.
        if (lConfigData.NoNoseCurves < i)
          break;
        INode tmpINode = treeNoseCurves.Root;
        // A null root ends the whole rebuild at once, so trees that would be filled later in this
        // method stay as NewTree created them.
        if (tmpINode == null)
          return;
        tmpINode.AddChild(new Element((nc.Name == string.Empty ? "[" + i.ToString() + "]" : nc.Name) + "@" + nc.ID.ToString(CultureInfo.InvariantCulture), nc.ToString()));
        i++;
      }

      i = 0;
      foreach (ISD lISD in lConfigData.ISDs)
      {
        if (lConfigData.NoISDs < i)
          break;
        INode tmpINode = treeISDs.Root;
        if (tmpINode == null)
          return;
        // Example: an unnamed ISD at position 0 with ID 5 is labelled "[0]@5".
        tmpINode.AddChild(new Element((lISD.Name == string.Empty ? "[" + i.ToString() + "]" : lISD.Name) + "@" + lISD.ID.ToString(CultureInfo.InvariantCulture), lISD.ToString()));
        i++;
      }

      i = 0;
      x = 0;

      foreach (PSR lPSR in lConfigData.PSRs)
      {
        if (lConfigData.NoPSRs < i)
          break;
        INode tmpINode = treePSRs.Root;
        if (tmpINode == null)
          return;
        // PSR labels use the name even when it is empty, with no position placeholder. Job labels
        // carry the job's own PsrID.
        INode lPSRChild = tmpINode.AddChild(new Element(lPSR.Name + "@" + lPSR.PsrID.ToString(CultureInfo.InvariantCulture), lPSR.ToString()));
        foreach (PSR.SJob lJob in lPSR.Job)
        {
          // x counts the jobs of the current PSR and is reset after each PSR, so jobs at positions
          // 0 through NoJob are added.
          if (lPSR.NoJob < x)
            break;
          lPSRChild.AddChild(new Element(lJob.Name + "@" + lJob.PsrID.ToString(CultureInfo.InvariantCulture), lJob.ToString()));
          x += 1;
        }
        x = 0;
        i += 1;
      }


      i = 0;
      x = 0;
    }


    /// <summary>
    /// Returns the result of DeepCopy on the chosen tree, or null for any other type. The tree
    /// fields are null until UpdateApplicationTrees has run, so an earlier call throws for the
    /// three handled types.
    /// </summary>
    public ITree GetTree(TreeTypes etype)
    {
      ITree lTree = null;
      switch (etype)
      {
        case TreeTypes.PSR:
          lTree = treePSRs.DeepCopy();
          break;
        case TreeTypes.ISD:
          lTree = treeISDs.DeepCopy();
          break;
        case TreeTypes.NoseCurve:
          lTree = treeNoseCurves.DeepCopy();
          break;
        default:
          return null;
      }

      return lTree;
    }


    /// <summary>
    /// The setter calls AddValidator on every assignment, passing this instance to the newly
    /// assigned service.
    /// </summary>
    [ServiceDependency]
        public IValidationService ValidationService
        {
            get { return _ValidatorService; }
            set
            {
                _ValidatorService = value;
                _ValidatorService.AddValidator(this);
            }
        }
    /// <summary>
    /// Supplies ApplicationConfigData to the methods above. Nothing read from it is kept, so each
    /// call sees the configuration loaded at that moment.
    /// </summary>
    [ServiceDependency]
    public IProjectService ProjectService
    {
      get { return _projectService; }
      set { _projectService = value; }
    }

  }
}
