using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Media;
using Valdavio.WinApp.Properties;

namespace Valdavio.WinApp.ToastNotification
{
    public enum AnimationMethod
    {
        Roll = 0,
        Center = 0x00000010,
        Slide = 0x00040000,
        Fade = 0x00080000
    }
    [Flags]
    public enum AnimationDirection
    {
        Right = 0x00000001,
        Left = 0x00000002,
        Down = 0x00000004,
        Up = 0x00000008
    }
    internal static class NativeMethods
    {
        [DllImport("user32")]
        internal extern static IntPtr GetForegroundWindow();
        [DllImport("user32")]
        internal extern static bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32")]
        internal extern static bool AnimateWindow(IntPtr hWnd, int dwTime, int dwFlags);
        [DllImport("Gdi32.dll")]
        internal extern static IntPtr CreateRoundRectRgn
            (
             int nLeftRect,     // x-coordinate of upper-left corner
             int nTopRect,      // y-coordinate of upper-left corner
             int nRightRect,    // x-coordinate of lower-right corner
             int nBottomRect,   // y-coordinate of lower-right corner
             int nWidthEllipse, // width of ellipse
             int nHeightEllipse // height of ellipse
            );
    }
}
