using System;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface INoseCurve

    //##ModelId=48457C840363
    /// <summary>
    /// Schnittstelle zur Nasenkurve.
    /// </summary>
    public interface INoseCurve
    {
        #region Properties

        //##ModelId=48457EE802CE
        /// <summary>
        ///Name der Nasenkurve
        /// </summary>
        String NoseCurveName
        {
            get;
        }

        //##ModelId=48457F680032
        /// <summary>
        ///Channel-ID der Nasenkurve.
        /// </summary>
        Int64 NoseCurveID
        {
            get;
        }

        //##ModelId=48457ED90372
        /// <summary>
        ///Typ der Nasenkurve.
        /// </summary>
        eNoseCurveType NoseCurveType
        {
            get;
        }

        /// <summary>
        /// Channel-ID des 1. Stroms
        /// </summary>
        Int64 Current1ID
        {
            get;
        }

        /// <summary>
        /// Channel-ID des 2. Stroms
        /// </summary>
        Int64 Current2ID
        {
            get;
        }

        /// <summary>
        /// Channel-ID der 1. Spannung
        /// </summary>
        Int64 Voltage1ID
        {
            get;
        }

        /// <summary>
        /// Channel-ID der 2. Spannung
        /// </summary>
        Int64 Voltage2ID
        {
            get;
        }

        /// <summary>
        /// Maximale Wirkleistung an PCC
        /// </summary>
        Double MaxPower
        {
            get;
        }

        /// <summary>
        /// Maximale Spannung an der Seite.
        /// </summary>
        Double MaxVoltage
        {
            get;
        }

        /// <summary>
        /// A single current channel id, kept apart from Current1ID and Current2ID. The interface
        /// does not say which of them a given curve type fills.
        /// </summary>
        Int64 CurrentID
        {
            get;
        }

        /// <summary>
        /// As with CurrentID, this is separate from Voltage1ID and Voltage2ID.
        /// </summary>
        Int64 VoltageID
        {
            get;
        }

        /// <summary>
        /// OhmR, OhmX, MicroSiemensB and MicroSiemensG are plain doubles. Any unit is carried only
        /// by the property name, so nothing checks it when values are mixed.
        /// </summary>
        Double OhmR
        {
            get;
        }

        Double OhmX
        {
            get;
        }

        Double MicroSiemensB
        {
            get;
        }

        Double MicroSiemensG
        {
            get;
        }
        #endregion
    }

    #endregion
}
