/*
 * Tests three hosted controls of the library: the splash screen running on a thread of its own,
 * ToolStripControlView linking the control it wraps, and the perfmon problem page with its restart
 * handler and availability check. The splash test reaches across threads through Invoke and waits
 * by polling, since the splash opens, fades and closes on its own thread. Private and protected
 * members are reached by reflection.
 */
using System;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zalbemex.SqlProfiler.Controls;
using Zalbemex.SqlProfiler.Controls.Plugins;

namespace Zalbemex.SqlProfiler.Tests
{
    public class HostedControlTests
    {
        /// <summary>
        /// Polls the open forms every 10 ms, up to 500 times or about five seconds, for a splash
        /// screen meeting the condition, and throws when none does.
        /// </summary>
        static SplashScreen WaitForSplash(Func<SplashScreen, bool> condition)
        {
            for (int i = 0; i < 500; i++)
            {
                foreach (Form form in Application.OpenForms)
                {
                    SplashScreen splash = form as SplashScreen;
                    if (splash != null && condition(splash)) return splash;
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("no splash screen");
        }

        /// <summary>
        /// Uses the same budget, but returns quietly on timeout, leaving the assert that follows to
        /// report the failure.
        /// </summary>
        static void WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++) Thread.Sleep(10);
        }

        [Fact]
        public void SplashScreenFadesInOnItsOwnThreadWithTheStatusTextAndFadesOutWhenClosed()
        {
            SplashScreen.StatusText = "Loading plug-ins";
            SplashScreen.ShowAsyncSplash(0, 0.25, 10);
            // Opacity reaching 1 means the fade-in has finished.
            SplashScreen shown = WaitForSplash(s => s.Opacity >= 1);
            // Invoke runs the lambda on the thread that made the splash, so its thread id must
            // differ from the test's.
            int thread = (int)shown.Invoke(new Func<int>(() => Thread.CurrentThread.ManagedThreadId));
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, thread);
            Assert.False(SplashScreen.IsKeyPressed);

            shown.Invoke((MethodInvoker)delegate
            {
                // OnKeyPress is protected, so it is called by reflection on the splash's own
                // thread; afterwards IsKeyPressed reads true.
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(shown, new object[] { new KeyPressEventArgs('x') });
                using (Bitmap shot = PaintedControlTests.Render(shown))
                {
                    // The status text is drawn in blue shades, centred, 30 pixels above the bottom.
                    bool text = false;
                    // Scans the row 22 pixels above the bottom for any pixel whose blue exceeds
                    // its red by more than 40, which marks the blue status text.
                    for (int x = 200; x < 370; x++)
                        text |= shot.GetPixel(x, shown.ClientSize.Height - 22).B > shot.GetPixel(x, shown.ClientSize.Height - 22).R + 40;
                    Assert.True(text);
                }
            });
            Assert.True(SplashScreen.IsKeyPressed);

            SplashScreen.CloseAsyncSplash();
            // An opacity below 1 after the close shows the fade-out has begun; the wait after it
            // covers the form's disposal.
            WaitForSplash(s => s == shown && s.Opacity < 1);
            WaitUntil(() => shown.IsDisposed);
            Assert.True(shown.IsDisposed);

            // A close asked for before the splash thread has made its form closes it all the same.
            SplashScreen.ShowAsyncSplash(0, 0.25, 10);
            SplashScreen.CloseAsyncSplash();
            // The private static field holds the form that the splash thread made; the wait covers
            // the time the thread takes to make it.
            FieldInfo made = typeof(SplashScreen).GetField("splashScreen", BindingFlags.NonPublic | BindingFlags.Static);
            WaitUntil(() => made.GetValue(null) != null);
            SplashScreen early = (SplashScreen)made.GetValue(null);
            WaitUntil(() => early.IsDisposed);
            Assert.True(early.IsDisposed);
        }

        class HostedControl : UserControl
        {
            public ToolStripControlView ToolStripHost { get; set; }
        }

        [Fact]
        public void ToolStripControlViewHandsItselfToTheControlAndKnowsItsDropDown()
        {
            HostedControl control = new HostedControl();
            ToolStripControlView view = new ToolStripControlView(control);
            // Wrapping the control sets its ToolStripHost to the view.
            Assert.Same(view, control.ToolStripHost);
            Assert.Same(control, view.Control);
            // A control without the property is hosted all the same.
            Assert.IsType<UserControl>(new ToolStripControlView(new UserControl()).Control);

            ToolStripDropDown dropDown = new ToolStripDropDown();
            dropDown.Items.Add(view);
            Assert.Same(dropDown, view.DropDownOwner);
            ToolStrip strip = new ToolStrip();
            strip.Items.Add(view);
            // Adding the view to a ToolStrip takes it out of the drop-down, after which
            // DropDownOwner gives null.
            Assert.Null(view.DropDownOwner);
        }

        [Fact]
        public void PerfmonPageRestartButtonRunsTheCallersHandler()
        {
            int restarts = 0;
            using (Form form = new Form())
            {
                Page_PerfmonProblem page = new Page_PerfmonProblem(delegate { restarts++; });
                form.Controls.Add(page);
                form.Show();
                Button restart = (Button)page.Controls["btnRestart"];
                Assert.Equal("Restart plugin", restart.Text);
                // PerformClick must run the delegate given to the page exactly once.
                restart.PerformClick();
            }
            Assert.Equal(1, restarts);
        }

        [Fact]
        public void PerfmonStatisticIsUnavailableOnAnyError()
        {
            // Neither connection has a connection string, so neither can open; the check must
            // answer false instead of throwing.
            Assert.False(Page_PerfmonProblem.IsPerfmonStatisticAvailable(new OdbcConnection()));
            Assert.False(Page_PerfmonProblem.IsPerfmonStatisticAvailable(new SqlConnection()));
        }
    }
}
