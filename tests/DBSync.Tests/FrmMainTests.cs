/*
 * Drives the main window without a server: it reads private controls and the timer through
 * ServerStandIn.Get and raises Leave through Raise, because tests cannot move focus. Each test
 * shows a new form inside a using block so that it is disposed. The On Timer test writes to the
 * executable's config file, so it saves the file's text first and puts it back in finally.
 */
using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static DBSync.Tests.ServerStandIn;

namespace DBSync.Tests
{
    /// <summary>The window's jobs that need no server: start, On Timer / Cancel, Start Time.</summary>
    public class FrmMainTests
    {
        [Fact]
        public void Start_ShowsIntervalAndStartTimeFromConfig()
        {
            using (frmMain form = new frmMain())
            {
                form.Show();
                // 45 and "06:30" must match the tests' config, which the form reads when it is
                // shown. The tick test in SyncTests also expects this 45-minute value.
                Assert.Equal(45m, Get<NumericUpDown>(form, "txtInterval").Value);
                Assert.Equal("06:30", Get<MaskedTextBox>(form, "txtStart").Text);
            }
        }

        [Fact]
        public void OnTimer_SavesSettingsAndArmsTimer_CancelDisarms()
        {
            string file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            // The whole file text is kept so that finally can restore it even if an assertion
            // fails.
            string saved = File.ReadAllText(file);
            try
            {
                using (frmMain form = new frmMain())
                {
                    form.Show();
                    // Setting the start 90 minutes ahead makes the timer's first interval the time
                    // left until then. HH:mm drops the seconds, so at 10:15:40 the start is
                    // "11:45" and the interval is 89 min 20 s, inside the range checked below.
                    string start = DateTime.Now.AddMinutes(90).ToString("HH:mm");
                    Get<NumericUpDown>(form, "txtInterval").Value = 30;
                    Get<MaskedTextBox>(form, "txtStart").Text = start;
                    Timer timer = Get<Timer>(form, "tmrMain");

                    Get<Button>(form, "btnMain").PerformClick();

                    // The config is opened again to read what the click saved to disk.
                    KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
                    Assert.Equal("30", settings["ServiceFrequency"].Value);
                    Assert.Equal(start, settings["ServiceStart"].Value);
                    Assert.True(timer.Enabled);
                    Assert.InRange(timer.Interval, 89 * 60 * 1000, 90 * 60 * 1000);
                    // Arming the timer is expected to swap the buttons: Cancel shows and On Timer
                    // hides.
                    Assert.True(Get<Button>(form, "btnCancel").Visible);
                    Assert.False(Get<Button>(form, "btnMain").Visible);

                    Get<Button>(form, "btnCancel").PerformClick();

                    // Cancel must stop the timer and re-enable the controls that arming locked.
                    Assert.False(timer.Enabled);
                    Assert.True(Get<Button>(form, "btnMain").Visible);
                    Assert.True(Get<Button>(form, "btnOnce").Enabled);
                    Assert.True(Get<MaskedTextBox>(form, "txtStart").Enabled);
                }
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void StartTime_IsRewrittenAsHHmmWhenLeft_UnparsableBecomesMidnight()
        {
            using (frmMain form = new frmMain())
            {
                form.Show();
                MaskedTextBox start = Get<MaskedTextBox>(form, "txtStart");
                start.Text = "0715";
                // OnLeave is invoked directly. "0715" is rewritten as "07:15", and "9961", which
                // has hour 99, is expected to fall back to "00:00".
                Raise(start, "OnLeave");
                Assert.Equal("07:15", start.Text);
                start.Text = "9961";
                Raise(start, "OnLeave");
                Assert.Equal("00:00", start.Text);
            }
        }
    }
}
