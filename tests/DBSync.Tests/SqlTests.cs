/*
 * Tests SqlConn, SqlStmt and SqlHelper against the SQLite client file that "MainConnectionString"
 * names. xUnit builds a new instance for each test, so the constructor clears that file before
 * every test. Test parallelization is turned off for the assembly, so no two tests share the file
 * at once.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Threading;
using NorleRio;
using Xunit;
using static DBSync.Tests.ServerStandIn;

namespace DBSync.Tests
{
    /// <summary>The local database's connection and statements, and the SQL value lists, that the sync rests on.</summary>
    public class SqlTests
    {
        public SqlTests()
        {
            File.Delete(ClientDb);
        }

        [Fact]
        public void SqlStmt_BindsNamedParametersInStatementOrder_FetchesAnyNumberType()
        {
            SqlConn conn = new SqlConn("MainConnectionString");
            Assert.True(conn.dbConnect());
            SqlStmt sql = new SqlStmt(conn);
            sql.DoSQL("CREATE TABLE n (s SMALLINT, i INTEGER, t VARCHAR(10))");

            // The name/value pairs are given in a different order from the placeholders, so this
            // passes only if values are bound by the order of names in the statement. LastError
            // becomes the failure message.
            Assert.True(sql.DoSQL("INSERT INTO n (t, s, i) VALUES (@Text, @s, @i)", new ArrayList { "@i", 7, "@s", 3, "@Text", "x" }), sql.LastError);

            Assert.True(sql.DoSQL("SELECT s, i, t FROM n"));
            // SMALLINT must come back through ifetch as an int, and INTEGER through dfetch as a
            // double.
            Assert.Equal(3, sql.ifetch("s"));
            Assert.Equal(7.0, sql.dfetch("i"));
            Assert.Equal("x", sql.fetch("t"));
            conn.Close();
        }

        [Fact]
        public void SqlConn_FailedCommitIsRolledBackAndReported_StatementClosesItsOwnConnection()
        {
            SqlConn conn = new SqlConn("MainConnectionString");
            Assert.True(conn.dbConnect());
            SqlStmt sql = new SqlStmt(conn);
            sql.DoSQL("PRAGMA foreign_keys=ON");
            sql.DoSQL("CREATE TABLE p (id INTEGER PRIMARY KEY)");
            // The deferred foreign key lets the insert succeed and makes the commit fail, which is
            // what this test needs.
            sql.DoSQL("CREATE TABLE c (p INTEGER REFERENCES p(id) DEFERRABLE INITIALLY DEFERRED)");
            conn.StartTransaction();
            Assert.True(sql.DoSQL("INSERT INTO c VALUES (1)"));

            Assert.False(conn.EndTransaction());
            // After the failed commit the connection must still work outside a transaction.
            Assert.True(sql.DoSQL("INSERT INTO p VALUES (5)"));
            conn.Close();
            // "0,1" means the row in c was rolled back and the later row in p was kept.
            Assert.Equal("0,1", Convert.ToString(Sql(ClientDb, "SELECT (SELECT count(*) FROM c) || ',' || (SELECT count(*) FROM p)")));

            // A statement built from a connection-string name opens its own connection.
            // Close(false) is expected to drop it.
            SqlStmt own = new SqlStmt("MainConnectionString");
            Assert.True(own.DoSQL("SELECT 1 AS one"));
            own.Close(false);
            Assert.Null(own.dbConnection);
        }

        [Fact]
        public void SqlHelper_WritesDoublesWithPoint_NowForAccess()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 40.5 as "40,5", so the expected point shows that SqlHelper ignores the
            // thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                SqlHelper hlp = new SqlHelper(SqlHelper.dbType.Access);
                hlp.Add("speed", 40.5);
                hlp.AddNow("stamp");
                Assert.Equal("INSERT INTO t (speed, stamp) VALUES (40.5, NOW())", hlp.BuildInsert("INSERT INTO t"));
            }
            finally
            {
                // The culture is restored in finally so later tests on this thread are not
                // affected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
