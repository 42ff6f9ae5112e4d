using System;
using System.Diagnostics;
using System.IO;
using Valdavio.WinApp.Core;
using Valdavio.WinApp.Properties;
using Xunit;

namespace Valdavio.Tests
{
    public class CoreTests
    {
        [Fact]
        public void CheckVersionPostsTheSavedLoginAndComparesVersions()
        {
            using (var server = new TestServer { Answer = "{\"auth\":\"1\",\"version_app\":\"9.5\"}" })
            {
                CoreObject.Instance.SaveAppConfiguration(new AppConfiguration { Login = "user", Password = "p&ss" });

                var res = CoreObject.Instance.AppUpdater.CheckVersion();

                Assert.Equal(Tuple.Create(true, true, 9.5, 1.0), res);
                Assert.Equal("POST /api/echo login=user&password=p%26ss", server.Requests[server.Requests.Count - 1]);
            }
        }

        [Fact]
        public void CheckVersionWithoutServiceFails()
        {
            Settings.Default["ServerUrl"] = "http://127.0.0.1:" + TestServer.FreePort() + "/";

            var ex = Assert.Throws<Exception>(() => CoreObject.Instance.AppUpdater.CheckVersion());

            Assert.Equal("Ошибка подключения к сервису", ex.Message);
        }

        [Fact]
        public void SavedConfigurationIsLoadedAtTheNextStart()
        {
            CoreObject.Instance.SaveAppConfiguration(new AppConfiguration { Login = "логин", Password = "secret" });

            var next = (CoreObject)Activator.CreateInstance(typeof(CoreObject), true);

            Assert.Equal("логин", next.AppConfiguration.Login);
            Assert.Equal("secret", next.AppConfiguration.Password);
            Assert.DoesNotContain("Login", File.ReadAllText(Path.Combine(next.StoragePath, "conf.dat")));
        }

        [Fact]
        public void UpdateDownloadsThePublishedProgramAndStartsTheRestartScript()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "cmd.exe"), "#!/bin/sh\necho \"$@\" > cmd.log\n");
            Process.Start("chmod", "+x " + Path.Combine(folder, "cmd.exe")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            string directory = Environment.CurrentDirectory;
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            Environment.CurrentDirectory = folder;

            try
            {
                using (var server = new TestServer { File = new byte[] { 1, 2, 3 } })
                {
                    CoreObject.Instance.AppUpdater.Update();

                    Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes("Valdavio_update.exe"));
                    Assert.Contains("ren \"%NewFileName%\" \"%FileName%\"", File.ReadAllText("restart.bat"));
                    Assert.True(TestServer.PumpUntil(() => File.Exists("cmd.log") && File.ReadAllText("cmd.log").Length > 0));
                    Assert.Equal("/c restart.bat\n", File.ReadAllText("cmd.log"));
                }
            }
            finally
            {
                Environment.CurrentDirectory = directory;
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
