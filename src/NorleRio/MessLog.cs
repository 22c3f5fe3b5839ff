/*
 * Buffers time-stamped log lines in memory and appends them to a text file. Add stamps each
 * message and stores it in the inherited list. Once maxItems lines are held, or when Flush is
 * called, iFlush appends every buffered line plus an optional extra message to the current file
 * and then empties the list. startMessL, run by every constructor, resolves the file name against
 * the application folder. In one-per-day mode it picks a file numbered by weekday or by day of
 * month, and iFlush switches file when that number changes. The finalizer writes whatever remains
 * in the buffer.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace NorleRio
{
    /// <summary>
    /// Messaging handlers - keeps log files or keeps messages in a stringlist only
    /// 
    /// Creating:
    ///  Construct with FileName for automaic flush at end of program
    /// </summary>
    public class MessLog : ArrayList
    {
        /// <summary>
        /// Number of buffered lines that triggers an automatic write. Zero or less turns this off,
        /// so lines wait for Flush.
        /// </summary>
        public int maxItems = 250; // no. of messages

        private const string DATEFORMAT = "HH:mm:ss.fff dd/MM/yy";
        private string fLogFileName;
        private string fLogPath;
        /// <summary>
        /// The number in the current file name: weekday 1–7, or day 1–31 with FullMonth. It stays
        /// -1 until GetDtFileName first sets it, and iFlush compares against it to detect a new
        /// day.
        /// </summary>
        private int LDayOfWeek = -1;
        /// <summary>
        /// Full path actually written to. In one-per-day mode it differs from fLogFileName by the
        /// day number.
        /// </summary>
        private string OpenFile;
        /// <summary>
        /// When set, the target file is deleted first: in single-file mode at construction, and in
        /// one-per-day mode whenever the day number changes.
        /// </summary>
        private bool OverWrite;
        private bool OnePerDay;
        private bool FullMonth;
        /// <summary>
        /// Suppresses the Start Log and End Log lines.
        /// </summary>
        private bool noStartMsg;

        /// <summary>
        /// Defaults: one file per weekday, overwritten when that weekday comes round again, with
        /// start and end lines written.
        /// </summary>
        public MessLog(string FileName)
        {
            this.fLogFileName = FileName;
            this.OverWrite = true;
            this.OnePerDay = true;
            this.FullMonth = false;
            this.noStartMsg = false;
            startMessL();
        }

        public MessLog(string FileName, bool noLeadMsg)
        {
            this.fLogFileName = FileName;
            this.OverWrite = true;
            this.OnePerDay = true;
            this.FullMonth = false;
            this.noStartMsg = noLeadMsg;
            startMessL();
        }

        public MessLog(string FileName, bool OverWr, bool OnePD, bool KeepMonth)
        {
            this.fLogFileName = FileName;
            this.FullMonth = KeepMonth;
            this.OverWrite = OverWr;
            this.OnePerDay = OnePD;
            this.noStartMsg = false;
            startMessL();
        }

        public MessLog(string FileName, bool OverWr, bool OnePD, bool KeepMonth, bool noLeadMsg)
        {
            this.fLogFileName = FileName;
            this.FullMonth = KeepMonth;
            this.OverWrite = OverWr;
            this.OnePerDay = OnePD;
            this.noStartMsg = noLeadMsg;
            startMessL();
        }

        /// <summary>
        /// Writes any buffered lines when the object is collected. With noStartMsg set, the empty
        /// message writes only the pending lines.
        /// </summary>
        ~MessLog()
        {
            if(!this.noStartMsg)
                this.Flush("End Log");
            else
                this.Flush("");
        }

        /// <summary>
        /// A name that does not start with a backslash and has no drive colon as its second
        /// character is treated as relative. For example, log\DBClient.log becomes the application
        /// folder followed by log\DBClient.log.
        /// </summary>
        private void startMessL()
        {
            if (this.fLogFileName.Length == 0)
            {
                this.fLogFileName = "Messages.log";
            }
            if ((!this.fLogFileName.StartsWith("\\")) && (this.fLogFileName.Substring(1, 1) != ":"))
            {
                this.fLogFileName = MessLog.ApplicationPath() + this.fLogFileName;
            }
            this.fLogFileName = System.IO.Path.GetFullPath(this.fLogFileName);
            this.fLogPath = System.IO.Path.GetDirectoryName(this.fLogFileName);
            if (this.OnePerDay)
            {
               this.OpenFile = GetDtFileName();
            }
            else
            {
               this.OpenFile = this.fLogFileName;
               // In single-file mode an existing log is deleted here, once per construction, when
               // OverWrite is set.
               if (this.OverWrite && myFile.Exists(this.OpenFile))
               {
                  myFile.Delete(this.OpenFile);
               }
            }
 	        // A failure to create the folder is ignored here. Later writes then fail inside
 	        // iFlush's own catch.
 	        try
	        {
		        if (!myDirectory.Exists(System.IO.Path.GetDirectoryName(this.OpenFile))) 
		        {
			        myDirectory.Create(System.IO.Path.GetDirectoryName(this.OpenFile));
		        }
	        }
	        catch
	        {
	        }
            // Goes into the buffer only; nothing reaches the file until the first flush.
            if (!this.noStartMsg)
                Add("Start Log");
        }
        
        /// <summary>
        /// Returns the list index, or 0 when this Add triggered a write that emptied the buffer.
        /// </summary>
        public override int Add(object mess)
        {
            int retVal = base.Add(System.DateTime.Now.ToString(DATEFORMAT) + " - " + mess);
            if ((this.maxItems > 0) && (this.Count >= this.maxItems))
            {
                this.iFlush("");
                retVal = 0;
            }
            return retVal;
        }

        public void Flush(string msg)
        {
            iFlush(msg);
        }

        public void Flush()
        {
            iFlush("");
        }

        /// <summary>
        /// Does nothing when both the buffer and msg are empty.
        /// </summary>
        private void iFlush(string msg)
        {
            if ((this.Count > 0)|| (msg.Length > 0))
            {
                int wd;
                if (this.OnePerDay)
                {
                    if (this.FullMonth)
                    {
                        wd = System.DateTime.Now.Day;
                    }
                    else
                    {
                        wd = (int)(System.DateTime.Now.DayOfWeek) + 1;
                    }
                    // On a new day number the file name is recomputed. With OverWrite, the old
                    // file of that number, from a week or a month earlier, is deleted before
                    // appending.
                    if (this.LDayOfWeek != wd)
                    {
                        this.OpenFile = GetDtFileName();
                        if (this.OverWrite && myFile.Exists(this.OpenFile))
                        {
                            myFile.Delete(this.OpenFile);
                        }
                    }
                }
                try
                {
                    // OpenOrCreate followed by a seek to the end appends to an existing file
                    // instead of overwriting it.
                    System.IO.FileStream fs = new System.IO.FileStream(this.OpenFile, System.IO.FileMode.OpenOrCreate);
                    try
                    {
                        System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                        try
                        {
                            fs.Seek(0, System.IO.SeekOrigin.End);
                            for (int i = 0; i < this.Count; i++)
                            {
                                sw.WriteLine(this[i]);
                            }
                            if (msg.Length > 0)
                            {
                                sw.WriteLine(System.DateTime.Now.ToString(DATEFORMAT) + " - " + msg);
                            }
                        }
                        finally
                        {
                            sw.Close();
                        }
                    }
                    finally
                    {
                        fs.Close();
                    }
                }
                catch
                {
                }
                // The buffer is cleared even when the write failed, so those lines are not written
                // again.
                this.Clear();
            }
        }

        /// <summary>
        /// Create name of the file
        /// </summary>
        /// <returns></returns>
        public string GetDtFileName()
        {
            // Also records the number in LDayOfWeek. DayOfWeek runs from Sunday as 0 to Saturday
            // as 6, so adding 1 gives 1–7. DBClient.log on a Tuesday becomes DBClient3.log in the
            // same folder, and with FullMonth the 15th gives DBClient15.log.
            string ext = System.IO.Path.GetExtension(this.fLogFileName);
            if (this.FullMonth)
            {
                this.LDayOfWeek = System.DateTime.Now.Day;
            }
            else
            {
                this.LDayOfWeek = (int)(System.DateTime.Now.DayOfWeek) + 1;
            }

            return this.fLogPath + "\\" + System.IO.Path.GetFileNameWithoutExtension(this.fLogFileName) + this.LDayOfWeek + ext;
        }

        /// <summary>
        /// Get the application path for ClickOnce applications
        /// </summary>
        /// <returns>Path to the executing application directory</returns>
        public static string ApplicationPath()
        {
            string s = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase.ToLower();
            int p = s.LastIndexOf("/");
            if (p >= 0)
            {
                s = s.Replace('/', '\\');
            }
            if (s.StartsWith("file:"))
            {
                s = s.Substring(5);
                p = s.IndexOf(":");
                if (p >= 0)
                {
                    s = s.Substring((p - 1));
                }
            }

            p = s.LastIndexOf("\\");
            if (p == -1)
            {
                s = "";
            }
            else
            {
                s = s.Remove(p + 1, (s.Length - p - 1));
            }
            // A trailing bin folder is dropped, so c:\app\bin\ becomes c:\app\ and the logs sit
            // beside the bin folder.
            if (s.EndsWith("\\bin\\"))
            {
                s = s.Substring(0, (s.Length - 4));
            }
            return s;
        }

    }
}
