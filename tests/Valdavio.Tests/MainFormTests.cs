using System;
using System.Linq;
using System.Windows.Forms;
using Valdavio.WinApp;
using Valdavio.WinApp.Controls;
using Valdavio.WinApp.Core;
using Xunit;

namespace Valdavio.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void LoginIsSavedAndSentWithTheNextCheck()
        {
            using (var server = new TestServer())
            using (var form = new MainForm())
            {
                form.Show();
                Assert.True(TestServer.PumpUntil(() => server.Requests.Count == 1));
                var login = form.Controls.OfType<WatermarkTextBox>().Single();
                var password = form.Controls.OfType<WatermarkMaskedTextBox>().Single();

                login.Focus();
                login.Text = "demo";
                password.Focus();
                password.Text = "secret";
                form.Controls.OfType<Button>().Single(button => button.Text == "Войти").PerformClick();

                Assert.Equal("POST /api/echo login=demo&password=secret", server.Requests.Last());
                var next = (CoreObject)Activator.CreateInstance(typeof(CoreObject), true);
                Assert.Equal("demo", next.AppConfiguration.Login);
                Assert.Equal("secret", next.AppConfiguration.Password);
            }
        }

        [Fact]
        public void WatermarksGiveWayToTypedText()
        {
            using (var server = new TestServer())
            using (var form = new MainForm())
            {
                form.Show();
                var login = form.Controls.OfType<WatermarkTextBox>().Single();
                var password = form.Controls.OfType<WatermarkMaskedTextBox>().Single();
                var button = form.Controls.OfType<Button>().Single(b => b.Text == "Войти");
                Assert.Equal("Логин", login.Text);
                Assert.Equal("Пароль", password.Text);

                login.Focus();
                Assert.Equal("", login.Text);
                password.Focus();
                Assert.Equal("Логин", login.Text);
                Assert.Equal(login.WatermarkColor, login.ForeColor);
                Assert.Equal("", password.Text);
                Assert.True(password.UseSystemPasswordChar);
                password.Text = "secret";
                button.Focus();
                Assert.Equal("secret", password.Text);
                password.Focus();
                password.Text = "";
                button.Focus();
                Assert.Equal("Пароль", password.Text);
                Assert.False(password.UseSystemPasswordChar);
            }
        }
    }
}
