/*
 * Holds one limit setting, whose type is fixed and whose value and enabled flag can be edited,
 * plus a container of such settings. A new LimitData starts with value 0 and disabled, and
 * LimitList starts with an empty list that callers fill through Limits.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
   /// <summary>
   /// Keeps informations about limit data.
   /// </summary>
   public class LimitData : ILimitData
   {
      /// <summary>
      /// Only the public constructor assigns this and there is no setter, so the type stays fixed
      /// for the object's lifetime.
      /// </summary>
      private eLimitType __Type;
      private Double __Value;
      private Boolean __Enabled;

      public eLimitType Type
      {
         get
         {
            return __Type;
         }
      }

      public Double Value
      {
         get
         {
            return __Value;
         }
         set
         {
            __Value = value;
         }
      }

      public Boolean Enabled
      {
         get
         {
            return __Enabled;
         }
         set
         {
            __Enabled = value;
         }
      }

      public LimitData(eLimitType type)
      {
         // init values
         __Type = type;
         __Value = 0;
         __Enabled = false;
      }

      // Don't allow default c-tor.
      private LimitData() { }
   }

   public class LimitList : ILimits
   {
      private List<LimitData> __Data;
      /// <summary>
      /// Returns the stored list itself, so callers add and remove limits directly.
      /// </summary>
      public List<LimitData> Limits
      {
         get
         {
            return __Data;
         }
      }

      public LimitList()
      {
         __Data = new List<LimitData>();
      }
   }
}
