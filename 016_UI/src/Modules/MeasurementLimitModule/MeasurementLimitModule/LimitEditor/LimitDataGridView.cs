/*
 * Shows and edits the six low and high limits of each measurement in an inner grid, sends every
 * accepted change to an ILimitService, and recolors the affected cell with the color the service
 * returns. UpdateTableLimit fills the rows from the service, keeps per-row text of current and
 * configured values, and marks cells orange where the current limit differs from the configured
 * one. Value edits, checkbox clicks and clipboard pastes all fill one shared NewLimitData object
 * and pass it to SetNewTableLimit, so UpdateTableLimit must run first to set the service and the
 * text lists. Column positions are fixed: 0 to 3 hold id, name, type and unit. Each limit then
 * takes a checkbox column followed by its value column, from Min3 at 4 and 5 to Max3 at 14 and 15.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

// NewLimitData
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.LimitEditor
{
  /// <summary>
  /// Derives from DataGridView but does its work through the inner limitEditorDataGridView added to
  /// its Controls; every handler and column index below refers to that inner grid.
  /// </summary>
  public class LimitDataGridView : DataGridView
  {
    /// <summary>
    /// Per row, six strings with the last accepted value text for Min3, Min2, Min1, Max1, Max2 and
    /// Max3, in that order. A value column c maps to slot (c - 5) / 2, so column 11 gives slot 3,
    /// Max1. A rejected edit restores the cell from here.
    /// </summary>
    private List<List<string>> _lastTextList = new List<List<string>>();
    /// <summary>
    /// Per row, the configured value text in the same six slots, used for value-cell tooltips; a
    /// slot stays null when the service gives no configured limit of that type.
    /// </summary>
    private List<List<string>> _configTextList = new List<List<string>>();

    /// <summary>
    /// Set on each UpdateTableLimit call; the edit, click and paste handlers send limits through
    /// it.
    /// </summary>
    private ILimitService m_LimitService = null;
    /// <summary>
    /// One instance reused by every handler: each overwrites its fields before calling
    /// SetNewTableLimit, so a field a handler does not set keeps the value from the previous call.
    /// </summary>
    private NewLimitData _newLimit = new NewLimitData();

    /// <summary>
    /// Updated by the service through the callback registered in UpdateTableLimit; CellEndEdit
    /// copies it into the editor's save-button state.
    /// </summary>
    private bool m_LimitChanged = false;

    /// <summary>
    /// Designer-created container that owns the context menu and tooltip; it is disposed in
    /// Dispose.
    /// </summary>
    private IContainer components;
    /// <summary>
    /// Grid that holds and displays the rows; the column fields below are added to it in
    /// declaration order, which fixes every column index used in the code.
    /// </summary>
    private DataGridView limitEditorDataGridView;
    private ToolTip limitToolTip;
    private DataGridViewTextBoxColumn IdColumn;
    private DataGridViewTextBoxColumn nameColumn;
    private DataGridViewTextBoxColumn typeColumn;
    private DataGridViewTextBoxColumn unitColumn;
    private DataGridViewCheckBoxColumn min3CheckColumn;
    private DataGridViewTextBoxColumn min3Column;
    private DataGridViewCheckBoxColumn min2CheckColumn;
    private DataGridViewTextBoxColumn min2Column;
    private DataGridViewCheckBoxColumn min1CheckColumn;
    private DataGridViewTextBoxColumn min1Column;
    private DataGridViewCheckBoxColumn max1CheckColumn;
    private DataGridViewTextBoxColumn max1Column;
    private DataGridViewCheckBoxColumn max2CheckColumn;
    private DataGridViewTextBoxColumn max2Column;
    private DataGridViewCheckBoxColumn max3CheckColumn;
    private DataGridViewTextBoxColumn max3Column;
    private ContextMenuStrip limitEditorContextMenuStrip;
    private ToolStripMenuItem copyCellsToolStripMenuItem;
    private ToolStripMenuItem pasteCellsToolStripMenuItem;

    #region construction
    /// <summary>
    /// create a new LimitDataGridView
    /// </summary>
    public LimitDataGridView()
    {
      // Must run first, because it creates the inner grid and the columns that the next lines
      // index.
      this.InitializeComponent();

      // Columns 1 to 3 are name, type and unit; only these get their resize flag set here, while
      // the limit columns keep the designer's non-resizable setting.
      limitEditorDataGridView.Columns[1].Resizable = DataGridViewTriState.True; 
      limitEditorDataGridView.Columns[2].Resizable = DataGridViewTriState.True;
      limitEditorDataGridView.Columns[3].Resizable = DataGridViewTriState.True;
    }   
    #endregion

    /// <summary>
    /// update the LimitEditor's grid with limit values
    /// from limitService.
    /// </summary>
    /// <param name="LimitService">reference to LimitService</param>
    /// <param name="selMeas">DeviceMesurement Id</param>
    public void UpdateTableLimit(ILimitService LimitService, int selMeas)
    {     
      // The service is stored even when it is null; in that case nothing else happens and the grid
      // keeps its old rows.
      m_LimitService = LimitService;

      if (null != m_LimitService)
      {
        List<LimitTable> limitTable = m_LimitService.GetLimitData(selMeas);

        // Detached while cells are filled, so these assignments do not reach the edit handler,
        // which would compare them with the text lists and send them to the service; it is
        // reattached after the loop, which keeps a single subscription.
        limitEditorDataGridView.CellValueChanged -= new DataGridViewCellEventHandler(limitEditorDataGridView_CellValueChanged);
        limitEditorDataGridView.Rows.Clear();

        // With an empty list RowCount stays zero after the Clear, and the loop below does not run.
        if (0 < limitTable.Count)
        {
          limitEditorDataGridView.RowCount = limitTable.Count;
        }
        int row = 0;
        // Both text lists are rebuilt in step with the rows, so a list index equals a row index.
        _lastTextList.Clear();
        _configTextList.Clear();
        foreach (LimitTable measLimit in limitTable)
        {
          limitEditorDataGridView.Rows[row].Cells[0].Value = measLimit.MeasId;
          limitEditorDataGridView.Rows[row].Cells[1].Value = measLimit.MeasName;
          limitEditorDataGridView.Rows[row].Cells[2].Value = measLimit.MeasType;
          limitEditorDataGridView.Rows[row].Cells[3].Value = measLimit.MeasUnit;
 
          // Six null slots; a slot stays null when the measurement has no current limit of that
          // type, and the edit handler then treats that limit as having no previous value.
          List<string> newList = new List<string>();
          for (int i = 0; i < 6; ++i)
          {
            newList.Add(null);
          }
          _lastTextList.Add(newList);
 
          // Configured values in the same six slots. The list is added to _configTextList before
          // the loop, so the tooltips below read it through _configTextList[row].
          List<string> configList = new List<string>();
          for (int i = 0; i < 6; ++i)
          {
            configList.Add(null);
          }
          _configTextList.Add(configList);

          // Each current limit fills its value cell and its checkbox by type, then is compared
          // with the first configured limit of the same type. A different value turns the value
          // cell orange and gives it a tooltip with the configured value; a different enabled flag
          // turns the checkbox orange. Example: a current Max1 of 80 against a configured 75
          // writes "80" to column 11, colors it orange and shows 75 in its tooltip.
          foreach (LimitData limit in measLimit.NewLimits)
          {
            switch (limit.Type)
            {
              case eLimitType.LOW_3:
                // The text goes to the cell and to slot 0 in one assignment; the search below
                // stops at the first configured LOW_3.
                limitEditorDataGridView.Rows[row].Cells[5].Value = newList[0] = limit.Value.ToString();
                foreach (LimitData configLimit in measLimit.ConfigLimits)
                {
                  if (configLimit.Type == eLimitType.LOW_3)
                  {
                    configList[0] = configLimit.Value.ToString();
                    if (limit.Value != configLimit.Value)
                    {
                      limitEditorDataGridView.Rows[row].Cells[5].Style.BackColor = Color.Orange;
                      limitEditorDataGridView.Rows[row].Cells[5].ToolTipText = ""+" configured limit \n "+((_configTextList[row][0] == "") ? "none" : _configTextList[row][0]);
                    }
                    if (limit.Enabled != configLimit.Enabled)
                    {
                      limitEditorDataGridView.Rows[row].Cells[4].Style.BackColor = Color.Orange;
                    }
                    break;
                  }
                }
                // The checkbox receives a bool here; the handlers also accept the strings "true"
                // and "false".
                limitEditorDataGridView.Rows[row].Cells[4].Value = limit.Enabled;
                break;
              case eLimitType.LOW_2:
                limitEditorDataGridView.Rows[row].Cells[7].Value = newList[1] = limit.Value.ToString();
                foreach (LimitData configLimit in measLimit.ConfigLimits)
                {
                  if (configLimit.Type == eLimitType.LOW_2)
                  {
                    configList[1] = configLimit.Value.ToString();
                    if (limit.Value != configLimit.Value)
                    {
                      limitEditorDataGridView.Rows[row].Cells[7].Style.BackColor = Color.Orange;
                      limitEditorDataGridView.Rows[row].Cells[7].ToolTipText = ""+" configured limit \n "+((_configTextList[row][1] == "") ? "none" : _configTextList[row][1]);
                    }
                    if (limit.Enabled != configLimit.Enabled)
                    {
                      limitEditorDataGridView.Rows[row].Cells[6].Style.BackColor = Color.Orange;
                    }
                    break;
                  }
                }
                limitEditorDataGridView.Rows[row].Cells[6].Value = limit.Enabled;
                break;
              case eLimitType.LOW_1:
                limitEditorDataGridView.Rows[row].Cells[9].Value = newList[2] = limit.Value.ToString();
                foreach (LimitData configLimit in measLimit.ConfigLimits)
                {
                  if (configLimit.Type == eLimitType.LOW_1)
                  {
                    configList[2] = configLimit.Value.ToString();
                    if (limit.Value != configLimit.Value)
                    {
                      limitEditorDataGridView.Rows[row].Cells[9].Style.BackColor = Color.Orange;
                      limitEditorDataGridView.Rows[row].Cells[9].ToolTipText = "" + " configured limit \n " + ((_configTextList[row][2] == "") ? "none" : _configTextList[row][2]);
                    }
                    if (limit.Enabled != configLimit.Enabled)
                    {
                      limitEditorDataGridView.Rows[row].Cells[8].Style.BackColor = Color.Orange;
                    }
                    break;
                  }
                }
                limitEditorDataGridView.Rows[row].Cells[8].Value = limit.Enabled;
                break;
              case eLimitType.HIGH_1:
                limitEditorDataGridView.Rows[row].Cells[11].Value = newList[3] = limit.Value.ToString();
                foreach (LimitData configLimit in measLimit.ConfigLimits)
                {
                  if (configLimit.Type == eLimitType.HIGH_1)
                  {
                    configList[3] = configLimit.Value.ToString();
                    if (limit.Value != configLimit.Value)
                    {
                      limitEditorDataGridView.Rows[row].Cells[11].Style.BackColor = Color.Orange;
                      limitEditorDataGridView.Rows[row].Cells[11].ToolTipText = "" + " configured limit \n " + ((_configTextList[row][3] == "") ? "none" : _configTextList[row][3]);
                    }
                    if (limit.Enabled != configLimit.Enabled)
                    {
                      limitEditorDataGridView.Rows[row].Cells[10].Style.BackColor = Color.Orange;
                    }
                    break;
                  }
                }
                limitEditorDataGridView.Rows[row].Cells[10].Value = limit.Enabled;
                break;
              case eLimitType.HIGH_2:
                limitEditorDataGridView.Rows[row].Cells[13].Value = newList[4] = limit.Value.ToString();
                foreach (LimitData configLimit in measLimit.ConfigLimits)
                {
                  if (configLimit.Type == eLimitType.HIGH_2)
                  {
                    configList[4] = configLimit.Value.ToString();
                    if (limit.Value != configLimit.Value)
                    {
                      limitEditorDataGridView.Rows[row].Cells[13].Style.BackColor = Color.Orange;
                      limitEditorDataGridView.Rows[row].Cells[13].ToolTipText = "" + " configured limit \n " + ((_configTextList[row][4] == "") ? "none" : _configTextList[row][4]);
                    }
                    if (limit.Enabled != configLimit.Enabled)
                    {
                      limitEditorDataGridView.Rows[row].Cells[12].Style.BackColor = Color.Orange;
                    }
                    break;
                  }
                }
                limitEditorDataGridView.Rows[row].Cells[12].Value = limit.Enabled;
                break;
              case eLimitType.HIGH_3:
                limitEditorDataGridView.Rows[row].Cells[15].Value = newList[5] = limit.Value.ToString();
                foreach (LimitData configLimit in measLimit.ConfigLimits)
                {
                  if (configLimit.Type == eLimitType.HIGH_3)
                  {
                    configList[5] = configLimit.Value.ToString();
                    if (limit.Value != configLimit.Value)
                    {
                      limitEditorDataGridView.Rows[row].Cells[15].Style.BackColor = Color.Orange;
                      limitEditorDataGridView.Rows[row].Cells[15].ToolTipText = "" + " configured limit \n " + ((_configTextList[row][5] == "") ? "none" : _configTextList[row][5]);
                    }
                    if (limit.Enabled != configLimit.Enabled)
                    {
                      limitEditorDataGridView.Rows[row].Cells[14].Style.BackColor = Color.Orange;
                    }
                    break;
                  }
                }
                limitEditorDataGridView.Rows[row].Cells[14].Value = limit.Enabled;
                break;
            }
          }
          row++;
        }
        // Reattached here so that later user edits and pastes are handled again.
        limitEditorDataGridView.CellValueChanged += new DataGridViewCellEventHandler(limitEditorDataGridView_CellValueChanged);

        // set tableview selection
        // this is normally done by moving cell cursor with Tab key
        // But in this case keyboard focus is still at the result grid area even reached here
        for (int i = 0; i < 8; ++i)
        {
          // SendKeys.Send queues the eight Tab presses to the active application, not to this grid
          // directly.
          SendKeys.Send(@"{TAB}");
        }

        // Registered on every update, so the service's notifications keep m_LimitChanged current
        // for CellEndEdit.
        m_LimitService.SetLimitChangedCallback( new SetLimChangedCallback( SetLimitChanged ) );
      }
    }

    /// <summary>
    /// SetLimitChanged handler to retreive in saving state
    /// </summary>
    /// <param name="changed">limit changed or not</param>
    public void SetLimitChanged(bool changed)
    {
      // Stores the flag only; the editor's buttons change at the next CellEndEdit.
      m_LimitChanged = changed;
    }

    /// <summary>
    /// limit value change handler
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">DataGridViewCellEventArgs</param>
    private void limitEditorDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // sanity checks
      if (-1 == e.RowIndex || !(limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewTextBoxCell))
      {
        // Header cells (row -1) and checkbox cells are left to other handlers.
        return;
      }

      DataGridViewTextBoxCell limitCell =
        (DataGridViewTextBoxCell)limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

      // string to check format, null for empty cell
      string limitText = (string)limitCell.Value;

      // corresponding checkbox state
      DataGridViewCheckBoxCell cbCell = (DataGridViewCheckBoxCell)limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex-1];
      
      // set to empty string and then let the check fail
      if (null == limitText)
      {
        // An empty string fails IsTextRegular, so clearing a cell restores the last accepted text.
        limitText = "";
      }
      
      // check limit value format
      if (IsTextRegular(limitText))
      {
        // build new limit
        _newLimit.NewValue = Convert.ToDouble(limitCell.Value);

        // ignore limit equal to previously updated value
        if (!string.IsNullOrEmpty(_lastTextList[e.RowIndex][(e.ColumnIndex - 5) / 2]) && 
             Convert.ToDouble( _lastTextList[e.RowIndex][(e.ColumnIndex - 5) / 2] ) == _newLimit.NewValue)
        {
          // Example: last text "10" and new text "10.0" both convert to 10, so nothing is sent and
          // the slot keeps "10" while the cell shows "10.0".
          return;
        }

        // create a new limit object
        _newLimit.MeasurementID = Convert.ToInt64(limitEditorDataGridView[0, e.RowIndex].Value);
        // Marks a value-only change; the checkbox's current state is sent with it.
        _newLimit.StateChanged = false;
        _newLimit.ValueChanged = true;

        // checkbox could contain boolean of bool as string
        if (cbCell.Value is bool)
        {
          _newLimit.NewState = (bool)cbCell.Value;
        }
        else if (cbCell.Value is string)
        {
          // Only these exact lowercase strings are recognized; any other checkbox value leaves
          // NewState as the previous call left it.
          if ("false" == (string)cbCell.Value)
          {
            _newLimit.NewState = false;
          }
          else if ("true" == (string)cbCell.Value)
          {
            _newLimit.NewState = true;
          }
        }

        // Odd columns 5 to 15 map to the six limit types, from LOW_3 to HIGH_3.
        switch (e.ColumnIndex)
        {
          case 5:
            _newLimit.LimitType = eLimitType.LOW_3;
            break;
          case 7:
            _newLimit.LimitType = eLimitType.LOW_2;
            break;
          case 9:
            _newLimit.LimitType = eLimitType.LOW_1;
            break;
          case 11:
            _newLimit.LimitType = eLimitType.HIGH_1;
            break;
          case 13:
            _newLimit.LimitType = eLimitType.HIGH_2;
            break;
          case 15:
            _newLimit.LimitType = eLimitType.HIGH_3;
            break;
        }

        // The accepted text becomes the reference for later comparisons and reverts. The tooltip
        // is rebuilt from the configured slot, with "none" shown for an empty string.
        _lastTextList[e.RowIndex][(e.ColumnIndex - 5) / 2] = (string)limitCell.Value;
        limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = " configured limit \n " + ((_configTextList[e.RowIndex][(e.ColumnIndex - 5) / 2] == "") ? "none" : _configTextList[e.RowIndex][(e.ColumnIndex - 5) / 2]);

        // pass limit with new value but old state to model
        Color newColor = m_LimitService.SetNewTableLimit(_newLimit);
        // The service decides the color, which is applied to the value cell of the first row with
        // a matching id.
        SetTextBoxColor(_newLimit, newColor);
      }
      else
      {
        // Rejected text is replaced by the last accepted text for that slot, which is null if the
        // row was loaded without that limit.
        limitCell.Value = _lastTextList[e.RowIndex][(e.ColumnIndex - 5) / 2];
      }
    }

    /// <summary>
    /// limit checkbox value change handler
    /// called through DataGridView base method
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void limitEditorDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
      // sanity checks
      if (-1 == e.RowIndex || 
          !(limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewCheckBoxCell))
      {
        // Only checkbox cells in data rows are handled here; value edits arrive through
        // CellValueChanged.
        return;
      }

      DataGridViewCheckBoxCell limitCheckCell =
        (DataGridViewCheckBoxCell)limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

      // create a new limit object
      _newLimit.MeasurementID = Convert.ToInt64(limitEditorDataGridView[0, e.RowIndex].Value);
      _newLimit.StateChanged = true;
      _newLimit.ValueChanged = false;
      _newLimit.NewValue = Convert.ToDouble( limitEditorDataGridView[e.ColumnIndex + 1, e.RowIndex].Value);


      // change checkbox state and new limit's enabled
      if (limitCheckCell.Value is bool)
      {
        // The checkbox is flipped in code and the new state read back from it: a bool cell toggles
        // directly, and a string cell goes from "false" to true or from "true" to false.
        limitCheckCell.Value = !(bool)limitCheckCell.Value;
        _newLimit.NewState = (bool)limitCheckCell.Value;
      }
      else if (limitCheckCell.Value is string)
      {
        if ("false" == (string)limitCheckCell.Value)
        {
          limitCheckCell.Value = true;
          _newLimit.NewState = true;
        }
        else if ("true" == (string)limitCheckCell.Value)
        {
          limitCheckCell.Value = false;
          _newLimit.NewState = false;
        }
      }

      // Even columns 4 to 14 map to the six limit types; each is one column left of its value
      // column.
      switch (e.ColumnIndex)
      {
        case 4 :
          _newLimit.LimitType = eLimitType.LOW_3;
          break;
        case 6:
          _newLimit.LimitType = eLimitType.LOW_2;
          break;
        case 8:
          _newLimit.LimitType = eLimitType.LOW_1;
          break;
        case 10:
          _newLimit.LimitType = eLimitType.HIGH_1;
          break;
        case 12:
          _newLimit.LimitType = eLimitType.HIGH_2;
          break;
        case 14:
          _newLimit.LimitType = eLimitType.HIGH_3;
          break;
      }

      // pass limit with old value but new state to model
      Color newColor = m_LimitService.SetNewTableLimit(_newLimit);
      // Colors the checkbox of the first row whose id matches.
      SetCheckBoxColor(_newLimit, newColor);
    }

    /// <summary>
    /// double click equals to two clicks!
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void limitEditorDataGridView_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
 	     // Forwarded so that the second click of a double click toggles the checkbox like a single
 	     // click.
 	     limitEditorDataGridView_CellContentClick(sender, e);
    }

    /// <summary>
    /// begins edit in order to disable LimitEditors Buttons
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">CellCancelEventArgs</param>
    private void limitEditorDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
      // Runs only for text cells in data rows when this control sits two levels below a
      // LimitEditor; close and save stay disabled while a value is being typed.
      if (!(-1 == e.RowIndex ||
        !(limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewTextBoxCell) ||
        !(this.Parent.Parent is LimitEditor)))
      {
        LimitEditor limitEditor = (LimitEditor)Parent.Parent;
        limitEditor.CloseButtonEnabled = false;
        limitEditor.SaveButtonsEnabled = false;
      }
    }

    /// <summary>
    /// end edit in order to enable Limit Editors Buttons
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">CellEventArgs</param>
    private void limitEditorDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
    {
      // Uses the same conditions as CellBeginEdit. Close is re-enabled, and save follows
      // m_LimitChanged as last reported by the service.
      if (!(-1 == e.RowIndex ||
        !(limitEditorDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewTextBoxCell) ||
        !(this.Parent.Parent is LimitEditor)))
      {
        LimitEditor limitEditor = (LimitEditor)Parent.Parent;
        limitEditor.CloseButtonEnabled = true;
        limitEditor.SaveButtonsEnabled = m_LimitChanged;
      }
    }

    /// <summary>
    /// Copy/Paste based on keyevent
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">KeyEventArgs</param>
    private void limitEditorDataGridView_KeyDown(object sender, KeyEventArgs e)
   {
	    // Ctrl+C and Ctrl+Insert copy; Handled becomes true only when the copy succeeded.
	    if((e.Control && e.KeyCode == Keys.C)|| (e.Control && e.KeyCode == Keys.Insert))
      {
        e.Handled = CopyToClipboard();
      }
      else if((e.Control && e.KeyCode == Keys.V)|| (e.Shift && e.KeyCode == Keys.Insert))
      {
        // Ctrl+V and Shift+Insert paste; Handled is left unchanged for a paste.
        PasteFromClipboard();
      }
    }

    /// <summary>
    /// copy selected cells part of contextmenu
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">KeyEventArgs</param>
    private void copyCellsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      this.CopyToClipboard();
      // The paste item starts disabled and is enabled after the first copy made through this menu,
      // whether or not that copy succeeded; a keyboard copy does not enable it.
      this.pasteCellsToolStripMenuItem.Enabled = true;
    }

    /// <summary>
    /// paste clipbord cells part of contextmenu
    /// </summary>
    /// <param name="sender">sender object</param>
    /// <param name="e">KeyEventArgs</param>
    private void pasteCellsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Checks the menu state set in copyCellsToolStripMenuItem_Click.
      if (this.pasteCellsToolStripMenuItem.Enabled)
      {
        this.PasteFromClipboard();
      }
    }


    /// <summary>
    /// change color after check
    /// </summary>
    private void SetCheckBoxColor(NewLimitData newLimit,  Color newColor)
    {
      // Stops at the first row whose hidden id column matches MeasurementID; the checkbox column
      // is chosen by limit type, from 4 for LOW_3 to 14 for HIGH_3.
      foreach( System.Windows.Forms.DataGridViewRow row in limitEditorDataGridView.Rows)
      {
        // match DeviceMeasurement of new limit
        if (Convert.ToInt64(row.Cells[0].Value) == newLimit.MeasurementID)
        {
          switch (newLimit.LimitType)
          {
            case eLimitType.LOW_3:
              row.Cells[4].Style.BackColor = newColor;
              break;
            case eLimitType.LOW_2:
              row.Cells[6].Style.BackColor = newColor;
              break;
            case eLimitType.LOW_1:
              row.Cells[8].Style.BackColor = newColor;
              break;
            case eLimitType.HIGH_1:
              row.Cells[10].Style.BackColor = newColor;
              break;
            case eLimitType.HIGH_2:
              row.Cells[12].Style.BackColor = newColor;
              break;
            case eLimitType.HIGH_3:
              row.Cells[14].Style.BackColor = newColor;
              break;
          } // switch
          break;
        } // if (Convert.ToInt64(row.Cells[0].Value) == newLimit.MeasurementID)
      } // for
    } // SetCheckBoxColor

    /// <summary>
    /// change color after text change
    /// </summary>
    private void SetTextBoxColor(NewLimitData newLimit, Color newColor)
    {
      // Same search as SetCheckBoxColor, but colors the value column, from 5 for LOW_3 to 15 for
      // HIGH_3.
      foreach (System.Windows.Forms.DataGridViewRow row in limitEditorDataGridView.Rows)
      {
        // match DeviceMeasurement of new limit
        if (Convert.ToInt64(row.Cells[0].Value) == newLimit.MeasurementID)
        {
          switch (newLimit.LimitType)
          {
            case eLimitType.LOW_3:
              row.Cells[5].Style.BackColor = newColor;
              break;
            case eLimitType.LOW_2:
              row.Cells[7].Style.BackColor = newColor;
              break;
            case eLimitType.LOW_1:
              row.Cells[9].Style.BackColor = newColor;
              break;
            case eLimitType.HIGH_1:
              row.Cells[11].Style.BackColor = newColor;
              break;
            case eLimitType.HIGH_2:
              row.Cells[13].Style.BackColor = newColor;
              break;
            case eLimitType.HIGH_3:
              row.Cells[15].Style.BackColor = newColor;
              break;
          } // switch
          break;
        } // if (Convert.ToInt64(row.Cells[0].Value) == newLimit.MeasurementID)
      } // foreach (System.Windows.Forms.DataGridViewRow row in limitEditorDataGridView.Rows)
    } // SetTextBoxColor

    /// <summary>
    /// create a new limit from a paste to a checkbox
    /// </summary>
    private void CheckCellPasted(int col, int row, bool checkstate)
    {
		  // always real paste, no copied check box cell content can be pasted as text
      _newLimit.MeasurementID = Convert.ToInt64(limitEditorDataGridView[0, row].Value);
      _newLimit.ValueChanged = false;
      // The value sent is the current content of the value column to the right, which this paste
      // leaves unchanged.
      _newLimit.NewValue = Convert.ToDouble(limitEditorDataGridView[col + 1, row].Value);

      // StateChanged starts false and is set only when the pasted state differs from the cell, so
      // pasting the state a checkbox already has sends nothing.
      _newLimit.StateChanged = false;
      _newLimit.NewState = checkstate;

      DataGridViewCheckBoxCell limitCell = (DataGridViewCheckBoxCell)limitEditorDataGridView[col, row];
      if (limitCell.Value is bool)
      {
        if ((bool)limitCell.Value != checkstate)
        {
          limitCell.Value = checkstate;
          _newLimit.StateChanged = true;
        }
      }
      else if (limitCell.Value is string &&
        (((string)limitCell.Value == "false") && (checkstate == true) ||
         ((string)limitCell.Value == "true") && (checkstate == false)))
      {
        // A string cell holding "false" or "true" is replaced by a bool when the pasted state
        // differs.
        limitCell.Value = checkstate;
        _newLimit.StateChanged = true;
      }

      switch (col)
      {
        case 4:
          _newLimit.LimitType = eLimitType.LOW_3;
          break;
        case 6:
          _newLimit.LimitType = eLimitType.LOW_2;
          break;
        case 8:
          _newLimit.LimitType = eLimitType.LOW_1;
          break;
        case 10:
          _newLimit.LimitType = eLimitType.HIGH_1;
          break;
        case 12:
          _newLimit.LimitType = eLimitType.HIGH_2;
          break;
        case 14:
          _newLimit.LimitType = eLimitType.HIGH_3;
          break;
      }

      // Only an actual change reaches the service and recolors the checkbox.
      if (_newLimit.StateChanged)
      {
        // pass limit with old value and new state to model
        Color newColor = m_LimitService.SetNewTableLimit(_newLimit);
        SetCheckBoxColor(_newLimit, newColor);
      }
    }

    /// <summary>
    /// copy from data grid cells to clipboard
    /// </summary>
    private bool CopyToClipboard()
    {
      // check if any cell selected, avoid exception
      if (this.limitEditorDataGridView.GetCellCount(DataGridViewElementStates.Selected) > 0)
      {
        // GetClipboardContent follows the designer's EnableWithoutHeaderText mode, so only cell
        // values are copied, tab-separated within each row.
        try
        {
          // Add the selection to the clipboard.
          DataObject dataObj = this.limitEditorDataGridView.GetClipboardContent();

          Clipboard.SetDataObject(dataObj);
          return true;
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
          // Clipboard access can throw ExternalException when the clipboard is unavailable; the
          // user is told, and false is returned.
          string errorMsg = "The Clipboard could not be accessed. Please try again.";
          string caption = "No Access to Clipboard";
          MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
          MessageBoxIcon messageBoxIcons = MessageBoxIcon.Error;
          MessageBox.Show(errorMsg, caption, messageBoxButtons, messageBoxIcons);
          return false;
        }
      }
      else
      {
        // Without any selected cell there is nothing to copy.
        return false;
      }
    }

    /// <summary>
    /// paste from clipboard to data grid cells
    /// </summary>
    private void PasteFromClipboard()
    {
      string s;
      string[] lines;
      int rowIndex, colIndex, rowRun;
      string[] cells;

      try
      {
        s = Clipboard.GetText();
        // Splitting on both CR and LF with empty entries removed turns "1\t2\r\n3\t4\r\n" into two
        // lines.
        lines = s.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

     		if(limitEditorDataGridView.CurrentCell != null)
        {
          rowIndex = limitEditorDataGridView.CurrentCell.RowIndex;
          colIndex = limitEditorDataGridView.CurrentCell.ColumnIndex;

          // ignore paste on columns 0 to 3
          if (3 < colIndex && -1 < rowIndex)
          {
            // Clearing the current cell ends any edit in progress before cells are written; the
            // anchor cell is made current again at the end.
            limitEditorDataGridView.CurrentCell = null;
            // Line k of the clipboard goes to row rowIndex + k, and cell j of that line to column
            // colIndex + j; lines past the last row and cells past the last column are dropped.
            // Example: "5\tTrue\t7" pasted at column 5 writes 5 to Min3, checks Min2 and writes 7
            // to Min2's value.
            for (rowRun = rowIndex; rowRun - rowIndex < lines.GetLength(0); rowRun++)
            {
              if (rowRun >= limitEditorDataGridView.RowCount || 0 >= lines[rowRun - rowIndex].Length)
              {   // avoid pasting extra row, because of strange '/r' '/n' at end
                  // avoid pasting last row which is empty
                break;
              }
              cells = lines[rowRun - rowIndex].Split('\t');
              for (int cellIndex = 0; cellIndex < cells.GetLength(0); cellIndex++)
              {
                if (colIndex + cellIndex >= limitEditorDataGridView.ColumnCount)
                {
                  break;
                }
                // avoid copying extra character after last column, because of strange '/r' '/n' at end of each row
                if (limitEditorDataGridView[colIndex + cellIndex, rowRun] is DataGridViewCheckBoxCell)
                {
                  // Only the exact texts "True" and "False", as a copied bool checkbox gives,
                  // change a checkbox; any other text is skipped.
                  if ("True" == cells[cellIndex] || "False" == cells[cellIndex])
                  {
                    CheckCellPasted(colIndex + cellIndex, rowRun, (cells[cellIndex] == "True") ? true : false);
                  }
                }
                else if (limitEditorDataGridView[colIndex + cellIndex, rowRun] is DataGridViewTextBoxCell)
                {
                  // Numbers are written as text, and the assignment raises CellValueChanged, which
                  // sends the value to the service and colors the cell; other text is skipped.
                  if (IsTextRegular(cells[cellIndex]))
                  {
                    limitEditorDataGridView[colIndex + cellIndex, rowRun].Value = cells[cellIndex];
                  }
                }
              }
            }
           
            // Restores the cell that was current before the paste.
            limitEditorDataGridView.CurrentCell = limitEditorDataGridView[colIndex, rowIndex];
          }
        }
      }
      catch (System.Runtime.InteropServices.ExternalException)
      {
        // Reading the clipboard can throw ExternalException; the user sees the same message as for
        // a failed copy.
        string errorMsg = "The Clipboard could not be accessed. Please try again.";
        string caption = "No Access to Clipboard";
        MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
        MessageBoxIcon messageBoxIcons = MessageBoxIcon.Error;
        MessageBox.Show(errorMsg, caption, messageBoxButtons, messageBoxIcons);
      }
    }

    private bool IsTextRegular(string text)
    {
      CultureInfo info = System.Globalization.CultureInfo.CurrentCulture;
      string s = @"^[-+]?[0-9]+[\" + info.NumberFormat.NumberDecimalSeparator + @"]?[0-9]*$";
      Regex regex = new Regex(s);
      return regex.IsMatch(text);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed</param>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container, which owns the context menu and tooltip, only on explicit
      // disposal.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Designer-generated setup: builds the sixteen columns in the order the index arithmetic
    /// relies on, wires all six grid events to the handlers above, and docks the inner grid to fill
    /// this control. Only the Min3 checkbox column gets "true" and "false" as its TrueValue and
    /// FalseValue, which is one source of the string checkbox values the handlers accept.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      this.limitEditorDataGridView = new System.Windows.Forms.DataGridView();
      this.IdColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.typeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.unitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.min3CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.min3Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.min2CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.min2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.min1CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.min1Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.max1CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.max1Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.max2CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.max2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.max3CheckColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.max3Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.limitEditorContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.copyCellsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pasteCellsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.limitToolTip = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.limitEditorDataGridView)).BeginInit();
      this.limitEditorContextMenuStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // limitEditorDataGridView
      // 
      this.limitEditorDataGridView.AllowUserToAddRows = false;
      this.limitEditorDataGridView.AllowUserToDeleteRows = false;
      this.limitEditorDataGridView.AllowUserToResizeColumns = false;
      this.limitEditorDataGridView.AllowUserToResizeRows = false;
      this.limitEditorDataGridView.BackgroundColor = System.Drawing.SystemColors.AppWorkspace;
      this.limitEditorDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
      this.limitEditorDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.limitEditorDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.limitEditorDataGridView.ColumnHeadersHeight = 22;
      this.limitEditorDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.limitEditorDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IdColumn,
            this.nameColumn,
            this.typeColumn,
            this.unitColumn,
            this.min3CheckColumn,
            this.min3Column,
            this.min2CheckColumn,
            this.min2Column,
            this.min1CheckColumn,
            this.min1Column,
            this.max1CheckColumn,
            this.max1Column,
            this.max2CheckColumn,
            this.max2Column,
            this.max3CheckColumn,
            this.max3Column});
      this.limitEditorDataGridView.ContextMenuStrip = this.limitEditorContextMenuStrip;
      this.limitEditorDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.limitEditorDataGridView.Location = new System.Drawing.Point(0, 0);
      this.limitEditorDataGridView.Name = "limitEditorDataGridView";
      this.limitEditorDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      this.limitEditorDataGridView.RowHeadersVisible = false;
      this.limitEditorDataGridView.RowHeadersWidth = 30;
      this.limitEditorDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.AppWorkspace;
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      this.limitEditorDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle2;
      this.limitEditorDataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.limitEditorDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.limitEditorDataGridView.Size = new System.Drawing.Size(1103, 566);
      this.limitEditorDataGridView.TabIndex = 0;
      this.limitEditorDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.limitEditorDataGridView_CellValueChanged);
      this.limitEditorDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.limitEditorDataGridView_CellBeginEdit);
      this.limitEditorDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.limitEditorDataGridView_CellEndEdit);
      this.limitEditorDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.limitEditorDataGridView_KeyDown);
      this.limitEditorDataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.limitEditorDataGridView_CellContentClick);
      this.limitEditorDataGridView.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.limitEditorDataGridView_CellContentDoubleClick);
      // 
      // IdColumn
      // 
      this.IdColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.IdColumn.Frozen = true;
      this.IdColumn.HeaderText = "ID";
      this.IdColumn.Name = "IdColumn";
      this.IdColumn.ReadOnly = true;
      this.IdColumn.Visible = false;
      // 
      // nameColumn
      // 
      this.nameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.nameColumn.Frozen = true;
      this.nameColumn.HeaderText = "Measurement name";
      this.nameColumn.Name = "nameColumn";
      this.nameColumn.ReadOnly = true;
      this.nameColumn.Width = 250;
      // 
      // typeColumn
      // 
      this.typeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.typeColumn.HeaderText = "Type";
      this.typeColumn.Name = "typeColumn";
      this.typeColumn.ReadOnly = true;
      this.typeColumn.Width = 70;
      // 
      // unitColumn
      // 
      this.unitColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.unitColumn.HeaderText = "Unit";
      this.unitColumn.Name = "unitColumn";
      this.unitColumn.ReadOnly = true;
      this.unitColumn.Width = 70;
      // 
      // min3CheckColumn
      // 
      this.min3CheckColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.min3CheckColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.min3CheckColumn.FalseValue = "false";
      this.min3CheckColumn.HeaderText = "";
      this.min3CheckColumn.Name = "min3CheckColumn";
      this.min3CheckColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.min3CheckColumn.TrueValue = "true";
      this.min3CheckColumn.Width = 25;
      // 
      // min3Column
      // 
      this.min3Column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.min3Column.HeaderText = "Min3";
      this.min3Column.Name = "min3Column";
      this.min3Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.min3Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.min3Column.Width = 80;
      // 
      // min2CheckColumn
      // 
      this.min2CheckColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.min2CheckColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.min2CheckColumn.HeaderText = "";
      this.min2CheckColumn.Name = "min2CheckColumn";
      this.min2CheckColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.min2CheckColumn.Width = 25;
      // 
      // min2Column
      // 
      this.min2Column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.min2Column.HeaderText = "Min2";
      this.min2Column.Name = "min2Column";
      this.min2Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.min2Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.min2Column.Width = 80;
      // 
      // min1CheckColumn
      // 
      this.min1CheckColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.min1CheckColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.min1CheckColumn.HeaderText = "";
      this.min1CheckColumn.Name = "min1CheckColumn";
      this.min1CheckColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.min1CheckColumn.Width = 25;
      // 
      // min1Column
      // 
      this.min1Column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.min1Column.HeaderText = "Min1";
      this.min1Column.Name = "min1Column";
      this.min1Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.min1Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.min1Column.Width = 80;
      // 
      // max1CheckColumn
      // 
      this.max1CheckColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.max1CheckColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.max1CheckColumn.HeaderText = "";
      this.max1CheckColumn.Name = "max1CheckColumn";
      this.max1CheckColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.max1CheckColumn.Width = 25;
      // 
      // max1Column
      // 
      this.max1Column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.max1Column.HeaderText = "Max1";
      this.max1Column.Name = "max1Column";
      this.max1Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.max1Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.max1Column.Width = 80;
      // 
      // max2CheckColumn
      // 
      this.max2CheckColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.max2CheckColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.max2CheckColumn.HeaderText = "";
      this.max2CheckColumn.Name = "max2CheckColumn";
      this.max2CheckColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.max2CheckColumn.Width = 25;
      // 
      // max2Column
      // 
      this.max2Column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.max2Column.HeaderText = "Max2";
      this.max2Column.Name = "max2Column";
      this.max2Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.max2Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.max2Column.Width = 80;
      // 
      // max3CheckColumn
      // 
      this.max3CheckColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.max3CheckColumn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.max3CheckColumn.HeaderText = "";
      this.max3CheckColumn.Name = "max3CheckColumn";
      this.max3CheckColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.max3CheckColumn.Width = 25;
      // 
      // max3Column
      // 
      this.max3Column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
      this.max3Column.HeaderText = "Max3";
      this.max3Column.Name = "max3Column";
      this.max3Column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      this.max3Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.max3Column.Width = 80;
      // 
      // limitEditorContextMenuStrip
      // 
      this.limitEditorContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyCellsToolStripMenuItem,
            this.pasteCellsToolStripMenuItem});
      this.limitEditorContextMenuStrip.Name = "limitEditorContextMenuStrip";
      this.limitEditorContextMenuStrip.Size = new System.Drawing.Size(113, 48);
      // 
      // copyCellsToolStripMenuItem
      // 
      this.copyCellsToolStripMenuItem.Name = "copyCellsToolStripMenuItem";
      this.copyCellsToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
      this.copyCellsToolStripMenuItem.Text = "Copy";
      this.copyCellsToolStripMenuItem.ToolTipText = "Copy selected cells to clipboard";
      this.copyCellsToolStripMenuItem.Click += new System.EventHandler(this.copyCellsToolStripMenuItem_Click);
      // 
      // pasteCellsToolStripMenuItem
      // 
      this.pasteCellsToolStripMenuItem.Enabled = false;
      this.pasteCellsToolStripMenuItem.Name = "pasteCellsToolStripMenuItem";
      this.pasteCellsToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
      this.pasteCellsToolStripMenuItem.Text = "Paste";
      this.pasteCellsToolStripMenuItem.ToolTipText = "Paste from clipboard to current cell position";
      this.pasteCellsToolStripMenuItem.Click += new System.EventHandler(this.pasteCellsToolStripMenuItem_Click);
      // 
      // limitToolTip
      // 
      this.limitToolTip.AutomaticDelay = 10;
      this.limitToolTip.AutoPopDelay = 10000;
      this.limitToolTip.InitialDelay = 10;
      this.limitToolTip.ReshowDelay = 2;
      this.limitToolTip.ToolTipTitle = "configured limit ";
      this.limitToolTip.UseAnimation = false;
      this.limitToolTip.UseFading = false;
      // 
      // LimitDataGridView
      // 
      this.AllowUserToAddRows = false;
      this.AllowUserToDeleteRows = false;
      this.Controls.Add(this.limitEditorDataGridView);
      this.Size = new System.Drawing.Size(1103, 566);
      ((System.ComponentModel.ISupportInitialize)(this.limitEditorDataGridView)).EndInit();
      this.limitEditorContextMenuStrip.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

  }
}
