using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Valdavio.WinApp.Controls
{
    /// <summary>
    /// Maked textbox с вотермарком.
    /// </summary>
    public class WatermarkMaskedTextBox : MaskedTextBox
    {
        /// <summary>
        /// Color captured at construction, before the watermark color is applied, and restored when
        /// the user starts typing.
        /// </summary>
        private Color _defaultForeColor;

        public WatermarkMaskedTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Цвет вотермарка.
        /// </summary>
        [Category("Watermark"), Description("Watermark color")]
        public Color WatermarkColor { get; set; }

        /// <summary>
        /// Вотермарк.
        /// </summary>
        [Category("Watermark"), Description("Watermark string")]
        public string WatermarkString { get; set; }

        private void InitializeComponent()
        {
            _defaultForeColor = ForeColor;
            ForeColor = WatermarkColor;
            Enter += OnEnter;
            Leave += OnLeave;
        }

        /// <summary>
        /// When focus leaves an empty box, the watermark is shown as plain, unmasked text in the
        /// watermark color.
        /// </summary>
        private void OnLeave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                return;
            }

            Text = WatermarkString;
            // Masking is switched off so the watermark stays readable.
            PasswordChar = '\0';
            ForeColor = WatermarkColor;
            UseSystemPasswordChar = false;
        }

        /// <summary>
        /// The box is cleared only when its text equals the watermark, so user input identical to
        /// the watermark is also cleared.
        /// </summary>
        private void OnEnter(object sender, EventArgs e)
        {
            if (Text != WatermarkString)
            {
                return;
            }

            Text = "";
            ForeColor = _defaultForeColor;
            // When UseSystemPasswordChar is true it takes precedence over PasswordChar.
            PasswordChar = '*';
            UseSystemPasswordChar = true;
        }
    }
}
