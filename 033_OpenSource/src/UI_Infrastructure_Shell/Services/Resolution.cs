/*
 * Reports screen and chart geometry and turns a time span over a pixel width into a per-pixel
 * resolution. The monitor queries read the current screen list on each call; the diagram width
 * needs the chart passed to the constructor.
 */
using System;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell.Services
{
    public class Resolution
    {
        private AxCTSChartLib2_10_PQA.AxCTSChart _chart;

        public Resolution(AxCTSChartLib2_10_PQA.AxCTSChart chart)
        {
            this._chart = chart;
        }

        public Resolution()
        {
        }

        public int GetNumberOfMonitors
        {
            get { return Screen.AllScreens.Length; }
        }

        public int GetWidthOfAllMonitors
        {
            get
            {
                // The widths of all screens are added regardless of their layout, so two 1920-wide
                // monitors give 3840; heights are summed the same way.
                int w = 0;
                foreach (Screen s in Screen.AllScreens)
                    w += s.Bounds.Width;
                return w;
            }
        }

        public int GetHeightOfAllMonitors
        {
            get
            {
                int h = 0;
                foreach (Screen s in Screen.AllScreens)
                    h += s.Bounds.Height;
                return h;
            }
        }

        public int GetWidthOfMonitor(int number)
        {
            // An index outside the screen list yields 0 rather than an exception.
            if ((0 <= number) && (Screen.AllScreens.Length > number))
                return Screen.AllScreens[number].Bounds.Width;
            return 0;
        }

        public System.Drawing.Rectangle GetScreenBounds(System.Drawing.Point pt)
        {
            return Screen.GetBounds(pt);
        }

        public int GetWidthOfDiagram(short diagNum)
        {
            int left = 0;
            int top = 0;
            int right = 0;
            int bottom = 0;
            _chart.GetCTSDiagramsWindowRect(diagNum, ref left, ref top, ref right, ref bottom);
            return right - left;
        }

        public int GetResolution(long span, int width)
        {
            // Integer division truncates at each step: span 50,000,000 and width 500 give 5000 and
            // then 10; a width of 0 throws.
            return Convert.ToInt32(span / 10000 / width / 1);
        }
        public int GetResolution(long left, long right, int width)
        {
            return Convert.ToInt32((right - left) / 10000 / width / 1);
        }

        public int GetResolution(double span, int width)
        {
            // Here the result is rounded to the nearest integer: span 2.5 over width 500 gives
            // 2500 / 500 = 5.
            return Convert.ToInt32(span * 1000 / width);
        }
        public int GetResolution(double left, double right, int width)
        {
            return Convert.ToInt32((right - left) * 1000 / width);
        }
    }
}
