// Stand-in for the skin engine ActiveX control (AxWBOCXLib.AxWbocx, "EASkin"): it loads no skin and
// answers every colour the shell asks for with the matching system colour.
using System.Drawing;
using System.Windows.Forms;

namespace AxWBOCXLib
{
    public enum WBOC_COLORS
    {
        clrMenuBarFG,
        clrMenuTxt,
        clrMenuBarBG,
        clrMenuBarHilite,
        clrMenuBar,
        clrMenuBarLight,
        clrWindow,
        clrHighlightText
    }

    public class AxWbocx : Control
    {
        /// <summary>Stands in for kernel32's LoadLibrary of the skin DLL: there is none to load.</summary>
        public static System.IntPtr LoadLibrary(string fileName)
        {
            return System.IntPtr.Zero;
        }

        public int GetSysColor(short index)
        {
            Color c;
            switch ((WBOC_COLORS)index)
            {
                case WBOC_COLORS.clrMenuBarFG:
                case WBOC_COLORS.clrMenuTxt: c = SystemColors.MenuText; break;
                case WBOC_COLORS.clrMenuBarHilite: c = SystemColors.MenuHighlight; break;
                case WBOC_COLORS.clrMenuBarLight: c = SystemColors.ControlLight; break;
                case WBOC_COLORS.clrWindow: c = SystemColors.Window; break;
                case WBOC_COLORS.clrHighlightText: c = SystemColors.HighlightText; break;
                default: c = SystemColors.Control; break;
            }
            return ColorTranslator.ToWin32(c);
        }

        public void SetRootPathStr(string path) { }

        public void LoadUIS(string file) { }

        public void SetDllHandle(int handle) { }

        public void InitWB() { }

        public void ForceSystemColours(bool force) { }

        public void UxThemeEmulation(bool emulate) { }

        public void SetVersionExpected(int version) { }

        public void SetMenuSkinProp(bool skin) { }

        public void SkinAllThreads() { }

        public void DoWindow(int handle) { }
    }
}
