/*
 * Reads service configuration from appSettings into public fields and writes a few values back.
 * LoadSettings resets every field, then fills the URL, frequency, start time and two indexed
 * lists, whose lengths come from count keys and whose entries use names built by Common.Subscript
 * from a base name and a 1-based index. SaveSettings and RecordTime open the executable's config
 * file, replace keys by removing and re-adding them, and save. Missing keys are read as empty
 * strings.
 */
using System;
using System.Configuration;

namespace DBSync
{
    public class Settings
    {
        public string WebServiceURL;
        public int ServiceFrequency;
        public DateTime ServiceStart;

        public string[] TableIgnore;

        public TableUpdateRecord[] TableUpdated;

        public Settings()
        {
            Clear();
        }

        public void Clear()
        {
            WebServiceURL = "";
            // Defaults used when LoadSettings finds no value.
            ServiceFrequency = 1;
            ServiceStart = DateTime.MinValue;
            TableIgnore = null;
            TableUpdated = null;
        }

        public void LoadSettings()
        {
            Clear();
            WebServiceURL = GetSetting("WebServiceURL");
            ServiceFrequency = Common.StrToInt(GetSetting("ServiceFrequency"), 1);
            ServiceStart = Common.StrToDate(GetSetting("ServiceStart"),Common.TIME);
            // Count key for the list; 0 is the fallback passed to Common.StrToInt, which leaves
            // TableIgnore null.
            int i = Common.StrToInt(GetSetting("IgnoreTableCount"), 0);
            if (i > 0)
            {
                TableIgnore = new string[i];
                for (i = 0; i < TableIgnore.Length; i++)
                {

                    // Entries are read by 1-based subscript and stored lowercased.
                    TableIgnore[i] = GetSetting(Common.Subscript("IgnoreTable", i + 1)).ToLower();
                }
            }
            i = Common.StrToInt(GetSetting("RecordChangedTableCount"), 0);
            if (i > 0)
            {
                TableUpdated = new TableUpdateRecord[i];
                for (i = 0; i < TableUpdated.Length; i++)
                {
                    int j;
                    string s = GetSetting(Common.Subscript("RecordChangedTable", i + 1));
                    // Each entry has the form table:field,field; splitting at the last colon puts
                    // everything before it in Table and the comma-separated rest in Fields, e.g.
                    // "orders:id,status".
                    j = s.LastIndexOf(":");
                    // TableUpdated holds structs, so assigning through the array index writes the
                    // element in place.
                    TableUpdated[i].Table = Common.Copy(s, 0, j);
                    s = Common.Copy(s, j + 1, s.Length - j - 1);
                    TableUpdated[i].Fields = s.Split(',');
                }
            }
        }

        public void SaveSettings()
        {
            Configuration config =
                 ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Removing first ensures the saved value replaces any earlier one.
            config.AppSettings.Settings.Remove("ServiceFrequency");
            config.AppSettings.Settings.Remove("ServiceStart");
            config.AppSettings.Settings.Add("ServiceFrequency", ServiceFrequency.ToString());
            config.AppSettings.Settings.Add("ServiceStart", ServiceStart.ToString(Common.TIME));
            config.Save(ConfigurationSaveMode.Modified);
        }

        public void RecordTime(bool start)
        {
            string key;
            if (start)
            {
                // PreviousStart or PreviousStop records the moment given by Common.TimeStamp.
                key = "PreviousStart";
            }
            else
            {
                key = "PreviousStop";
            }
            Configuration config =
                 ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, Common.TimeStamp());
            config.Save(ConfigurationSaveMode.Modified);
        }
                
        private string GetSetting(string value)
        {
            // A missing key gives "", so callers never receive null.
            string s = ConfigurationManager.AppSettings[value];
            if (s == null)
            {
                s = "";
            }
            return s;
        }

        public struct TableUpdateRecord
        {
            public string Table;
            public string[] Fields;
        }
    }
}
