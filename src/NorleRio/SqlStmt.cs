/*
 * Runs SQL text on a SqlConn's ODBC connection and reads results one row at a time through typed
 * fetch helpers. A statement either shares an existing SqlConn or, through the string and
 * parameterless constructors, creates its own, connects before every execution and closes that
 * connection when it closes. Named values are queued with Add; on execution ParseKeys rewrites
 * each @name to an ODBC "?" placeholder and parameters are bound in the order the names occur in
 * the text. Each execution closes the previous reader, and the fetch helpers return a default
 * value on any failure instead of throwing.
 */
using System;
using System.Collections;
using System.Data.Odbc;

namespace NorleRio
{
    public class SqlStmt
    {
        /// <summary>
        /// Created on the first execution and reused until Close disposes it.
        /// </summary>
        private OdbcCommand cmd;
        /// <summary>
        /// Set only by select executions; null after a non-query or a failure.
        /// </summary>
        private OdbcDataReader rdr;
        private SqlConn fParent;
        /// <summary>
        /// Names found by ParseKeys, lowercased and in text order, refilled on each execution.
        /// </summary>
        private ArrayList HashKeys = new ArrayList();

        /// <summary>
        /// Set by ExecuteNonQuery; 0 for selects and after failures.
        /// </summary>
        public int RowsAffected = 0;
        /// <summary>
        /// Empty after a successful execution, otherwise the exception message.
        /// </summary>
        public string LastError = "";

        private Hashtable SQLParams = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public SqlStmt(SqlConn conn)
        {
            fParent = conn;
            // Registration lets SqlConn.Close close this statement along with the connection.
            fParent.AddStmt(this);
        }

        public bool DoSQL(string selectStr, bool select)
        {
            // True when a select returns at least one row (the reader is then on that row) or a
            // non-query changes rows; a failed execution gives false.
            DoSql(selectStr, select);
            if (rdr != null)
            {
                return (dbSkip());
            }
            else
            {
                return (!select && RowsAffected > 0);
            }
        }

        public bool DoSQL(String selectStr)
        {
            // Only a leading "SELECT" counts as a query; text with leading spaces or starting with
            // another keyword runs through ExecuteNonQuery.
            return (DoSQL(selectStr, selectStr.StartsWith("SELECT", System.StringComparison.CurrentCultureIgnoreCase)));
        }

        private OdbcDataReader DoSql(string selectStr, bool select)
        {
            try
            {
                LastError = "";
                rdrClose();
                // An owned connection is opened or reopened here on every call; a shared one must
                // already be open.
                if (createdSqlConn)
                {
                    fParent.dbConnect();
                }

                if (cmd == null)
                {
                    if (fParent.dbConnection != null)
                    {
                        cmd = fParent.dbConnection.CreateCommand();
                    }
                }
                if (cmd != null)
                {
                    cmd.Parameters.Clear();
                    cmd.CommandText = selectStr;
                    // Enlists the command in the parent's open transaction so it commits or rolls
                    // back with it.
                    if (fParent.InTransaction())
                    {
                        cmd.Transaction = fParent.GetTransaction();
                    }
                    if (SQLParams.Count > 0)
                    {
                        // Example: "UPDATE t SET a=@A WHERE id=@id" with "@a"=1 and "@ID"=2 queued
                        // becomes "UPDATE t SET a=? WHERE id=?" bound as 1, 2. A name used twice
                        // binds twice; a name never queued binds null, as Hashtable returns null
                        // for missing keys.
                        cmd.CommandText = ParseKeys(selectStr, HashKeys);
                        foreach (string key in HashKeys)
                        {
                            cmd.Parameters.Add(new OdbcParameter(key, SQLParams[key]));
                        }
                        // Queued values serve only one execution and must be added again for the
                        // next.
                        SQLParams.Clear();
                    }

                    // Seconds.
                    cmd.CommandTimeout = 120;
                    RowsAffected = 0;
                    if (select)
                    {
                        rdr = cmd.ExecuteReader();
                    }
                    else
                    {
                        RowsAffected = cmd.ExecuteNonQuery();
                        rdr = null;
                    }
                }
                else
                {
                    // Thrown into the catch below so it is logged and stored in LastError like any
                    // other failure.
                    throw new Exception("Not Connected to DataSource!");
                }
            }
            catch (System.Exception ex)
            {
                if (fParent.Mess != null)
                {
                    fParent.Mess.Flush("SQL Error - " + selectStr);
                    fParent.Mess.Flush("            " + ex.Message);
                }
                LastError = ex.Message;
                // Dropping the reader makes later fetch calls return their defaults.
                rdrClose();
            }
            return rdr;
        }

        public bool DoSQL(string selectStr, ArrayList Params)
        {
            if (Params != null)
            {
                // Params is a flat list of name, value pairs, e.g. ["@id", 5, "@n", "x"]; a
                // trailing unpaired item is ignored.
                for (int i = 0; i + 1 < Params.Count; i = i + 2)
                {
                    Add(Params[i], Params[i + 1]);
                }
            }
            return (DoSQL(selectStr));
        }

        public string FixQuote(string s)
        {
            // Doubles single quotes for values written directly into SQL literals, e.g. O'Brien
            // becomes O''Brien.
            return s.Replace("'", "''");
        }

        public bool dbSkip()
        {
            bool result;
            if (rdr != null)
            {
                try
                {
                    // Advances to the next row; false at the end or on a read error.
                    result = rdr.Read();
                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                return false;
            }
            return result;
        }

        public void Add(object field, object data)
        {
            // Hashtable.Add throws if the same name, in any case, is queued twice before an
            // execution.
            SQLParams.Add(field, data);
        }

        public void Clear()
        {
            SQLParams.Clear();
        }

        public object ofetch(string field)
        {
            object result;
            if (rdr != null)
            {
                try
                {
                    // Returns the raw column value, DBNull included; an unknown column gives null.
                    result = rdr[field];
                }
                catch
                {
                    result = null;
                }
            }
            else
            {
                return null;
            }
            return result;
        }

        public string fetch(string field)
        {
            string result;
            if (rdr != null)
            {
                try
                {
                    // DBNull converts to "", and trailing whitespace is trimmed, so fixed-width
                    // padding is removed.
                    result = (rdr[field].ToString().TrimEnd(null));
                }
                catch
                {
                    result = "";
                }
            }
            else
            {
                return "";
            }
            return result;
        }

        public bool bfetch(string field)
        {
            bool result;
            if (rdr != null)
            {
                try
                {
                    // A direct cast, so a column that is not boolean, such as an integer 1, gives
                    // false; tfetch handles numeric flags.
                    result = (bool)(rdr[field]);
                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                return false;
            }
            return result;
        }

        public double dfetch(string field)
        {
            double result;
            if (rdr != null)
            {
                try
                {
                    // DBNull and non-numeric values fail the conversion and give 0.
                    result = Convert.ToDouble(rdr[field]);
                }
                catch
                {
                    result = 0;
                }
            }
            else
            {
                return 0;
            }
            return result;
        }

        public bool tfetch(string field)
        {
            // Numeric flag: 1 or -1 gives true; 0, null or a failed read gives false.
            return (ifetch(field) != 0);
        }

        public int ifetch(string field)
        {
            int result;
            if (rdr != null)
            {
                try
                {
                    result = Convert.ToInt32(rdr[field]);
                }
                catch
                {
                    result = 0;
                }
            }
            else
            {
                return 0;
            }
            return result;
        }

        public DateTime dtfetch(string field)
        {
            DateTime result;
            if (rdr != null)
            {
                try
                {
                    result = (DateTime)(rdr[field]);
                }
                catch
                {
                    // DateTime.MinValue also stands for DBNull and unknown columns.
                    result = DateTime.MinValue;
                }
            }
            else
            {
                return DateTime.MinValue;
            }
            return result;
        }

        public byte[] btfetch(string field)
        {
            byte[] result;
            if (rdr != null)
            {
                try
                {
                    result = (byte[])(rdr[field]);
                }
                catch
                {
                    result = null;
                }
            }
            else
            {
                return null;
            }
            return result;
        }

        public void rdrClose()
        {
            if (rdr != null)
            {
                if (!rdr.IsClosed)
                {
                    rdr.Close();
                }
                rdr = null;
            }
        }
        /// <summary>
        /// Remove is false when SqlConn.Close drives this call, since it has already cleared its
        /// list. If this statement created its SqlConn, that connection and every statement on it
        /// are closed too.
        /// </summary>
        public void Close(bool Remove)
        {
            rdrClose();
            if (cmd != null)
            {
                cmd.Dispose();
                cmd = null;
            }
            if (Remove)
            {
                fParent.RemoveStmt(this);
            }
            if (createdSqlConn)
            {
                fParent.Close();
            }
        }

        public void Close()
        {
            Close(true);
        }

        public SqlConn Conn
        {
            get { return fParent; }
        }

        /// <summary>
        /// True when this statement built its own SqlConn; it then connects on each execution and
        /// closes that connection on Close.
        /// </summary>
        private bool createdSqlConn = false;
        /// <summary>
        /// The connection opens lazily on the first execution, using configString as the config
        /// entry name.
        /// </summary>
        public SqlStmt(string configString)
        {
            fParent = new SqlConn(configString);
            fParent.AddStmt(this);
            createdSqlConn = true;
        }

        /// <summary>
        /// An empty name makes the connection-string lookup use its default entry.
        /// </summary>
        public SqlStmt()
        {
            fParent = new SqlConn("");
            fParent.AddStmt(this);
            createdSqlConn = true;
        }

        /// <summary>
        /// Shares a caller's connection; createdSqlConn stays false, so Close leaves it open and
        /// dbConnect returns false.
        /// </summary>
        public SqlStmt(OdbcConnection connDb)
        {
            fParent = new SqlConn(connDb);
            fParent.AddStmt(this);
        }

        public OdbcConnection dbConnection
        {
            get { return fParent.dbConnection; }
        }

        public bool dbConnect(string configString)
        {
            if (createdSqlConn)
            {
                return (fParent.dbConnect(configString));
            }
            else
            {
                return (false);
            }
        }

        public bool dbConnect()
        {
            return (dbConnect(""));
        }

        public string ConnectionData
        {
            get { return fParent.ConnectionData; }
            set { fParent.ConnectionData = value; }
        }

        public MessLog Mess
        {
            get { return fParent.Mess; }
            set { fParent.Mess = value; }
        }

        private static string ParseKeys(string select, ArrayList keys)
        {
            keys.Clear();
            int pos = -1;
            string sKey = "";
            int k;
            try
            {
                while (true)
                {
                    pos = select.IndexOf("@", pos + 1);
                    if (pos >= 0)
                    {
                        for (k = pos + 1; k < select.Length; k++)
                        {
                            if (!((select[k] >= 'A' || (select[k] >= '0' && select[k] <= '9')) && select[k] <= 'z' && (select[k] == '_' || select[k] <= 'Z' || select[k] >= 'a')))
                                break;
                        }
                        sKey = select.Substring(pos, k - pos);
                        keys.Add(sKey);
                    }
                    else
                        break;
                }
            }
            catch
            {
            }
            string newselect = select;
            try
            {
                ArrayList fkeys = new ArrayList(keys);
                // Longest first so "@id" does not clobber the start of "@idx": replacing "@id"
                // first would leave "?x".
                while (fkeys.Count > 0)
                {
                    int mp = 0;
                    int ml = 0;
                    for (int i = 0; i < fkeys.Count; i++)
                    {
                        int len = fkeys[i].ToString().Length;
                        if (len > ml)
                        {
                            ml = len;
                            mp = i;
                        }
                    }
                    newselect = newselect.Replace(fkeys[mp].ToString(), "?");
                    fkeys.RemoveAt(mp);
                }
            }
            catch
            {
            }

            for (int i = 0; i < keys.Count; i++)
            {
                keys[i] = (keys[i]).ToString().ToLower();
            }


            return newselect;
        }

    }


}
