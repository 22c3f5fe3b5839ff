/*
 * Wraps one ODBC connection together with an optional open transaction and a list of the
 * statements that run on it. The connection is opened lazily by dbConnect, which looks up a
 * connection string in the application config by exact name or, failing that, by partial name.
 * Statements register through AddStmt and unregister through RemoveStmt. Close commits any open
 * transaction, closes every registered statement, then disposes the connection. Most failures are
 * written to Mess when it is set rather than thrown, and surface as false or empty results; the
 * schema helpers query the connection's ODBC schema collections.
 */
using System.Data.Odbc;
using System.Data;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;

namespace NorleRio
{
    public class SqlConn
    {
        /// <summary>
        /// Null until dbConnect creates it or the OdbcConnection constructor supplies it; Close
        /// sets it back to null.
        /// </summary>
        private OdbcConnection connDb;
        /// <summary>
        /// Non-null only between StartTransaction and EndTransaction; statements read it through
        /// GetTransaction to enlist their commands.
        /// </summary>
        private OdbcTransaction trans;
        public MessLog Mess;
        /// <summary>
        /// Slots freed by RemoveStmt are set to null rather than removed, and AddStmt refills them,
        /// so the list may hold nulls.
        /// </summary>
        private List<SqlStmt> stmts = new List<SqlStmt>();

        /// <summary>
        /// Resolved connection string; once non-empty, dbConnect with an empty argument reuses it
        /// instead of reading the config again.
        /// </summary>
        public string ConnectionData = "";
        /// <summary>
        /// Config entry name from the constructor, used when dbConnect is given an empty string and
        /// nothing is cached yet.
        /// </summary>
        private string ConfigStr = "";

        public SqlConn(string connStr)
        {
            ConfigStr = connStr;
        }

        public OdbcConnection dbConnection
        {
            get { return connDb; }
        }

        /// <summary>
        ///   Commits any open transaction and begins a new ODBC transaction
        /// </summary>
        public void StartTransaction()
        {
            // Committing first means a repeated StartTransaction never leaves an earlier
            // transaction open; its work is committed, not discarded.
            EndTransaction();
            if (connDb != null)
            {
                try
                {
                    // Fails if the connection is not open; trans then stays null and the error
                    // only reaches Mess.
                    trans = connDb.BeginTransaction();
                }
                catch (System.Exception ex)
                {
                    if (Mess != null)
                    {
                        Mess.Flush("StartTransaction: " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        ///   Commits the ODBC Transaction; rolls it back and returns false when the commit fails
        /// </summary>
        public bool EndTransaction()
        {
            // Also true when no transaction was open.
            bool committed = true;
            if (trans != null)
            {
                try
                {
                    trans.Commit();
                }
                catch (System.Exception ex)
                {
                    committed = false;
                    if (Mess != null)
                    {
                        Mess.Flush("EndTransaction: " + ex.Message);
                    }
                    try
                    {
                        // A failed rollback is ignored because the transaction is dropped below
                        // either way.
                        trans.Rollback();
                    }
                    catch
                    {
                    }
                }
                // Cleared on success and failure alike, so InTransaction reports false afterwards.
                trans = null;
            }
            return (committed);
        }

        public bool InTransaction()
        {
            return (trans != null);
        }

        public OdbcTransaction GetTransaction()
        {
            return (trans);
        }


        public void AddStmt(SqlStmt stmt)
        {
            bool e = false;
            // Fills the first null slot, e.g. [a, null, c] plus d becomes [a, d, c]; otherwise
            // appends.
            for (int i = 0; i < stmts.Count; i++)
            {
                if (stmts[i] == null)
                {
                    stmts[i] = stmt;
                    e = true;
                    break;
                }
            }
            if (!e)
            {
                stmts.Add(stmt);
            }
        }

        public void RemoveStmt(SqlStmt stmt)
        {
            for (int i = 0; i < stmts.Count; i++)
            {
                // Compares references and clears only the first matching slot.
                if (stmts[i] == stmt)
                {
                    stmts[i] = null;
                    return;
                }
            }
        }

        public bool dbConnect(string configString)
        {
            if (connDb == null)
            {
                try
                {
                    // A non-empty argument always re-resolves the string; an empty one uses cached
                    // ConnectionData, or ConfigStr when nothing is cached. An unmatched name
                    // resolves to "", which makes Open fail and be logged.
                    if (configString.Length == 0)
                    {
                        if (ConnectionData.Length == 0)
                        {
                            ConnectionData = GetConnectionString(ConfigStr);
                        }
                    }
                    else
                    {
                        ConnectionData = GetConnectionString(configString);
                    }
                    connDb = new OdbcConnection(ConnectionData);
                    connDb.Open();
                }
                catch (System.Exception ex)
                {
                    if (Mess != null)
                    {
                        Mess.Flush("dbConnect: " + ex.Message);
                    }
                }
            }
            else
            {
                try
                {
                    // An existing connection object is reopened, not replaced, so configString is
                    // ignored on this path.
                    if (connDb.State != ConnectionState.Open)
                    {
                        connDb.Open();
                    }
                }
                catch (System.Exception ex)
                {
                    if (Mess != null)
                    {
                        Mess.Flush("dbConnect: " + ex.Message);
                    }
                }
            }
            // The result reflects the real state, so callers get false after any logged failure.
            bool connected = false;
            if (connDb != null)
            {
                connected = (connDb.State == ConnectionState.Open);
            }
            return (connected);

        }

        public bool dbConnect()
        {
            return (dbConnect(""));
        }

        public void Close()
        {
            EndTransaction();
            // Clearing before the loop matters: a statement that created this SqlConn calls back
            // into Close from its own Close, and that nested call finds an empty list instead of
            // closing the same statements again.
            SqlStmt[] closing = stmts.ToArray();
            stmts.Clear();
            foreach (SqlStmt stmt in closing)
            {
                if (stmt != null)
                {
                    stmt.Close(false);
                }
            }
            stmts.Clear();
            if (connDb != null)
            {
                // The nested Close described above may already have disposed the connection, which
                // the null check covers.
                connDb.Close();
                connDb.Dispose();
                connDb = null;
            }
        }

        public string[] GetTableNames()
        {
            string[] result = new string[0];

            try
            {
                // Any failure, including no open connection, yields an empty array.
                DataTable dt = dbConnection.GetSchema("Tables");
                foreach (DataRow row in dt.Rows)
                {
                    System.Array.Resize(ref result, result.Length + 1);
                    result[result.Length - 1] = row["TABLE_NAME"].ToString();
                }
                dt = null;
            }
            catch
            {
            }
            return result;
        }

        public DataTable GetSchema(string tableName)
        {
            return (GetSchema(tableName, false));
        }

        private string GetUser()
        {
            // DbConnectionStringBuilder parses the key=value pairs; the key is matched
            // case-insensitively as "user id" or "uid".
            DbConnectionStringBuilder connBuilder = new DbConnectionStringBuilder();
            connBuilder.ConnectionString = ConnectionData;
            foreach (string skey in connBuilder.Keys)
            {
                if (skey.ToLower() == "user id" || skey.ToLower() == "uid")
                {
                    return (((string)connBuilder[skey]));

                }
            }
            return ("");
        }

        public string GetOwner(string tableName)
        {
            string ownerName = "";
            // Restrictions are catalog, owner, table; nulls leave catalog and owner open. The
            // owner is taken from the second column of the first returned row, and nothing here
            // catches errors.
            DataTable schemaTable = dbConnection.GetSchema("Columns", new string[] { null, null, tableName});
            if (schemaTable.Rows.Count > 0)
            {
                ownerName = (string)schemaTable.Rows[0][1];
            }
            return (ownerName);
        }

        public DataTable GetSchema(string tableName, bool index)
        {
            DataTable dt = new DataTable();
            try
            {
                dt = dbConnection.GetSchema((index ? "Indexes" : "Columns"), new string[] { null, null, tableName });
                // An index lookup that finds nothing is retried with the owner found through the
                // Columns collection.
                if (index && dt.Rows.Count == 0)
                {
                    string ownerName = GetOwner(tableName);
                    if (ownerName.Length > 0)
                    {
                        dt = dbConnection.GetSchema("Indexes", new string[] { null, ownerName, tableName });
                    }
                }
            }
            catch
            {
                // Any failure gives an empty table, so FieldExist simply reports false.
                dt = new DataTable();
            }
            return (dt);
        }

        public bool FieldExist(string Table, string Field)
        {
            bool result = false;
            DataTable dt = GetSchema(Table, false);
            foreach (DataRow row in dt.Rows)
            {
                // Case-insensitive comparison, e.g. "Name" matches a column "NAME".
                if (row["COLUMN_NAME"].ToString().ToLower() == Field.ToLower())
                {
                    result = true;
                    break;
                }
            }
            return (result);
        }

        private string GetConnectionString()
        {
            return (GetConnectionString(""));
        }

        private string GetConnectionString(bool mobil)
        {
            if (mobil)
            {
                return (GetConnectionString("MobileDataConnectionString"));
            }
            else
            {
                return (GetConnectionString("LocalSqlServer"));
            }
        }

        private string GetConnectionString(string ConnectName)
        {
            // An empty name falls back to the default entry name.
            if (ConnectName.Length == 0)
            {
                ConnectName = "MobileDataConnectionString";
            }
            ConnectionStringSettings connect = ConfigurationManager.ConnectionStrings[ConnectName];
            if (connect == null)
            {
                // Fallback picks the first entry whose name contains the requested name
                // (case-sensitive), scanning from index 1 so entry 0 is never a partial match.
                for (int i = 1; i < ConfigurationManager.ConnectionStrings.Count; i++)
                {
                    if (ConfigurationManager.ConnectionStrings[i].Name.Contains(ConnectName))
                    {
                        connect = ConfigurationManager.ConnectionStrings[i];
                        break;
                    }
                }
            }
            if (connect != null)
            {
                return (connect.ConnectionString);
            }
            else
            {
                return ("");
            }
        }

        /// <summary>
        /// Wraps a caller's connection; ConfigStr stays empty and dbConnect only reopens this
        /// object if it is closed.
        /// </summary>
        public SqlConn(OdbcConnection cDb)
        {
            connDb = cDb;
        }
    }
}
