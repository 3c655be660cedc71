/*
 * Keeps a time-range chart view in step with the PSS service and the CAB event broker. The view
 * has a range with left and right bounds and a selection made of left, current and right cursors.
 * Broker events arrive on the UI thread and rewrite view properties. View events wired in
 * __InitPSSChartViewEvents send user edits back as a LocatorInformation, passed first to
 * SetLocator and then to LocatorChange. The shared state is _span, a width in seconds: GetSpan and
 * GetSpanFromIndex set it, GetBlockedTime snaps the right edge to a grid chosen by it, and SubSpan
 * derives the minimum online selection width from it. OnViewReady must run first, because
 * UpdatePSSSettings does nothing until _viewReady is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Library;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.PSSModule
{
	public class PowerSystemStatusViewPresenter : Presenter<IPowerSystemStatusView>
	{
		/// <summary>
		/// Gate for UpdatePSSSettings, set only near the end of OnViewReady, so favorites events
		/// that arrive before the view is initialised are ignored.
		/// </summary>
		private bool _viewReady = false;
		/// <summary>
		/// Current visible range width in seconds, written by GetSpan and UpdatePSSSettings and
		/// read by GetBlockedTime, SubSpan, GetIndexFromSpan and the day-change handler.
		/// </summary>
		private int _span = 600;                //span in seconds. smaller span -> smaller time slices. default 600 = 10 minutes
		/// <summary>
		/// Written only by the SubSpan getter; the range-change handler calls SubSpan just before
		/// reading this field, so the value is fresh there.
		/// </summary>
		private int _subSpan = 60;              //subspan in seconds. min interval between left and right cursor
		/// <summary>
		/// Newest chart sample time, in seconds as used by the view; UpdateLocator moves the window
		/// only for data newer than this, and UpdatePSSSettings resets it to now.
		/// </summary>
		private double _lastTimestamp = 0; //last loaded timestamp
		/// <summary>
		/// Set by OnLimitChange for the ChangeTo1001 and ChangeTo10 statuses; while it is set,
		/// simulation can be enabled when offline and the title bar turns orange when the server is
		/// up.
		/// </summary>
		private bool _limitChanged = false;
		/// <summary>
		/// Injected through M_PSSService; every handler dereferences it, so it must be set before
		/// any event or view callback arrives.
		/// </summary>
		private IPSSService __PSSService;

		/// <summary>
		/// Title bar colour used whenever the service reports the server as not up.
		/// </summary>
		private static readonly Color serverDownColor = Color.FromArgb(255, 20, 147);
		private static readonly Color serverUpColor = Color.LightGray;

		/// <summary>
		/// Set to DateTime.Now each time the selection-changing handler publishes a locator.
		/// </summary>
		DateTime _sendEventTimer = new DateTime(0);

		/// <summary>
		/// CAB fills this write-only property through the service dependency.
		/// </summary>
		[ServiceDependency]
		public IPSSService M_PSSService { set { __PSSService = value; } }

		#region eventhandler

		#region view events initialization

		/// <summary>
		/// OnViewReady is invoked by the CAB framework when the main presentation
		/// view raises the Load event.
		/// </summary>
		public override void OnViewReady()
		{
			base.OnViewReady();
			// Order matters: view events are wired, then name, limit and colours are pushed, then
			// _viewReady lets UpdatePSSSettings lay out the range and publish the first locator,
			// and finally any chart values already held are drawn.
			__InitPSSChartViewEvents();
			__OnViewReady();
			_viewReady = true;
			UpdatePSSSettings();
			UpdateView();
		}

		/// <summary>
		/// OnCloseView is invoked by the CAB framework when the Presenter is about
		/// to be released.
		/// </summary>
		public override void OnCloseView()
		{
			// Delegates to the Presenter base to release the view.
			this.CloseView();
		}

		#endregion

		#region CAB events

		#region locator
		/// <summary>
		/// A CAB event indicating the locator has changed.
		/// </summary>
		/// <param name="sender">Event Publisher</param>
		/// <param name="eventArgs">Event arguments</param>
		[EventSubscription("LocatorChanged", ThreadOption.UserInterface)]
		public void OnLocatorChange(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<Domain.Services.Interfaces.Types.LocatorInformation> eventArgs)
		{
			Domain.Services.Interfaces.Types.LocatorInformation locatorInfo = eventArgs.Data;
			//Update border
			double left = SiguardTimeConverter.UtcDoubleFromUtcTicks(locatorInfo.Left);
			double right = SiguardTimeConverter.UtcDoubleFromUtcTicks(locatorInfo.Right);
			double curLoc = SiguardTimeConverter.UtcDoubleFromUtcTicks(locatorInfo.CurrentLocator);
			double selLeft = SiguardTimeConverter.UtcDoubleFromUtcTicks(locatorInfo.LeftLocator);
			double selRight = SiguardTimeConverter.UtcDoubleFromUtcTicks(locatorInfo.RightLocator);

			// Each pair is assigned only when one of its values differs from what the view already
			// shows.
			if (View.RangeLeft != left ||
				View.RangeRight != right)
			{
				View.RangeLeft = left;
				View.RangeRight = right;
			}

			if (View.SelectionLeft != selLeft ||
				View.SelectionRight != selRight)
			{
				View.SelectionLeft = selLeft;
				View.SelectionRight = selRight;
			}

			if (View.SelectionCurrent != curLoc)
			{
				View.SelectionCurrent = curLoc;
			}
		}
		#endregion locator

		#region server connection
		/// <summary>
		/// User Interface Notification on SiguardContext change. This enables/disables simulation
		/// </summary>
		[EventSubscription("SiguardContextChanged", ThreadOption.UserInterface)]
		public void OnSiguardContextChange(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<bool> eventArgs)
		{
			// True means online (real time). Simulation can be enabled only when going offline
			// with a limit change active. In every other case an active simulation is switched off
			// through the same handler the view button uses, and the button is disabled.
			bool online = eventArgs.Data;
			View.SetRealTime(online, __PSSService.ModeButtonLabel(online));
			if(_limitChanged && !online)
			{
				View.SimulationEnabled = true;
			}
			else
			{
				if (__PSSService.IsSimulation)
				{
					__OnView_ToggleSimulation_Handler();
				}
				View.SimulationEnabled = false;
			}
		}
		#endregion server connection

		#region timeslice
		/// <summary>
		/// User Interface Notification initial timeslice from dataprovider for replay and capture order
		/// This event is fired when trends are loaded by other modules
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="eventArgs">Event argument.</param>
		[EventSubscription("LoadTimeSlice", ThreadOption.UserInterface)]
		public void OnLoadTimeSlice(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<SSIManagedLibrary.IxTimeSliceInfo> eventArgs)
		{
			//changes mode to offline
			if (__PSSService.IsOnline)
			{
				// Loading a time slice forces replay mode: if the service is online, the context
				// is toggled and the view is set up as offline.
				__PSSService.ToggleSiguardContext();
				bool online = false;
				View.SetRealTime(online, __PSSService.ModeButtonLabel(online));
				View.DatePickerEnabled = true;
				if(_limitChanged)
				{
					View.SimulationEnabled = true;
				}
			}

			//change left, right handles, selectionRight
			SSIManagedLibrary.IxTimeSliceInfo timeSlice = eventArgs.Data;
			long from = timeSlice.From;
			long to = timeSlice.To;
			double fromUtc = SiguardTimeConverter.UtcDoubleFromUtcTicks(from);
			double toUtc = SiguardTimeConverter.UtcDoubleFromUtcTicks(to);

            //center
            double current = fromUtc + (toUtc - fromUtc) / 2;

			// GetSpan rounds the slice length up to a supported span and stores it in _span; its
			// return value is not used. Example: a slice from 20:00:00 to 20:07:30 is 450 s, which
			// gives a span of 600. GetBlockedTime then rounds 20:07:30 up to 20:08:00, so the
			// range is 19:58:00 to 20:08:00 and the selection is the slice itself.
			GetSpan(fromUtc, toUtc);
			double newRightUtc = GetBlockedTime(_span, toUtc);
			double newLeftUtc = newRightUtc - _span;

			if (View.RangeLeft != newLeftUtc ||
				View.RangeRight != newRightUtc)
			{
				View.RangeLeft = newLeftUtc;
				View.RangeRight = newRightUtc;
			}

			if (View.SelectionLeft != fromUtc ||
				View.SelectionRight != toUtc)
			{
				View.SelectionLeft = fromUtc;
				View.SelectionRight = toUtc;
			}

			if (View.SelectionCurrent != current)
			{
				View.SelectionCurrent = current;
			}

			View.DateSelection = newLeftUtc;
			// Maps the span back to a selector index so the range selector matches, for example
			// 600 gives 3.
			View.SelectorIndex = GetIndexFromSpan(_span);

			//change resolution
			__PSSService.SetResolutionIndex(View.Resolution, View.SelectorIndex);

			//Inform
			long newLeft = SiguardTimeConverter.UtcTickFromUtcDouble(newLeftUtc);
			long newRight = SiguardTimeConverter.UtcTickFromUtcDouble(newRightUtc);

			// The published selection uses the original slice ticks (from, midpoint, to), not the
			// converted doubles; MouseUp true marks a finished change.
			Domain.Services.Interfaces.Types.LocatorInformation e = new Domain.Services.Interfaces.Types.LocatorInformation(newLeft, from, from + (to - from) / 2, to, newRight)
			{
				MouseUp = true
			};
			// The locator is stored and then announced; every publishing path in this class keeps
			// this order.
			__PSSService.SetLocator(e);
			__PSSService.LocatorChange(e);
		}
		#endregion timeslice

		#region data update (user interface notification)
		/// <summary>
		/// CAB Event for new data or intervall change
		/// </summary>
		/// <param name="sender">Event Publisher</param>
		/// <param name="eventArgs">Event arguments</param>
		[EventSubscription("PSSModelChanged", ThreadOption.UserInterface)]
		public void OnUpdateView(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<bool> eventArgs)
            {
		// Any exception from UpdateView is written to the console and swallowed, so it does not
		// leave the broker handler.
		try
                {
		        UpdateView();
               	}
	       	catch(Exception ex)
               	{
		        Console.WriteLine(ex.Message);
	       	}
	      }

        #endregion

		[EventSubscription("LimitChangedEvent", ThreadOption.UserInterface)]
		public void OnLimitChange(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<eLimitStatus> eventArgs)
		{
			eLimitStatus changeStatus = eventArgs.Data;
			// TimeResyncReset and StartUp leave _limitChanged as it was. Every other status first
			// clears it, and only ChangeTo1001 and ChangeTo10 set it again, so statuses not named
			// in the switch also end up false.
			if (eLimitStatus.TimeResyncReset != changeStatus && eLimitStatus.StartUp != changeStatus)
			{
				_limitChanged = false;            //stays false if (startup of server) || (server rhythm has changed) || (resync caused by time skew)
				switch (changeStatus)
				{
					case eLimitStatus.ServerDown:
					case eLimitStatus.ChangeTo1000:  //ChangeTo1000 == ServerDown
						break;
					case eLimitStatus.ChangeTo1001:
						_limitChanged = true;
						break;
					case eLimitStatus.ChangeTo10:
						_limitChanged = true;
						break;
				}
			}
			// Simulation is offered only while a limit change is active and the service is
			// offline. Otherwise a running simulation is stopped and, if the server is up, the
			// title bar is reset to grey.
			if (_limitChanged && !__PSSService.IsOnline)
			{
				View.SimulationEnabled = true;
			}
			else
			{
				if (__PSSService.IsSimulation)
				{
					__OnView_ToggleSimulation_Handler();
				}
				View.SimulationEnabled = false;
				if (__PSSService.IsServerUp)
				{
					View.ColorTitleBar(serverUpColor);
				}
			}
			// Orange is applied last, so it overrides the grey set just above whenever a limit
			// change is active and the server is up.
			if (_limitChanged && __PSSService.IsServerUp)
			{
				View.ColorTitleBar(Color.Orange);
			}
		}

		#region Connection Status
		/// <summary>
	    /// User Interface Notification on Server connection status.
	    /// </summary>
	    [EventSubscription("EventPdpServerState", ThreadOption.UserInterface)]
	    public void OnPdpServerConnectionChange(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<bool> eventArgs)
	    {
		// The event payload is ignored; up or down state is read from the service. Up gives grey,
		// or orange with a limit change; down gives serverDownColor.
		if (__PSSService.IsServerUp)
		{
			View.ColorTitleBar(serverUpColor);
			if (_limitChanged)
			{
				View.ColorTitleBar(Color.Orange);
			}
			else
			{
				View.ColorTitleBar(serverUpColor);
			}
		}
		else
		{
			View.ColorTitleBar(serverDownColor);
		}
	    }
		#endregion

	#region animation tick
	    /// <summary>
	    /// User Interface Notification for animation
	    /// </summary>
	    [EventSubscription("Tick", ThreadOption.UserInterface)]
	    public void OnTick(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<long> eventArgs)
	    {
		// The tick timestamp is compared with the right cursor in the service's stored locator.
		// Once playback reaches that cursor, the view shows the stopped state; the service itself
		// is not told here.
		long newT = eventArgs.Data;

		//if last draw timestamp is newer than the right selector timestamp, then stop animation
		if (newT >= __PSSService.LocatorInfo.RightLocator)
		{
		    View.SetPlaying(false);
		}
	    }
	#endregion

	#region other user interface notification

	#region PSS settings
	/// <summary>
	/// User Interface Notification on PSS favorites change. PSS settings
	/// </summary>
	[EventSubscription("PSSFavoritesSettings", ThreadOption.UserInterface)]
	public void OnPSSFavoritesSettings(object sender, System.EventArgs eventArgs)
	{
	    // A favorites change re-runs the whole range, selection and mode layout.
	    UpdatePSSSettings();
	}

	#endregion

		#endregion

		#endregion CAB events

		#region PCB direct events

		/// <summary>
		/// Deletes the PSS chart of the view
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void DeleteChart(object sender, EventArgs e)
		{
			View.DeletePSSChart();
		}

		#endregion PCB direct events

		#endregion eventhandler

		#region view events initialization
		/// <summary>
		/// View initialization
		/// </summary>
		private void __OnViewReady()
		{
			//Plugin
			View.PSSName = __PSSService.PSSName;
			// SignalColors(false) is the palette for the non-simulation state; SetSimulation later
			// requests the palette for the current simulation flag.
			View.PSSLimit = __PSSService.PSSLimitValue;
			View.PSSColors = __PSSService.SignalColors(false);
		}

		/// <summary>
		/// Init all events for PDP view
		/// </summary>
		private void __InitPSSChartViewEvents()
		{
			// Each view event is routed to one private handler in this class.
			View.UI_OnResolutionChanged += new VoidHandler(__OnView_ResolutionChanged_Handler);
			View.UI_OnSelectionChanging += new VoidHandler(__OnView_SelectionChanging_Handler);
			View.UI_OnRangeChanged += new VoidHandler(__OnView_RangeChanged_Handler);
			View.UI_OnDayChanged += new VoidHandler(__OnView_DayChanged_Handler);

			View.UI_OnToogleRealTime += new VoidHandler(__OnView_ToggleRealTime_Handler);
			View.UI_OnPlayPressed += new VoidHandler(__OnView_PlayPressed_Handler);
			View.UI_OnRewindPressed += new VoidHandler(__OnView_RewindPressed_Handler);
			View.UI_OnToggleSimulation += new VoidHandler(__OnView_ToggleSimulation_Handler);
		}
		#endregion view events initialization

		#region direct events
		/// <summary>
		/// A new SendResolution thread starts only when none is alive, so repeated resolution
		/// events during one drag lead to a single send after the mouse button is released.
		/// </summary>
		private void __OnView_ResolutionChanged_Handler()
		{
			if (s_resizeThread == null || (s_resizeThread != null && !s_resizeThread.IsAlive))
			{
				StartResizeThread();
			}
		}

		/// <summary>
		/// Same pattern for the cursors: while dragging, each change is published at once with
		/// MouseUp false, and the background thread later calls the selection-changed handler to
		/// send the final position with MouseUp true.
		/// </summary>
		private void __OnView_SelectionChanging_Handler()
		{
			if (s_moveCursorThread == null || (s_moveCursorThread != null && !s_moveCursorThread.IsAlive))
			{
				StartMoveCursorThread();
			}

			//check subspan
			if (__PSSService.IsOnline)
			{
				// Online, the selection must be at least SubSpan wide; a narrower one is widened
				// by moving the left cursor, keeping the right. Example: span 600 gives SubSpan
				// 60, so a 30 s selection becomes right minus 60.
				double subSpan = (double)SubSpan;
				double selDelta = View.SelectionRight - View.SelectionLeft;
				if(subSpan > selDelta)
				{
					View.SelectionLeft = View.SelectionRight - subSpan;
				}
			}

			Domain.Services.Interfaces.Types.LocatorInformation info = new Domain.Services.Interfaces.Types.LocatorInformation(
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));

			// info has just been created, so the reference check passes and the locator is
			// published on each call.
			if (!object.ReferenceEquals(__PSSService.LocatorInfo, info))
			{
				info.MouseUp = false;
                __PSSService.SetLocator(info);
				__PSSService.LocatorChange(info);
				_sendEventTimer = DateTime.Now;
			}
		}

		/// <summary>
		/// Invoked from the SendLocation thread after the left button is released, so it reads and
		/// writes view properties from that worker thread.
		/// </summary>
		private void __OnView_SelectionChanged_Handler()
		{
			//check subspan
			if (__PSSService.IsOnline)
			{
				double subSpan = (double)SubSpan;
				double selDelta = View.SelectionRight - View.SelectionLeft;
				if (subSpan > selDelta)
				{
					View.SelectionLeft = View.SelectionRight - subSpan;
				}
			}
			Domain.Services.Interfaces.Types.LocatorInformation info = new Domain.Services.Interfaces.Types.LocatorInformation(
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));

            // MouseUp true marks the position as final, unlike the false sent while dragging.
            info.MouseUp = true;

			__PSSService.SetLocator(info);
			__PSSService.LocatorChange(info);
		}

		#region TIMETICK management

		#region __OnView_XY_Handler for variable events
		private void __OnView_RangeChanged_Handler()
		{
			//calc span
			GetSpan(View.RangeLeft, View.RangeRight); //left or range

			//update view position in real time and sum up everything up
			if (__PSSService.IsOnline)
            {
				SiguardTimeConverter.DebugStringUtc(SiguardTimeConverter.UtcDoubleFromUtcTicks(SiguardTimeConverter.Now));
				// Online, the right edge is snapped to the grid boundary after now. Rounding is
				// done on a local-time double and the result is converted back to UTC, so coarse
				// grids align to local clock boundaries. Example: span 3600 at local 14:23 gives
				// local 14:30.
				double newTimeTick = GetBlockedTime(_span, SiguardTimeConverter.LocalDoubleFromUtcTicks(SiguardTimeConverter.Now));

				// The selection width is kept but not allowed below the minimum. The SubSpan call
				// refreshes _subSpan before it is assigned.
				double rangeD = View.SelectionRight - View.SelectionLeft;
				if(rangeD < SubSpan)
				{
					rangeD = _subSpan;
				}

				View.RangeRight = SiguardTimeConverter.UtcDoubleFromLocalDouble(newTimeTick);
				View.RangeLeft = View.RangeRight - _span;

				// Online, the selection is anchored to the right edge, with the current cursor
				// also at the right edge.
				View.SelectionLeft = View.RangeRight - rangeD;
				View.SelectionRight = View.RangeRight;
				View.SelectionCurrent = View.RangeRight;
			}

			//update timely
			View.DateSelection = View.RangeLeft;

			//Inform
			LocatorInformation info = new LocatorInformation(SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));
            info.MouseUp = true;

			__PSSService.SetLocator(info);
			// The resolution index is sent between storing the locator and announcing it.
			__PSSService.SetResolutionIndex(View.Resolution, View.SelectorIndex);
			__PSSService.LocatorChange(info);
		}

		private void __OnView_DayChanged_Handler()
		{
			//count distances
			double timeDif = View.DateSelection - View.RangeLeft;
			double selectionLeft = View.SelectionLeft - View.RangeLeft;
			double selectionCurrent = View.SelectionCurrent- View.SelectionLeft;
			double selectionRight = View.SelectionRight- View.SelectionLeft;

			//update view
			View.RangeLeft = View.DateSelection;
			// The new width is the stored _span, not the width of the previous range.
			View.RangeRight = View.RangeLeft + _span; //selector range, not user setting here!

			double left = View.RangeLeft + selectionLeft;
			double current = left + selectionCurrent;
			double right = left + selectionRight;

			//keep direction of where user wants to go (forward or backward)
			if (timeDif > 0)
			{
				View.SelectionRight = right;
				View.SelectionCurrent = current;
				View.SelectionLeft = left;
			}
			else
			{
				View.SelectionLeft = left;
				View.SelectionCurrent = current;
				View.SelectionRight = right;
			}

			//Inform
			LocatorInformation info = new LocatorInformation(SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));
            info.MouseUp = true;

			__PSSService.SetLocator(info);
			__PSSService.LocatorChange(info);
		}

		private void __OnView_ToggleRealTime_Handler()
		{
			// Holds the online state before the toggle, so a false value means the view is now
			// switching to online.
			bool replay = __PSSService.IsOnline;
			__PSSService.ToggleSiguardContext();
           
			if (!replay)
			{
				// Going online, the right edge jumps to the snapped current time. The range and
				// the left cursor shift by the same amount, keeping the selection width. Example:
				// old right 10:00 and new right 10:45 shift everything by 45 minutes. The right
				// cursor and current cursor are pinned to the edge, and the date picker,
				// simulation and playback are turned off.
				double newTimeTick = GetBlockedTime(_span, SiguardTimeConverter.LocalDoubleFromUtcTicks(SiguardTimeConverter.Now));

				//recalculate
				double newRight = SiguardTimeConverter.UtcDoubleFromLocalDouble(newTimeTick);
				double oldRight = View.RangeRight;
				double sub = newRight - oldRight;

				//resize and recalculate slider (keep size of slider if possible)
				//oldright == selectionright, in toggle mode
				View.RangeRight = SiguardTimeConverter.UtcDoubleFromLocalDouble(newTimeTick);
				View.RangeLeft = View.RangeLeft + sub;
				View.SelectionLeft = View.SelectionLeft + sub;
				View.SelectionRight = View.RangeRight;
				View.SelectionCurrent = View.RangeRight;
				View.DatePickerEnabled = false;
				View.SimulationEnabled = false;
				View.SetPlaying(false);
			}
			else
			{
				// Going offline, the current cursor is centred between the cursors, the date
				// picker is enabled, and simulation is enabled only with a limit change.
				View.SelectionCurrent = (View.SelectionLeft + View.SelectionRight) / 2;
				View.DatePickerEnabled = true;
				if(_limitChanged)
				{
					View.SimulationEnabled = true;
				}
			}

			//Inform
			LocatorInformation info = new LocatorInformation(SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
				SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));
            info.MouseUp = true;

			__PSSService.SetLocator(info);
			__PSSService.LocatorChange(info);
		}

		private void __OnView_PlayPressed_Handler()
		{
			// The view's play state follows what PlayPressed returns.
			View.SetPlaying(__PSSService.PlayPressed());
		}

		private void __OnView_RewindPressed_Handler()
		{
			__PSSService.RewindPressed();
		}
	#endregion
		private void __OnView_ToggleSimulation_Handler()
		{
			// The view is then updated with colours and a button label for the new simulation
			// state; the context and limit handlers also call this to switch simulation off.
			__PSSService.TogglePSSSimulation();
			View.SetSimulation(__PSSService.SignalColors(__PSSService.IsSimulation), __PSSService.SimulationButtonLabel(__PSSService.IsSimulation));
		}
		#endregion direct events

		#region threads
		private void StartResizeThread()
		{
			ThreadStart threadStart = new ThreadStart(SendResolution);
			// The thread fields are static, so the alive check in the handlers is shared by all
			// instances of this presenter.
			s_resizeThread = new Thread(threadStart);
			s_resizeThread.Name = "SendResolution";
			s_resizeThread.Start();
		}

		private void SendResolution()
		{
			// Polls every 500 ms until the left mouse button is released, then sends the view's
			// resolution from this worker thread.
			while (Control.MouseButtons == MouseButtons.Left)
			{
				Thread.Sleep(500);
			}

			__PSSService.SetResolution(View.Resolution);
		}

		private void StartMoveCursorThread()
		{
			ThreadStart threadStart = new ThreadStart(SendLocation);
			s_moveCursorThread = new Thread(threadStart);
			s_moveCursorThread.Name = "SendLocation";
			s_moveCursorThread.Start();
		}

		private void SendLocation()
		{
			// Polls every 200 ms until the left button is released, then publishes the final
			// selection.
			while (Control.MouseButtons == MouseButtons.Left)
			{
				Thread.Sleep(200);
			}

			__OnView_SelectionChanged_Handler();
		}

		private static Thread s_resizeThread = null;
		private static Thread s_moveCursorThread = null;

		#endregion

		#region view and locator management
		private void UpdateView()
		{
			double limit = __PSSService.PSSLimitValue;
			if (View.PSSLimit != limit)
			{
				// The limit is pushed to the view only when it differs.
				View.PSSLimit = __PSSService.PSSLimitValue;
			}

			IDictionary<double, IxChannelData> chartValues = __PSSService.PSSChartValues;
			if (chartValues != null && 0 < chartValues.Count)
			{
				// The last entry in the dictionary's enumeration order is taken as the newest
				// sample time and may advance the online window.
				UpdateLocator((double)chartValues.Values.Last().dTime);
				// Existing curves are cleared before the new values are passed only when
				// IsChannelUpdateRight is false.
				if (!__PSSService.IsChannelUpdateRight)
				{
					View.ClearCurveData();
				}
				View.UpdateCurveData(chartValues.Values.ToList());
			}
		}

		private void UpdateLocator(double right)
		{
			// Only online, and only for data newer than the last seen time. The whole window moves
			// by the gap between the snapped time and the current right edge. Example: span 60,
			// right edge 100, data at 103 gives 110, so the range becomes 50–110.
			if (__PSSService.IsOnline && right > _lastTimestamp)
			{
				_lastTimestamp = right;
				double newTimeTick = GetBlockedTime(_span, right);
				double deltaTime = newTimeTick - View.RangeRight;

				if (0 != deltaTime)
				{
					//update view
					View.RangeRight = newTimeTick;
					View.RangeLeft = View.RangeLeft + deltaTime;
					View.SelectionLeft = View.SelectionLeft + deltaTime;
					View.SelectionRight = View.RangeRight;
					View.SelectionCurrent = View.RangeRight;

					//inform
					LocatorInformation info = new LocatorInformation(SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));
					// MouseUp false marks this as an automatic advance rather than a finished user
					// change.
					info.MouseUp = false;

					__PSSService.SetLocator(info);
					__PSSService.LocatorChange(info);
				}
			}
		}

		private void UpdatePSSSettings()
		{
			if (_viewReady)
            {
				bool replay = __PSSService.IsOnline;
				View.SetRealTime(replay, __PSSService.ModeButtonLabel(replay));
				View.SelectorIndex = __PSSService.RangeSelectorIndex;
				// The span comes from the service's selector index; any index outside 0–6 gives
				// 600 s.
				_span = GetSpanFromIndex((int)__PSSService.RangeSelectorIndex);

				// Resetting to now means UpdateLocator ignores data that is not newer than this
				// moment.
				_lastTimestamp = SiguardTimeConverter.UtcDoubleFromUtcTicks(SiguardTimeConverter.Now);

				double newTimeRight = GetBlockedTime(_span, _lastTimestamp);

				//check visualization bounds and adjust it "from left to right" (not "from right to left"), resulting in sub events to an additional render
				View.RangeRight = newTimeRight;
				View.RangeLeft = View.RangeRight - _span;
				View.DateSelection = View.RangeLeft;

				if(!replay)
				{
					// Offline, the cursors are restored from stored offsets in ticks (10,000,000
					// per second) measured from RangeLeft. Example: DeltaLeftSlider 1,200,000,000
					// puts the left cursor 120 s after RangeLeft.
					View.SelectionLeft = View.RangeLeft + __PSSService.DeltaLeftSlider / 10000000.0;
					View.SelectionRight = View.RangeLeft + __PSSService.DeltaRightSlider / 10000000.0;
					View.SelectionCurrent = View.RangeLeft + __PSSService.DeltaMiddleSlider / 10000000.0;
					View.DatePickerEnabled = true;
					if(_limitChanged)
					{
						View.SimulationEnabled = true;
					}
				}
				else
				{
					// Online, only the left offset is restored; the right cursor and current
					// cursor are pinned to the right edge.
					View.SelectionLeft = View.RangeLeft + __PSSService.DeltaLeftSlider / 10000000.0;
					View.SelectionRight = View.RangeRight;
					View.SelectionCurrent = View.RangeRight;
					View.DatePickerEnabled = false;
					View.SimulationEnabled = false;
					View.SetPlaying(false);
				}

				//Inform
				LocatorInformation info = new LocatorInformation(
					SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeLeft),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionLeft),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionCurrent),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.SelectionRight),
					SiguardTimeConverter.UtcTickFromUtcDouble(View.RangeRight));

				info.MouseUp = true;
				__PSSService.SetLocator(info);
				__PSSService.SetResolutionIndex(View.Resolution, View.SelectorIndex);
				__PSSService.LocatorChange(info);

				if (!__PSSService.IsServerUp)
				{
					// Only the down colour is set here; the up colours come from the limit and
					// server-state handlers.
					View.ColorTitleBar(serverDownColor);
				}
			}
		}
		#endregion
		#endregion

		#region calc methods
		/// <summary>
		/// returns blocked time in seconds
		/// </summary>
		/// <param name="span"></param>
		/// <param name="time"></param>
		/// <returns></returns>
		private double GetBlockedTime(int span, double time)
		{
			// Rounds time up to the next multiple of the grid step chosen by span; exact multiples
			// stay unchanged. Example: span 600 and time 1000 give ceil(16.67) = 17, times 60,
			// which is 1020. Spans not listed, including 1, use the 60 s step.
			double res = 1;
			switch(span)
			{
				case 10: //TEN        10s -> 1 s = 10s res
					res = Math.Ceiling(time / 1) * 1;
					break;
				case 60: //MINUTE     1m -> 10 s = 1min res
					res = Math.Ceiling(time / 10) * 10;
					break;
				case 600: //TEN_MINUTES     10m -> 1 min
					res = Math.Ceiling(time / 60) * 60;
					break;
				case 3600: //HOUR     1h -> 10 min = 1h res
					res = Math.Ceiling(time / 600) * 600;
					break;
				case 43200: //HALF_DAY 12h  -> 1 h
					res = Math.Ceiling(time / 3600) * 3600;
					break;
				case 86400: //DAY       1d -> 1 h = 1d res
					res = Math.Ceiling(time / 3600) * 3600;
					break;
				case 604800: //WEEK       1w  ->  1 d = 1week res
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2419200: //MONTH      28d  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2422800: //MONTH      28d + 1h  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2505600: //MONTH      29d  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2509200: //MONTH      29d + 1h  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2592000: //MONTH      30d  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2595600: //MONTH      30d + 1h  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2678400: //MONTH      31d  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				case 2682000: //MONTH      31d + 1h  -> 1d
					res = Math.Ceiling(time / 86400) * 86400;
					break;
				default:
					res = Math.Ceiling(time / 60) * 60;
					break;
			}

			return res;
		}

		private int GetSpan(double start, double end)
		{
			// Rounds the width to the nearest whole second, then picks the smallest supported span
			// that is at least that wide, stores it in _span and returns it. Example: 1000 s gives
			// 3600 and 3601 s gives 86400. This method never yields 43200 or 604800, and widths
			// over 2,682,000 s fall back to 600.
			_span = Convert.ToInt32(Math.Truncate(end - start + 0.5));
			if (_span <= 1)
			{
				_span = 1; //single
				return _span;
			}
			if (_span <= 10)
			{
				_span = 10;
				return _span;
			}
			if (_span <= 60)
			{
				_span = 60;
				return _span;
			}
			if (_span <= 600)
			{
				_span = 600;
				return _span;
			}
			if (_span <= 3600)
			{
				_span = 3600;
				return _span;
			}
			if (_span <= 86400)
			{
				_span = 86400;
				return _span;
			}
			if (_span <= 2419200)
			{
				_span = 2419200;    //month 1
				return _span;
			}
			if (_span <= 2422800)
			{
				_span = 2422800; //month 2
				return _span;
			}
			if (_span <= 2505600)
			{
				_span = 2505600; //month 2
				return _span;
			}
			if (_span <= 2509200)
			{
				_span = 2509200; //month 2
				return _span;
			}
			if (_span <= 2592000)
			{
				_span = 2592000; //month 3
				return _span;
			}
			if (_span <= 2595600)
			{
				_span = 2595600; //month 3
				return _span;
			}
			if (_span <= 2678400)
			{
				_span = 2678400; //month 4
				return _span;
			}
			if (_span <= 2682000)
			{
				_span = 2682000; //month 4
				return _span;
			}
			_span = 600;
			return _span;
		}

		private int SubSpan
		{
			get
			{
				// The getter writes _subSpan as a side effect. Spans with no case, such as 1 or
				// the month-plus-one-hour values, get 60.
				switch(_span)
				{
					case 10:
						_subSpan = 1;
						break;
					case 60:    //near 1 min
						_subSpan = 10;
						break;
					case 600:
						_subSpan = 60;
						break;
					case 3600:  //near 1 hour
						_subSpan = 600;
						break;
					case 43200: //not used
						_subSpan = 3600;
						break;
					case 86400:
						_subSpan = 3600;
						break;
					case 604800:
						_subSpan = 86400;
						break;
					case 2419200:
						_subSpan = 86400;
						break;
					case 2505600:
						_subSpan = 86400;
						break;
					case 2592000:
						_subSpan = 86400;
						break;
					case 2678400:
						_subSpan = 86400;
						break;
					case 31536000:
						_subSpan = 2678400;
						break;
					case 31622400:
						_subSpan = 2678400;
						break;
					default:
						_subSpan = 60;
						break;
				}
				return _subSpan;
			}
		}

		private int GetSpanFromIndex(int rangeSelectorIdx)
		{
			// Index 0 gives 2,592,000 s (30 days) and index 6 gives 1 s; any other index gives
			// 600.
			switch(rangeSelectorIdx)
			{
				case 0: //last month
					TimeSpan lastMonth = TimeSpan.FromDays(30);
					return Convert.ToInt32(lastMonth.TotalSeconds);
				case 1:
					TimeSpan lastDay = TimeSpan.FromDays(1);
					return Convert.ToInt32(lastDay.TotalSeconds);
				case 2:
					TimeSpan lastHour = TimeSpan.FromHours(1);
					return Convert.ToInt32(lastHour.TotalSeconds);
				case 3:
					TimeSpan lastTenMinutes = TimeSpan.FromMinutes(10);
					return Convert.ToInt32(lastTenMinutes.TotalSeconds);
				case 4:
					TimeSpan lastMinute = TimeSpan.FromMinutes(1);
					return Convert.ToInt32(lastMinute.TotalSeconds);
				case 5:
					TimeSpan lastTenSeconds = TimeSpan.FromSeconds(10);
					return Convert.ToInt32(lastTenSeconds.TotalSeconds);
				case 6:
					TimeSpan lastSecond = TimeSpan.FromSeconds(1);
					return Convert.ToInt32(lastSecond.TotalSeconds);
				default:
					TimeSpan lastTenMins = TimeSpan.FromMinutes(10);
					return Convert.ToInt32(lastTenMins.TotalSeconds);
			}
		}

		private int GetIndexFromSpan(int span)
		{
			// Roughly the inverse of GetSpanFromIndex. Half-day and week fold into the day index,
			// and month and year lengths fold into index 0. A 1 s span and the month-plus-one-hour
			// spans fall to the default index 3.
			switch(span)
			{
				case 10: //10 sec
					return 5;
				case 60: //1 min
					return 4;
				case 600: //10 min
					return 3;
				case 3600: //hour
					return 2;
				case 43200: //halfday
				case 86400: //day
				case 604800: //week
					return 1; //day
				case 2419200: //month 28
				case 2505600: //month 29
				case 2592000: //month 30
				case 2678400: //month 31
				case 31536000: //year 365
				case 31622400: //year 366
					return 0; //month
				default: //10 mins as default is fine
					return 3; //10 mins
			}
		}
		#endregion calc methods

	}
}
