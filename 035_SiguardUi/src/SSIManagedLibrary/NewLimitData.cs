/*
 * Describes a pending edit to one limit of a measurement: which limit, whether its enabled state
 * or value changed, and the new state, original state and new value. The constructor sets id 0,
 * type NOMINAL, no changes, new state false and value 0.
 */
using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
   public class NewLimitData
   {
      private Int64 _id;
      private eLimitType _limitType;
      private bool _stateChanged;
      private bool _valueChanged;
      private bool _newState;
      /// <summary>
      /// The constructor does not assign this, so it keeps the bool default of false until set.
      /// </summary>
      private bool _origState;
      private double _newValue;

      public Int64 MeasurementID
      {
         get { return _id; }
         set { _id = value; }
      }
      public eLimitType LimitType
      {
         get { return _limitType; }
         set { _limitType = value; }
      }
      public bool StateChanged
      {
         get { return _stateChanged; }
         set { _stateChanged = value; }
      }
      public bool ValueChanged
      {
         get { return _valueChanged; }
         set { _valueChanged = value; }
      }
      public bool NewState
      {
         get { return _newState; }
         set { _newState = value; }
      }
      public bool OrigState
      {
         get { return _origState; }
         set { _origState = value; }
      }
      public double NewValue
      {
         get { return _newValue; }
         set { _newValue = value; }
      }
      public NewLimitData()
      {
         _id = 0;
         _limitType = eLimitType.NOMINAL;
         _stateChanged = false;
         _valueChanged = false;
         _newState = false;
         _newValue = 0;
      }
   }
}
