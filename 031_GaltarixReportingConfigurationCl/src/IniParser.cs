using System;
using System.Collections.Generic;
using System.IO;

namespace Galtarix.Reporting.Configuration.Client
{
    /// <summary>
    /// Reads an INI file: [Section] headers and key=value lines; lines starting with ; or # are
    /// comments. Sections and keys ignore case.
    /// </summary>
    internal class IniParser
    {
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IniParser(string iniPath)
        {
            string section = string.Empty;
            foreach (string rawLine in File.ReadAllLines(iniPath))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }

                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    settings[section + "\\" + line.Substring(0, separator).Trim()] = line.Substring(separator + 1);
                }
            }
        }

        /// <summary>The value of the key in the section, or null when the file has none.</summary>
        public string GetSetting(string sectionName, string settingName)
        {
            string value;
            return settings.TryGetValue(sectionName + "\\" + settingName, out value) ? value : null;
        }
    }
}
