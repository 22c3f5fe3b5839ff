using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static DBSync.Tests.ServerStandIn;

namespace DBSync.Tests
{
    /// <summary>One Time, On Timer's tick, Abort and the errors, against the DBSyncServ stand-in.</summary>
    public class SyncTests : IDisposable
    {
        /// <summary>
        /// This field is created anew for every test, so each test begins with a fresh server
        /// database and no client database.
        /// </summary>
        private readonly ServerStandIn server = new ServerStandIn();

        public void Dispose()
        {
            server.Dispose();
        }

        private static string Client(string statement)
        {
            return Convert.ToString(Sql(ClientDb, statement));
        }

        private static string Tables(string type)
        {
            // "sql IS NOT NULL" leaves out the indexes SQLite creates by itself for keys. Sorting
            // by name keeps the comma list stable.
            return Client("SELECT group_concat(name) FROM (SELECT name FROM sqlite_master WHERE type='" + type + "' AND sql IS NOT NULL ORDER BY name)");
        }

        /// <summary>
        /// Settings are loaded the same way the form loads them. The returned synchronizer still
        /// holds its Error text after Disconnect.
        /// </summary>
        private static Synchronizer Synchronize(Action<Synchronizer> before, ToolStripStatusLabel lbl = null)
        {
            Settings app = new Settings();
            app.LoadSettings();
            Synchronizer sync = new Synchronizer(ref app);
            Assert.True(sync.Connect());
            Assert.True(sync.ServerConnectionReady());
            before(sync);
            sync.DatabaseSynchronize(lbl ?? new ToolStripStatusLabel());
            sync.Disconnect();
            return sync;
        }

        [Fact]
        public void OneTime_FillsEmptyDatabase_TablesIndexesAndRows()
        {
            // The window opens a minute early so that the stored start and stop times fall inside
            // it.
            DateTime started = DateTime.Now.AddMinutes(-1);
            List<string> status = new List<string>();
            using (frmMain form = new frmMain())
            {
                form.Show();
                // Every status text is recorded, because the per-table count shows only briefly.
                Get<ToolStripStatusLabel>(form, "lblStatus").TextChanged += delegate(object sender, EventArgs e) { status.Add(((ToolStripItem)sender).Text); };
                Get<Button>(form, "btnOnce").PerformClick();
            }

            Assert.Equal("driver,route,stop", Tables("table"));
            // The table is expected to keep the server's column definitions, IDENTITY included.
            Assert.Contains("[id] INTEGER IDENTITY(1, 1) CONSTRAINT PK_route PRIMARY KEY, [date] DATETIME, [name] VARCHAR(40) NOT NULL", Client("SELECT sql FROM sqlite_master WHERE name='route'"));
            Assert.Equal("ix_driver_name,ix_route_date,ix_stop_route_seq", Tables("index"));
            Assert.Equal("([route_id],[seq])", Client("SELECT substr(sql, instr(sql, '(')) FROM sqlite_master WHERE name='ix_stop_route_seq'"));
            const string rows = "SELECT group_concat(quote(id)||quote(date)||quote(name)||quote(code)||quote(distance)||quote(toll)||quote(speed)||quote(active), ';') FROM route";
            // Rows are compared with quote on each column, so types and NULLs must match as well
            // as text.
            Assert.Equal(Convert.ToString(Sql(ServerDb, rows)), Client(rows));
            Assert.Equal("120", Client("SELECT count(*) FROM route"));
            // quote doubles the apostrophe in O'Neil. Bob's licence and photo must arrive as NULL.
            Assert.Equal("'Ann O''Neil''L0000001'NULL;'Bob'NULLNULL", Client("SELECT group_concat(quote(name)||quote(licence)||quote(photo), ';') FROM driver"));
            Assert.Contains(status, s => s.EndsWith(" Table route recs 120"));
            KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
            Assert.InRange(DateTime.Parse(settings["PreviousStart"].Value), started, DateTime.Now);
            Assert.InRange(DateTime.Parse(settings["PreviousStop"].Value), started, DateTime.Now);
        }

        [Fact]
        public void OneTimeAgain_UpdatesChangedRows_InsertsNewOnes_AddsColumnsAndIndexes()
        {
            using (frmMain form = new frmMain())
            {
                form.Show();
                Get<Button>(form, "btnOnce").PerformClick();
                // These server changes after the first run cover a new column, a new index,
                // changed rows and a new row.
                Sql(ServerDb, "ALTER TABLE route ADD COLUMN note VARCHAR(20)");
                Sql(ServerDb, "CREATE INDEX ix_route_name ON route (name)");
                Sql(ServerDb, "UPDATE route SET name='Changed', note='late' WHERE id=115");
                Sql(ServerDb, "UPDATE route SET name='Too old' WHERE id=109");
                Sql(ServerDb, "INSERT INTO route (id, date, name) VALUES (121, '2026-06-01 00:00:00', 'New')");
                Get<Button>(form, "btnOnce").PerformClick();
            }

            Assert.Equal("'Changed''late'", Client("SELECT quote(name)||quote(note) FROM route WHERE id=115"));
            Assert.Equal("'New'", Client("SELECT quote(name) FROM route WHERE id=121"));
            // The change to row 109 is expected not to reach the client, unlike the change to row
            // 115.
            Assert.Equal("'Route 109'", Client("SELECT quote(name) FROM route WHERE id=109"));
            Assert.Equal("121", Client("SELECT count(*) FROM route"));
            Assert.Equal("([name])", Client("SELECT substr(sql, instr(sql, '(')) FROM sqlite_master WHERE name='ix_route_name'"));
        }

        [Fact]
        public void Errors_ShownAndAppendedToErrorTxt_ServerDown_DatabaseUnreachable()
        {
            // Deleting the file first lets StartsWith check this run's header.
            File.Delete("Error.txt");
            using (frmMain form = new frmMain())
            {
                form.Show();
                Get<Button>(form, "btnOnce").PerformClick();
                Get<Button>(form, "btnOnce").PerformClick();
                // driver has a primary key and no identity column: its rows are inserted again and fail
                Assert.Contains("Error × 2 during Table Data sync. on \"driver\"", Get<TextBox>(form, "txtError").Text);
                Assert.True(Get<TextBox>(form, "txtError").Visible);
            }
            string errors = File.ReadAllText("Error.txt");
            Assert.StartsWith("== Errors for Sync. Run ending on ", errors);
            Assert.Contains("Error × 2 during Table Data sync. on \"driver\"", errors);
            // The indexes made in the first run must not cause errors when the second run meets
            // them.
            Assert.DoesNotContain("Index", errors);

            // With the server stopped, the local Connect still succeeds and only the server check
            // fails.
            server.Dispose();
            Settings app = new Settings();
            app.LoadSettings();
            Synchronizer sync = new Synchronizer(ref app);
            Assert.True(sync.Connect());
            Assert.False(sync.ServerConnectionReady());
            sync.Disconnect();

            File.Delete(ClientDb);
            // A directory at the database path makes opening the local database fail, so Connect
            // returns false.
            Directory.CreateDirectory(ClientDb);
            try
            {
                Assert.False(new Synchronizer(ref app).Connect());
            }
            finally
            {
                Directory.Delete(ClientDb);
            }
        }

        [Fact]
        public void Abort_SetFromUpdateStatus_EndsRunAfterCurrentTable()
        {
            // AbortIt is set at the first status update. The run is expected to stop after driver,
            // the first table, which keeps its 2 rows.
            Synchronize(sync => sync.UpdateStatus = () => sync.AbortIt = true);

            Assert.Equal("driver", Tables("table"));
            Assert.Equal("2", Client("SELECT count(*) FROM driver"));
        }

        [Fact]
        public void DataErrors_CountedOverAllBatches_ServerDropWhilePagingReported()
        {
            // rows 1 to 3 of route, in the first of its batches of 50, fail on the client
            Sql(ClientDb, "CREATE TABLE route (id INTEGER PRIMARY KEY CHECK (id > 3), date DATETIME, name VARCHAR(40), code CHAR(4), distance DECIMAL(8,2), toll MONEY, speed FLOAT, active BIT)");
            ToolStripStatusLabel lbl = new ToolStripStatusLabel();
            // At "recs 100", after two batches of 50, the server is stopped, so fetching the third
            // batch fails.
            lbl.TextChanged += delegate { if (lbl.Text.EndsWith(" Table route recs 100")) server.Dispose(); };

            string errors = Synchronize(sync => { }, lbl).Error.ToString();

            Assert.Contains("Error × 3 during Table Data sync. on \"route\"", errors);
            Assert.Contains("Error during Server fetch of Table Data on \"route\"", errors);
            // 97 is the 100 rows fetched minus rows 1 to 3, which the CHECK rejected.
            Assert.Equal("97", Client("SELECT count(*) FROM route"));
        }

        [Fact]
        public void OnTimerTick_RunsQuietSync_ThenRearmsAtServiceFrequency()
        {
            using (frmMain form = new frmMain())
            {
                form.Show();
                Timer timer = Get<Timer>(form, "tmrMain");
                // Invoking OnTick stands in for the timer firing. Afterwards the timer must be
                // re-armed at ServiceFrequency: 45 minutes is 2,700,000 ms.
                Raise(timer, "OnTick");

                Assert.Equal("120", Client("SELECT count(*) FROM route"));
                Assert.True(timer.Enabled);
                Assert.Equal(45 * 60 * 1000, timer.Interval);
            }
        }
    }
}
