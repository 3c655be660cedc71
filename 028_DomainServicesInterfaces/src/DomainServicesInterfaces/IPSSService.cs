using System;
using System.Collections.Generic;

#region using Siemens Energy

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

#endregion

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IPSSService

    //##ModelId=476A08EE0033
    /// <summary>
    /// Schnittstelle zwischen SiGUARD PS und lokalem Service für PSS-Daten.
    /// </summary>
    public interface IPSSService
    {
        #region Methods

        //##ModelId=476A77B80276
        /// <summary>
        /// Wird aufgerufen, wenn der Benutzer die Play-Taste gedrückt hat.
        /// </summary>
        bool PlayPressed();

        //##ModelId=476A7AC102E1
        /// <summary>
        /// Wird aufgerufen, wenn der Benutzer die Rewind-Taste gedrückt hat.
        /// </summary>
        void RewindPressed();

        //##ModelId=477140D8027C
        /// <summary>
        /// Wird beim Verführen des Locators in der Chart
        /// aufgerufen.
        /// </summary>
        /// <param name="locator">die neuen Locatordaten</param>
        void LocatorChange(LocatorInformation locator);

        //##ModelId=47714DB30000
        /// <summary>
        /// Setzt die Auflösung.
        /// </summary>
        void SetResolution(int resolution);

        /// <summary>
        /// Unlike SetResolution, this also passes an index. RangeSelectorIndex is the only index
        /// this interface exposes for reading.
        /// </summary>
        void SetResolutionIndex(int resolution, int index);

        void SetLocator(LocatorInformation locator);
        #endregion

        /// <summary>
        /// Helpers
        /// </summary>
        /// 
        void ToggleSiguardContext();

        /// <summary>
        /// A toggle takes no target state, so a caller that needs a known result has to read the
        /// state back afterwards.
        /// </summary>
        void TogglePSSSimulation();

        /// <summary>
        /// Takes no argument, so it cannot choose which subscription to end.
        /// </summary>
        void Unsubscribe();

        #region Properties

        //##ModelId=476A094D0102
        /// <summary>
        /// Stabilitätsgrenze.
        /// </summary>
        double PSSLimitValue
        {
            get;
        }

        //##ModelId=476A8B330286
        /// <summary>
        /// Name des PSS, der mit diesem Service verbunden ist.
        /// </summary>
        String PSSName 
        {
            get;
        }

        /// <summary>
        /// Assoziativer Buffer mit den ChartValues für die Chart.
        /// </summary>
        IDictionary<double, IxChannelData> PSSChartValues
        {
            // Keys are doubles, so a lookup hits only on a bit-identical key. A key recomputed
            // through different arithmetic can miss an existing entry.
            get;
        }

        int RangeSelectorIndex
        {
            get;
        }

        //##ModelId=477149A3026C
        string ModeButtonLabel( bool online );

        /// <summary>
        /// These take the state as an argument instead of reading IsSimulation or IsOnline. That
        /// way a label or colour can be produced for a state other than the current one.
        /// </summary>
        string SimulationButtonLabel( bool simulation ) ;

        SignalColor SignalColors( bool simulation );

        LocatorInformation LocatorInfo
        {
            get;
        }

        /// <summary>
        /// The selection bounds come as preformatted time and date strings, so views show the
        /// service's formatting and need not format them.
        /// </summary>
        string SelectionLeftTimeString
        {
            get;
        }

        string SelectionLeftDateString
        {
            get;
        }

        string SelectionRightTimeString
        {
            get;
        }
        
        string SelectionRightDateString
        {
            get;
        }

        bool IsOnline
        {
            get;
        }

        bool IsSimulation
        {
            get;
        }

        bool IsChannelUpdateRight
        {
            get;
        }

        bool IsServerUp
        {
            get;
        }

        /// <summary>
        /// Settable, so a whole PSSFavData can be assigned at once.
        /// </summary>
        PSSFavData PSSSettings
        {
            get;
            set;
        }

        //############################################################
        //PSS Favorites
        //############################################################
        long DeltaLeftSlider
        {
            // The three slider deltas are read-only longs; this interface has no setter for them.
            get;
        }
        long DeltaMiddleSlider
        {
            get;
        }
        long DeltaRightSlider
        {
            get;
        }
        #endregion
    }

    #endregion
}
