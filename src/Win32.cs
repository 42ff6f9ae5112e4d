using System;
using System.Runtime.InteropServices;

namespace Valdavio.WinApp
{
    /// <summary>
    /// Методы WIN32API для перетаскивания окно мышью при условии отсуствия границ окна и панели заголовка.
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Used to drag a borderless window: release the mouse capture, then send WM_NCLBUTTONDOWN
        /// with HTCAPTION, as if the title bar were pressed.
        /// </summary>
        [DllImportAttribute("User32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        [DllImportAttribute("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HTCAPTION = 0x2;
        /// <summary>
        /// Hit-test codes for the window's edges and corners. Sending one instead of HTCAPTION
        /// starts a resize from that side.
        /// </summary>
        public const int HTLEFT = 10;
        public const int HTRIGHT = 11;
        public const int HTTOP = 12;
        public const int HTTOPLEFT = 13;
        public const int HTTOPRIGHT = 14;
        public const int HTBOTTOM = 15;
        public const int HTBOTTOMLEFT = 16;
        public const int HTBOTTOMRIGHT = 17;

    }
}
