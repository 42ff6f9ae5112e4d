using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using Valdavio.WinApp.Properties;

namespace Valdavio.WinApp.Core
{
    /// <summary>
    /// Класс AppUpdater
    /// </summary>
    public class AppUpdater
    {
        private readonly ApiClient _client;
        /// <summary>
        /// Batch script run after the download. It polls every second until Valdavio.exe is no
        /// longer running, then deletes itself and the old exe, renames the downloaded file into
        /// place and starts it. Codepage 65001 lets the console show the Cyrillic echo lines.
        /// </summary>
        private static readonly string RESTART_STRING = @"@echo off" + Environment.NewLine +
                                                        @"chcp 65001 >nul" + Environment.NewLine +
                                                        @"Set ""FileName=Valdavio.exe""" + Environment.NewLine +
                                                        @"Set ""NewFileName=Valdavio_update.exe""" + Environment.NewLine +
                                                        @"Set ""BatchFileName=restart.bat""" + Environment.NewLine +
                                                        @"Echo Идёт обновление программы Valdavio ..." + Environment.NewLine +
                                                        @"Echo Программа автоматически перезапустится." + Environment.NewLine +
                                                        ":loop" + Environment.NewLine +
                                                        @"tasklist /NH /FI ""imagename eq %FileName%"" 2>nul |find /i ""%FileName%"">nul" + Environment.NewLine +
                                                        @"If not errorlevel 1 (" + Environment.NewLine +
                                                        @"timeout 1 > NUL" + Environment.NewLine +
                                                        "goto loop" + Environment.NewLine +
                                                        ") Else (" + Environment.NewLine +
                                                        @"del ""%BatchFileName%""" + Environment.NewLine +
                                                        @"del ""%FileName%""" + Environment.NewLine +
                                                        @"ren ""%NewFileName%"" ""%FileName%""" + Environment.NewLine +
                                                        @"start """" ""%FileName%""" + Environment.NewLine +
                                                        "goto exitloop" + Environment.NewLine +
                                                        ")" + Environment.NewLine +
                                                        ":exitloop";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="client">Api клиент.</param>
        public AppUpdater(ApiClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Версия текущего приложения.
        /// </summary>
        public double CurrentAppVersion { get; private set; }

        /// <summary>
        /// Проверяет актульность версии программы.
        /// </summary>
        /// <returns>Tuple по порядку содержит данные: 
        /// 1.Аутентифицирован ли пользователь локально на клинте.
        /// 2.Есть ли обновление у приложение на сервере. 
        /// 3.Версия приложения на сервере.
        /// 4.Версия приложения на машине.</returns>
        public Tuple<bool, bool, double, double> CheckVersion()
        {
            // Any failure, including a missing key or an unparsable version, surfaces only as a
            // generic connection error. The original exception goes only to the console.
            try
            {
                bool isAuth = false;
                // A reply of "1" under the "auth" key means the user is authenticated. Any other
                // value leaves isAuth false.
                var res = _client.Echo();
                if (res["auth"] == "1")
                {
                    isAuth = true;
                }

                // Commas become dots so a value like "1,5" parses under the invariant culture.
                double appVersion = double.Parse(res["version_app"].Replace(',', '.'), CultureInfo.InvariantCulture);
                double currentAppVersion = GetCurrentAppVersion();
                // The comparison uses Version, not the doubles, because "1.10" as a double is 1.1
                // and would rank below 1.9. As a Version it ranks above. ToString(2) keeps only
                // Major.Minor.
                bool isNewVersion = Version.Parse(res["version_app"].Replace(',', '.')) > new Version(Assembly.GetExecutingAssembly().GetName().Version.ToString(2));
                CurrentAppVersion = currentAppVersion;
                return new Tuple<bool, bool, double, double>(isAuth, isNewVersion, appVersion, currentAppVersion);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw new Exception("Ошибка подключения к сервису");
            }
        }

        /// <summary>
        /// Обновляет приложение до актульной версии.
        /// </summary>
        public void Update()
        {
            // Order matters. The download must finish before the script starts, and the app must
            // exit so the script's wait loop ends and the exe can be replaced.
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    // Relative file names resolve against the current working directory, which
                    // must be where Valdavio.exe lives, because the script uses the same names.
                    webClient.DownloadFile(Settings.Default.ServerUrl + "lib/Valdavio.exe", "Valdavio_update.exe");
                    ExecuteCommand(RESTART_STRING);
                    Application.Exit();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            
        }

        /// <summary>
        /// Major 1 and Minor 5 give "1.5", which parses to 1.5 whatever the machine's locale.
        /// </summary>
        private double GetCurrentAppVersion()
        {
            var ver = Assembly.GetExecutingAssembly().GetName().Version;
            return double.Parse(string.Format("{0}.{1}", ver.Major, ver.Minor), CultureInfo.InvariantCulture);
        }

        private static void ExecuteCommand(string command)
        {
            // The script is written to the working directory and run through cmd without waiting
            // for it to finish.
            File.WriteAllText("restart.bat", command);
            Process.Start(new ProcessStartInfo("cmd.exe", "/c restart.bat"));
        }
    }
}
