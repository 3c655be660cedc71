using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.PSSModule
{
    /// <summary>
    /// Parameterless, no-result signature shared by every UI_ event in the view, so a handler
    /// learns only that something changed. It gets no sender, old value or new value.
    /// </summary>
    public delegate void VoidHandler();

    /// <summary>
    /// Contract between the power system status screen and whatever drives it. Because the events
    /// carry no data, a listener has to read the current state back through the getters after an
    /// event fires, e.g. Resolution after UI_OnResolutionChanged or RangeLeft and RangeRight after
    /// UI_OnRangeChanged. PSSColors, DatePickerEnabled and SimulationEnabled are set-only, so the
    /// caller must keep its own copy if it needs their current values later. Real time and
    /// simulation state are likewise pushed in through SetRealTime and SetSimulation and cannot be
    /// read back here.
    /// </summary>
    public interface IPowerSystemStatusView
    {
        /// <summary>Event that is triggered when a new resolution was selected in the dropdown </summary>
        event VoidHandler UI_OnResolutionChanged;

        /// <summary>Event that is triggered when a new selection is moved</summary>
        event VoidHandler UI_OnSelectionChanging;

        /// <summary>Event that is triggered when a range is changed</summary>
        event VoidHandler UI_OnRangeChanged;

        /// <summary>
        /// Event that is triggered when a day is dropdown
        /// </summary>
        event VoidHandler UI_OnDayChanged;
        
        /// <summary> Event that is triggered when the toggle real time button is pressed </summary>
        event VoidHandler UI_OnToogleRealTime;

        /// <summary>  Event that is triggered when the play button is pressed </summary>
        event VoidHandler UI_OnPlayPressed;

        /// <summary> Event that is triggered when the rewind button is pressed </summary>
        event VoidHandler UI_OnRewindPressed;

        /// <summary>Event that is triggered when a toggle simulation button is pressed</summary>
        event VoidHandler UI_OnToggleSimulation;

        /// <summary>Gets or Sets the limit of the current PSS</summary>
        /// <value>A double with the value of the limit</value>
        double PSSLimit { get;set; }

        /// <summary>Gets or Sets the name of the current PSS </summary>
        /// <value>A string containing the name of the pss</value>
        string PSSName { get;set; }

        /// <summary>Sets the color of the current PSS</summary>
        /// <value>A Types SignalColor containing the new color</value>
        SignalColor PSSColors { set; }

        /// <summary>Gets the resolution from the resolution dropdown</summary>
        /// <value>An int with the resolution</value>
        int Resolution { get; }

        /// <summary>Gets or Sets the selector index from the resolution dropdown</summary>
        /// <value>An int with the selectorIndex</value>
        int SelectorIndex { get;set; }

        /// <summary>Gets or Sets the range left selector</summary>
        /// <value>A double containing the new range left selector</value>
        double RangeLeft { get;set; }

        /// <summary>Gets or Sets the range right selector</summary>
        /// <value>A double containing the new range right selector</value>
        double RangeRight { get;set; }

        /// <summary>Gets or Sets the left selection selector</summary>
        /// <value>A double with the value of the new left selector</value>
        double SelectionLeft { get;set; }

        /// <summary>Gets or Sets the right selection selector</summary>
        /// <value>A double with the new right selector</value>
        double SelectionRight { get;set; }

        /// <summary>
        /// Gets or Sets the current selection
        /// </summary>
        double SelectionCurrent { get; set; }

        /// <summary>
        /// Gets or sets the date selection for date picker
        /// </summary>
        double DateSelection { get; set; }

        /// <summary>
        /// Sets whether the datepicker is enabled.
        /// </summary>
        bool DatePickerEnabled { set; }

        /// <summary>
        /// Sets whether the simulation is enabled.
        /// </summary>
        bool SimulationEnabled { set; }

        /// <summary>Method set whether the display is real time or historic</summary>
        /// <param name="isRealTime">A bool that indicates whether the display is real time or not</param>
        void SetRealTime(bool isRealTime, string toggleButtonLabel);

        /// <summary>Method to tell the view to enter simulation mode </summary>
        /// <param name="sigColor">A SignalColor for the stable band color</param>
        void SetSimulation(SignalColor sigColor, string toggleSimulationLabel);

        /// <summary>Set whether playing or not</summary>
        /// <param name="isPlaying">A boolean to indicate whether it is playing</param>
        void SetPlaying(bool isPlaying);

        /// <summary>Method to color the title bar on the real time screen</summary>
        /// <param name="color">A Color for the new title bar color</param>
        void ColorTitleBar(Color color);

        /// <summary>Method to clear the current view</summary>
        void ClearCurveData();

        /// <summary>Method to update the pss curve in the current view</summary>
        /// <param name="ctsValues">A list of IxChannelData containing the actual values to update the pss curve</param>
        void UpdateCurveData(List<IxChannelData> ctsValues);

        /// <summary> Delete realtime pss chart</summary>
        void DeletePSSChart();
    }
}
