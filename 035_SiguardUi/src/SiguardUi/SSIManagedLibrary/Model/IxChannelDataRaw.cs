using System;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    // ****************************************************************************
    // access to raw channel data
    // ****************************************************************************
    public interface IxChannelDataRaw
    {
        /// <summary>
        /// Unlike IxChannelData, Id, Time, State and Type are settable here, so a raw record can be
        /// filled in place.
        /// </summary>
        long Id { get; set; }
        long Time { get; set; }
        long State { get; set; }
        /// <summary>
        /// Quality has no setter in this interface, unlike the fields around it.
        /// </summary>
        eChannelDataQualityEnum Quality { get; }
        eChannelDataType Type { get; set; }

        //Eigentlich wird currently meist ein anonymes union mit Value, Real und Digital benutzt
        //deshalb die folgenden Eigenschaften als Singletypes trügerisch, da sie meist nicht lesbar
        //sind und der Wert über eine andere Eigenschaft gesetzt wird
        double Value { get; set; }

        double MinValue { get; set; }
        /// <summary>
        /// MaxValue
        /// previously named MaxReal
        /// </summary>
        double MaxValue { get; set; }

        /// <summary>
        /// Angle
        /// </summary>
        double Angle { get; set; }

        /// <summary>
        /// MinAngle
        /// previously named MinImag
        /// </summary>
        double MinAngle { get; set; }

        /// <summary>
        /// MaxAngle
        /// previously named MaxImag
        /// </summary>
        double MaxAngle { get; set; }

        string DebugString();
    };
}
