/*
 * Merges two configuration-set XML documents into a new one and reads the remote fuzzy database
 * entries from a set. Merge indexes each set's ConfigSetGroup elements by Name and builds a fresh
 * ConfigSetFile. Groups present in both sets are rebuilt with merged Objects and Properties lists,
 * groups only in the new set are copied whole, and groups only in the old set are dropped. Inside
 * a shared group, entries named in both sets keep the old element, and entries found only in the
 * new set are appended.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    public class ConfigSets
    {
        /// <summary>
        /// Element names used both for the merged output and for the lookups; matching is by exact
        /// local name.
        /// </summary>
        private const string CONFIGSETGROUP = "ConfigSetGroup";
        private const string NAME = "Name";
        private const string OBJECTS = "Objects";
        private const string PROPERTIES = "Properties";
        private const string CONFIGSETFILE = "ConfigSetFile";
        private const string GROUPS = "Groups";
        private const string CONFIGSETOBJECT = "ConfigSetObject";
        private const string CONFIGSETPROPERTY = "ConfigSetProperty";
        private const string REMOTEFUZZYDATABASES = "RemoteFuzzyDatabases";
        public static ConfigSet Merge(string oldConfigSetXml, string newConfigSetXml)
        {
            ConfigSet oldConfigSet = new ConfigSet(oldConfigSetXml);
            ConfigSet newConfigSet = new ConfigSet(newConfigSetXml);
            return Merge(oldConfigSet, newConfigSet);
        }

        public static ConfigSet Merge(ConfigSet oldConfigSet, ConfigSet newConfigSet)
        {
            // The result is built from scratch, so nothing in the source files outside their
            // ConfigSetGroup elements is carried over, including their own Name; the merged name
            // is always DefaultTAConfigSet.
            ConfigSet configSet = new ConfigSet();
            XElement document = new XElement(CONFIGSETFILE);
            document.Add(new XAttribute("{http://www.w3.org/2000/xmlns/}" + "xsi", "http://www.w3.org/2001/XMLSchema-instance"));
            document.Add(new XAttribute("{http://www.w3.org/2000/xmlns/}" + "xsd", "http://www.w3.org/2001/XMLSchema"));
            document.Add(new XElement(NAME, "DefaultTAConfigSet"));
            configSet.DocumentTree.Add(document);
            XElement mergedGroups = new XElement(GROUPS);
            document.Add(mergedGroups);

            //convert nodes into dictionaries for ease of lookups
            Dictionary<string, XElement> oldConfigSetGroups = oldConfigSet.DocumentTree.Descendants(CONFIGSETGROUP).ToDictionary(x => x.Element(NAME).Value);
            // ToDictionary needs every group to have a Name child with a distinct value; a
            // duplicate name throws ArgumentException. Because of the call order below, shared
            // groups are written before new-only groups.
            Dictionary<string, XElement> newConfigSetGroups = newConfigSet.DocumentTree.Descendants(CONFIGSETGROUP).ToDictionary(x => x.Element(NAME).Value);
            //update existing groups
            UpdateExistingGroups(oldConfigSetGroups, newConfigSetGroups, mergedGroups);
            //add new groups
            AddNewGroups(oldConfigSetGroups, newConfigSetGroups, mergedGroups);

            return configSet;
        }

        public static IDictionary<string, XElement> GetRemoteFuzzyDatabases(ConfigSet configSet)
        {
            if (configSet == null)
            {
                return new Dictionary<string, XElement>();
            }

            // Only the first group named exactly RemoteFuzzyDatabases is read; groups without a
            // Name child are skipped instead of failing.
            XElement configSetGroup = configSet.DocumentTree.Descendants(CONFIGSETGROUP).FirstOrDefault(x => x.Element(NAME) != null && x.Element(NAME).Value == REMOTEFUZZYDATABASES);
            if (configSetGroup == null)
            {
                return new Dictionary<string, XElement>();
            }

            // Objects are keyed by Name without regard to case, so a lookup for 'DB1' finds an
            // object named 'db1'. Two objects whose names differ only in case throw
            // ArgumentException.
            return configSetGroup.Descendants(CONFIGSETOBJECT).ToDictionary(x => x.Element(NAME).Value, k => k, System.StringComparer.InvariantCultureIgnoreCase);
        }

        private static void UpdateExistingGroups(Dictionary<string, XElement> oldConfigSetGroups, Dictionary<string, XElement> newConfigSetGroups, XElement groups)
        {
            foreach (string key in oldConfigSetGroups.Keys)
            {
                if (newConfigSetGroups.ContainsKey(key))
                {
                    XElement oldConfigSetGroup = oldConfigSetGroups[key];
                    XElement newConfigSetGroup = newConfigSetGroups[key];

                    XElement group = new XElement(CONFIGSETGROUP);
                    group.Add(new XElement(NAME, key));
                    groups.Add(group);

                    XElement objects = new XElement(OBJECTS);
                    group.Add(objects);
                    // MergeElements expects both source groups to contain an Objects element here
                    // and a Properties element below.
                    MergeElements(oldConfigSetGroup, newConfigSetGroup, objects, OBJECTS, CONFIGSETOBJECT);

                    XElement properties = new XElement(PROPERTIES);
                    group.Add(properties);
                    MergeElements(oldConfigSetGroup, newConfigSetGroup, properties, PROPERTIES, CONFIGSETPROPERTY);
                }
            }
        }

        private static void AddNewGroups(Dictionary<string, XElement> oldConfigSetGroups, Dictionary<string, XElement> newConfigSetGroups, XElement groups)
        {
            foreach (string key in newConfigSetGroups.Keys)
            {
                if (!oldConfigSetGroups.ContainsKey(key))
                {
                    XElement newConfigSetGroup = newConfigSetGroups[key];
                    groups.Add(newConfigSetGroup);
                }
            }
        }

        private static void MergeElements(XElement oldConfigSetGroup, XElement newConfigSetGroup, XElement mergedConfigSetElements, string groupName, string elementName)
        {
            // Example: old Objects named {A, B} and new ones named {B, C} merge into B taken from
            // the old set, followed by C from the new set. A is dropped because the new set no
            // longer lists it.
            Dictionary<string, XElement> oldConfigSetElements = oldConfigSetGroup.Element(groupName).Elements(elementName).ToDictionary(x => x.Element(NAME).Value);
            Dictionary<string, XElement> newConfigSetElements = newConfigSetGroup.Element(groupName).Elements(elementName).ToDictionary(x => x.Element(NAME).Value);
            AddOldElements(oldConfigSetElements, newConfigSetElements, mergedConfigSetElements);
            AddNewElements(oldConfigSetElements, newConfigSetElements, mergedConfigSetElements);
        }

        private static void AddOldElements(Dictionary<string, XElement> oldConfigSetElements, Dictionary<string, XElement> newConfigSetElements, XElement mergedConfigSetElements)
        {
            foreach (string key in oldConfigSetElements.Keys)
            {
                if (newConfigSetElements.ContainsKey(key))
                {
                    XElement oldConfigSetElement = oldConfigSetElements[key];
                    // When an element that already has a parent is added, LINQ to XML attaches a
                    // copy, so the source documents are not changed.
                    mergedConfigSetElements.Add(oldConfigSetElement);
                }
            }
        }

        private static void AddNewElements(Dictionary<string, XElement> oldConfigSetElements, Dictionary<string, XElement> newConfigSetElements, XElement mergedConfigSetElements)
        {
            foreach (string key in newConfigSetElements.Keys)
            {
                if (!oldConfigSetElements.ContainsKey(key))
                {
                    XElement newConfigSetElement = newConfigSetElements[key];
                    mergedConfigSetElements.Add(newConfigSetElement);
                }
            }
        }
    }
}
