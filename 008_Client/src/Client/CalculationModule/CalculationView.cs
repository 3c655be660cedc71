/*
 * Lays out the calculation tab as two nested split containers holding three named placeholders:
 * the tree on the left, and the details and measurements on the right. Each placeholder is filled
 * by the view registered under the same name, so these constants must match the names the
 * controller uses when it adds the views.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    /// <summary>
    /// The calculation tab: the calculation tree, the calculation details and the measurements, side by side.
    /// </summary>
    [SmartPart]
    public class CalculationView : UserControl, ISmartPartInfoProvider
    {
        public const string TreeViewName = "CalcTreeView";
        public const string DetailsName = "CalcDetails";
        public const string MeasurementsName = "SmartPart_AvailiableMeasurementsForCalc";

        public CalculationView()
        {
            SplitContainer outer = new SplitContainer();
            SplitContainer inner = new SplitContainer();
            outer.Dock = inner.Dock = DockStyle.Fill;
            outer.Panel1.Controls.Add(Placeholder(TreeViewName));
            outer.Panel2.Controls.Add(inner);
            inner.Panel1.Controls.Add(Placeholder(DetailsName));
            inner.Panel2.Controls.Add(Placeholder(MeasurementsName));
            Controls.Add(outer);
            Size = new System.Drawing.Size(1200, 534);
            // These are set after Size so they fit within the 1200-pixel width: 200 pixels go to
            // the tree, and 680 pixels of the inner container go to the details.
            outer.SplitterDistance = 200;
            inner.SplitterDistance = 680;
        }

        private static SmartPartPlaceholder Placeholder(string smartPartName)
        {
            SmartPartPlaceholder placeholder = new SmartPartPlaceholder();
            placeholder.Dock = DockStyle.Fill;
            placeholder.SmartPartName = smartPartName;
            return placeholder;
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Creates whatever ISmartPartInfo type the workspace asks for and gives it the tab
            // title; that type needs a public parameterless constructor.
            ISmartPartInfo spinfo = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);
            spinfo.Title = "Calculation";
            return spinfo;
        }
    }
}
