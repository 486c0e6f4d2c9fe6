/*
 * Finds the installation's folders and reads Java style properties files. DordalixPathUtil
 * resolves the shared folder from configuration or from a default under common application data,
 * and creates it unless told not to; the config and VRS folders sit under it. PropertiesFileParser
 * reads each *.properties file line by line into an ordered list of name, value and comment.
 * ParseDirectory gathers the files of one folder or of its whole tree.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Text;

namespace Galtarix.DORDALIX.Utils.IO
{
    /// <summary>
    /// Folders of the installation. The shared folder is the "DordalixSharedFolder" application
    /// setting, else "Galtarix/DORDALIX" under the common application data folder.
    /// </summary>
    public static class DordalixPathUtil
    {
        public static string GetInstallationDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetInstallationClientsResourcesDirectory()
        {
            return Path.Combine(GetInstallationDirectory(), "Clients");
        }

        public static string GetDordalixSharedFolder(bool create = true)
        {
            // An empty setting counts as absent, so the default folder is used.
            var folder = ConfigurationManager.AppSettings["DordalixSharedFolder"];
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Galtarix", "DORDALIX");
            }

            // CreateDirectory has no effect when the folder already exists, so this runs on every
            // call without harm.
            if (create)
            {
                Directory.CreateDirectory(folder);
            }

            return folder;
        }

        public static string GetDordalixSharedConfigFolder(bool create = true)
        {
            // With create set to false, neither the shared folder nor the config folder is made,
            // so the returned path may not exist.
            var folder = Path.Combine(GetDordalixSharedFolder(create), "config");
            if (create)
            {
                Directory.CreateDirectory(folder);
            }

            return folder;
        }

        public static string getVRSPatchFolder()
        {
            return Path.Combine(GetDordalixSharedFolder(), "VRS");
        }

        /// <summary>
        /// The blob store path of the images of one transaction or page collection.
        /// </summary>
        public static string GetImagesResourceIdentifier(string id)
        {
            // Returns a relative path: on Windows, "abc" gives "images\abc". The blob store
            // combines it under its location folder.
            return Path.Combine("images", id);
        }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Settings
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class Property
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Comment { get; set; }
    }

    public class PropertiesFile
    {
        public PropertiesFile()
        {
            Properties = new List<Property>();
        }

        public string FileName { get; set; }
        public List<Property> Properties { get; private set; }
    }

    public class PropertiesSet
    {
        public PropertiesSet()
        {
            PropertiesFiles = new List<PropertiesFile>();
        }

        public List<PropertiesFile> PropertiesFiles { get; private set; }
    }

    /// <summary>
    /// Reads Java style *.properties files: "name=value" or "name: value" lines, "#" and "!"
    /// comment lines (kept as the comment of the next property), a trailing backslash continues a
    /// value on the next line.
    /// </summary>
    public class PropertiesFileParser
    {
        public PropertiesSet ParseDirectory(string folder, bool recursive)
        {
            var result = new PropertiesSet();
            // A missing folder yields an empty set rather than an error.
            if (!Directory.Exists(folder))
            {
                return result;
            }

            // Files come in the order Directory.GetFiles returns them; they are not sorted here.
            foreach (var file in Directory.GetFiles(folder, "*.properties", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                result.PropertiesFiles.Add(ParseFile(file));
            }

            return result;
        }

        public PropertiesFile ParseFile(string fileName)
        {
            var result = new PropertiesFile { FileName = fileName };
            var comment = new StringBuilder();
            string pending = null;

            // comment collects comment lines until the next property takes them, and pending holds
            // a line that was cut by a trailing backslash.
            foreach (var rawLine in File.ReadAllLines(fileName))
            {
                var line = rawLine.TrimStart();
                // A continued line is joined without further checks, so a blank, "#" or "!" line
                // after a backslash becomes part of the value.
                if (pending != null)
                {
                    line = pending + line;
                    pending = null;
                }
                else if (line.Length == 0)
                {
                    // A blank line drops the comment gathered so far, so only comments directly
                    // above a property attach to it.
                    comment.Clear();
                    continue;
                }
                else if (line[0] == '#' || line[0] == '!')
                {
                    if (comment.Length > 0)
                    {
                        comment.AppendLine();
                    }

                    // The marker is removed and the text trimmed, and several comment lines are
                    // joined with line breaks.
                    comment.Append(line.Substring(1).Trim());
                    continue;
                }

                // This check runs after joining, so a value may span several lines; "a=1\"
                // followed by "  2" gives name "a" and value "12".
                if (line.EndsWith("\\"))
                {
                    pending = line.Substring(0, line.Length - 1);
                    continue;
                }

                // The first '=' or ':' splits the line, so any later ones stay in the value; a
                // line with neither becomes a name with an empty value.
                int separator = line.IndexOfAny(new[] { '=', ':' });
                var property = new Property
                {
                    Name = (separator < 0 ? line : line.Substring(0, separator)).Trim(),
                    Value = separator < 0 ? string.Empty : line.Substring(separator + 1).Trim(),
                    Comment = comment.ToString(),
                };
                result.Properties.Add(property);
                // Cleared so that each comment belongs to one property only.
                comment.Clear();
            }

            return result;
        }
    }
}
