/*
 * Wraps an ActiveX skinning control. SetSkinObject stores the control and, when it is not null,
 * loads the skin files from the EASkin folder beside the executable and applies the skin to the
 * given window. The color getters ask the control for indexed colors and convert them to
 * System.Drawing.Color, so they need SetSkinObject to have supplied a control first. Several
 * getters share the menu bar background index and return the same color.
 */
using System;
using AxWBOCXLib;
using System.IO;
using System.Runtime.InteropServices;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell.Services
{
    public class SkinObject : ISkinObject
    {
        #region Private Members

        private AxWbocx axWbocx;

        #endregion  



        #region Win32 API Import

        /// <summary>
        /// Delegates to the control class's LoadLibrary rather than a kernel32 import.
        /// </summary>
        static IntPtr LoadLibrary(string fileName) { return AxWbocx.LoadLibrary(fileName); }

        [DllImport("kernel32.dll")]
        static extern bool FreeLibrary(IntPtr lib);

        [DllImport("kernel32.dll")]
        static extern IntPtr GetModuleHandle(string moduleName);

        #endregion

        #region Public Methods

        public AxWBOCXLib.AxWbocx GetSkinObject()
        {
            return axWbocx;
        }

        public void SetSkinObject(AxWBOCXLib.AxWbocx axWbocx, int wndHandle)
        {
            this.axWbocx = axWbocx;

            // A null control is stored but no skin is loaded.
            if (this.axWbocx != null)
            {
                LoadSkin(wndHandle);
            }
        }

        #endregion

        #region ISkinObject Members

        public System.Drawing.Color GetMenuBarForegroundSkinColor()
        {
            // FromWin32 reads the value as 0x00BBGGRR, so 0x0000FF becomes pure red.
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarFG));
        }

        public System.Drawing.Color GetMenuTextSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuTxt));
        }

        public System.Drawing.Color GetMenuBarBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarBG));
        }

        /// <summary>
        /// The tool bar, status bar and flat button getters reuse the menu bar background index.
        /// </summary>
        public System.Drawing.Color GetToolBarBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarBG));
        }

        public System.Drawing.Color GetStatusBarBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarBG));
        }

        public System.Drawing.Color GetFaltedButtonBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarBG));
        }

        public System.Drawing.Color GetHighlightButtonBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarHilite));
        }

        public System.Drawing.Color GetNormalButtonBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBar));
        }

        public System.Drawing.Color GetLightButtonBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrMenuBarLight));
        }

        public System.Drawing.Color GetWindowBackgoundSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short) WBOC_COLORS.clrWindow));
        }

        public System.Drawing.Color GetHighLightTextSkinColor()
        {
            return System.Drawing.ColorTranslator.FromWin32(axWbocx.GetSysColor((short)WBOC_COLORS.clrHighlightText));
        }

        #endregion

        #region Private Methods

        private void LoadSkin(int wndHandle)
        {
            // Load the Skin
            string krExePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // The base directory is trimmed of its trailing separator so that appending the EASkin
            // path does not double it: C:\App\ becomes C:\App and then C:\App\EASkin\EASkin.dll.
            // The root path is set before LoadUIS because the .uis path is relative to it.
            axWbocx.SetRootPathStr(krExePath);
            axWbocx.LoadUIS(@"EASkin\EASkin.uis");
            krExePath += @"\EASkin\EASkin.dll";

            IntPtr strDllName = LoadLibrary(krExePath);
            // The loaded module handle is passed to the control as an Int32 before InitWB.
            axWbocx.SetDllHandle((Int32) strDllName);

            // Initialization runs only after the root path, .uis file and DLL handle are set. The
            // expected versions are registered next, and DoWindow skins the target window as the
            // last step.
            axWbocx.InitWB();
            axWbocx.ForceSystemColours(true);
            axWbocx.UxThemeEmulation(true);
            axWbocx.SetVersionExpected(107);
            axWbocx.SetVersionExpected(127);
            axWbocx.SetVersionExpected(185);
            axWbocx.SetVersionExpected(223);

                        
            axWbocx.SetMenuSkinProp(true);
            axWbocx.SkinAllThreads();
            axWbocx.DoWindow(wndHandle);
        }

        
        #endregion
    }
}
