using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Valdavio.WinApp.Controls
{
    /// <summary>
    /// Textbox с вотермарком.
    /// </summary>
    public class WatermarkTextBox : TextBox
    {
        /// <summary>
        /// Color captured at construction, before the watermark color is applied, and restored when
        /// the user starts typing.
        /// </summary>
        private Color _defaultForeColor;

        public WatermarkTextBox()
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
        /// When focus leaves an empty box, the watermark text is shown in the watermark color.
        /// </summary>
        private void OnLeave(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                return;
            }

            Text = WatermarkString;
            ForeColor = WatermarkColor;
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
        }
    }
}
