/*
 * Presents the properties of the currently selected geo item in a view and writes the user's edits
 * back to the item model. Event broker notifications (file loaded, item selected, undo/redo,
 * project updates, property updates from others) all lead to UpdateView. UpdateView rebuilds the
 * channel lookup tables, fetches the model's current properties, keeps a copy as a baseline and
 * pushes them to the view. Edit handlers change that shared property object, ask the model to
 * store it and, when the model reports a change, publish GeoEditOnPropertyUpdated so other
 * subscribers refresh. The model is taken from the injected GE service, so that dependency must be
 * set before any handler runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.ProjectModule.Types;

using Microsoft.Practices.CompositeUI.Utility;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItemPropertiesViewPresenter : Presenter<IGeoItemPropertiesView>
    {
        /// <summary>
        /// Maps a channel id to its display name; rebuilt from the project's measurements and
        /// calculations by getMeasurements and read by ChannelName.
        /// </summary>
        Dictionary<long, string> _Channels = new Dictionary<long, string>();
        /// <summary>
        /// Maps a channel id to its type as text; filled alongside _Channels and read by
        /// ChannelType.
        /// </summary>
        Dictionary<long, string> _ChannelType = new Dictionary<long, string>();
        GeoTreeNode _node;
       
        IxGeoItemModel _model;
        IGEService _GeService;
        IProjectService _projectservice;
        /// <summary>
        /// Property object of the item shown in the view; edit handlers change it in place and hand
        /// it to the model, and every handler does nothing while it is null.
        /// </summary>
        IxGeoItemProperties _currentProperty;
        /// <summary>
        /// Copy made in UpdateView and used as the baseline for the edit handlers' change checks;
        /// it is only replaced on the next UpdateView.
        /// </summary>
        IxGeoItemProperties _currentPropertyUnchanged;

       
        public override void OnViewReady()
        {
           
            // Pushes whatever property was last loaded before the base presenter finishes its
            // view-ready handling.
            View.SetProperties(_currentProperty);
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        #region Event Subscriptions

        [EventSubscription("OnGeoFileLoaded", ThreadOption.UserInterface)]
        public void OnGeoFileLoaded(object sender, System.EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// This presenter publishes here and also subscribes to the same topic, so
        /// OnPropertyUpdated must tell its own publications apart from those of others.
        /// </summary>
        [EventPublication("GeoEditOnPropertyUpdated", PublicationScope.WorkItem)]
        public event System.EventHandler<EventArgs<Boolean>> sendEventOnPropertyUpdated;

        [EventSubscription("GeoEditOnItemSelected", ThreadOption.UserInterface)]
        public void OnItemSelected(object sender, EventArgs<TreeNode> e)
        {
            try
            {
                {
                    OnSelectedItem(e.Data);
                }
            }
            catch (Exception ex)
            {
                // Any failure while refreshing for the new selection is reported with message and
                // stack trace, tagged with the handler name, instead of propagating to the event
                // broker.
                ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnItemSelected");
            }
        }

        [EventSubscription("GeoEditOnPropertyUpdated", ThreadOption.UserInterface)]
        public void OnPropertyUpdated(object sender, EventArgs<Boolean> e)
        {
            try
            {
                // Skips the refresh when this presenter raised the event itself, since its view
                // already shows the edited values and reloading would replace the object being
                // edited.
                if (this != sender)
                    UpdateView();
            }
            catch (Exception ex)
            {
                String text = ex.Message;
                ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnPropertyUpdated");
            }
        }

        [EventSubscription("ProjectUpdate", ThreadOption.UserInterface)]
        public void OnProjectUpdate(object sender, Microsoft.Practices.CompositeUI.Utility.DataEventArgs<sProjectUpdateData> e)
        {
            try
            {
                // Every branch below does the same thing: reload the channel tables and refresh
                // the view, whatever the reason or update type.
                if (e.Data.Reason == eProjectUpdateReason.UserEdit)
                {
                    if (e.Data.UpdateType == eProjectUpdateType.eChannelChanged || 
                        e.Data.UpdateType == eProjectUpdateType.ePmu)
                    {
                        getMeasurements();
                        UpdateView();
                    }
                    else
                    {
                        getMeasurements();
                        UpdateView();
                    }
                }
                else
                {
                    getMeasurements();
                    UpdateView();
                }
            }
            catch (Exception ex)
            {
                String text = ex.Message;
                ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnProjectUpdate");
            }
        }

        [EventSubscription("GeoUndoRedo", ThreadOption.UserInterface)]
        public void OnGeoUndoRedo(object sender, System.EventArgs e)
        {
            try
            {
                UpdateView();
            }
            catch (Exception ex)
            {
                String text = ex.Message;
                ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "OnGeoUndoRedo");
            }
        }

        #endregion Event Subscriptions


        #region "User Input Handling"

        /// <summary>
        /// Stores the new name and only asks the model to save it when it differs from the
        /// baseline; the leave flag is passed through to the model unchanged.
        /// </summary>
        public void NameChanged(String Name, Boolean leave)
        {
            if (_currentProperty != null)
            {
                _currentProperty.Name = Name;
                // Because the baseline is only refreshed by UpdateView, a name typed back to its
                // loaded value counts as no change, while any other value is sent again on each
                // call.
                if (_currentProperty.Name != _currentPropertyUnchanged.Name)
                {
                    Boolean updated = _model.UpdateProperties(_currentProperty, leave);
                    // Publishes only when the model reports that it accepted a change, so other
                    // views do not refresh for no-op saves.
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }
        public void DisplayedNameChanged(String Name, Boolean leave)
        {
            if (_currentProperty != null)
            {
                _currentProperty.DisplayedName = Name;
                if (_currentProperty.DisplayedName != _currentPropertyUnchanged.DisplayedName)
                {
                    Boolean updated = _model.UpdateProperties(_currentProperty, leave);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }
        public void DescriptionChanged(String Desc, Boolean leave)
        {
            if (_currentProperty != null)
            {
                _currentProperty.Description = Desc;
                if (_currentProperty.Description != _currentPropertyUnchanged.Description)
                {
                    Boolean updated = _model.UpdateProperties(_currentProperty, leave);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }
       

        public void ShowElement(Boolean Show, Boolean leave)
        {
            if (_currentProperty != null)
            {
                // The view speaks of showing the element while the property stores the inverse, so
                // Show true is stored as IsHiddenOnStart false.
                _currentProperty.IsHiddenOnStart = !Show;
                if (_currentProperty.IsHiddenOnStart != _currentPropertyUnchanged.IsHiddenOnStart)
                {
                    Boolean updated = _model.UpdateProperties(_currentProperty, leave);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }
        public void DecorateElement(Boolean Dec, Boolean leave)
        {
            if (_currentProperty != null)
            {
                _currentProperty.IsDecoration = Dec;
                if (_currentProperty.IsDecoration != _currentPropertyUnchanged.IsDecoration)
                {
                    Boolean updated = _model.UpdateProperties(_currentProperty, leave);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }
        public void SelectElement(Boolean Select, Boolean leave)
        {
            if (_currentProperty != null)
            {
                _currentProperty.IsSelectable = Select;
                if (_currentProperty.IsSelectable != _currentPropertyUnchanged.IsSelectable)
                {
                    Boolean updated = _model.UpdateProperties(_currentProperty, leave);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }

        public void SetCameraPosition()
        {
            if (_currentProperty != null)
            {
                // Copies the camera from the GE widget into the item and saves at once with leave
                // true; unlike the text and flag edits there is no comparison with the baseline.
                _currentProperty.CameraInfo = GeService.GeWidget.GetCamera();
                    Boolean updated = _model.UpdateProperties(_currentProperty, true);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
            }
        }
        public void ClearCameraPosition()
        {
            if (_currentProperty != null)
            {
                // Setting the camera info to null removes the stored camera; the model is asked to
                // save and decides whether anything changed.
                _currentProperty.CameraInfo = null;
                    Boolean updated = _model.UpdateProperties(_currentProperty, true);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
            }
        }

        public void ClearMinLod()
        {
        }
        public void ClearMaxLod()
        {
            
        }
        public void SetMinLod()
        {
            if (_currentProperty != null)
            {
                _currentProperty.CameraInfo = GeService.GeWidget.GetCamera();
                    Boolean updated = _model.UpdateProperties(_currentProperty, true);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
            }
        }
        public void SetMaxLod()
        {
            if (_currentProperty != null)
            {

                _currentProperty.CameraInfo = GeService.GeWidget.GetCamera();
                    Boolean updated = _model.UpdateProperties(_currentProperty, true);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
            }  
        }

        public void TypeChanged(String Name)
        {
            if (_currentProperty != null)
            {
                {
                    // The name argument is not used here; the current property is saved as it is
                    // and the event is published when the model reports a change.
                    Boolean updated = _model.UpdateProperties(_currentProperty, true);
                    if (updated)
                        sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                }
            }
        }

        #endregion "User Input Handling"




        #region "Update Methods"

        /// <summary>
        /// Updates the GeoItem's properties in the GeoItemPropertiesView.
        /// </summary>
        public void UpdateView()
        {
            // Rebuilds the channel tables first so that ChannelName and ChannelType can resolve
            // the ids of the property the view is about to show.
            getMeasurements();
                _currentProperty = _model.GetCurrentProperties();
            
            if (_currentProperty != null)
            {
                // A copy, not a reference, is kept as the baseline so that later in-place edits to
                // _currentProperty can be detected by comparison.
                _currentPropertyUnchanged = new GeoItemProperties(_currentProperty);
                View.SetProperties(_currentProperty);
            }
            else
            {
                // With no current item both fields become null, which makes every edit handler a
                // no-op until an item is loaded again.
                _currentPropertyUnchanged = _currentProperty;
                View.Clear();
            }
        }



        #endregion "Update Methods"

        #region "Event Handling"

        /// <summary>
        /// Called with the TAG data in a ListViewItem is received as a result 
        /// of a drop event at the TreeView where the items are listed.
        /// </summary>
        /// <param name="TagData">Data object containing a measurement id.</param>        
        public void ChannelDragged(object TagData)
        {
            // The cast runs before the null check, so a drop carrying any object other than
            // ListViewItemTagData throws even when no item is selected.
            long channelid = ((ListViewItemTagData)TagData).MeasurementId;

            if (_currentProperty != null)
            {
                _currentProperty.AddChannel(channelid);

                Boolean updated = _model.UpdateProperties(_currentProperty, true);
                if (updated)
                    sendEventOnPropertyUpdated(this, new EventArgs<Boolean>(true));
                // The view is refreshed from the edited object and switched to the channel list
                // after the channel has been stored.
                View.SetProperties(_currentProperty);
                View.ShowChannels();
            }
        }

        /// <summary>
        /// Removes the channel at the given position from the current item.
        /// </summary>
        /// <param name="index">Index of a channel.</param>  
        public void ChannelDeleted(Int32 index)
        {
            if (_currentProperty != null)
            {
                // The index is turned into a channel id through ChannelIds before removal, so it
                // must be within the range of that list or the lookup throws.
                long channelid = _currentProperty.ChannelIds[index];
                _currentProperty.RemoveChannel(channelid);
                // The model's result is not checked here and no update event is published, so
                // other views learn of the removal only through their own refreshes.
                _model.UpdateProperties(_currentProperty, true);
                View.SetProperties(_currentProperty);
                View.ShowChannels();
            }
        }

        public void KmlDragged(XmlElement element)
        {
            if (_currentProperty != null)
            {
                // The model imports the dropped KML element into the current property, which is
                // then saved and shown on the properties page.
                _model.ImportKml(_currentProperty, element);
                _model.UpdateProperties(_currentProperty, true);
                View.SetProperties(_currentProperty);
                View.ShowProperties();
            }
        }

        public void DeleteCoordinate(Int32 index)
        {
            if (_currentProperty != null)
            {
                // Removes the coordinate at the given position in place; the view only redraws its
                // coordinate list, not the whole property set.
                _currentProperty.RemoveCoordinate(index);
                _model.UpdateProperties(_currentProperty, true);
                View.ShowCoordinates();
            }
        }

        public void DeleteMeasurement(Int32 index)
        {
            if (_currentProperty != null)
            {
                _currentProperty.RemoveChannel(index);
                _model.UpdateProperties(_currentProperty, true);
                View.ShowChannels();
            }
        }
        public void CreateCoordinate(Int32 index)
        {
            if (_currentProperty != null)
            {
                // Creates a coordinate at the given position, saves and redraws the coordinate
                // list; like the other edits in this region no update event is published.
                _currentProperty.CreateCoordinate(index);
                _model.UpdateProperties(_currentProperty, true);
                View.ShowCoordinates();
            }
        }

        public String ChannelName(long id)
        {
            // Unknown ids, for example a channel that no longer exists in the project, show as the
            // literal text "Error" rather than throwing.
            if( _Channels.ContainsKey(id))
                return _Channels[id];
            return "Error";
        }
        public String ChannelType(long id)
        {
            // Same fallback as ChannelName: an id missing from the type table yields "Error".
            if (_ChannelType.ContainsKey(id))
                return _ChannelType[id];
            return "Error";
        }

        /// <summary>
        /// Updates the ItemPropertiesView.
        /// </summary>
        /// <param name="node">Item to be presented in the ItemPropertiesView.</param>
        public void OnSelectedItem(TreeNode node)
        {
            // The node argument is ignored; the model itself decides which item is current, and
            // the view just reloads from it.
            UpdateView();
        }

        #endregion "Event Handling"

        #region "Misc Helper Methods"

        private void getMeasurements()
        {
            try
            {
                // Reads measurements and calculations from the project service's graphic data; the
                // project service must therefore be injected before the first refresh.
                IConfigData sPG = _projectservice.GraphicData;
                Measurement[] sMS = sPG.Measurements;
                Calculation[] sCS = sPG.Calculations;
                ApplicationResult[] sAR = sPG.ApplicationResults;

                // Both tables are emptied first so that channels removed from the project
                // disappear from the lookups.
                _Channels.Clear();
                _ChannelType.Clear();

                // The counts act as the highest index, not a length: -1 means none, and for
                // NoMeasurements = 2 the loop reads entries 0, 1 and 2, adding three channels.
                if (sPG.NoMeasurements > -1)
                { 
                    for (int i = 0; i <= sPG.NoMeasurements; i++)
                    {
                        // ID is uid in engineer data base
                        _Channels.Add((long)sMS[i].ID, sMS[i].Name);
                        // Dictionary.Add throws on a repeated id; the catch below then reports the
                        // error and leaves the tables holding only the entries added so far.
                        _ChannelType.Add((long)sMS[i].ID, sMS[i].Type.ToString());
                    }
                }
                if (sPG.NoCalculations > -1)
                {
                    for (int i = 0; i <= sPG.NoCalculations; i++)
                    {
                        // Calculations share the same id space as measurements, so a calculation
                        // whose id equals a measurement id ends the rebuild through the catch.
                        _Channels.Add((long)sCS[i].ID, sCS[i].Name);
                        _ChannelType.Add((long)sCS[i].ID, sCS[i].Type.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                String text = ex.Message;
                ErrorInfoHandler.Show(ex.Message.ToString() + ex.StackTrace.ToString(), "getMeasurements()");
            }
        }

        #endregion "Misc Helper Methods"

        #region Service Dependencies

        [ServiceDependency]
        public IGEService GeService
        {
            set
            {
                _GeService = value;
                // Setting the service also fixes the item model used by every edit and refresh, so
                // the model is replaced whenever a new GE service is injected.
                _model = _GeService.GeItemModel;
            }
            get
            {
                return (_GeService);
            }
        }

        [ServiceDependency]
        public IProjectService pService
        {
            set 
            { 
                // Setter only; the service is used by getMeasurements to read the channel data.
                _projectservice = value; 
            }
        }

        #endregion Service Dependencies

        #region Test Functions
        public String GetGeoItemIdOfCurrentProperty()
        {
            // Returns the id of the item being edited, or an empty string when nothing is loaded.
            if (_currentProperty != null)
                return _currentProperty.Id;
            return "";
        }
        #endregion
    }
}
