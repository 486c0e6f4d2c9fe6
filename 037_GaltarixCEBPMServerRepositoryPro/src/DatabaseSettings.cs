/*
 * Builds a project's fuzzy database collection and lays remote connection settings from a
 * configuration set over file-based entries. The constructor keeps the project element and a map
 * from database display name to the config set object that holds its settings. GetFuzzyDatabases
 * converts each fuzzy dtbase child and hands matching entries to UpdateRemoteFuzzy.
 * MergeConfigInfoToDocumentGroup applies the same overlay to an existing collection, reading the
 * settings straight from config set XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure.Converter;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    public class DatabaseSettings
    {
        private const string ConfigSetProperty = "ConfigSetProperty";
        private const string HostName = "HostName";
        private const string Port = "Port";
        private const string User = "User";
        private const string EncryptedPassword = "EncryptedPassword";
        private const string Name = "Name";
        private const string Value = "Value";
        private const string Index = "Index";

        private static readonly Logger Log = Logger.GetTransConfLogger();
        private readonly XElement _projectElement;
        private readonly IDictionary<string, XElement> _remoteFuzzys;

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseSettings"/> class.
        /// </summary>
        /// <param name="project">The DatabaseCollection node of a valid KTT project XML.</param>
        /// <param name="remoteFuzzys">A (possible empty) mapping of fuzzy database display name to
        /// config set xml node contents.</param>
        public DatabaseSettings(XElement project, IDictionary<string, XElement> remoteFuzzys)
        {
            // The map is checked before the project element, so a null map raises
            // ArgumentNullException even when the project element is also invalid.
            if (remoteFuzzys == null)
            {
                throw new ArgumentNullException("remoteFuzzys");
            }

            _remoteFuzzys = remoteFuzzys;

            // The element passed in must be the project element itself; its direct dtbase children
            // are read later.
            if (project == null || project.Name != "project")
            {
                Log.LogWarning("DatabaseSettings: The <project> node must exist in a valid KTT project xml.");
                throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
            }

            Log.LogVerbose("Creating an object of class DatabaseSettings.");
            _projectElement = project;
        }

        public FuzzyDatabaseCollection GetFuzzyDatabases()
        {
            var dtbaseNodes = _projectElement.Elements("dtbase");
            FuzzyDatabaseCollection collection = new FuzzyDatabaseCollection();

            foreach (var dtbase in dtbaseNodes)
            {
                var projectFuzzy = new ProjectStructure.FuzzyDatabase(dtbase);
                if (projectFuzzy.IsFuzzyDatabase)
                {
                    FuzzyDatabase fuzzyDb = FuzzyDatabaseConverter.ConvertToCoreModel(projectFuzzy);
                    // Only file-based databases get the overlay. The lookup uses the map's own
                    // comparer, which ignores case when the map comes from
                    // ConfigSets.GetRemoteFuzzyDatabases.
                    if (fuzzyDb.FuzzyDatabaseType == FuzzyDatabaseType.FileBased
                        && _remoteFuzzys.ContainsKey(fuzzyDb.Identity.DisplayName))
                    {
                        UpdateRemoteFuzzy(fuzzyDb, _remoteFuzzys[fuzzyDb.Identity.DisplayName]);
                    }
                    collection.Add(fuzzyDb);
                }
            }

            return collection;
        }

        internal static void UpdateRemoteFuzzy(FuzzyDatabase coreFuzzyDb, XElement fromConfigSet)
        {
            // Properties are applied in document order, so a later property with the same name
            // overwrites an earlier one.
            foreach (XElement property in fromConfigSet.Descendants(ConfigSetProperty))
            {
                // A property whose Index is not "0" ends the whole loop, so no property after it
                // is applied, even one with index 0.
                if (property.Element(Index).Value != "0")
                {
                    // The only property that we're interested in for the time being is 0.
                    return;
                }
                switch (property.Element(Name).Value)
                {
                    case HostName:
                        coreFuzzyDb.Host.HostName = property.Element(Value).Value;
                        break;
                    case Port:
                        int newPort;
                        // A port that will not parse, such as "abc", is skipped and the current
                        // port is kept; the remaining properties are still processed.
                        if (!int.TryParse(property.Element(Value).Value, out newPort))
                        {
                            continue;
                        }
                        coreFuzzyDb.Port = newPort;
                        break;
                    case User:
                        // Credentials are created on first use, so a database that has none gets
                        // them from either User or EncryptedPassword, whichever comes first.
                        if (coreFuzzyDb.Host.Credentials == null)
                        {
                            coreFuzzyDb.Host.Credentials = new Credentials();
                        }
                        coreFuzzyDb.Host.Credentials.UserName = property.Element(Value).Value;
                        break;
                    case EncryptedPassword:
                        if (coreFuzzyDb.Host.Credentials == null)
                        {
                            coreFuzzyDb.Host.Credentials = new Credentials();
                        }
                        coreFuzzyDb.Host.Credentials.Password = property.Element(Value).Value;
                        break;

                }
            }
        }
        public static void MergeConfigInfoToDocumentGroup(string configurationSet, FuzzyDatabaseCollection fuzzyDatabases)
        {
            // A null or empty configuration set leaves the collection unchanged.
            if (string.IsNullOrEmpty(configurationSet))
            {
                return;
            }
            try
            {
                // Unlike GetFuzzyDatabases, this updates every matching database whatever its
                // type.
                IDictionary<string, XElement> remoteFuzzys = ConfigSets.GetRemoteFuzzyDatabases(new ConfigSet(configurationSet));
                foreach (FuzzyDatabase fuzzy in fuzzyDatabases)
                {
                    if (remoteFuzzys.ContainsKey(fuzzy.Identity.DisplayName))
                    {
                        UpdateRemoteFuzzy(fuzzy, remoteFuzzys[fuzzy.Identity.DisplayName]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as malformed XML or duplicate object names, is only logged;
                // updates already applied to earlier databases stay in place.
                Log.LogWarning($"Problem processing config set during import: {ex.Message}");
            }
        }
    }
}
