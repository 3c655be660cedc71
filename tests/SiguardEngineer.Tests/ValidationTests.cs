/*
 * Exercises the validation panel: projects are built from the template's PDP_Config.xml with PMU
 * devices inserted after its unit types, then validated by saving (the Project_Save command) or by
 * the toolbar's Validate button. The panel's message list, count labels, state label and collapse
 * button are read back by control name on the UI thread. The first test builds its expected
 * messages by calling the four service validators directly and adds the one project error raised
 * when a schema check fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.ValidationModule;
using Xunit;

namespace SiguardEngineer.Tests
{
    /// <summary>
    /// The validation panel of the Engineer: saving validates the opened project with every
    /// registered validator and the panel lists their messages and counts.
    /// </summary>
    public class ValidationTests
    {
        /// <summary>
        /// {0} is the name and {1} the device ID. {2} is used as the port, the pmuID and the refID,
        /// so each device's single PMU refers to the phasor with that id.
        /// </summary>
        private const string Device =
            "<PMUDevice commType=\"tcp\" ipAddress=\"127.0.0.1:{2}\" pmuDeviceID=\"{1}\" repRate=\"50\" timeout=\"2\" udpPort=\"0\" name=\"{0}\">" +
            "<PMU pmuID=\"{2}\" name=\"{0}1\"><RefMObject index=\"1\" refID=\"{2}\" /></PMU></PMUDevice>";

        /// <summary>
        /// {0} is the name and {1} the id, which matches the {2} of its device.
        /// </summary>
        private const string Phasor = "<Phasor archive=\"true\" id=\"{1}\" name=\"U {0}\" refUnitTypeID=\"2\" unitMultiplier=\"0\" />";

        /// <summary>Opens a project: the template's files, with PMU devices given by name and device ID;
        /// returns the path of its PDP_Config.xml.</summary>
        private static string OpenProject(EngineerHarness engineer, string name, params object[] devices)
        {
            string pmus = "", measurements = "";
            // Devices come in name and ID pairs, with i stepping by 2. For example ("North", 7,
            // "South", 8) gives ports, pmuIDs and phasor ids 4712 and 4714.
            for (int i = 0; i < devices.Length; i += 2)
            {
                pmus += string.Format(Device, devices[i], devices[i + 1], 4712 + i);
                measurements += string.Format(Phasor, devices[i], 4712 + i);
            }
            // The template's content is kept, and the PMU devices and measurements are inserted
            // right after its </UnitTypes> closing tag.
            engineer.WriteProject(name, File.ReadAllText(Path.Combine(engineer.TemplateDir, "PDP_Config.xml")).Replace("</UnitTypes>",
                "</UnitTypes><PMUDevices>" + pmus + "</PMUDevices><Measurements>" + measurements + "</Measurements>"));
            engineer.OpenProject(name);
            return Path.Combine(engineer.ProjectDir(name), "PDP_Config.xml");
        }

        private static void Save(EngineerHarness engineer)
        {
            engineer.App.RootWorkItem.Commands["Project_Save"].Execute();
        }

        private static ValidationView Panel(EngineerHarness engineer)
        {
            // Single assumes the validation workspace holds exactly one smart part.
            return (ValidationView)engineer.App.Shell.ValidationWorkspace.SmartParts.Single();
        }

        private static Control Part(EngineerHarness engineer, string name)
        {
            return Panel(engineer).Controls.Find(name, true).Single();
        }

        private static string[] Lines(EngineerHarness engineer)
        {
            // Each item's Text is the whole line, as in "Error (PMU) : ID 7 of PMU device North is
            // not unique!".
            return engineer.OnUi(() => ((ListView)Part(engineer, "View_Message")).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        }

        private static string Text(EngineerHarness engineer, string name)
        {
            return engineer.OnUi(() => Part(engineer, name).Text);
        }

        private static string Counts(IEnumerable<eValidationMsgType> types)
        {
            // Matches the three labels joined by "/". For example, one error and two infos give
            // "Errors : 1/Warnings : 0/Infos : 2".
            return string.Format("Errors : {0}/Warnings : {1}/Infos : {2}", types.Count(t => t == eValidationMsgType.Error),
                types.Count(t => t == eValidationMsgType.Warning), types.Count(t => t == eValidationMsgType.Info));
        }

        private static int PanelHeight(EngineerHarness engineer)
        {
            return engineer.OnUi(() => engineer.App.Shell.ValidationWorkspace.Height);
        }

        [Fact]
        public void SavingRunsEveryRegisteredValidatorAndThePanelListsTheirMessagesWithCounts()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                string config = OpenProject(engineer, "Checked", "North", 7);
                // Collapsed first, so the height assertion at the end shows that new messages
                // expand the panel.
                engineer.OnUi(() => Panel(engineer).CollapseButton.PerformClick());
                int collapsed = PanelHeight(engineer);
                // the validators other than the project's own, as they judge the project now
                List<ValidationInfo> expected = engineer.OnUi(() =>
                    new[] { typeof(IPMUConfigService), typeof(IApplicationService), typeof(IDataDistributionService), typeof(ICalculationService) }
                        .Select(t => (IValidator)engineer.App.RootWorkItem.Services.Get(t)).Where(v => v != null)
                        .SelectMany(v => v.Validate()).ToList());
                // the project's own validator checks the configuration on disk against its schema, which asks for a version
                File.WriteAllText(config, File.ReadAllText(config).Replace(" version=\"V2.00\"", ""));

                string message;
                // Save reports the schema failure in a message box; Answering presses OK and
                // returns its text, which also becomes the expected Project error.
                engineer.Answering(() => { Save(engineer); return true; }, DialogResult.OK, out message);

                Assert.Contains("Validation of " + config, message);
                expected.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eProject, message));
                string[] lines = Lines(engineer);
                Assert.Contains("Error (Project) :" + message, lines);
                // Strips each line up to and including " :" and compares the messages as sorted
                // lists, so order in the list does not matter.
                Assert.Equal(expected.Select(e => e.Message).OrderBy(m => m), lines.Select(l => l.Substring(l.IndexOf(" :") + 2)).OrderBy(m => m));
                Assert.Equal(Counts(expected.Select(e => e.ValidationType)),
                    Text(engineer, "labelErrors") + "/" + Text(engineer, "labelWarnings") + "/" + Text(engineer, "labelInfos"));
                Assert.Equal(Color.Red, engineer.OnUi(() => Part(engineer, "labelErrors").ForeColor));
                Assert.Equal("Validation complete", Text(engineer, "labelValidationState"));
                // messages show the collapsed panel
                Assert.True(PanelHeight(engineer) > collapsed);
            }
        }

        /// <summary>
        /// Two devices share ID 7, and each gets its own error line.
        /// </summary>
        [Fact]
        public void APmuDeviceIdUsedTwiceShowsAsAnError()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                OpenProject(engineer, "Twice", "North", 7, "South", 7);

                // the toolbar's Validate button validates without saving
                engineer.OnUi(() => engineer.App.Shell.MainToolBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "Validate").PerformClick());

                string[] lines = Lines(engineer);
                Assert.Contains("Error (PMU) : ID 7 of PMU device North is not unique!", lines);
                Assert.Contains("Error (PMU) : ID 7 of PMU device South is not unique!", lines);
                // The error label must count every "Error " line, not only the two asserted above.
                Assert.Equal("Errors : " + lines.Count(l => l.StartsWith("Error ")), Text(engineer, "labelErrors"));
            }
        }

        /// <summary>
        /// Collapsed, the panel shrinks to no more than the separator's height; a second click
        /// expands it past that again.
        /// </summary>
        [Fact]
        public void ThePanelsButtonCollapsesAndExpandsIt()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                OpenProject(engineer, "Folding", "North", 7);
                int bar = engineer.OnUi(() => Part(engineer, "panelSeparator").Height);

                engineer.OnUi(() => Panel(engineer).CollapseButton.PerformClick());
                Assert.InRange(PanelHeight(engineer), 1, bar);

                engineer.OnUi(() => Panel(engineer).CollapseButton.PerformClick());
                Assert.True(PanelHeight(engineer) > bar);
            }
        }

        /// <summary>
        /// Distinct IDs 7 and 8, and the template's version attribute is kept, so saving yields
        /// zero errors.
        /// </summary>
        [Fact]
        public void AValidProjectShowsNoErrors()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                OpenProject(engineer, "Valid", "North", 7, "South", 8);

                engineer.OnUi(() => Save(engineer));

                Assert.Equal("Validation complete", Text(engineer, "labelValidationState"));
                Assert.Equal("Errors : 0", Text(engineer, "labelErrors"));
                Assert.DoesNotContain(Lines(engineer), l => l.StartsWith("Error "));
            }
        }
    }
}
