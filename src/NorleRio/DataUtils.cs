/*
 * Builds SQL text from column/value pairs and adds small helpers for reading DataRows, forming SQL
 * Server DDL statements and converting strings. SqlHelper keeps three parallel lists: column
 * names, values as SQL text (or an ArrayList for IN lists) and a quoted flag. The Add, Change and
 * Remove methods keep these aligned by index, and the Build methods walk them to emit INSERT,
 * UPDATE, WHERE or bare value lists, quoting and escaping each value whose flag is set. Reset can
 * first load per-column character limits from a connection's schema, so CheckVals trims over-long
 * values as they are added. dbType selects dialect-specific text for the current time, dates and
 * last-identity queries.
 */
using System;
using System.Text;
using System.Data;
using System.Collections;

namespace NorleRio
{
    /// <summary>
    /// State persists between statements. Clear empties the three statement lists and sets whether
    /// a column name may be added more than once.
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// ColumnList, ValueList and QuotedList are parallel: entry i of each describes one column,
        /// so every append or removal touches all three at the same index.
        /// </summary>
        private System.Collections.ArrayList ColumnList = new System.Collections.ArrayList();
        private System.Collections.ArrayList ValueList = new System.Collections.ArrayList();
        private System.Collections.ArrayList QuotedList = new System.Collections.ArrayList();
        /// <summary>
        /// FieldList and LengthList are a second parallel pair filled by Reset. They hold the
        /// lower-cased names of character columns and their maximum lengths, which CheckVals reads.
        /// </summary>
        private System.Collections.ArrayList FieldList = new System.Collections.ArrayList();
        private System.Collections.ArrayList LengthList = new System.Collections.ArrayList();
        /// <summary>
        /// Defaults to SqlServer, the enum's first member, when no type is given.
        /// </summary>
        private dbType DataSource;
        public enum dbType
        {
            SqlServer,
            Oracle,
            Access
        }

        /// <summary>
        /// Optional log for exceptions caught in Reset and CheckVals. When it is null those
        /// messages are dropped.
        /// </summary>
        public MessLog mess;

        public SqlHelper()
        {
        }

        public SqlHelper(dbType typ)
        {
            this.DataSource = typ;
        }

        public SqlHelper(string tableName, SqlConn conn)
        {
            Reset(tableName, conn);
        }

        /// <summary>
        /// Replaces the length limits with those of tableName. When conn is null or not open it
        /// does nothing and keeps the old limits. Only rows whose CHARACTER_MAXIMUM_LENGTH parses
        /// to a positive int are kept. A DBNull length converts to an empty string, falls back to 0
        /// and is skipped, so only columns that report a positive length get a limit.
        /// </summary>
        public void Reset(string tableName, SqlConn conn)
        {
            if (conn != null && conn.dbConnection.State == System.Data.ConnectionState.Open)
            {
                this.FieldList.Clear();
                this.LengthList.Clear();
                System.Data.DataTable Tab = conn.GetSchema(tableName);
                foreach (System.Data.DataRow dr in Tab.Rows)
                {
                    // A failure on one schema row is logged and the loop moves on to the next row.
                    try
                    {
                        if (dr["CHARACTER_MAXIMUM_LENGTH"] != null)
                        {
                            int l = myConvert.StrToIntDef(dr["CHARACTER_MAXIMUM_LENGTH"].ToString(), 0);
                            if (l > 0)
                            {
                                this.FieldList.Add(dr["COLUMN_NAME"].ToString().ToLower());
                                this.LengthList.Add(l);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        this.Log("Exception! - Reset " + e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// True once at least one column is held. With no columns the builders still return text,
        /// for example "UPDATE t SET ".
        /// </summary>
        public bool AnyQuery()
        {
            return (this.ColumnList.Count > 0);
        }

        /// <summary>
        /// Applies the same lower-casing and reserved-word bracketing as Add, so "Order" finds the
        /// stored "[order]". It returns the first match, which matters when duplicates were added
        /// in WHERE mode.
        /// </summary>
        public int FindIndex(string colName)
        {
            return this.ColumnList.IndexOf(CheckCols(colName.ToLower()));
        }

        /// <summary>
        /// Returns an empty string both for an absent column and for a stored empty value. A value
        /// added from an empty unquoted string reads back as "null".
        /// </summary>
        public string FindValue(string colName)
        {
            string value;
            int index = FindIndex(colName);
            if (index != -1)
            {
                value = (string)this.ValueList[index];
            }
            else
            {
                value = "";
            }
            return value;
        }

        /// <summary>
        /// Removes only the first entry with that name, from all three lists together.
        /// </summary>
        public void Remove(string colName)
        {
            int index = FindIndex(colName);
            if (index != -1)
            {
                this.ColumnList.RemoveAt(index);
                this.ValueList.RemoveAt(index);
                this.QuotedList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Set by Clear(true) and reset by Clear(). While it is set, Add appends a column even when
        /// the name is already present, so the same column can appear twice in a WHERE clause.
        /// </summary>
        private bool inWhere;
        /// <summary>
        /// Returns the existing index when the column is already present; in that case nothing is
        /// added unless inWhere is set. Otherwise it appends and returns -1. Values are trimmed. An
        /// empty unquoted value becomes the SQL keyword null, while an empty quoted value stays
        /// empty and builds as ''.
        /// </summary>
        public int Add(string colName, string value, bool quotes)
        {
            int index = FindIndex(colName);
            if ((index == -1) || (inWhere))
            {
              string s = value.Trim();
              if ((s.Length == 0) && (!quotes)) s = "null"; 
              this.ColumnList.Add(CheckCols(colName.ToLower()));
              this.ValueList.Add(CheckVals(s, colName));
              this.QuotedList.Add(quotes);
            }
            return index;
        }

        /// <summary>
        /// Overwrites in place, so the column keeps its position. An absent column is appended
        /// through Add and -1 is returned. The same trimming, null and length rules as Add apply.
        /// </summary>
        public int Change(string colName, string value, bool quotes)
        {
            int index = FindIndex(colName);
            if (index == -1)
            {
                Add(colName, value, quotes);
            }
            else
            {
                string s = value.Trim();
                if ((s.Length == 0) && (!quotes)) s = "null"; 
                this.ValueList[index] = CheckVals(s, colName);
                this.QuotedList[index] = quotes;
            }
            return index;
        }

        public int Change(string colName, int i)
        {
            return Change(colName, i.ToString(), false);
        }

        /// <summary>
        /// Wraps the three listed reserved words in brackets so they can serve as column names.
        /// Input must already be lower case, as Add and FindIndex supply it; "ORDER" would pass
        /// unchanged.
        /// </summary>
        public string CheckCols(string colName)
        {
            string[] reservedWords = { "order", "desc", "key" };

            foreach (string s in reservedWords)
            {
                if (colName == s)
                {
                    return "[" + colName + "]";
                }
            }
            return colName;
        }

        private void Log(string m)
        {
            if (this.mess != null)
            {
                this.mess.Flush(m);
            }
        }

        /// <summary>
        /// Truncates a value to the column limit loaded by Reset. The keyword null, and columns
        /// with no known limit, pass unchanged. A value wrapped in single quotes is measured
        /// without them and then re-closed. With a limit of 5, "'abcdefg'" has 7 inner characters
        /// and becomes "'abcde'", while an unquoted "abcdefg" becomes "abcde". Values from
        /// Add(string) carry no quotes of their own, because the Build methods add them later.
        /// </summary>
        public string CheckVals(string v, string colName)
        {
            string retVal = v;
            if (retVal.ToLower() != "null")
            {
                int n = this.FieldList.IndexOf(colName.ToLower());
                if (n >= 0)
                {
                    int l = retVal.Length;
                    try
                    {
                        if (retVal.StartsWith("'") && retVal.EndsWith("'"))
                        {
                            l-= 2;
                            if (l > (int)this.LengthList[n])
                            {
                                retVal = retVal.Substring(0, (int)this.LengthList[n] + 1) + "'";
                            }
                        }
                        else
                        {
                            if (l > (int)this.LengthList[n])
                            {
                                retVal = retVal.Substring(0, (int)this.LengthList[n]);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        this.Log("Exception! - CheckVals " + e.Message);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Empties the statement lists but keeps the Reset length limits and DataSource. It also
        /// leaves WHERE mode.
        /// </summary>
        public void Clear()
        {
            this.ColumnList.Clear();
            this.ValueList.Clear();
            this.QuotedList.Clear();
            this.inWhere = false;
        }

        /// <summary>
        /// Pass true before adding WHERE conditions so that duplicate column names are kept.
        /// </summary>
        public void Clear(bool where)
        {
            Clear();
            this.inWhere = where;
        }

        /// <summary>
        /// Replaces the statement with copies of the given lists, for example lists taken earlier
        /// from GetValueList and GetQuoteList. The three lists must have equal length and the third
        /// must hold bools, because the Build methods index all three together and cast. Values are
        /// taken as they are, without CheckVals or null conversion.
        /// </summary>
        public void Clear(ArrayList fields, ArrayList values, ArrayList quotes)
        {
            Clear();
            ColumnList = (ArrayList)fields.Clone();
            ValueList = (ArrayList)values.Clone();
            QuotedList = (ArrayList)quotes.Clone();
        }

        /// <summary>
        /// Plain strings are stored with the quoted flag set.
        /// </summary>
        public int Add(string colName, string value)
        {
            return Add(colName, value, true);
        }

        /// <summary>
        /// Integers are stored unquoted as their digits.
        /// </summary>
        public int Add(string colName, int i)
        {
            return Add(colName, i.ToString(), false);
        }

        /// <summary>
        /// The invariant culture keeps the decimal point a dot. So 2.5 is written as 2.5, never as
        /// 2,5 under a comma-decimal culture.
        /// </summary>
        public int Add(string colName, double f)
        {
            return Add(colName, f.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
        }

        /// <summary>
        /// Booleans are stored as the unquoted numbers 1 or 0.
        /// </summary>
        public int Add(string colName, bool b)
        {
            if (b)
            {
                return Add(colName, 1);
            }
            else
            {
                return Add(colName, 0);
            }
        }

        /// <summary>
        /// Stores the dialect's current-time function unquoted, so the database server supplies the
        /// time, not this machine. SqlServer gets GETDATE(), Oracle gets SYSDATE and any other type
        /// gets NOW().
        /// </summary>
        public int AddNow(string colName)
        {
            string fValue = "";
            switch (this.DataSource)
            {
                case dbType.SqlServer:
                    {
                        fValue = "GETDATE()";
                        break;
                    }
                case dbType.Oracle:
                    {
                        fValue = "SYSDATE";
                        break;
                    }
                case dbType.Access:
                    {
                        fValue = "NOW()";
                        break;
                    }
                default:
                    {
                        fValue = "NOW()";
                        break;
                    }
            }
            return Add(colName, fValue, false);
        }

        /// <summary>
        /// DateTime.MinValue, which StrToDate returns on failure, is stored as null. Other dates
        /// become quoted text. Oracle gets dd-MMM-yyyy, which drops the time and takes the month
        /// abbreviation from the current culture. Every other type gets yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public int Add(string colName, DateTime dt)
        {
            if (dt <= DateTime.MinValue)
            {
                return Add(colName, "null", false);
            }
            else
            {
                if (this.DataSource == dbType.Oracle)
                {
                    return Add(colName, dt.ToString("dd-MMM-yyyy"));
                }
                else
                {
                    return Add(colName, dt.ToString("yyyy-MM-dd HH:mm:ss"));
                }
            }
        }

        /// <summary>
        /// Bytes become an unquoted hexadecimal literal, so {0x0A, 0xFF} gives 0x0AFF. A null array
        /// or a conversion failure stores null.
        /// </summary>
        public int Add(string colName, byte[] bt)
        {
            string btStr;
            try
            {
                if (bt == null)
                {
                    btStr = "null";
                }
                else
                {
                    btStr = "0x" + myConvert.ByteArrayToString(bt);
                }
            }
            catch
            {
                btStr = "null";
            }
            return Add(colName, btStr, false);
        }

        /// <summary>
        /// Stores the whole list as one value, which BuildWhere expands into an IN clause. Items
        /// skip CheckVals and null conversion. A name already present is not appended again, even
        /// in WHERE mode.
        /// </summary>
        public int Add(string colName, ArrayList items, bool quotes)
        {
            int index = FindIndex(colName);
            if (index == -1)
            {
                this.ColumnList.Add(CheckCols(colName.ToLower()));
                this.ValueList.Add(items);
                this.QuotedList.Add(quotes);
            }
            return index;
        }

        public int Add(string colName, ArrayList items)
        {
            return Add(colName, items, true);
        }

        public int SafeAdd(string colName, object o)
        {
            return Add(colName, o);
        }

        /// <summary>
        /// Dispatches on the runtime type in the order shown. Null, DBNull and any type not listed
        /// here, such as long, decimal or float, are stored as an unquoted null.
        /// </summary>
        public int Add(string colName, object o)
        {
            if (o is string)
            {
                return Add(colName, (string)o);
            }

            if (o is DateTime)
            {
                return Add(colName, (DateTime)o);
            }

            if (o is int)
            {
                return Add(colName, (int)o);
            }

            if (o is double)
            {
                return Add(colName, (double)o);
            }

            if (o is bool)
            {
                return Add(colName, (bool)o);
            }

            if (o is byte[])
            {
                return Add(colName, (byte[])o);
            }

            return Add(colName, "null", false);
        }

        /// <summary>
        /// Returns -1 without adding anything when the column cannot be read from the row. A DBNull
        /// cell can be read and is added as null. A fresh append also returns -1, so the result
        /// alone does not show whether a value was added.
        /// </summary>
        public int Add(string colName, DataRow dr, string dn)
        {
            int res = -1;
            object o = myDataRow.ofetch(dr, dn);
            if (o != null)
            {
                res = Add(colName, o);
            }
            return res;
        }

        /// <summary>
        /// Shallow copies, so the caller can change the returned list without affecting this
        /// helper. ArrayList values inside are still shared.
        /// </summary>
        public ArrayList GetValueList()
        {
            return (ArrayList)this.ValueList.Clone();
        }

        public ArrayList GetQuoteList()
        {
            return (ArrayList)this.QuotedList.Clone();
        }

        /// <summary>
        /// Affects only values added afterwards. Date text that is already stored is not
        /// reformatted.
        /// </summary>
        public void SetDataType(dbType typ)
        {
            DataSource = typ;
        }

        /// <summary>
        /// Builds a query for the last generated key. For Oracle, tablename is used as a sequence:
        /// ("id", "seq_orders") gives select seq_orders.currval as id from dual. Every other type
        /// gets SELECT IDENT_CURRENT('orders') as id for table orders.
        /// </summary>
        public string LastAutoInc(string field, string tablename)
        {
            string lastAutoInc;
            switch (DataSource)
            {
                case dbType.Oracle:
                    {
                        lastAutoInc = "select " + tablename + ".currval as " + field + " from dual";
                        break;
                    }
                default:
                    {
                        lastAutoInc = "SELECT IDENT_CURRENT('" + tablename + "') as " + field;
                        break;
                    }
            }
            return lastAutoInc;
        }

        /// <summary>
        /// Doubles single quotes so that a quote stays part of the literal: O'Neil becomes O''Neil.
        /// </summary>
        private string FixUp(string Value)
        {
            return Value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps names containing a space in double quotes, so the name order date becomes "order
        /// date". Other names pass unchanged.
        /// </summary>
        private string FieldFixUp(string Field)
        {
            if (Field.IndexOf(' ') >= 0)
            {
                Field = '"' + Field + '"';
            }
            return Field;
        }

        /// <summary>
        /// The insert flag chooses between INSERT and UPDATE. suffix is appended only to UPDATE and
        /// is ignored for INSERT.
        /// </summary>
        public string BuildCmd(string table, bool insert, string suffix)
        {
            if (insert)
            {
                return (this.BuildInsert("INSERT INTO " + table));
            }
            else
            {
                return (this.BuildUpdate("UPDATE " + table, suffix));
            }
        }

        public string BuildCmd(string table, bool insert)
        {
            return (this.BuildCmd(table, insert, ""));
        }

        /// <summary>
        /// Worked example: name holds O'Neil (quoted) and qty holds 3 (unquoted). With prefix
        /// "UPDATE items" and suffix "where id=1" the result is UPDATE items SET name='O''Neil',
        /// qty=3 where id=1.
        /// </summary>
        public string BuildUpdate(string prefix, string suffix)
        {
            string SQL = prefix + " SET ";
            for (int i = 0; i < this.ColumnList.Count; i++)
            {
                if (i != 0) SQL += ", ";
                SQL += FieldFixUp((string)this.ColumnList[i]) + "=";
                string s = this.ValueList[i].ToString();
                // An empty value is always quoted, so it builds as '' instead of leaving nothing
                // after the equals sign.
                if (((bool)this.QuotedList[i])||(s.Length==0))
                {
                    SQL += "'" + FixUp(s) + "'";
                }
                else
                {
                    SQL += s;
                }
            }
            if (suffix.Length > 0) SQL += " " + suffix;
            return SQL;
        }

        public string BuildUpdate(string prefix)
        {
            return (BuildUpdate(prefix, ""));
        }

        /// <summary>
        /// Emits the column list, then the value list, paired by position. With the values above,
        /// BuildInsert("INSERT INTO items") gives INSERT INTO items (name, qty) VALUES ('O''Neil',
        /// 3). mid replaces the VALUES keyword, and suffix is appended with no space before it.
        /// </summary>
        public string BuildInsert(string prefix, string mid, string suffix)
        {
            string SQL = prefix + " (";
            for (int i = 0; i < this.ColumnList.Count; i++)
            {
                if (i != 0) SQL += ", ";
                SQL += FieldFixUp((string)this.ColumnList[i]);
            }
            SQL += ") " + mid + " (";
            for (int i = 0; i < this.ValueList.Count; i++)
            {
                if (i != 0) SQL += ", ";
                string s = (string)this.ValueList[i];
                if (((bool)this.QuotedList[i]) || (s.Length == 0))
                {
                    SQL += "'" + FixUp(s) + "'";
                }
                else
                {
                    SQL += s;
                }
            }
            SQL += ")" + suffix;
            return SQL;
        }

        public string BuildInsert(string prefix, string mid)
        {
            return BuildInsert(prefix, mid, "");
        }

        public string BuildInsert(string prefix)
        {
            return BuildInsert(prefix, "VALUES");
        }

        /// <summary>
        /// Build the where clause
        /// </summary>
        /// <param name="prefix">Subject</param>
        /// <param name="suffix">Second part</param>
        /// <returns>where clause</returns>
        public string BuildWhere(string prefix, string suffix)
        {
            // Conditions are joined with and. After Clear(true), Add("id", 5), Add("code", a list
            // of A and B) and Add("deleted", "", false), calling BuildWhere("where") gives where
            // id=5 and code in ('A','B') and deleted is null.
            string SQL = "";
            if (prefix.Length > 0) SQL += prefix + " ";
            for (int i = 0; i < this.ColumnList.Count; i++)
            {
                if (i != 0)
                {
                    string cond = "and";
                    SQL += " " + cond + " ";
                }
                if (this.ValueList[i] is System.Collections.ArrayList)
                {
                    ArrayList words = (ArrayList)this.ValueList[i];
                    string combined = "";
                    for (int j = 0; j < words.Count; j++)
                    {
                        string s = (string)words[j];
                        if (((bool)this.QuotedList[i]) || (s.Length == 0))
                        {
                            s = "'" + FixUp(s) + "'";
                        }
                        if (j > 0)
                        {
                            combined += ",";
                        }
                        combined += s;
                    }
                    SQL = SQL + FieldFixUp((string)this.ColumnList[i]) + " in (" + combined + ")";
                }
                else
                {
                    string op = "=";
                    string s = (string)this.ValueList[i];
                    // A null value is compared with is, because = never matches NULL in SQL. The
                    // check ignores case, so NULL also matches.
                    if ((op == "=") && (s.ToLower() == "null"))
                    {
                        op = " is ";
                    }
                    SQL = SQL + FieldFixUp((string)this.ColumnList[i]) + op;
                    if (((bool)this.QuotedList[i]) || (s.Length == 0))
                    {
                        SQL += "'" + FixUp(s) + "'";
                    }
                    else
                    {
                        SQL += s;
                    }
                }
            }
            if (suffix.Length > 0) SQL += " " + suffix;
            return SQL;
        }

        public string BuildWhere()
        {
            return (BuildWhere("", ""));
        }

        public string BuildWhere(string prefix)
        {
            return (BuildWhere(prefix, ""));
        }

        /// <summary>
        /// Returns only the comma-separated values, with the same quoting as BuildInsert, for
        /// example 'O''Neil', 3.
        /// </summary>
        public string BuildValues()
        {
            string SQL = "";
            for (int i = 0; i < this.ValueList.Count; i++)
            {
                if (i != 0)
                {
                    SQL += ", ";
                }
                string s = (string)this.ValueList[i];
                if (((bool)this.QuotedList[i]) || (s.Length == 0))
                {
                    SQL += "'" + FixUp(s) + "'";
                }
                else
                {
                    SQL += s;
                }
            }
            return SQL;
        }
        
    }

    /// <summary>
    /// Reads DataRow cells by column name and turns lookup failures into null or default values
    /// instead of exceptions.
    /// </summary>
    public static class myDataRow
    {
        /// <summary>
        /// Returns null for a missing column or any other indexer exception. A database NULL comes
        /// back as DBNull, not as null.
        /// </summary>
        public static object ofetch(DataRow dr, string dn)
        {
            object o;
            try
            {
                o = dr[dn];
            }
            catch
            {
                o = null;
            }
            return o;
        }

        /// <summary>
        /// Returns only string cells, with trailing spaces trimmed. Numbers, DBNull and missing
        /// columns give an empty string.
        /// </summary>
        public static string sfetch(DataRow dr, string dn)
        {
            string retVal = "";
            try
            {
                object o = ofetch(dr, dn);
                if (o is string)
                {
                    retVal = o.ToString().TrimEnd();
                }
            }
            catch
            {
                retVal = "";
            }
            return retVal;
        }

        /// <summary>
        /// Returns true only when the cell holds a boxed double. An int or decimal cell returns
        /// false and leaves d at 0.0.
        /// </summary>
        public static bool dfetch(DataRow dr, string dn, out double d)
        {
            d = 0.0;
            bool retVal = false;
            try
            {
                object o = ofetch(dr, dn);
                if (o != null)
                {
                    if (o is double)
                    {
                        d = (double)o;
                        retVal = true;
                    }
                }
            }
            catch
            {
                retVal = false;
            }
            return retVal;
        }
    }

    /// <summary>
    /// A table name containing a dot is taken as already qualified and used as given. Any other
    /// table name is put in brackets.
    /// </summary>
    public static class SqlCommands
    {
        /// <summary>
        /// CreateIndex("ix_date", "orders", "date, id") gives CREATE INDEX [ix_date] ON [orders]
        /// (date, id). fields is inserted exactly as written.
        /// </summary>
        public static string CreateIndex(string name, string table, string fields)
        {
            string retVal = "CREATE INDEX [" + name+"] ON ";
            if (table.Contains("."))
            {
                retVal+=table;
            }
            else
            {
                retVal+="[" + table + "]";
            }
            retVal+=" (" + fields + ")";
            return retVal;
        }

        /// <summary>
        /// Uses the table.index form: DropIndex("ix_date", "orders") gives DROP INDEX
        /// [orders].[ix_date].
        /// </summary>
        public static string DropIndex(string name, string table)
        {
            string retVal = "DROP INDEX ";
            if (table.Contains("."))
            {
                retVal += table;
            }
            else
            {
                retVal += "[" + table + "]";
            }
            retVal += ".[" + name + "]";
            return retVal;
        }

        /// <summary>
        /// Alter selects ALTER COLUMN; otherwise ADD is used. colDesc is the type text, so
        /// ("orders", "note", "varchar(50)", false) gives ALTER TABLE [orders] ADD [note]
        /// varchar(50).
        /// </summary>
        private static string ModifyColumn(string table, string column, string colDesc, bool Alter)
        {
            string retVal = "ALTER TABLE ";
            if (table.Contains("."))
            {
                retVal += table;
            }
            else
            {
                retVal += "[" + table + "]";
            }
            if (Alter)
            {
                retVal += " ALTER COLUMN ";
            }
            else
            {
                retVal += " ADD ";
            }
            retVal+="[" + column + "] " + colDesc;
            return retVal;
        }

        public static string AddColumn(string table, string column, string colDesc)
        {
            return ModifyColumn(table,column,colDesc,false);
        }

        public static string AlterColumn(string table, string column, string colDesc)
        {
            return ModifyColumn(table, column, colDesc, true);
        }

        /// <summary>
        /// ("orders", "id") gives SELECT MAX([id]) AS last FROM [orders], so the result column is
        /// named last.
        /// </summary>
        public static string GetMaxID(string table, string IDColumn)
        {
            string retVal = "SELECT MAX([" + IDColumn + "]) AS last FROM ";
            if (table.Contains("."))
            {
                retVal += table;
            }
            else
            {
                retVal += "[" + table + "]";
            }
            return retVal;
        }

        /// <summary>
        /// Gives SET IDENTITY_INSERT [orders] ON or OFF. SQL Server requires this to be on for
        /// inserts that supply explicit identity values.
        /// </summary>
        public static string SetIdentityInsert(string table, bool on)
        {
            string cmdSQL = "SET IDENTITY_INSERT ";
            if (table.Contains("."))
            {
                cmdSQL += table;
            }
            else
            {
                cmdSQL += "[" + table + "]";
            }
            if (on)
            {
                cmdSQL += " ON";
            }
            else
            {
                cmdSQL += " OFF";
            }
            return cmdSQL;
        }
    }

    /// <summary>
    /// String conversions that return a fallback value instead of throwing.
    /// </summary>
    public static class myConvert
    {
        /// <summary>
        /// Parses with the current culture. Bad format or overflow return def, while a null string
        /// gives 0 through Convert.ToInt32.
        /// </summary>
        public static int StrToIntDef(string s, int def)
        {
            try
            {
                return Convert.ToInt32(s);
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// Parses with the current culture's decimal separator, whereas Add(double) writes
        /// invariant text.
        /// </summary>
        public static double StrToFloatDef(string s, double def)
        {
            try
            {
                return Convert.ToDouble(s);
            }
            catch
            {
                return def;
            }
        }

        /// <summary>
        /// An empty fmt falls back to free-form parsing, and ParseExact with a null provider uses
        /// the current culture. Any failure returns DateTime.MinValue, which Add(DateTime) stores
        /// as null.
        /// </summary>
        public static DateTime StrToDate(string s, string fmt)
        {
            try
            {
                if (fmt.Length > 0)
                {
                    return DateTime.ParseExact(s, fmt, null);
                }
                else
                {
                    return DateTime.Parse(s);
                }
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Writes two upper-case hex digits per byte, so {1, 171} gives 01AB. The StringBuilder is
        /// sized exactly to that length.
        /// </summary>
        public static string ByteArrayToString(byte[] abData)
        {
            System.Text.StringBuilder oSB = new System.Text.StringBuilder(abData.Length * 2);
            for (int i = 0; i < abData.Length; i++)
            {
                oSB.AppendFormat("{0:X2}", abData[i]);
            }

            return oSB.ToString();
        }
    }
}
