using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.Engineer.ProjectModule.Types;
using Xunit;

namespace SiguardEngineer.Tests
{
    public class EngineerTests
    {
        /// <summary>A module's controller, as the Engineer's modules write them.</summary>
        public class TabController : WorkItemController
        {
            public View Shown;

            public override void Run()
            {
                Shown = ShowViewInWorkspace<View>("MainTabWorkspace");
            }
        }

        [SmartPart]
        public class View : UserControl, ISmartPartInfoProvider
        {
            public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
            {
                return new SmartPartInfo("PMU", null);
            }
        }

        public class Listener
        {
            public readonly List<string> Heard = new List<string>();

            [EventPublication("ToggleValidation")]
            public event EventHandler<EventArgs<bool>> ToggleValidation;

            public void Toggle(bool show)
            {
                ToggleValidation(this, new EventArgs<bool>(show));
            }

            [EventSubscription("ProjectEventDataReady")]
            public void OnReady(object sender, EventArgs e)
            {
                Heard.Add("ready");
            }

            [EventSubscription("ProjectUpdate")]
            public void OnUpdate(object sender, DataEventArgs<sProjectUpdateData> e)
            {
                Heard.Add(e.Data.Reason.ToString());
            }
        }

        private static bool Create(EngineerHarness engineer, string name)
        {
            return engineer.OnUi(() => engineer.Project.CreateProject(name));
        }

        /// <summary>What the PMU configuration does: a PMU device whose PMU measures one voltage phasor.</summary>
        private static uint AddMeasurement(EngineerHarness engineer, string name)
        {
            return engineer.OnUi(delegate
            {
                IConfigData cd = engineer.Project.PMUConfigData;
                uint id = engineer.Project.GetUniqueId();
                cd.NoPMUDevs++;
                cd.PMUDevs[cd.NoPMUDevs] = new PMUDev(id);
                cd.PMUDevs[cd.NoPMUDevs].name = "PMU " + name;
                cd.PMUDevs[cd.NoPMUDevs].PMUDevID = 1;
                cd.PMUDevs[cd.NoPMUDevs].IPAddr = IPAddress.Loopback;
                cd.NoMeasurements++;
                cd.Measurements[cd.NoMeasurements] = new Measurement(0, 0, id);
                cd.Measurements[cd.NoMeasurements].Name = name;
                cd.Measurements[cd.NoMeasurements].RefUnitTypeId = 2;
                cd.SaveChanges(eProjectUpdateType.ePmu);
                return id;
            });
        }

        private static string[] MeasurementList(EngineerHarness engineer)
        {
            return engineer.OnUi(delegate
            {
                ListView list = (ListView)((Control)engineer.App.RootWorkItem.SmartParts[WorkspaceNames.ForApp]).Controls[0];
                return list.Items.Cast<ListViewItem>().Select(i => i.Text + "/" + ((ListViewItemTagData)i.Tag).MeasurementId).ToArray();
            });
        }

        private static class WorkspaceNames
        {
            public const string ForApp = "SmartPart_AvailiableMeasurementsForApp";
        }

        [Fact]
        public void TheShellOpensWithItsTabsValidationPanelAndSites()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                engineer.OnUi(delegate
                {
                    WorkItem root = engineer.App.RootWorkItem;
                    TabWorkspace tabs = (TabWorkspace)root.Workspaces["MainTabWorkspace"];
                    Assert.Same(engineer.App.Shell.MainTabWorkspace, tabs);
                    Assert.Same(engineer.App.Shell.ValidationWorkspace, root.Workspaces["ValidationWorkspace"]);
                    foreach (string site in new[] { "MainMenu", "MainToolbar", "MainStatus" })
                        Assert.True(root.UIExtensionSites.Contains(site), site);
                    Assert.NotNull(root.Services.Get<IShellService>());
                    foreach (string list in new[] { "ForApp", "ForGraph", "ForData" })
                        Assert.NotNull(root.SmartParts["SmartPart_AvailiableMeasurements" + list]);

                    // a module's view becomes a tab titled from its smart part info
                    TabController controller = root.WorkItems.AddNew<ControlledWorkItem<TabController>>().Controller;
                    controller.Run();
                    Assert.Equal("PMU", tabs.SelectedTab.Text);
                    Assert.Same(controller.Shown, tabs.SelectedTab.Controls[0]);

                    // the validation panel is collapsed and shown again through "ToggleValidation"
                    Listener listener = root.Items.AddNew<Listener>();
                    listener.Toggle(false);
                    int collapsed = engineer.App.Shell.ValidationWorkspace.Height;
                    listener.Toggle(true);
                    Assert.True(engineer.App.Shell.ValidationWorkspace.Height > collapsed);
                });
            }
        }

        [Fact]
        public void FileNewCreatesTheProjectFromTheTemplate()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                engineer.App.Shell.BeginInvoke((Action)(() => engineer.App.RootWorkItem.Commands["Project_New"].Execute()));
                Form ask = engineer.WaitForForm(f => f.Text == "New project");
                engineer.OnUi(delegate
                {
                    ask.Controls.OfType<TextBox>().Single().Text = "Station1";
                    ask.DialogResult = DialogResult.OK;
                });
                EngineerHarness.WaitFor(() => engineer.OnUi(() => engineer.Project.ProjectName) == "Station1", 30000);

                string dir = engineer.ProjectDir("Station1");
                foreach (string file in new[] { "Station1.sef", "PDP_Config.xml", "PDP_Config.xsd", "GraphicConfig.xml", "GraphicConfig.xsd" })
                    Assert.True(File.Exists(Path.Combine(dir, file)), file);
                Assert.Equal(File.ReadAllText(Path.Combine(engineer.Root, "Engineer", "_Template", "GraphicConfig.xml")), File.ReadAllText(Path.Combine(dir, "GraphicConfig.xml")));
                Assert.Contains("\"Station1\"", engineer.OnUi(() => engineer.App.Shell.Text));
                Assert.Equal(9, engineer.OnUi(() => engineer.Project.PMUConfigData.NoUnitTypes));
            }
        }
    }
}
