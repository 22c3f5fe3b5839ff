using System;
using System.Windows.Forms;
using System.Data;

namespace DBSync
{
	public partial class frmMain : Form
	{
		public frmMain()
		{
			InitializeComponent();
		}

		private Settings App;
		private Synchronizer Main;

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// The designer's 10 seconds is replaced here. btnMain_Click sets the real first delay
			// before the timer is enabled.
			tmrMain.Interval = 1000 * 60 * 60; 	// one hour
			App = new Settings();
			App.LoadSettings();
			txtInterval.Value = App.ServiceFrequency;
			txtStart.Text = App.ServiceStart.ToString(Common.TIME);
		}

		private void btnMain_Click(object sender, System.EventArgs e)
		{
			// Begin the scheduled process
			lblStatus.Text = "Waiting ...";
			ErrorStatus(false);
			btnMain.Enabled = false;
			btnOnce.Enabled = false;
			txtInterval.Enabled = false;
			txtStart.Enabled = false;
			// NumericUpDown.Value is decimal, and the setting is stored as an int.
			App.ServiceFrequency = (int)Math.Round(txtInterval.Value);
			App.ServiceStart = Common.StrToDate(txtStart.Text, Common.TIME);
			App.SaveSettings();

			// The floor of 1 keeps the interval positive when the start time rounds to 0 minutes
			// away. Example: now 05:00, start 06:30 gives 90 minutes, which is 5,400,000 ms.
			tmrMain.Interval = Math.Max(1, MinutesFromNow(App.ServiceStart)) * 60 * 1000;	// start time is set at first
			tmrMain.Enabled = true;
			// tmrMain will fire the next interval at the right time
			btnMain.Visible = false;
			btnCancel.Visible = true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// cancel the scheduled process
			lblStatus.Text = "Ready ...";
			ErrorStatus(false);
			btnCancel.Visible = false;
			btnMain.Visible = true;
			tmrMain.Enabled = false;
			txtInterval.Enabled = true;
			txtStart.Enabled = true;
			btnMain.Enabled = true;
			btnOnce.Enabled = true;
		}

		private void btnOnce_Click(object sender, System.EventArgs e)
		{
			lblStatus.Text = "Synchronizing ...";
			ErrorStatus(false);
			btnMain.Enabled = false;
			btnOnce.Enabled = false;
			btnExit.Enabled = false;
			// The sync runs on the UI thread, so the buttons come back only after it returns.
			Synchronize(false);
			
			btnMain.Enabled = true;
			btnOnce.Enabled = true;
			btnExit.Enabled = true;
			lblStatus.Text = "Ready ...";
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void txtStart_Leave(object sender, System.EventArgs e)
		{
			// make sure it is formatted correctly
			DateTime start = Common.StrToDate(txtStart.Text, Common.TIME);
			txtStart.Text = start.ToString(Common.TIME);
		}

		/// <summary>
		/// The timer is disabled first because UpdateStatus calls DoEvents, which could otherwise
		/// deliver a second Tick during the run. Cancel and Exit are off for the same span.
		/// </summary>
		private void tmrMain_Tick(object sender, System.EventArgs e)
		{
			// The timer is fired
			tmrMain.Enabled = false;
			btnCancel.Enabled = false;
			btnExit.Enabled = false;
			Synchronize(true);
			btnCancel.Enabled = true;
			btnExit.Enabled = true;
			// ServiceFrequency is multiplied as minutes here. For example, 45 gives 2,700,000 ms.
			tmrMain.Interval = App.ServiceFrequency * 60 * 1000;	// Next time Timer is fired it is every selected minutes
			tmrMain.Enabled = true;
		}

		/// <summary>
		/// Only the time of day is used. A time already passed today moves to tomorrow: now 23:00
		/// and 06:30 gives 450 minutes.
		/// </summary>
		private int MinutesFromNow(DateTime time)
		{
			// Assumes time contains a Date value that may be any date but contains the time we want
			int min;
			DateTime now = System.DateTime.Now;
			DateTime tod = DateTime.Today.Add(time.TimeOfDay);
			// A time equal to now counts as today, giving 0 minutes.
			if (tod < now)
			{
				tod = tod.AddDays(1);	// The time has already passed today
			}
			min = (int)Math.Round(tod.Subtract(now).TotalMinutes);
			return min;
		}

		private void Synchronize(bool quiet)
		{
		// Performs the actual synchronization
		// If quiet is False then display error messages else run quietly
			Refresh();
			App.RecordTime(true);	// record start time
			// A new Synchronizer is made for each run. Between runs Main is null, so Abort and
			// UpdateStatus do nothing.
			Main = new Synchronizer(ref App);
			if (Main.Connect())
			{
				lblStatus.Text = "Synchronizing ...";
				Cursor = Cursors.WaitCursor;
				Refresh();
				if (Main.ServerConnectionReady())
				{
					Main.UpdateStatus = new Synchronizer.UpdateStatusMethod(UpdateStatus);	// Set up callback (delegate)
					Main.DatabaseSynchronize(lblStatus);
				}
				else if (!quiet)
				{
					MessageBox.Show("Unable to connect to the Server's WebService.  Please correct in the configuration.", "Server Connection Error ...", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				Main.Disconnect();
				lblStatus.Text = "Done ...";
				Cursor = Cursors.Default;
			}
			else if (!quiet)
			{
				MessageBox.Show("Unable to connect to the local (client) database.  Please correct in the configuration.", "Database Connection Error ...", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			App.RecordTime(false);	// record end time
			
			if (Main.Error.Length > 0)
			{
				Main.Error.Replace("\r\n", "\n");
				Main.Error.Insert(0, "== Errors for Sync. Run ending on " + Common.TimeStamp() + " ==\n");
				string Message = Main.Error.ToString();
				// Make sure we split on only LF because Word Pad requires LF only for new line
				string[] lines = Message.Split('\n');
				Common.TextFileExport("Error.txt", lines);
			}
			Main = null;
			Refresh();
		}

		private void ErrorStatus(bool visible)
		{
			lblError.Visible = visible;
			txtError.Visible = visible;
		}

		private void UpdateStatus()
		{
			// called by synchronizer to show updated errors
			if (Main != null)
			{
				txtError.Text = Main.Error.ToString();
				if (Main.Error.Length > 0)
				{
					ErrorStatus(true);
				}
				else
				{
					ErrorStatus(false);
				}
				Refresh();
				// DoEvents is what lets an Abort click be handled while the sync is still running
				// on this thread.
				Application.DoEvents();	// to not have the User feel the system is hung up
			}
		}

		private void btnAbort_Click(object sender, System.EventArgs e)
		{
			if (Main != null)
			{
				// This only sets a flag. The run stops when the Synchronizer next checks it.
				Main.AbortIt = true;
			}
		}
	}
}
