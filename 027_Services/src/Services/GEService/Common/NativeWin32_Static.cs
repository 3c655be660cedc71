using System;
using System.Runtime.InteropServices;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public static class NativeWin32
    {
        public const Int32 WM_KEYDOWN = 0x0290;

        //SendMessage will not return until the control has completely finished processing the message
        [DllImport("user32.dll")]
        public static extern Int32 SendMessage(
            int hWnd,		// handle to destination window
            UInt32 Msg,		// message
            Int32 wParam, 	// first message parameter
            Int32 lParam 	// second message parameter
            );

        /// <summary>
        /// Returns nonzero when the window was brought to the foreground.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern Int32 SetForegroundWindow(int hWnd);
        
        /// <summary>
        /// Returns the id of the thread that created the window and passes back the process id
        /// through lpdwProcessId. SetLastError lets Marshal.GetLastWin32Error report failures.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern UInt32 GetWindowThreadProcessId(int hWnd, out UInt32 lpdwProcessId);

        /// <summary>
        /// Nonzero when the window and its ancestors have the WS_VISIBLE style.
        /// </summary>
        [DllImport("user32")]
        public static extern Int32 IsWindowVisible(int hWnd);
    }
}
