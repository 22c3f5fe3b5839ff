/*
 * Brings a local SQL database in line with the tables published by the sync web service, then
 * copies their rows across. DatabaseSynchronize drives the whole process: for each server table
 * that is not ignored, it fetches the structure and indexes, then either creates the table or adds
 * and alters columns, reconciles the indexes and pulls row batches that become SQL commands.
 * Column types are compared as rendered DDL strings, which the two GetColumnType overloads build
 * in the same format from a server Field and from a client schema row. Connect must succeed first,
 * since every statement runs on Conn. Failures are collected in Error rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using DBSync.ServerService;
using NorleRio;
using System.Collections;

namespace DBSync {
    /// <summary>
    /// Classe que faz o processo de sincronização
    /// </summary>
    public class Synchronizer {
        /// <summary>
        /// Definição da variáveis estruturais interna
        /// </summary>
        private struct DatabaseSynchronizeVariables {
            /// <summary>
            /// One instance holds the server table list and another holds the client list; Ndx
            /// indexes the tables, and Nd2 indexes the columns of the current table.
            /// </summary>
            public string[] Tables;
            public int Ndx, Nd2;
        }

        /// <summary>
        /// Definição de variáveis para configuração geral do ambiente do sistema
        /// </summary>
        private Settings App;
        /// <summary>
        /// Objeto para uso do webservice de sincronização
        /// </summary>
        private WebService Service;
        /// <summary>
        /// Objeto para uso do SqlConn
        /// </summary>
        private NorleRio.SqlConn Conn;
        /// <summary>
        /// Definição de variável que chama Aborta a chamada
        /// </summary>
        public bool AbortIt;

        /// <summary>
        /// Delegate para Exibição de progresso na Barra de ProgressBar
        /// </summary>
        internal delegate void UpdateStatusMethod();
        /// <summary>
        /// Objeto para exibição da barra de progresso
        /// </summary>
        internal UpdateStatusMethod UpdateStatus;


        /// <summary>
        /// Collects one timestamped line per failed step across a run; DatabaseSynchronize empties
        /// it at its start, so it only describes the latest run.
        /// </summary>
        internal StringBuilder Error;

        /// <summary>
        /// Construtor que começa a preencher as variáveis
        /// </summary>
        public Synchronizer(ref Settings app) {
            // Preenche a variável de Erros
            this.Error = new StringBuilder("");
            // Preenche as configurações do Sistema
            this.App = app;
            // Objeto que cria a comunicação para a chamada do WebService dentro das configurações setadadas no APP.
            this.Service = new WebService(this.App.WebServiceURL);
        }

        /// <summary>
        /// Verifica a conexão entre o cliente e o servidor e se o retorno for a mensagem trás Verdadeiro
        /// </summary>
        public bool ServerConnectionReady() {
            // Verifica o servidor através da mensagem de "Ping!/n"
            return (this.Service.Ping() == "Ping!\n");
        }

        /// <summary>
        /// Retorna o nome da coluna em minúsculo cujo rows for passado valor.
        /// </summary>
        private string GetColumnName(DataRow row) {
            // Lowercased so it matches the lowercased server field name in the column lookup.
            return row["COLUMN_NAME"].ToString().ToLower();
        }

        /// <summary>
        /// Retorna o tipo da coluna de acordo com as configurações do Servidor
        /// </summary>
        private String GetColumnType(Field field) {
            // Define string de controle
            String result = "";

            // Renders a server Field as the DDL type used by CREATE TABLE, AddColumn and
            // AlterColumn; a type outside this switch leaves the base text empty. Primary columns
            // never get NOT NULL here, so a non-primary, non-nullable VarChar of Size 50 gives
            // VARCHAR(50) NOT NULL.
            switch (field.Type) {
                case FieldType.Int: result = "INTEGER"; break;
                case FieldType.Identity: result = "INTEGER IDENTITY(1, 1)"; break;
                case FieldType.Char: result = "CHAR"; break;
                case FieldType.VarChar: result = "VARCHAR"; break;
                case FieldType.Bit: result = "BIT"; break;
                case FieldType.Float: result = "FLOAT"; break;
                case FieldType.Decimal: result = "DECIMAL"; break;
                case FieldType.Money: result = "MONEY"; break;
                case FieldType.DateTime: result = "DATETIME"; break;
                case FieldType.Image: result = "IMAGE"; break;
            }

            // Caso seja char ou varchar ou acresenta o tamanho dele.
            if ((field.Type == FieldType.Char) || (field.Type == FieldType.VarChar))
                result = result + "(" + field.Size.ToString() + ")";

            // Caso seja Decimal acerta os campos principais do seu tipo.
            if (field.Type == FieldType.Decimal) {
                // Size 10 with Decimal 2 gives DECIMAL(10,2); with Decimal 0 it gives DECIMAL(10).
                if (field.Decimal == 0)
                    result = result + "(" + field.Size.ToString() + ")";
                else
                    result = result + "(" + field.Size.ToString() + "," + field.Decimal.ToString() + ")";
            }

            // Completa a string com NOT NULL quando a coluna não for chave primária nem anulável.
            if ((!field.Primary) && (!field.Null))
                result += " NOT NULL";

            // Retorna a string
            return result;
        }

        /// <summary>
        /// Retorna o tipo da coluna de acordo com as configurações do Cliente que é enviado por paramêtro do datatable.
        /// </summary>
        private string GetColumnType(DataRow row, bool primary) {
            // Objeto String de controle
            string result = "";
            // Contrunde as condições de Nomeclaturas das Colunas o row recebido retornando como strings de correção.
            string nm = row["TYPE_NAME"].ToString().ToUpper();
            // Faz o caso de acordo com as colunas que a tabela trás.
            switch (nm) {
                // Maps the uppercased client TYPE_NAME to the same text that GetColumnType(Field)
                // produces, so the two can be compared as plain strings; an unlisted type name
                // leaves the base empty.
                case "INT": result = "INTEGER"; break;
                case "INT IDENTITY": result = "INTEGER IDENTITY(1, 1)"; break;
                case "VARCHAR": result = nm; break;
                case "CHAR": result = nm; break;
                case "BIT": result = nm; break;
                case "FLOAT": result = nm; break;
                case "MONEY": result = nm; break;
                case "DATETIME": result = nm; break;
                case "DECIMAL": result = nm; break;
                case "IMAGE": result = nm; break;
                default: break;
            }
            // Acerta para Char e varchar pegando seus tamanhos
            if ((result == "VARCHAR") || (result == "CHAR"))
                result = result + "(" + row["COLUMN_SIZE"].ToString() + ")";
            // Acerta para colunas Decimal trazendo os pontos de acordo com o tamanho definido
            if (result == "DECIMAL") {
                // COLUMN_SIZE 10 with DECIMAL_DIGITS 2 gives DECIMAL(10,2), while DECIMAL_DIGITS
                // "0" gives DECIMAL(10); NULLABLE "0" on a non-primary column then adds NOT NULL.
                nm = row["COLUMN_SIZE"].ToString();
                string dec = row["DECIMAL_DIGITS"].ToString();
                if (dec == "0")
                    result = result + "(" + nm + ")";
                else
                    result = result + "(" + nm + "," + dec + ")";
            }
            // Acerta um espaço NOT NULL se a coluna não for Nullable
            if ((!primary) && (row["NULLABLE"].ToString() == "0"))
                result += " NOT NULL";

            // Retorna a string de acordo o tipo localizado do Field
            return result;
        }

        /// <summary>
        /// Compara o tipo da coluna do Servidor com o da coluna do Cliente.
        /// </summary>
        private bool CompareColumns(Field server, DataRow client) {
            // The server's Primary flag is used on both sides so the NOT NULL suffix is decided
            // the same way; any difference in type, size, scale or nullability makes the columns
            // unequal and leads to an AlterColumn statement.
            return this.GetColumnType(server) == this.GetColumnType(client, server.Primary);
        }

        /// <summary>
        /// Recursively rebuilds the tail of an index's column list from client schema rows: it
        /// finds the TYPE "3" row of the index at the given ordinal position, appends ",[column]"
        /// and recurses with the next position until no row matches. For an index on a, b, c,
        /// position 2 gives ",[b],[c]". The index name must already be lowercase, because
        /// INDEX_NAME is lowercased before the comparison.
        /// </summary>
        private string GetIndexNextField(DataTable data, string index, int position) {
            string result = "";
            string pos = position.ToString();
            foreach (DataRow row in data.Rows) {
                if ((row["TYPE"].ToString() == "3") && (row["INDEX_NAME"].ToString().ToLower() == index)) {
                    if (row["ORDINAL_POSITION"].ToString() == pos) {
                        result = ",[" + row["COLUMN_NAME"].ToString().ToLower() + "]";
                        result += this.GetIndexNextField(data, index, position + 1);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one CREATE TABLE statement from the server fields; an empty array returns "" with
        /// primary false. Each primary column carries its own PRIMARY KEY constraint, named by the
        /// service, and primary reports whether any was found. For example, id (Int, primary) and
        /// name (VarChar 20, nullable) give [id] INTEGER with its constraint, followed by [name]
        /// VARCHAR(20).
        /// </summary>
        private string GenerateTableSQL(string name, Field[] columns, out bool primary) {
            string result = "";
            primary = false;

            int count = columns.Length;
            if (count > 0) {
                result = "CREATE TABLE [" + name + "] ( ";
                for (int i = 0; i < count; i++) {
                    string fName = columns[i].Name;
                    string fType = this.GetColumnType(columns[i]);
                    if (columns[i].Primary) {
                        primary = true;
                        fType = fType + " CONSTRAINT " + this.Service.GetPrimaryKeyConstraintName(name) + " PRIMARY KEY";
                    }
                    result = result + "[" + fName + "] " + fType;
                    if (i < count - 1) result += ", ";
                }
                result += " )";
            }

            return result;
        }

        /// <summary>
        /// Creates every server index on a newly created table, one statement each, with the fields
        /// joined as [a],[b]. A failed statement adds an Error line and the loop moves on; value is
        /// reassigned for each index, so the result reflects only the last statement.
        /// </summary>
        private bool GenerateIndexes(string table, Index[] data) {
            bool value = true;
            for (int i = 0; i < data.Length; i++) {
                int j;
                string name = data[i].Name;
                string cols = "";
                for (j = 0; j < data[i].Fields.Length; j++) {
                    cols = cols + "[" + data[i].Fields[j] + "]";
                    if (j < data[i].Fields.Length - 1)
                        cols += ",";
                }

                string cmd = SqlCommands.CreateIndex(name, table, cols);

                SqlStmt sql = new SqlStmt(Conn);
                try {
                    sql.DoSQL(cmd);
                    value = sql.LastError == "";
                    if (!value)
                        Error.Append(Common.TimeStamp() + " - Error during Index create on \"" + table + "." + name + "\".\r\n");
                } finally {
                    sql.Close();
                }
            }

            return value;
        }

        /// <summary>
        /// Reconciles server indexes against the client index schema by comparing bracketed,
        /// lowercase column lists in ordinal order. A missing index is created; an index with a
        /// different list is dropped and recreated under the same name, so the drop must come
        /// first; a matching index is skipped.
        /// </summary>
        private bool SynchronizeIndexes(string table, Index[] server, DataTable client) {

            bool value, found;
            int i, j;
            string name, cols1, cols2, command;
            SqlStmt sql = new SqlStmt(Conn);
            try {
                value = true;
                for (i = 0; i < server.Length; i++) {
                    name = server[i].Name.ToLower();
                    cols1 = "";
                    for (j = 0; j < server[i].Fields.Length; j++) {
                        cols1 = cols1 + "[" + server[i].Fields[j].ToLower() + "]";
                        if (j < server[i].Fields.Length - 1)
                            cols1 += ",";
                    }
                    cols2 = "";
                    found = false;
                    foreach (DataRow row in client.Rows) {
                        // Only the ordinal-1 row starts the list, and GetIndexNextField appends
                        // the remaining columns from position 2.
                        if ((row["TYPE"].ToString() == "3") && (row["ORDINAL_POSITION"].ToString() == "1") && (row["INDEX_NAME"].ToString().ToLower() == name)) {
                            found = true;
                            cols2 = "[" + row["COLUMN_NAME"].ToString().ToLower() + "]" + this.GetIndexNextField(client, name, 2);
                            break;
                        }
                    }

                    if (!found) {
                        command = SqlCommands.CreateIndex(name, table, cols1);
                    } else if (cols1 != cols2) {
                        command = SqlCommands.DropIndex(name, table);
                        sql.DoSQL(command);
                        value = sql.LastError == "";
                        if (!value)
                            Error.Append(Common.TimeStamp() + " - Error during Index drop on \"" + table + "." + name + "\".\r\n");

                        // A failed drop ends the loop, leaving the later indexes unchecked, and
                        // the method returns false.
                        if (!value)
                            break;

                        command = SqlCommands.CreateIndex(name, table, cols1);
                    } else {
                        continue;
                    }

                    sql.DoSQL(command);
                    value = sql.LastError == "";
                    if (!value)
                        Error.Append(Common.TimeStamp() + " - Error during Index re-add on \"" + table + "." + name + "\".\r\n");
                }
            } finally {
                sql.Close();
            }

            return value;
        }

        /// <summary>
        /// Renders bytes as a hex literal for SQL text: {0x0A, 0xFF} gives 0x0AFF, an empty array
        /// gives 0x and null gives NULL.
        /// </summary>
        private string MemToStr(byte[] value) {
            StringBuilder result;

            if (value != null) {
                result = new StringBuilder("0x");

                for (int i = 0; i < value.Length; i++)
                    result.AppendFormat("{0:X2}", value[i]);
            } else
                result = new StringBuilder("NULL");

            return result.ToString();
        }

        /// <summary>
        /// Opens Conn from the MainConnectionString entry and hands it Global.messLog; on failure
        /// Conn is reset to null, so callers must check the result before DatabaseSynchronize,
        /// which uses Conn directly.
        /// </summary>
        public bool Connect() {
            this.Conn = new SqlConn("MainConnectionString");
            this.Conn.Mess = Global.messLog;
            if (this.Conn.dbConnect()) return true;
            this.Conn = null;
            return false;
        }

        /// <summary>
        /// Does nothing when Connect failed, since Conn is then null.
        /// </summary>
        public void Disconnect() {
            if (Conn != null)
                Conn.Close();
        }

        /// <summary>
        /// Shows whole seconds elapsed since the tick value d, the table name, the record count
        /// and, unless rec is -1, the row index within the batch: 75.6 seconds on table stop with
        /// 340 records and rec 16 shows "75 Table stop recs 340 - 16". DoEvents processes pending
        /// window messages so the label repaints during the long loop.
        /// </summary>
        private void FeedBack(ToolStripStatusLabel lbl, string name, long d, int cnt, int rec) {
            TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - d);
            string txt = Math.Truncate(ts.TotalSeconds).ToString() + " Table " + name + " recs " + cnt.ToString();
            if (rec != -1) txt += " - " + rec.ToString();
            lbl.Text = txt;
            Application.DoEvents();
        }

        internal bool DatabaseSynchronize(ToolStripStatusLabel lbl) {
            bool result = true;
            // AbortIt is reset here and checked only after each batch and after each table, so an
            // abort lets the batch in progress finish.
            AbortIt = false;
            this.Error.Length = 0;

            Global.messLog.Flush("Starting Sync. ***");

            DatabaseSynchronizeVariables vars = new DatabaseSynchronizeVariables();
            vars.Tables = this.Service.GetTableList();

            
            DatabaseSynchronizeVariables clientVars = new DatabaseSynchronizeVariables();
            clientVars.Tables = this.Conn.GetTableNames();

            // A null list from the service is treated as empty, which skips all table work.
            if (vars.Tables == null)
                vars.Tables = new string[0];

            if (vars.Tables.Length > 0) {
                bool ignore, primary, b;
                int i;
                int p, v, w, x;
                Field[] tableData;
                Index[] indexData;
                string tableName, cmd, dataSel;
                DataTable clientFields, clientIndx;
                DataRow fldRow;
                Field[] values;
                int[] pos;
                SqlStmt sql = new SqlStmt(Conn);
                try {
                    // Ajusta o nome das tabelas para minúsculo
                    vars.Ndx = 0;
                    // Both lists are lowercased in place so that name comparisons against the
                    // client list and the route and stop checks ignore case; App.TableIgnore
                    // entries are compared as stored, so they only match when lowercase.
                    while (vars.Ndx < vars.Tables.Length) {
                        vars.Tables[vars.Ndx] = vars.Tables[vars.Ndx].ToLower();
                        vars.Ndx++;
                    }
                    // Ajusta o nome das tabelas para minúsculo
                    clientVars.Ndx = 0;
                    while (clientVars.Ndx < clientVars.Tables.Length) {
                        clientVars.Tables[clientVars.Ndx] = clientVars.Tables[clientVars.Ndx].ToLower();
                        clientVars.Ndx++;
                    }

                    for (vars.Ndx = 0; vars.Ndx < vars.Tables.Length; vars.Ndx++) {
                        tableName = vars.Tables[vars.Ndx];

                        ignore = false;
                        // Tables with the aspnet_ prefix, and those listed in App.TableIgnore, are
                        // skipped entirely.
                        if (tableName.StartsWith("aspnet_")) ignore = true;
                        if (!ignore) {
                            for (i = 0; i < App.TableIgnore.Length; i++) {
                                if (tableName == App.TableIgnore[i]) {
                                    ignore = true;
                                    break;
                                }
                            }
                        }

                        if (!ignore) {
                            // A non-empty owner becomes a prefix ending in a dot for column, index
                            // and data statements; CREATE TABLE and the indexes of a new table use
                            // the bare name.
                            string own = this.Conn.GetOwner(tableName);
                            if (own.Length > 0)
                                own = own + ".";

                            Global.messLog.Flush("starting of table [" + tableName + "]");

                            tableData = this.Service.GetTableStructure(tableName);
                            indexData = this.Service.GetTableIndexes(tableName);
                            if (tableData == null) this.Error.Append(Common.TimeStamp() + " - Error during Server fetch of Table Structure on \"" + tableName + "\".\r\n");
                            else if (indexData == null) this.Error.Append(Common.TimeStamp() + " - Error during Server fetch of Index Structure on \"" + tableName + "\".\r\n");

                            // A table whose structure fetch or index fetch returned null gets an
                            // Error line and is skipped, including its data.
                            if ((tableData != null) && (indexData != null)) {
                                ignore = false;
                                clientVars.Ndx = 0;
                                // ignore is reused here to mean that the table already exists on
                                // the client.
                                while (clientVars.Ndx < clientVars.Tables.Length) {
                                    if (tableName == clientVars.Tables[clientVars.Ndx]) {
                                        ignore = true;
                                        break;
                                    }
                                    clientVars.Ndx++;
                                }

                                if (!ignore) {
                                    // create new table
                                    cmd = this.GenerateTableSQL(tableName, tableData, out primary);
                                    sql.DoSQL(cmd);
                                    b = sql.LastError == "";

                                    if (!b)
                                        this.Error.Append(Common.TimeStamp() + " - Error during Table create on \"" + tableName + "\".\r\n");

                                    // When CREATE TABLE fails, the table's indexes and data are
                                    // skipped; index failures, by contrast, do not stop the data
                                    // transfer.
                                    if (!b) continue;
                                    this.GenerateIndexes(tableName, indexData);
                                } else {
                                    // update existing table
                                    clientFields = this.Conn.GetSchema(tableName);
                                    // clientFields is read as one row per column, and clientIndx,
                                    // from the overload taking true, is read as index rows by
                                    // SynchronizeIndexes.
                                    clientIndx = this.Conn.GetSchema(tableName, true);

                                    primary = false;
                                    for (vars.Nd2 = 0; vars.Nd2 < tableData.Length; vars.Nd2++) {
                                        cmd = tableData[vars.Nd2].Name.ToLower();
                                        fldRow = null;
                                        ignore = false;
                                        // Linear search of client columns by lowercase name:
                                        // ignore becomes true and fldRow holds the match when it
                                        // is found.
                                        for (clientVars.Nd2 = 0; clientVars.Nd2 < clientFields.Rows.Count; clientVars.Nd2++) {
                                            fldRow = clientFields.Rows[clientVars.Nd2];
                                            if (cmd == this.GetColumnName(fldRow)) {
                                                ignore = true;
                                                break;
                                            }
                                        }

                                        // Server columns missing on the client are added, and
                                        // existing ones whose rendered types differ are altered;
                                        // client columns absent on the server are left untouched.
                                        if (!ignore) {
                                            dataSel = this.GetColumnType(tableData[vars.Nd2]);
                                            b = dataSel != "";
                                            if (b) {
                                                dataSel = SqlCommands.AddColumn(own + tableName, cmd, dataSel);
                                                sql.DoSQL(dataSel);
                                                b = sql.LastError == "";
                                            }

                                            if (!b)
                                                this.Error.Append(Common.TimeStamp() + " - Error during Table structure sync. add on \"" + tableName + "." + cmd + "\".\r\n");
                                        } else {
                                            if (!this.CompareColumns(tableData[vars.Nd2], fldRow)) {
                                                dataSel = this.GetColumnType(tableData[vars.Nd2]);
                                                b = dataSel != "";
                                                if (b) {
                                                    dataSel = SqlCommands.AlterColumn(own + tableName, cmd, dataSel);
                                                    sql.DoSQL(dataSel);
                                                    b = sql.LastError == "";
                                                }

                                                if (!b)
                                                    this.Error.Append(Common.TimeStamp() + " - Error during Table structure sync. edit on \"" + tableName + "." + cmd + "\".\r\n");
                                            }
                                        }

                                        // primary is recomputed here for an existing table; for a
                                        // new table, GenerateTableSQL has already set it.
                                        if ((!primary) && (tableData[vars.Nd2].Primary)) primary = true;
                                    }

                                    this.SynchronizeIndexes(own + tableName, indexData, clientIndx);
                                }

                                Global.messLog.Flush("with table [" + tableName + "], data transfer start");

                                values = new Field[3];
                                pos = new int[3];
                                for (i = 0; i < values.Length; i++) {
                                    values[i] = new Field();
                                    values[i].Name = "";
                                    values[i].Type = FieldType.Unknown;
                                    pos[i] = -1;
                                }
                                if (primary) {
                                    for (i = 0; i < tableData.Length; i++) {
                                        if (tableData[i].Primary) {
                                            values[0].Name = tableData[i].Name;
                                            values[0].Type = tableData[i].Type;
                                            pos[0] = i;
                                            break;
                                        }
                                    }
                                } else {
                                    for (i = 0; i < Math.Min(values.Length, tableData.Length); i++) {
                                        values[i].Name = tableData[i].Name;
                                        values[i].Type = tableData[i].Type;
                                        pos[i] = i;
                                    }
                                }

                                // p is the index of the first Identity column, or -1 when there is
                                // none; it drives SetIdentityInsert and the per-row existence
                                // check.
                                p = -1;
                                for (i = 0; i < tableData.Length; i++) {
                                    if (tableData[i].Type == FieldType.Identity) {
                                        p = i;
                                        break;
                                    }
                                }

                                dataSel = "";
                                // For route and stop only a recent slice is requested: ids from
                                // ten below the local maximum, plus, when the newest local date
                                // falls within the last three days, rows dated from three days
                                // back. A local max id of 500 dated yesterday gives id>=490 OR a
                                // date test; a newest date older than three days gives id>=490
                                // ORDER BY id. Other tables send an empty filter.
                                if ((tableName == "route") || (tableName == "stop")) {
                                    cmd = "SELECT MAX(id) AS last,MAX(date) AS date FROM " + own + tableName;
                                    sql = new SqlStmt(Conn);
                                    if (sql.DoSQL(cmd)) {
                                        v = sql.ifetch("last");
                                        DateTime dtLastDate = sql.dtfetch("date");
                                        if (v > 0) v -= 10;
                                        if (dtLastDate != DateTime.MinValue) {
                                            if (dtLastDate >= DateTime.Now.AddDays(-3))
                                                dtLastDate = DateTime.Now.AddDays(-3);
                                            else
                                                dtLastDate = DateTime.MinValue;
                                        }

                                        if (dtLastDate > DateTime.MinValue) {
                                            dataSel = string.Format("id>={0:D} OR date>='{1:yyyy-MM-dd}'" + " ORDER BY id", v, dtLastDate);
                                        } else {
                                            dataSel = string.Format("id>={0:D}" + " ORDER BY id", v);
                                        }
                                    }
                                }

                                object[] fields;
                                object[] lines;
                                object[] extra;
                                int c;
                                bool ok;
                                long ticksBase = DateTime.Now.Ticks;

                                c = 0;
                                w = 0; x = 0;

                                // SetIdentityInsert is issued with true before the transfer and
                                // with false in the finally block, so it is reset even when the
                                // transfer throws.
                                if (p > -1)
                                    sql.DoSQL(SqlCommands.SetIdentityInsert(own + tableName, true));

                                try {
                                    SqlHelper hlp = new SqlHelper();
                                    // GetDataStart returns the column names, the first batch of
                                    // rows and a parallel extra array per row; b tells whether
                                    // GetDataNext should be called for another batch.
                                    b = Service.GetDataStart(tableName, dataSel, out fields, out lines, out extra);
                                    while (true) {
                                        c += lines.Length;
                                        FeedBack(lbl, tableName, ticksBase, c, -1);
                                        for (i = 0; i < lines.Length; i++) {
                                            // The label is refreshed on every 17th row, in
                                            // addition to once before and once after each batch; c
                                            // already counts the whole current batch.
                                            if (((i + 1) % 17) == 0) FeedBack(lbl, tableName, ticksBase, c, i);
                                            
                                            ignore = false;
                                            ok = true;

                                            hlp.Clear(new ArrayList(fields), new ArrayList((object[])lines[i]), new ArrayList((object[])extra[i]));

                                            dataSel = "";
                                            // With an Identity column, the row's id (or -1 when
                                            // unparsable) is looked up locally; a true result is
                                            // taken to mean the row exists, so the id is removed
                                            // and BuildCmd gets false with the where clause.
                                            // Without an Identity column, BuildCmd always gets
                                            // true and an empty dataSel.
                                            if (p > -1) {
                                                v = myConvert.StrToIntDef(hlp.FindValue(tableData[p].Name), -1);
                                                dataSel = "where " + tableData[p].Name + "=" + v.ToString();
                                                ignore = sql.DoSQL("select " + tableData[p].Name + " from " + own + tableName + " " + dataSel);
                                                if (ignore) hlp.Remove(tableData[p].Name);
                                            }

                                            cmd = hlp.BuildCmd(own + tableName, !ignore, dataSel);
                                            // LastError is cleared before each statement so that w
                                            // counts only the rows that failed; failed rows are
                                            // counted, not retried.
                                            sql.LastError = "";
                                            sql.DoSQL(cmd);
                                            ok = sql.LastError == "";
                                            if (!ok)
                                                w++;
                                        }
                                        FeedBack(lbl, tableName, ticksBase, c, -1);
                                        // Another batch is fetched only while the service reports
                                        // more data and no abort is pending.
                                        if (b && !AbortIt) {
                                            lines = null; extra = null;
                                            b = Service.GetDataNext(tableName, out lines, out extra);
                                        } else
                                            break;
                                    }



                                } finally {
                                    if (p > -1)
                                        sql.DoSQL(SqlCommands.SetIdentityInsert(own + tableName, false));

                                    Service.Abort();
                                }

                                // Per-table errors are summarised with counts rather than one line
                                // per row.
                                if (Service.LastError != "") Error.Append(Common.TimeStamp() + " - Error during Server fetch of Table Data on \"" + tableName + "\".\r\n");
                                if (x > 0) Error.AppendFormat("{0} - Error × {1:D} during Table Data sync. check on \"{2}\".\r\n", Common.TimeStamp(), x, tableName);
                                if (w > 0) Error.AppendFormat("{0} - Error × {1:D} during Table Data sync. on \"{2}\".\r\n", Common.TimeStamp(), w, tableName);

                                if (UpdateStatus != null) UpdateStatus();

                                // An abort stops the outer table loop after this table's partial
                                // data, so the remaining tables are not processed.
                                if (AbortIt) {
                                    Global.messLog.Flush("ABORTED - PARTIAL table [" + tableName + "], " + c.ToString() + " records.");
                                    break;
                                } else
                                    Global.messLog.Flush("done with table [" + tableName + "], " + c.ToString() + " records.");
                            }
                        }
                    }

                } finally {
                    if (sql != null) {
                        sql.Close();
                        sql = null;
                    }
                }
            }

            Global.messLog.Flush("Done with Sync ***");


            return result;
        }
    }
}
