/*
 * Reads export connector definitions from an INF file through the Windows private profile
 * functions in kernel32. The constructor fixes the file path; RetrieveScriptNames lists the lines
 * of the Scripts section, and ReadScript reads the section named after one script into an
 * ExportConnector. Single values come from GetPrivateProfileString. Repeated keys and whole
 * sections come from the raw lines returned by GetPrivateProfileSection, split on null characters.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Export;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace DalsaTix.Core.Capture.Export
{
    public class InfReader
    {
        /// <summary>
        /// Full path of the INF file, passed to every profile call and used as the base folder for
        /// relative module paths.
        /// </summary>
        private readonly string infFilePath;

        public InfReader(string filePath)
        {
            // A rooted path is kept as given; a relative one is resolved to a full path inside the
            // folder that holds the executing assembly.
            if (System.IO.Path.IsPathRooted(filePath))
                this.infFilePath = filePath;
            else
            {
                var path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filePath);
                this.infFilePath = System.IO.Path.GetFullPath(path);
            }
        }

        public List<string> RetrieveScriptNames()
        {
            return GetSectionStringValues("Scripts");
        }

        /// <summary>
        /// Missing keys read as empty strings and missing flags as false. A script absent from the
        /// file therefore yields a connector with only Name and DisplayName set to scriptName, plus
        /// empty substitution collections.
        /// </summary>
        public ExportConnector ReadScript(string scriptName)
        {
            var connector = new ExportConnector();
            connector.Name = scriptName;

            connector.DisplayName = GetInfString(scriptName, "DisplayName");
            if (String.IsNullOrEmpty(connector.DisplayName))
                connector.DisplayName = connector.Name;

            connector.SetupModule = GetModulePath(GetInfString(scriptName, "SetupModule"));
            connector.SetupProgId = GetInfString(scriptName, "SetupProgID");
            connector.SetupVersion = GetInfString(scriptName, "SetupVersion");
            connector.ReleaseModule = GetModulePath(GetInfString(scriptName, "ReleaseModule"));
            connector.ReleaseProgId = GetInfString(scriptName, "ReleaseProgID");
            connector.ReleaseVersion = GetInfString(scriptName, "ReleaseVersion");
            connector.SupportsNonImageFiles = GetInfBool(scriptName, "SupportsNonImageFiles");
            connector.SupportsPdf = GetInfBool(scriptName, "SupportsGaltarixPDF");
            connector.SupportsOriginalFileName = GetInfBool(scriptName, "SupportsOriginalFileName");
            connector.SupportsMultipleInstances = GetInfBool(scriptName, "SupportsMultipleInstances");
            connector.RemainLoaded = GetInfBool(scriptName, "RemainLoaded");

            connector.CustomDataSubstitution = new CustomDataSubstitution()
            {
                DataProperties = GetInfStrings(scriptName, "DataSubstitution"),
                PathProperties = GetInfStrings(scriptName, "PathSubstitution")
            };

            return connector;
        }

        /// <summary>
        /// Empty and rooted values are returned unchanged. A relative module name is resolved
        /// against the INF file's own folder rather than the process's working directory.
        /// </summary>
        private string GetModulePath(string strModuleFromINF)
        {
            if (System.IO.Path.IsPathRooted(strModuleFromINF) || String.IsNullOrEmpty(strModuleFromINF))
                return strModuleFromINF;

            var strFullModulePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(infFilePath), strModuleFromINF);
            return System.IO.Path.GetFullPath(strFullModulePath);
        }

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "1", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "2", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "3", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "5", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        static extern uint GetPrivateProfileString(
            string applicationName,
            string keyName,
            string defaultValue,
            StringBuilder returnedString,
            uint size,
            string fileName);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "0", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA2101:SpecifyMarshalingForPInvokeStringArguments", MessageId = "3", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "ok")]
        static extern int GetPrivateProfileSection(
            string section,
            IntPtr returnedString,
            int size,
            string fileName);

        private string ConvertExtendAscii(string input)
        {
            var extendAscii = Encoding.GetEncoding(1252);
            var unicodeBytes = Encoding.Unicode.GetBytes(input);
            unicodeBytes = unicodeBytes.Where(x => x != 0).ToArray<byte>();
            return extendAscii.GetString(unicodeBytes);
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "DalsaTix.Core.Capture.Export.InfReader.GetPrivateProfileString(System.String,System.String,System.String,System.Text.StringBuilder,System.UInt32,System.String)", Justification = "ok")]
        private string GetInfString(string section, string key)
        {
            // Values longer than the 5000-character buffer are truncated, and a missing key
            // returns the empty default.
            var sb = new StringBuilder(5000);
            GetPrivateProfileString(section, key, string.Empty, sb, 5000, infFilePath);
            return sb.ToString();
        }

        /// <summary>
        /// Scans raw section lines instead of calling GetPrivateProfileString so that every
        /// occurrence of a repeated key is collected. The prefix test ignores case, and the value
        /// is the rest of the line after key= with no trimming.
        /// </summary>
        private StringCollection GetInfStrings(string section, string key)
        {
            var prefix = key + "=";
            var stringCollection = new StringCollection();
            foreach (var row in GetSectionStringValues(section))
            {
                if (row.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    stringCollection.AddUniqueString(row.Substring(prefix.Length));
                }
            }

            return stringCollection;
        }

        private bool GetInfBool(string section, string key)
        {
            var s = GetInfString(section, key);
            // Only a case-insensitive "true" counts; values such as 1 or yes, or a missing key,
            // give false.
            return "True".Equals(s, StringComparison.OrdinalIgnoreCase);
        }

        private List<string> GetSectionStringValues(string section)
        {
            //Allocate a block of memory to hold the entries of the section
            var storage = IntPtr.Zero;
            var returnValue = new StringBuilder();
            try
            {
                // Allocates 5000 UTF-16 characters to match the size passed to the API; the
                // finally block frees the buffer even if the call throws.
                storage = Marshal.AllocCoTaskMem(5000 * sizeof(char));
                // chars is the number of characters written, not counting the final terminator.
                // The string therefore keeps the null after the last line, and an empty section
                // gives a count of 0.
                var chars = GetPrivateProfileSection(section, storage, 5000, infFilePath);
                returnValue.Append(Marshal.PtrToStringUni(storage, chars).ToString());
            }
            finally
            {
                Marshal.FreeCoTaskMem(storage);
            }

            // The split therefore ends with an empty string, and an empty or missing section
            // returns a single empty string. GetInfStrings skips these through its prefix test,
            // but RetrieveScriptNames returns them as they are.
            return new List<string>(returnValue.ToString().Split('\0'));
        }
    }
}
