/*
 * Drives GraphicsView through IGraphicsView. The view is enabled when it reports ready, and again
 * when ProjectEventDataReady arrives; the event broker delivers that event on the UI thread.
 * Closing hands off to the base CloseView, and F1 passed on from the view opens the help file.
 */
using System;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.Engineer.Domain.Services;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule
{
    public class GraphicsViewPresenter : Presenter<IGraphicsView>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
            View.ViewEnable = true;
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public void OnActivatedTab()
        {
        }

        public void onDeactivateTab()
        {
        }

        /// <summary>F1 on the graphics tab: the Engineer's help (beside the program, see EngineerHelp) at its chapter.</summary>
        public void HelpRequested()
        {
            // The view is cast to Control to own the help window; the as cast gives null rather
            // than throwing if the view is not a Control.
            System.Windows.Forms.Help.ShowHelp(View as System.Windows.Forms.Control,
                System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), Siemens.Energy.Siguard.Engineer.Common.Library.EngineerHelp.HelpFileName),
                System.Windows.Forms.HelpNavigator.TopicId, Siemens.Energy.Siguard.Engineer.Common.Library.EngineerHelp.HelpChapter);
        }

        [EventSubscription("ProjectEventDataReady", ThreadOption.UserInterface)]
        public void ProjectReady(object sender, EventArgs e)
        {
            View.ViewEnable = true;
        }
    }
}
