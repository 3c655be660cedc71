using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    #region ENUMS
    public enum eChannelSubValueType : int
    {
        Value,
        MinValue,
        MaxValue,
        AvgValue,
        Angle,
        MinAngle,
        MaxAngle,
        AvgAngle,
        Digital,
        Discrete,
        Real,
        Imag,
        Quality,
        State
    }

    public enum eChannelDataBits : int
    {
        //Reserved bits
        Reserved1 = 0,
        Reserved2 = 1,
        Reserved3 = 2,
        Reserved4 = 3,
        //PMU bits
        PMUSyncClock1 = 4,
        PMUSyncClock2 = 5,
        Reserved5 = 6,
        Reserved6 = 7,
        Reserved7 = 8,
        Reserved8 = 9,
        PMUConfigChanged = 10,
        PMUTrigger = 11,
        SortByArrival = 12,
        PMUNoSync = 13,
        PMUError = 14,
        PMUDataInvalid = 15,
        //Limit exceeded bits
        LimitLow3Active = 16,
        LimitLow2Active = 17,
        LimitLow1Active = 18,
        LimitHigh1Active = 19,
        LimitHigh2Active = 20,
        LimitHigh3Active = 21,
        LimitLow3MinViolated = 22,
        LimitLow2MinViolated = 23,
        LimitLow1MinViolated = 24,
        LimitHigh1MinViolated = 25,
        LimitHigh2MinViolated = 26,
        LimitHigh3MinViolated = 27,
        LimitLow3MaxViolated = 28,
        LimitLow2MaxViolated = 29,
        LimitLow1MaxViolated = 30,
        LimitHigh1MaxViolated = 31,
        LimitHigh2MaxViolated = 32,
        LimitHigh3MaxViolated = 33,
        LimitLow3AvgViolated = 34,
        LimitLow2AvgViolated = 35,
        LimitLow1AvgViolated = 36,
        LimitHigh1AvgViolated = 37,
        LimitHigh2AvgViolated = 38,
        LimitHigh3AvgViolated = 39,
        LimitLow3Violated = 40,
        LimitLow2Violated = 41,
        LimitLow1Violated = 42,
        LimitHigh1Violated = 43,
        LimitHigh2Violated = 44,
        LimitHigh3Violated = 45,
        //Validity bits
        MinValid = 46,
        MaxValid = 47,
        AvgValid = 48,
        //Status bits
        DataNotFound = 57,
        Initialized = 58,
        OutOfService = 59,
        PMUCommunicationError = 60,
        CollectorTimeOut = 61,
        PMUDataMissing = 62,
        ReservedForArchive = 63,
    }

    public enum eChannelDataClass : int
    {
        UNDEF = 0,
        CLASS_A = 1,
        CLASS_B = 2,
        CLASS_C = 3,
        VOLTAGE_STABILITY_APP = 4,
        POWER_SYSTEM_STATUS_APP = 5,
        // a class the measurement limit module keeps apart (a curve's own limits)
        CURVE = 6,
    }

    public enum eChannelDataType : int
    {
        Any = 0,
        Analog = 1,
        Digital = 2,
        Phasor = 3,
        Nose = 4,
    }

    public enum eChannelDataQualityEnum : int
    {
        NO_ERROR            = 0,
        DATA_INVALID_ERROR  = 1,
        SYNC_ERROR          = 2,
        PMU_ERROR           = 3,
    }

    public enum eChannelCompression : int
    {
        Min = 1,
        Max = 2,
        Avg = 4,
        End = 8,
    }

    #endregion ENUMS

   /// <summary>
   /// Interface description for colored callback processing
   /// </summary>
   public interface IxChannelData : System.ICloneable
   {
      /// <summary>
      /// The Tag/ID
      /// </summary>
      long Id { get; }

      long RefPhasorId { get; set; }

      /// <summary>
      /// retrieval time of data (ms)
      /// </summary>
      long Time { get; }


      /// <summary>
      /// retrieval time of data (fractional s)
      /// </summary>
      double dTime { get; }

      long State { get; set; }

      /// <summary>
      /// lesbare Form !
      /// </summary>
      eChannelDataQualityEnum Quality { get; }

      /// <summary>
      /// Channel-Type: analog, phasor, digital
      /// </summary>
      eChannelDataType Type { get; }

      // channel values
      //! common channel value - may be usefull for channel recorder
      /// <summary>
      /// the formatted value, never combined with the angle, that has to be printed separately if needed
      /// </summary>
      double Value { get; }

      // individual channel values and conditions
      // common analog values
      double AvgValue { get; }  //! average value (real(abs)-type)

      /// <summary>
      /// minimal value (real/abs-type)
      /// </summary>
      double MinValue { get; }

      /// <summary>
      /// maximal value (real/abs-type)
      /// </summary>
      double MaxValue { get; }
      /// <summary>
      /// angle in rad; (0..2pi)
      /// </summary>
      double Angle { get; set; }

      /// <summary>
      /// average angle
      /// </summary>
      double AvgAngle { get; }

      /// <summary>
      /// minimal angle
      /// </summary>
      double MinAngle { get; }

      /// <summary>
      /// maximal angle
      /// </summary>
      double MaxAngle { get; }

      // common digital values
      /// <summary>
      /// yields value of channel if type is digital - FALSE if analog
      /// </summary>
      int Discrete { get; }
      /// <summary>
      /// Indicates if this is a digit anyway
      /// </summary>
      bool Digital { get; }

      /// <summary>
      /// the real part of the phasor
      /// </summary>
      double Real { get; }

      /// <summary>
      /// the average value for the real part of the phasor
      /// </summary>
      double AvgReal { get; }

      /// <summary>
      /// the minimum real part of the phasor
      /// </summary>
      double MinReal { get; }

      /// <summary>
      /// the maximum real part of the phasor
      /// </summary>
      double MaxReal { get; }

      /// <summary>
      /// the imaginary part of the phasor
      /// </summary>
      double Imag { get; }

      /// <summary>
      /// the average imaginary part of the phasor
      /// </summary>
      double AvgImag { get; }

      /// <summary>
      /// the minimal imaginary part of the phasor
      /// </summary>
      double MinImag { get; }

      /// <summary>
      /// the maximum imaginary part of the phasor
      /// </summary>
      double MaxImag { get; }

      /// <summary>
      /// conversion helper for more efficient access to each Channel Datatype
      /// </summary>
      AnalogChannelData toAnalogChannelData();

      DigitalChannelData toDigitalChannelData();
      
      PhasorChannelData toPhasorChannelData();
    }
}
