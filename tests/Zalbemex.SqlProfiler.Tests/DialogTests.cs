/*
 * Checks two dialogs of the common library by showing each modally and answering it from inside
 * its own message loop through Answer. The answer reads the dialog's caption and text, then
 * presses a button or sends Escape. The test then compares what was seen and the DialogResult
 * returned.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalbemex.SqlProfiler.Common;

namespace Zalbemex.SqlProfiler.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Runs answer on the dialog that show opens, from a timer of the dialog's own message loop.
        /// </summary>
        static DialogResult Answer<T>(Func<DialogResult> show, Action<T> answer) where T : Form
        {
            // The timer ticks on this thread while show's modal loop is pumping, so the dialog is
            // found and answered without a second thread.
            Exception failure = null;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // Ticks that come before the dialog is visible find nothing and wait for the
                    // next one.
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    // Stopped before answering, so a later tick cannot answer the same dialog
                    // again while it closes.
                    timer.Stop();
                    try
                    {
                        answer(dialog);
                    }
                    catch (Exception e)
                    {
                        // A failure closes the dialog, so that the test ends.
                        failure = e;
                        dialog.DialogResult = DialogResult.Abort;
                    }
                };
                timer.Start();
                DialogResult result = show();
                // An exception from the answer is rethrown here, after the modal loop has
                // returned, so the test fails with it.
                if (failure != null) throw failure;
                return result;
            }
        }

        [Fact]
        public void HintFormShowsCaptionAndTextAndItsCloseButtonEndsItWithOK()
        {
            using (HintForm hint = new HintForm("Hint", "line 1\r\nline 2"))
            {
                string seen = null;
                DialogResult result = Answer<HintForm>(hint.ShowDialog, dialog =>
                {
                    seen = dialog.Text + "|" + dialog.Controls["tbText"].Text;
                    ((Button)dialog.Controls["btnClose"]).PerformClick();
                });
                Assert.Equal("Hint|line 1\r\nline 2", seen);
                Assert.Equal(DialogResult.OK, result);
            }
        }

        [Fact]
        public void YesNoDialogAnswersYesAndEscForNoWithTheFocusOnNo()
        {
            string seen = null;
            Assert.Equal(DialogResult.Yes, Answer<YesNoDialog>(() => YesNoDialog.Show("Save", "Save the trace?"), dialog =>
            {
                seen = dialog.Text + "|" + dialog.Controls["lblText"].Text;
                ((Button)dialog.Controls["btnYes"]).PerformClick();
            }));
            Assert.Equal("Save|Save the trace?", seen);
            Assert.Equal(DialogResult.No, Answer<YesNoDialog>(() => YesNoDialog.Show("Save", "Save the trace?"), dialog =>
            {
                // The key as the message loop hands it on (Mono's SendKeys does not reach Xvfb).
                Control focused = dialog.ActiveControl;
                Assert.Equal("btnNo", focused.Name);
                // The key-down message built for the focused No button goes through
                // PreProcessMessage, where the dialog's own key handling can take Escape.
                Message escape = Message.Create(focused.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
                focused.PreProcessMessage(ref escape);
            }));
        }
    }
}
