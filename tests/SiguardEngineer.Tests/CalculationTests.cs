/*
 * Drives the calculation tab of a running engineering application through the test harness and
 * checks what the tab, the project model, the saved PDP_Config.xml and the validation service make
 * of it. Each test builds a project with Station and adds calculations either straight into the
 * calculation config data with AddCalculation or through the tab's toolbar. Tab finds the tree,
 * the details and the measurement list inside the CalculationView, and performs user gestures by
 * setting control properties and raising their On... event methods. Every gesture ends with a
 * mouse move over the details, which makes the details store the edit. Controls and model are only
 * touched inside engineer.OnUi, so Tab's members are called from within OnUi delegates.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Siemens.Energy.Siguard.Engineer.CalculationModule;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.ProjectModule;
using Xunit;
using static SiguardEngineer.Tests.EngineerHarness;

namespace SiguardEngineer.Tests
{
    public class CalculationTests
    {
        /// <summary>The calculation tab as its user works it: call its members on the UI thread.</summary>
        private sealed class Tab
        {
            /// <summary>
            /// Filled once by the constructor from the shown view; stays null if the view holds no
            /// such control, and the members using it then throw.
            /// </summary>
            public CalculationTreeView Tree;
            public CalculationDetails Details;
            /// <summary>
            /// The list the measurements are dragged from: the first child control of the
            /// MeasurementListView, cast to ListView.
            /// </summary>
            public ListView Measurements;

            public Tab(EngineerHarness engineer)
            {
                // ShowTab brings up the tab titled "Calculation" and returns its view; the
                // controls inside it are then searched on the UI thread.
                CalculationView view = engineer.ShowTab<CalculationView>("Calculation");
                engineer.OnUi(delegate
                {
                    Tree = All(view).OfType<CalculationTreeView>().FirstOrDefault();
                    Details = All(view).OfType<CalculationDetails>().FirstOrDefault();
                    // Unlike Tree and Details, a missing MeasurementListView fails here in the
                    // constructor, because Controls is read from the FirstOrDefault result.
                    Measurements = (ListView)All(view).OfType<MeasurementListView>().FirstOrDefault().Controls[0];
                });
            }

            public TreeView TreeView
            {
                // Field reads the tree control's member of that name; the name is used exactly as
                // the control declares it.
                get { return Field<TreeView>(Tree, "CalculatedMeaseumentsTreeView"); }
            }

            public string[] Nodes
            {
                // Children of the root node only, so the root "All calculated objects" is left
                // out; order is the tree's own, e.g. {"Ua","Ub"} after reopening even though Ub
                // was added first.
                get { return TreeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray(); }
            }

            public TreeNode Node(string name)
            {
                // Single throws when no node or two nodes carry the name, so a missing or doubled
                // calculation name fails the test at this point.
                return TreeView.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == name);
            }

            /// <summary>Selects the calculation in the tree and moves the mouse into its details.</summary>
            public void Select(string name)
            {
                TreeView.SelectedNode = Node(name);
                // Without this move the details would not store anything edited before the
                // selection changed.
                MouseMove();
            }

            public void Click(string button)
            {
                // The argument is the field name of a toolbar button of the tree, e.g.
                // "toolStripNewButton"; PerformClick raises its Click as a user's click would.
                Field<ToolStripButton>(Tree, button).PerformClick();
            }

            /// <summary>The mouse moves over the details: they store what was edited.</summary>
            public void MouseMove()
            {
                // No button, no clicks, at point (1, 1) of panel2: enough for the details to see
                // the mouse and store what was edited.
                Raise(Field<Control>(Details, "panel2"), "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
            }

            public void Type(string field, string text)
            {
                TextBoxBase box = Field<TextBoxBase>(Details, field);
                // A left click into the box comes first, as a user's would, before its text is
                // replaced.
                Raise(box, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                box.Text = text;
                // The text is stored only now; until this move the model keeps its old value.
                MouseMove();
            }

            /// <summary>Drags the measurement from the measurement list onto the formula's input (1..6); drops it there or takes it away again.</summary>
            public void Drop(string measurement, int input, bool drop = true)
            {
                // Exactly the item with that text ends up selected, so the DataObject built from
                // SelectedItems carries that one measurement.
                foreach (ListViewItem item in Measurements.Items)
                    item.Selected = item.Text == measurement;
                // Key state and position are 0, Copy is the only allowed effect and the effect
                // starts as None, so the entry's drag-enter handling must set it.
                DragEventArgs drag = new DragEventArgs(new DataObject(Measurements.SelectedItems), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                Control entry = Field<Control>(Details, "EBCalcFormulaEntry" + input);
                Raise(entry, "OnDragEnter", drag);
                // Copy after drag enter means the input accepts the measurement; any other effect
                // fails the test before a drop is tried.
                Assert.Equal(DragDropEffects.Copy, drag.Effect);
                if (drop)
                    Raise(entry, "OnDragDrop", drag);
                MouseMove();
            }
        }

        /// <summary>What a project of a test holds: three measurements (two voltages, a current) and the calculations given.</summary>
        private static uint[] Station(EngineerHarness engineer, string name)
        {
            // Create returns false when the project cannot be made, which fails the test before
            // any measurement is added.
            Assert.True(EngineerTests.Create(engineer, name));
            uint[] ids = { EngineerTests.AddMeasurement(engineer, "U1"), EngineerTests.AddMeasurement(engineer, "U2"), EngineerTests.AddMeasurement(engineer, "I1") };
            // Index 2 is I1, the third measurement added, as long as the new project holds no
            // earlier ones; it gets unit type 1 while U1 and U2 keep the type AddMeasurement gives
            // them.
            engineer.OnUi(() => engineer.Project.PMUConfigData.Measurements[2].RefUnitTypeId = 1);
            return ids;
        }

        /// <summary>
        /// Adds a difference-formula phasor calculation straight to the model, bypassing the tab,
        /// and returns its new ID.
        /// </summary>
        private static uint AddCalculation(EngineerHarness engineer, string name, double factor, params uint[] inputs)
        {
            return engineer.OnUi(delegate
            {
                Calculation calc = new Calculation { ID = engineer.Project.GetUniqueId(), Name = name, Factor = factor, RefFunctionID = 1,
                                                     Type = Calculation.CTypes.CalculatedPhasor, RefUnitTypeId = 2, NoRefIDs = (short)(inputs.Length - 1) };
                // Inputs are copied into RefID from position 0; their order is the formula's input
                // order, so (m[0], m[1]) means a = m[0], b = m[1].
                inputs.CopyTo(calc.RefID, 0);
                IConfigData cd = engineer.Project.CalculationConfigData;
                Assert.True(cd.AddNewCalculation(calc));
                // Saves the change of kind eCalculation after the add has been accepted; a refused
                // add already failed the assert above.
                cd.SaveChanges(eProjectUpdateType.eCalculation);
                return calc.ID;
            });
        }

        private static Calculation[] Calculations(EngineerHarness engineer)
        {
            // NoCalculations is the index of the last calculation, so Take(NoCalculations + 1)
            // yields them all: 999 means 1000 entries.
            return engineer.OnUi(() => engineer.Project.CalculationConfigData.Calculations.Take(engineer.Project.CalculationConfigData.NoCalculations + 1).ToArray());
        }

        [Fact]
        public void OpeningAProjectFillsTheCalculationTree()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                uint[] m = Station(engineer, "Trees");
                uint ub = AddCalculation(engineer, "Ub", 2, m[0], m[1]);
                uint ua = AddCalculation(engineer, "Ua", 1, m[1], m[0]);
                // The project is saved and closed so that the reopening below fills the tree from
                // what was written, not from the in-memory model.
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));
                engineer.OnUi(() => engineer.Project.CloseProject());

                engineer.OpenProject("Trees");

                Tab tab = new Tab(engineer);
                engineer.OnUi(delegate
                {
                    Assert.Equal("All calculated objects", tab.TreeView.Nodes[0].Text);
                    // Ub was added before Ua, yet the tree lists Ua first.
                    Assert.Equal(new[] { "Ua", "Ub" }, tab.Nodes);
                    // Each node's Tag holds the ID of its calculation, in the same order as the
                    // node texts.
                    Assert.Equal(new object[] { ua, ub }, tab.TreeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Tag));
                    // Factor 2 with function 1 gives the tooltip "Ub = 2 * a - b", a and b
                    // standing for the first and second input.
                    Assert.Equal("Ub = 2 * a - b", tab.Node("Ub").ToolTipText);
                    Assert.True(Field<ToolStripButton>(tab.Tree, "toolStripNewButton").Enabled);
                    // Right after opening no calculation has been selected, and Delete stays
                    // disabled while New is enabled.
                    Assert.False(Field<ToolStripButton>(tab.Tree, "toolStripDeleteButton").Enabled);
                });
            }
        }

        [Fact]
        public void ACalculatedMeasurementIsMadeFromAFormulaDroppedMeasurementsAFactorAndSaved()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                uint[] m = Station(engineer, "Made");
                Tab tab = new Tab(engineer);

                engineer.OnUi(delegate
                {
                    // New names its first calculation "Calculation 1" and shows it in the details
                    // at once.
                    tab.Click("toolStripNewButton");
                    Assert.Equal(new[] { "Calculation 1" }, tab.Nodes);
                    Assert.Equal("Calculation 1", Field<TextBox>(tab.Details, "EBCalcName").Text);

                    Field<ComboBox>(tab.Details, "CBCalculationFormula").SelectedItem = "Difference of two phasors";
                    // Choosing the formula by its item text relabels the first input to "Phasor".
                    Assert.Equal("Phasor", Field<Label>(tab.Details, "LInput1").Text);
                    // a current dragged over the first input and not dropped leaves both inputs open to voltages
                    tab.Drop("I1", 1, false);
                    tab.Drop("U2", 1);
                    // U2 goes to input 1 and U1 to input 2, so the saved operands below come out
                    // as m[1] then m[0].
                    tab.Drop("U1", 2);
                    Assert.Equal("U1", Field<TextBox>(tab.Details, "EBCalcFormulaEntry2").Text);
                    tab.Type("EBCalcFactor", "0.5");
                    // Setting Checked does not pass through the details' storing; the mouse move
                    // after it does.
                    Field<CheckBox>(tab.Details, "CheckboxCalculationArchive").Checked = true;
                    tab.MouseMove();
                });
                // Saving through the "Project_Save" command takes the same path as the menu and
                // writes PDP_Config.xml into the project folder.
                engineer.OnUi(() => engineer.App.RootWorkItem.Commands["Project_Save"].Execute());

                // Single: the project holds exactly one calculated phasor, the one made above.
                XElement calc = XDocument.Load(Path.Combine(engineer.ProjectDir("Made"), "PDP_Config.xml")).Descendants("CalculatedPhasor").Single();
                Assert.Equal("Calculation 1", (string)calc.Attribute("name"));
                Assert.Equal("true", (string)calc.Attribute("archive"));
                Assert.Equal("2", (string)calc.Attribute("refUnitTypeID"));
                XElement function = calc.Element("Function");
                Assert.Equal("0.5", (string)function.Attribute("factor"));
                Assert.Equal("1", (string)function.Attribute("refFunctionID"));
                Assert.Equal(new[] { m[1].ToString(), m[0].ToString() }, function.Elements("Operand").Select(o => (string)o.Attribute("refID")));
                // 3 is the icon of a calculation without findings; the validation test expects 4
                // for one with a finding.
                Assert.Equal(3, engineer.OnUi(() => tab.Node("Calculation 1").ImageIndex));
            }
        }

        [Fact]
        public void ANewCalculationIsSavedBeforeItsFormulaIsChosen()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Station(engineer, "Early");
                Tab tab = new Tab(engineer);
                engineer.OnUi(() => tab.Click("toolStripNewButton"));

                // a failed save shows a message box: the save would not complete
                IAsyncResult saving = engineer.App.Shell.BeginInvoke((Func<bool>)engineer.Project.SaveProject);
                // Waits up to 30000 until the save completes or a second form has opened; a form
                // that opens first means the save hung on a message.
                EngineerHarness.WaitFor(() => saving.IsCompleted || engineer.OnUi(() => Application.OpenForms.Count) > 1, 30000);
                Assert.True(saving.IsCompleted);

                // Before a formula is chosen the new calculation is written as a CalculatedAnalog
                // whose function ID is 0.
                XElement calc = XDocument.Load(Path.Combine(engineer.ProjectDir("Early"), "PDP_Config.xml")).Descendants("CalculatedAnalog").Last();
                Assert.Equal("Calculation 1", (string)calc.Attribute("name"));
                Assert.Equal("0", (string)calc.Element("Function").Attribute("refFunctionID"));
            }
        }

        [Fact]
        public void ACalculationIsDuplicatedAndTheCopyDeleted()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                uint[] m = Station(engineer, "Copies");
                uint diff = AddCalculation(engineer, "Diff", 2, m[0], m[1]);
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));
                Tab tab = new Tab(engineer);

                engineer.OnUi(delegate
                {
                    tab.Select("Diff");
                    tab.Click("toolStripDuplicateButton");
                    Assert.Equal(new[] { "Diff", "Diff_1" }, tab.Nodes);
                    Assert.Equal("Diff_1", tab.TreeView.SelectedNode.Text);
                });
                // The copy is the second entry of the model, right after the original.
                Calculation copy = Calculations(engineer)[1];
                Assert.NotEqual(diff, copy.ID);
                // The array mixes int, double and uint, so it is a double array and each field
                // compares as a number, e.g. 1 == 1.0.
                Assert.Equal(new[] { 1, 2.0, m[0], m[1] }, new[] { copy.RefFunctionID, copy.Factor, copy.RefID[0], copy.RefID[1] });

                // Duplicate left the copy selected, so Delete removes Diff_1 and not the original.
                engineer.OnUi(() => tab.Click("toolStripDeleteButton"));

                Assert.Equal(new[] { "Diff" }, engineer.OnUi(() => tab.Nodes));
                Assert.Equal(new[] { diff }, Calculations(engineer).Select(c => c.ID));
                // The deletion is recorded, so the project offers an undo.
                Assert.True(engineer.OnUi(() => engineer.Project.CanUndo()));
            }
        }

        [Fact]
        public void NoCalculationIsAddedPastTheMaximum()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                Station(engineer, "Full");
                Tab tab = new Tab(engineer);
                engineer.OnUi(delegate
                {
                    IConfigData cd = engineer.Project.CalculationConfigData;
                    // Fills all 1000 places directly with IDs 5000 to 5999 and names C0 to C999,
                    // bypassing the tab.
                    for (int i = 0; i < 1000; i++)
                        cd.Calculations[i] = new Calculation { ID = (uint)(5000 + i), Name = "C" + i };
                    // 999 is the index of the last place, i.e. 1000 calculations, the limit the
                    // message names.
                    cd.NoCalculations = 999;
                });

                string message;
                // Answering clicks New and answers the message box it expects with OK, handing
                // back the box's text.
                engineer.Answering(() => { tab.Click("toolStripNewButton"); return true; }, DialogResult.OK, out message);

                Assert.Equal("The project already holds the maximum of 1000 calculations.", message);
                Assert.Equal(999, engineer.OnUi(() => engineer.Project.CalculationConfigData.NoCalculations));
                // The tree was built before the array was filled and gains no node from the
                // refused click.
                Assert.Empty(engineer.OnUi(() => tab.Nodes));
            }
        }

        [Fact]
        public void AnInvalidOrDuplicateNameIsRefused()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                uint[] m = Station(engineer, "Names");
                AddCalculation(engineer, "A", 1, m[0], m[1]);
                AddCalculation(engineer, "B", 1, m[0], m[1]);
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));
                Tab tab = new Tab(engineer);

                engineer.OnUi(delegate
                {
                    tab.Select("B");
                    // "A" is refused as the other calculation's name, "[3]" as an invalid one;
                    // after each attempt both nodes keep their names.
                    foreach (string refused in new[] { "A", "[3]" })
                    {
                        tab.Type("EBCalcName", refused);
                        Assert.Equal(new[] { "A", "B" }, tab.Nodes);
                    }
                    // After the refusals the name box is no longer white, marking the value in it
                    // as not taken.
                    Assert.NotEqual(Color.White, Field<TextBox>(tab.Details, "EBCalcName").BackColor);

                    tab.Type("EBCalcName", "C");
                    Assert.Equal(new[] { "A", "C" }, tab.Nodes);
                });
                // The model carries the accepted rename as well, not only the tree.
                Assert.Equal(new[] { "A", "C" }, Calculations(engineer).Select(c => c.Name));
            }
        }

        [Fact]
        public void ValidationReportsWhatIsWrongWithCalculationsAndTheTreeMarksThem()
        {
            using (EngineerHarness engineer = new EngineerHarness())
            {
                uint[] m = Station(engineer, "Checked");
                AddCalculation(engineer, "Good", 1, m[0], m[1]);
                // NaN stands for a missing factor; 0 as an input ID below stands for an unset
                // input.
                AddCalculation(engineer, "NoFactor", double.NaN, m[0], m[1]);
                AddCalculation(engineer, "Open", 1, m[0], 0);
                // m[2] is I1, whose unit type 1 differs from the calculation's type 2; 4711 below
                // is an ID no measurement has.
                AddCalculation(engineer, "Mixed", 1, m[0], m[2]);
                AddCalculation(engineer, "Lost", 1, m[0], 4711);
                Assert.True(engineer.OnUi(() => engineer.Project.SaveProject()));
                IValidationService validation = engineer.OnUi(() => engineer.App.RootWorkItem.Services.Get<IValidationService>());

                engineer.OnUi(() => validation.StartValidation());

                // Findings come in the order the calculations were added, and Good yields none.
                Assert.Equal(new[]
                {
                    "Calculation 'NoFactor': There is no factor value.",
                    "Calculation 'Open': Input 2 is not set.",
                    "Calculation 'Mixed': The unit of input 2 does not fit the formula.",
                    "Calculation 'Lost': Input 2 refers to the ID 4711, which does not exist.",
                }, engineer.OnUi(() => validation.GetValidationInfo().Where(i => i.Topic == eValidationTopic.eCalculation).Select(i => i.Message).ToArray()));
                // The tab is built after validation, so its tree shows the findings as icons and
                // tooltips.
                Tab tab = new Tab(engineer);
                engineer.OnUi(delegate
                {
                    Assert.Equal(4, tab.Node("Mixed").ImageIndex);
                    Assert.Equal("The unit of input 2 does not fit the formula.", tab.Node("Mixed").ToolTipText);
                    Assert.Equal(3, tab.Node("Good").ImageIndex);
                });
            }
        }
    }
}
