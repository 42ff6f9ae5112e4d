using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Media;
using Valdavio.WinApp.Properties;

namespace Valdavio.WinApp.ToastNotification
{
    /// <summary>
    /// Values are passed as AnimateWindow flags, so they must keep these bit values. Roll sets no
    /// method bit.
    /// </summary>
    public enum AnimationMethod
    {
        Roll = 0,
        Center = 0x00000010,
        Slide = 0x00040000,
        Fade = 0x00080000
    }
    /// <summary>
    /// Directions are bits, so they can be combined, for example Left | Up.
    /// </summary>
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

    /// <summary>
    /// Всплывающее уведомление.
    /// </summary>
    public class ToastNotification : Form
    {
        private const int ANIMATION_TIME = 200;
        private readonly AnimationMethod _animationMethod;
        private readonly AnimationDirection _animationDirection;
        private readonly Timer _lifeTimer;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="title">Заголовок.</param>
        /// <param name="body">Текст уведомления.</param>
        /// <param name="duration">Время показа, мс.</param>
        /// <param name="animationMethod">Способ анимации.</param>
        /// <param name="animationDirection">Направление анимации.</param>
        public ToastNotification(string title, string body, int duration, AnimationMethod animationMethod, AnimationDirection animationDirection)
        {
            _animationMethod = animationMethod;
            _animationDirection = animationDirection;
            // Interval is the display time in milliseconds. A WinForms Timer rejects values below
            // 1.
            _lifeTimer = new Timer { Interval = duration };
            _lifeTimer.Tick += OnLifeTimerTick;
            FormBorderStyle = FormBorderStyle.None;
            TopMost = true;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(300, 80);
            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
            // Bottom-right corner of the primary screen's working area, which excludes the
            // taskbar.
            Location = new Point(workingArea.Right - Width, workingArea.Bottom - Height);
            Controls.Add(new Label { Text = title, Font = new Font(Font, FontStyle.Bold), Location = new Point(10, 10), AutoSize = true });
            Controls.Add(new Label { Text = body, Location = new Point(10, 32), Size = new Size(280, 44) });
            // The region is built for the current size, so any later size change needs a new
            // region.
            Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, Width, Height, 20, 20));
            Load += OnLoad;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // The previous foreground window is restored after the animation, so the toast does
            // not take focus from the user.
            IntPtr currentForegroundWindow = NativeMethods.GetForegroundWindow();
            NativeMethods.AnimateWindow(Handle, ANIMATION_TIME, (int)_animationMethod | (int)_animationDirection);
            NativeMethods.SetForegroundWindow(currentForegroundWindow);
            SystemSounds.Asterisk.Play();
            _lifeTimer.Start();
        }

        private void OnLifeTimerTick(object sender, EventArgs e)
        {
            // Stopped before closing so Tick cannot fire again.
            _lifeTimer.Stop();
            Close();
        }
    }
}
