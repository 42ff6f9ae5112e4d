using System.Linq;
using System.Windows.Forms;
using Valdavio.WinApp.ToastNotification;
using Xunit;

namespace Valdavio.Tests
{
    public class ToastTests
    {
        [Fact]
        public void ToastShowsAtTheBottomRightAndClosesItself()
        {
            var toast = new ToastNotification("Заголовок", "Текст", 300, AnimationMethod.Slide, AnimationDirection.Up);

            toast.Show();

            var workingArea = Screen.PrimaryScreen.WorkingArea;
            Assert.True(toast.Visible);
            Assert.Equal(workingArea.Right, toast.Right);
            Assert.Equal(workingArea.Bottom, toast.Bottom);
            Assert.Equal(new[] { "Заголовок", "Текст" }, toast.Controls.OfType<Label>().Select(label => label.Text));
            Assert.True(TestServer.PumpUntil(() => toast.IsDisposed));
        }
    }
}
