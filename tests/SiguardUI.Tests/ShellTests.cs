/*
 * Tests that the shell starts with its menu, status and toolbar sites, its skin and shell services
 * and its dock workspace, and that closing it publishes the closing event, ends the application
 * and disposes the services. Every UI check runs through the harness's OnUi, which marshals onto
 * the single UI thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Xunit;

namespace SiguardUI.Tests
{
    public class ShellTests
    {
        public class ClosingListener
        {
            public bool Heard;

            /// <summary>
            /// The event broker calls this for the "ShellFormClosingEvent" topic once the listener
            /// is created inside a work item.
            /// </summary>
            [EventSubscription("ShellFormClosingEvent")]
            public void OnShellClosing(object sender, EventArgs e)
            {
                Heard = true;
            }
        }

        [Fact]
        public void StartShowsTheShellWithItsSitesAndShellService()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                // All assertions run inside one OnUi call, so the controls are read on the thread
                // that owns them.
                ui.OnUi(delegate
                {
                    var root = ui.App.RootWorkItem;
                    Assert.True(ui.App.Shell.MainStatusStrip.Visible && ui.App.Shell.MainStatusStrip.Height > 0);
                    // Adding through the root work item's "MainMenu" site must put the item on the
                    // shell's own menu strip, which the next assertion checks.
                    ToolStripMenuItem menu = root.UIExtensionSites["MainMenu"].Add(new ToolStripMenuItem("Trace"));
                    Assert.Contains(menu, ui.App.Shell.MainMenuStrip.Items.Cast<ToolStripItem>());
                    ToolStripLabel status = root.UIExtensionSites["MainStatus"].Add(new ToolStripLabel("Ready"));
                    Assert.Contains(status, ui.App.Shell.MainStatusStrip.Items.Cast<ToolStripItem>());
                    Assert.NotNull(root.Services.Get<ISkinObject>().GetNormalButtonBackgoundSkinColor());

                    // the favourites tool bar on the right: delete and save buttons and the favourites list
                    ToolStripItem[] favourites = ui.App.Shell.MainToolBar.Items.Cast<ToolStripItem>().Where(i => i.Alignment == ToolStripItemAlignment.Right).ToArray();
                    // Three right-aligned toolbar items are expected, with the favourites combo
                    // box last.
                    Assert.Equal(3, favourites.Length);
                    Assert.IsType<ToolStripComboBox>(favourites[2]);

                    // views reach the dock workspace through the shell service
                    Label view = new Label { Name = "View1" };
                    root.Services.Get<IShellService>().ShowInDockWorkspace(view);
                    Assert.Contains(view, ui.App.Shell.DockWorkspace.SmartParts);
                });
            }
        }

        [Fact]
        public void ClosingTheShellPublishesShellFormClosingAndEndsTheApplication()
        {
            // There is no using block here: Close is called directly. After it, Exited is true, so
            // Dispose would do nothing.
            UiHarness ui = UiHarness.Simulated();
            // AddNew on the UI thread creates the listener in the root work item, which registers
            // its subscription.
            ClosingListener listener = ui.OnUi(() => ui.App.RootWorkItem.Items.AddNew<ClosingListener>());
            // The concrete service is taken before closing, so its state can still be inspected
            // after the application has ended.
            DPService dp = (DPService)ui.App.RootWorkItem.Services.Get<IDPService>();
            ui.Close();
            Assert.True(listener.Heard);
            Assert.True(ui.Exited);
            // the services are disposed
            Assert.True(dp.GlobalDisposeStarted);
            // After disposal, the provider list is empty and lookups by name return null.
            Assert.Empty(dp.ChannelDataProvider);
            Assert.Null(dp.GetChannelDataProvider("CtsChartProvider"));
        }
    }
}
