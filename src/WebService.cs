/*
 * Wraps the Reader web service proxy so callers get fallback values instead of exceptions. The
 * constructor points the proxy at the given URL and gives it a CookieContainer. Any cookie the
 * server sets is then sent back on later calls through the same instance. Most methods catch every
 * exception and return an empty string, null, 0 or false. GetDataStart and GetDataNext also log
 * the message to Global.messLog and keep it in LastError, while GetTableDataNext lets exceptions
 * through.
 */
using System;
using System.Net;
using DBSync.ServerService;

namespace DBSync
{
    class WebService
    {
        Reader Service;
        CookieContainer Cookies;
        /// <summary>
        /// Message of the last failed GetDataStart or GetDataNext. GetDataStart clears it first;
        /// GetDataNext does not.
        /// </summary>
        public string LastError = "";

        /// <summary>
        /// Creating the proxy happens outside the try. A failure while setting the URL or cookies
        /// is ignored and leaves the proxy as it was constructed.
        /// </summary>
        public WebService(string url)
        {
            Service = new Reader();
            try
            {
                Service.Url = url;
                this.Cookies = new CookieContainer();
                this.Service.CookieContainer = this.Cookies;
            }
            catch
            {
            }
        }

        public string Ping()
        {
            try
            {
                return this.Service.Ping();
            }
            catch
            {
                return "";
            }
        }

        public string[] GetTableList()
        {
            try
            {
                return this.Service.GetTableList();
            }
            catch
            {
                return null;
            }
        }

        public Field[] GetTableStructure(string table)
        {
            try
            {
                return this.Service.GetTableStructure(table);
            }
            catch
            {
                return null;
            }
        }

        public string GetPrimaryKeyConstraintName(string table)
        {
            try
            {
                return this.Service.GetPrimaryKeyConstraintName(table);
            }
            catch
            {
                return "";
            }
        }

        public Index[] GetTableIndexes(string table)
        {
            try
            {
                return this.Service.GetTableIndexes(table);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A failed call also yields 0.
        /// </summary>
        public int GetTableLastId(string table, string field)
        {
            try
            {
                return this.Service.GetTableLastId(table, field);
            }
            catch
            {
                return 0;
            }
        }

        public object[] GetTableDataStart(string table, string where)
        {
            try
            {
                return this.Service.GetTableDataStart(table, where);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// There is no try here, so a failure throws to the caller.
        /// </summary>
        public object[] GetTableDataNext(string table)
        {
            return this.Service.GetTableDataNext(table);
        }

        /// <summary>
        /// The out arrays start empty, so a failed call hands back empty arrays instead of null
        /// ones. On success they are the arrays the service returned.
        /// </summary>
        public bool GetDataStart(string table, string where, out object[] fields, out object[] values, out object[] quotes)
        {
            fields = new object[0];
            values = new object[0];
            quotes = new object[0];
            LastError = "";
            try
            {
                return this.Service.GetDataStart(table, where, out fields, out values, out quotes);
            }
            catch (Exception e)
            {
                Global.messLog.Flush(e.Message);
                LastError = e.Message;
                return false;
            }
        }

        public bool GetDataNext(string table, out object[] values, out object[] quotes)
        {
            values = new object[0];
            quotes = new object[0];
            try
            {
                return this.Service.GetDataNext(table, out values, out quotes);
            }
            catch (Exception e)
            {
                Global.messLog.Flush(e.Message);
                LastError = e.Message;
                return false;
            }
        }

        public bool Abort()
        {
            try
            {
                return this.Service.AbortSQL();
            }
            catch
            {
                return false;
            }
        }
    }
}
