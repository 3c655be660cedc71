/*
 * Colours of the current skin, one method per element. They cover the menu bar and its text, the
 * tool bar, the status bar, buttons in several states, the window background and highlighted text.
 */
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services
{
    /// <summary>
    /// The colours of the skin the shell is drawn with.
    /// </summary>
    public interface ISkinObject
    {
        Color GetMenuBarForegroundSkinColor();

        Color GetMenuTextSkinColor();

        Color GetMenuBarBackgoundSkinColor();

        Color GetToolBarBackgoundSkinColor();

        Color GetStatusBarBackgoundSkinColor();

        Color GetFaltedButtonBackgoundSkinColor();

        Color GetHighlightButtonBackgoundSkinColor();

        Color GetNormalButtonBackgoundSkinColor();

        Color GetLightButtonBackgoundSkinColor();

        Color GetWindowBackgoundSkinColor();

        Color GetHighLightTextSkinColor();
    }
}
