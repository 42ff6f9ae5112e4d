using System;
using System.Drawing;
using System.Windows.Forms;
using Valdavio.WinApp.Controls;
using Valdavio.WinApp.Core;
using Valdavio.WinApp.ToastNotification;

namespace Valdavio.WinApp
{
    /// <summary>
    /// Главное окно приложения.
    /// </summary>
    public class MainForm : Form
    {
        private const int TOAST_DURATION = 5000;
        private WatermarkTextBox _loginTextBox;
        private WatermarkMaskedTextBox _passwordTextBox;
        private Button _loginButton;
        private Button _closeButton;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _closeButton = new Button { Text = "×", Location = new Point(250, 5), Size = new Size(25, 25), FlatStyle = FlatStyle.Flat };
            _loginTextBox = new WatermarkTextBox { WatermarkString = "Логин", WatermarkColor = Color.Gray, Text = "Логин", ForeColor = Color.Gray, Location = new Point(40, 50), Width = 200 };
            _passwordTextBox = new WatermarkMaskedTextBox { WatermarkString = "Пароль", WatermarkColor = Color.Gray, Text = "Пароль", ForeColor = Color.Gray, Location = new Point(40, 85), Width = 200 };
            _loginButton = new Button { Text = "Войти", Location = new Point(40, 120), Width = 200 };
            _closeButton.Click += (sender, e) => Close();
            _loginButton.Click += OnLoginButtonClick;
            Controls.AddRange(new Control[] { _closeButton, _loginTextBox, _passwordTextBox, _loginButton });
            ActiveControl = _loginButton;
            Text = "Valdavio";
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(280, 170);
            MouseDown += OnMouseDown;
            Load += OnLoad;
            Shown += OnShown;
            FormClosed += OnFormClosed;
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, Win32.WM_NCLBUTTONDOWN, Win32.HTCAPTION, 0);
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            KeyHooker.PrintScreenBtnEvent += OnPrintScreen;
            KeyHooker.HookKeyboard();
        }

        private void OnShown(object sender, EventArgs e)
        {
            CheckVersion();
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            KeyHooker.PrintScreenBtnEvent -= OnPrintScreen;
            KeyHooker.UnHookKeyboard();
            CoreObject.Instance.Dispose();
        }

        private void OnPrintScreen(object sender, EventArgs e)
        {
            ShowToast("Нажата клавиша PrintScreen");
        }

        private void OnLoginButtonClick(object sender, EventArgs e)
        {
            CoreObject.Instance.SaveAppConfiguration(new AppConfiguration { Login = _loginTextBox.Text, Password = _passwordTextBox.Text });
            CheckVersion();
        }

        /// <summary>
        /// Проверяет вход и версию программы, предлагает обновление.
        /// </summary>
        private void CheckVersion()
        {
            try
            {
                var res = CoreObject.Instance.AppUpdater.CheckVersion();
                ShowToast(string.Format("{0}. Версия программы {1:0.0}, на сервере {2:0.0}.", res.Item1 ? "Вход выполнен" : "Вход не выполнен", res.Item4, res.Item3));

                if (res.Item2 && MessageBox.Show(string.Format("Доступна версия {0:0.0}. Обновить?", res.Item3), Text, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    CoreObject.Instance.AppUpdater.Update();
                }
            }
            catch (Exception ex)
            {
                ShowToast(ex.Message);
            }
        }

        private void ShowToast(string body)
        {
            new ToastNotification.ToastNotification(Text, body, TOAST_DURATION, AnimationMethod.Slide, AnimationDirection.Up).Show();
        }
    }
}
