using System;
using System.Windows.Forms;

namespace Valdavio.WinApp
{
    /// <summary>
    /// Точка входа приложения.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
