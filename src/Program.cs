using System;
using System.Reflection;
using System.Windows.Forms;

namespace DBSync {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // Subscribed before the form runs, so the handler is already in place for the first
            // GetSchema call.
            AppDomain.CurrentDomain.ResourceResolve += OdbcMetaData;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }

        /// <summary>
        /// Hands Mono, whose System.Data lacks it, the ODBC metadata that OdbcConnection.GetSchema reads.
        /// </summary>
        internal static Assembly OdbcMetaData(object sender, ResolveEventArgs args) {
            // Any other name gets null, which leaves that lookup unchanged.
            return args.Name == "System.Data.Odbc.OdbcMetaData.xml" ? typeof(Program).Assembly : null;
        }
    }
}
