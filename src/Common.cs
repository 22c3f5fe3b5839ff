/*
 * Static helpers for string-to-number and string-to-date conversion that return a fallback instead
 * of throwing, for clamped substrings, numbered names and timestamps, and for appending lines to a
 * text file with success reported as a bool.
 */
using System;
using System.IO;

namespace DBSync {
    public class Common {
        /// <summary>
        /// Any conversion exception, such as on "12a" or a value beyond the Int32 range, returns
        /// def.
        /// </summary>
        public static int StrToInt(string value, int def) {
            try {
                return System.Convert.ToInt32(value);
            } catch {
                return def;
            }
        }

        /// <summary>
        /// An empty format uses culture-aware Parse, and any parse failure returns
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime StrToDate(string value, string format) {
            try {
                if (format.Length > 0)
                    return System.DateTime.ParseExact(value, format, null);
                else
                    return System.DateTime.Parse(value);
            } catch {
                return System.DateTime.MinValue;
            }
        }

        public const string DATE = "yyyy-MM-dd";
        public const string TIME = "HH:mm";

        /// <summary>
        /// Count is clamped to the end of the string: Copy("abcdef", 4, 5) gives "ef", and an index
        /// at or past the end gives "".
        /// </summary>
        public static string Copy(string value, int index, int count) {
            string result = "";

            if (index < value.Length) {
                if (index + count > value.Length) {
                    count = value.Length - index;
                }
                result = value.Substring(index, count);
            }

            return result;
        }

        public static string Subscript(string name, int value) {
            return string.Format(name + "{0:D}", value);
        }

        public static string TimeStamp() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm"); }

        public static bool TextFileExport(string name, string[] data) {
            bool result = false;
            try {
                int i;
                FileStream stream = new FileStream(name, System.IO.FileMode.OpenOrCreate);
                StreamWriter file = new StreamWriter(stream);
                try {


                    // OpenOrCreate followed by a seek to the end appends to an existing file, and
                    // any I/O exception leaves the result false.
                    stream.Seek(0, System.IO.SeekOrigin.End);
                    for (i = 0; i < data.Length; i++)
                        file.WriteLine(data[i]);
                    result = true;
                } finally {
                    file.Close();
                    stream.Close();
                }
            } catch {
            }
            return result;
        }
    }
}
