using System;
using System.Configuration;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DBSync.Tests
{
    /// <summary>
    /// Runs the DBSyncServ stand-in on the port of the tests' config, over a fresh copy of its sample database,
    /// and starts each test from an empty local database.
    /// </summary>
    public sealed class ServerStandIn : IDisposable
    {
        public const string ServerDb = "server-test.db";
        public const string ClientDb = "client-test.db";
        private readonly Process process;

        static ServerStandIn()
        {
            // Registered once per test domain, before any test runs.
            AppDomain.CurrentDomain.ResourceResolve += Program.OdbcMetaData;
            // The first web-service proxy loads System.Web, whose configuration system then takes over. In DBSync.exe
            // it still reads DBSync.exe.config; in the test host's domain, which has no entry assembly, it reads only
            // machine.config. Give the domain back the configuration system that reads the tests' config.
            FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object tests = system.GetValue(null);
            // The empty URL only serves to trigger the proxy's load. WebService swallows the
            // failed URL.
            new WebService("");
            system.SetValue(null, tests);
        }

        public ServerStandIn()
        {
            File.Delete(ServerDb);
            File.Delete(ClientDb);
            // Port 8089 must match the server URL in the tests' config.
            ProcessStartInfo info = new ProcessStartInfo("python3", "DBSyncServ/server.py --port 8089 --db " + ServerDb);
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            // Both pipes are drained in the background so the child process never blocks on a full
            // pipe.
            process.ErrorDataReceived += delegate { };
            process.BeginErrorReadLine();
            process.OutputDataReceived += delegate { };
            process.BeginOutputReadLine();
            // Polls the port up to 100 times at 100 ms, which is about 10 seconds, before giving
            // up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 8089).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("The DBSyncServ stand-in did not start");
        }

        public void Dispose()
        {
            // The HasExited check makes a second Dispose harmless, because some tests stop the
            // server early. Waiting for exit frees the port for the next test.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }

        /// <summary>Runs one statement on a SQLite file through ODBC and returns its first value.</summary>
        public static object Sql(string database, string statement)
        {
            using (OdbcConnection conn = new OdbcConnection("Driver=SQLite3;Database=" + database))
            {
                conn.Open();
                return new OdbcCommand(statement, conn).ExecuteScalar();
            }
        }

        /// <summary>Reads a private field of the form: its controls and its timer.</summary>
        public static T Get<T>(frmMain form, string name)
        {
            // An unknown name makes GetField return null, so the call fails with
            // NullReferenceException.
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Raises an event of a control or component the way Windows Forms does, through its On... method.</summary>
        public static void Raise(object target, string method)
        {
            // Only On... methods taking a single EventArgs argument fit this call.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { EventArgs.Empty });
        }
    }
}
