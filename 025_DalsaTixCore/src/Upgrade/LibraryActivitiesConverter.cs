namespace DalsaTix.Core.Upgrade
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.XPath;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Constants;

    /// <summary>
    /// Converts the library activities of a package exported from 5.5 or earlier into ordinary
    /// activities: a node that refers to a library activity by name gets a copy of that
    /// activity's data, and the library process map is left out of the import.
    /// </summary>
    public class LibraryActivitiesConverter
    {
        /// <summary>
        /// Imports the library activities as ordinary activities.
        /// </summary>
        /// <param name="processMapsXmlNode">The process maps XML node.</param>
        public void ImportLibraryActivitiesAsOrdinaryActivities(XPathNavigator processMapsXmlNode)
        {
            ArgumentValidator.ValidateForNotNull("processMapsXmlNode", processMapsXmlNode);

            // The library activities are the nodes of the process map with the fixed library id.
            XPathNavigator libraryMap = processMapsXmlNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "{0}[{1}='{2}']", XmlTags.ProcessMapTag, XmlTags.SearchMapIdTag, ProcessConstants.LibraryItemId));
            if (libraryMap == null)
            {
                return;
            }

            // Library activity name -> its node; the first of two activities of one name wins.
            var libraryActivities = new Dictionary<string, XPathNavigator>(StringComparer.OrdinalIgnoreCase);
            XPathNodeIterator libraryNodes = libraryMap.Select(XmlTags.NodeListTag + "/" + XmlTags.NodeTag);
            while (libraryNodes.MoveNext())
            {
                XPathNavigator taskName = libraryNodes.Current.SelectSingleNode(XmlTags.SearchTaskNameTag);
                if (taskName != null && !string.IsNullOrEmpty(taskName.Value) && !libraryActivities.ContainsKey(taskName.Value))
                {
                    libraryActivities.Add(taskName.Value, libraryNodes.Current.Clone());
                }
            }

            // The referring nodes are gathered first, as the document is edited afterwards.
            var referringNodes = new List<XPathNavigator>();
            XPathNodeIterator processMaps = processMapsXmlNode.Select(XmlTags.ProcessMapTag);
            while (processMaps.MoveNext())
            {
                XPathNavigator mapId = processMaps.Current.SelectSingleNode(XmlTags.SearchMapIdTag);
                if (mapId != null && string.Equals(mapId.Value, ProcessConstants.LibraryItemId, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                XPathNodeIterator nodes = processMaps.Current.Select(XmlTags.NodeListTag + "/" + XmlTags.NodeTag);
                while (nodes.MoveNext())
                {
                    XPathNavigator embeddedName = nodes.Current.SelectSingleNode(XmlTags.SearchEmbeddedName);
                    if (embeddedName != null && libraryActivities.ContainsKey(embeddedName.Value))
                    {
                        referringNodes.Add(nodes.Current.Clone());
                    }
                }
            }

            foreach (XPathNavigator node in referringNodes)
            {
                XPathNavigator embeddedName = node.SelectSingleNode(XmlTags.SearchEmbeddedName);
                XPathNavigator libraryNode = libraryActivities[embeddedName.Value];

                // Only a node of the library activity's own type takes its data.
                XPathNavigator nodeType = node.SelectSingleNode(XmlTags.SearchNodeTypeTag);
                XPathNavigator libraryNodeType = libraryNode.SelectSingleNode(XmlTags.SearchNodeTypeTag);
                if (nodeType != null && libraryNodeType != null && nodeType.Value != libraryNodeType.Value)
                {
                    continue;
                }

                XPathNavigator libraryActivityData = libraryNode.SelectSingleNode(XmlTags.ActivityDataTag);
                if (libraryActivityData != null)
                {
                    XPathNavigator activityData = node.SelectSingleNode(XmlTags.ActivityDataTag);
                    if (activityData != null)
                    {
                        activityData.ReplaceSelf(libraryActivityData);
                    }
                    else
                    {
                        node.AppendChild(libraryActivityData);
                    }
                }

                // The node no longer refers to the library.
                embeddedName.SetValue(string.Empty);
            }

            libraryMap.DeleteSelf();
        }
    }
}
