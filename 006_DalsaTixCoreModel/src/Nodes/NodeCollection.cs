namespace DalsaTix.Core.Model.Nodes
{
    #region Using Directives
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;
    using System.Text;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Integration.Xpdl;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.Upgrade;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    #endregion

    /// <summary>
    /// Defines a collection of nodes.
    /// </summary>
    [CollectionDataContract]
    public class NodeCollection : BaseCollection<Node>, IRepositoryPersistable, IXmlConvertible
    {   
        /// <summary>
        /// Stays null when the parameterless constructor is used. AddCopy without a summary,
        /// LoadAllProcessNodes, LoadFromRepository, ConvertFromXml and
        /// SetStartNodesFromProcessDesignTimeSettings all dereference it.
        /// </summary>
        private Process process = null;

        /// <summary>Defines the constructor of this class.</summary>
        public NodeCollection()
        {
            // process is left null here, so only the members that take their own process or
            // summary work on this instance.
            Redraw = false;
        }

        /// <summary>
        /// Defines the constructor of this class.
        /// </summary>
        /// <param name="process">The process containing certain set of node.</param>
        public NodeCollection(Process process)
        {
            this.process = process;
            Redraw = false;
            IsImportOrUpgrade = false;
        }

        /// <summary>
        /// Gets or sets the Redraw.
        /// </summary>
        public bool Redraw { get; set; }

        /// <summary>
        /// Gets or sets the IsImportOrUpgrade.
        /// </summary>
        public bool IsImportOrUpgrade { get; set; }
        
        /// <summary>
        /// Adds a copy of node into this collection.
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <returns>The new created node.</returns>
        public Node AddCopy(Node node)
        {
            // Requires the instance to have been built with a process. The copy is bound to that
            // process's summary, not to the source node's.
            Node newNode = NodeFactory.CreateNode(node, this.process.ProcessSummary);
            base.Add(newNode);

            return newNode;
        }

        /// <summary>
        /// Adds a copy of node into this collection.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="processSummary">The process summary.</param>
        /// <returns>The new created node.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:ShouldNotHaveIdentifiersWithTypeNames", MessageId = "processSummary", Justification = "Not an issue.")]
        public Node AddCopy(Node node, ProcessSummary processSummary)
        {
            Node newNode = NodeFactory.CreateNode(node, processSummary);
            base.Add(newNode);

            return newNode;
        }

        /// <summary>
        /// Adds a copy of node into this collection.
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns>The new created node.</returns>
        public Node AddCopy(Node node, short embeddedProcessCount)
        {
            // The embedded process count is set before the node is added, so lookups by count see
            // the new value right away.
            Node newNode = NodeFactory.CreateNode(node, this.process.ProcessSummary);
            newNode.EmbeddedProcessCount = embeddedProcessCount;
            base.Add(newNode);

            return newNode;
        }

        /// <summary>
        /// Load all process nodes for EBPMConsole.
        /// </summary>
        public void LoadAllProcessNodes()
        {
            // Creating a start node.
            Node startNode = NodeFactory.CreateNode(NodeType.StartPoint, this.process.ProcessSummary, null);
            // The synthetic start node is added first and always sits at index 0. Repository nodes
            // follow in the order the repository returns them.
            base.Add(startNode);

            // The summary carries only Id and NodeType. It is what gets appended to the Origins of
            // nodes that follow the start.
            NodeSummary startNodeSummary = new NodeSummary();
            startNodeSummary.Identity.Id = startNode.Identity.Id;
            startNodeSummary.Identity.NodeType = startNode.Identity.NodeType;

            // Getting the list of process nodes from repository.
            foreach (NodeSummary nodeSummary in RepositoryFactory.CreateNodeRepository().GetNodes(this.process.ProcessIdentity))
            {
                // Custom nodes are loaded as DotNetActivity. The summary itself is changed, so the
                // same summary object later appears with the new type in the start node's
                // destinations.
                if (nodeSummary.Identity.NodeType == NodeType.CustomNode)
                {
                    nodeSummary.Identity.NodeType = NodeType.DotNetActivity;
                }

                Node newNode = NodeFactory.CreateNode(nodeSummary.Identity.NodeType, nodeSummary.Identity, this.process.ProcessSummary, null);

                // A start node from the repository is added without being loaded and without being
                // linked to the synthetic start node.
                if (!(newNode is StartNode))
                {
                    newNode.LoadFromDBForEvaluation();
                    newNode.LoadFromRepository();

                    if (newNode.IsAfterStartNode)
                    {
                        // A new collection is built and assigned, so the Destinations setter runs.
                        // The existing destinations come first and the new one is appended.
                        NodeSummaryCollection destinations = new NodeSummaryCollection();
                        destinations.AddRange(startNode.Destinations);
                        destinations.Add(nodeSummary);
                        startNode.Destinations = destinations;

                        // Same approach for Origins: the existing origins are kept and the
                        // synthetic start node is appended.
                        NodeSummaryCollection origins = new NodeSummaryCollection();
                        origins.AddRange(newNode.Origins);
                        origins.Add(startNodeSummary);
                        newNode.Origins = origins;
                    }
                }

                base.Add(newNode);
            }
        }

        /// <summary>
        /// Removes the node from the collection - using the Id.
        /// </summary>
        /// <param name="nodeId">The node ID.</param>
        /// <returns>True if node was removed false otherwise.</returns>
        public bool RemoveNodeUsingId(int nodeId)
        {
            bool isRemoved = false;

            // Only the first node with this id is removed, and the loop stops after one removal.
            for (int i = 0; !isRemoved && i < this.Count; i++)
            {
                if (this[i].Identity.Id == nodeId)
                {
                    this.RemoveAt(i);
                    isRemoved = true;
                }
            }

            return isRemoved;
        }

        /// <summary>
        /// Removes the node from the collection - using the node Id, embedded process count, process Id and version.
        /// </summary>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="processId">The process Id.</param>
        /// <param name="version">The version.</param>
        /// <returns>True if node was removed false otherwise.</returns>
        public bool RemoveNode(int nodeId, short embeddedProcessCount, string processId, double version)
        {
            bool isRemoved = false;

            for (int i = 0; !isRemoved && i < this.Count; i++)
            {
                Node node = this[i];

                // Version is a double compared with ==, so it must match exactly. Every node must
                // have a non-null Process.
                if (node.Identity.Id == nodeId && node.EmbeddedProcessCount == embeddedProcessCount &&
                    node.Process.Identity.Id == processId && node.Process.Identity.Version == version)
                {
                    this.RemoveAt(i);
                    isRemoved = true;
                }
            }

            return isRemoved;
        }

        /// <summary>
        /// Finds the node - using the node Id, embedded process count, process Id and version.
        /// </summary>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="processId">The process Id.</param>
        /// <param name="version">The version.</param>
        /// <returns>Index of node in node collection.</returns>
        public int FindNode(int nodeId, short embeddedProcessCount, string processId, double version)
        {
            for (int i = 0; i < this.Count; i++)
            {
                Node node = this[i];

                if (node.Identity.Id == nodeId && node.EmbeddedProcessCount == embeddedProcessCount &&
                    node.Process.Identity.Id == processId && node.Process.Identity.Version == version)
                {
                    return i;
                }
            }

            // -1 means no match. The index is only valid until the collection is next changed.
            return -1;
        }

        /// <summary>
        /// Removes the node from the collection - using the embedded process count.
        /// </summary>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <returns>True if it was removed, false otherwise.</returns>
        public bool RemoveNodeUsingEmbeddedProcessCount(int embeddedProcessCount)
        {
            bool isRemoved = false;

            // Removes only the first node with this count, even when several embedded nodes share
            // it.
            for (int i = 0; !isRemoved && i < this.Count; i++)
            {
                if (this[i].EmbeddedProcessCount == embeddedProcessCount)
                {
                    this.RemoveAt(i);
                    isRemoved = true;
                }
            }

            return isRemoved;
        }

        /// <summary>
        /// Gets the specific node from the collection - using the process and the node ID.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <returns>Node.</returns>
        public Node GetNodeUsingId(int nodeId)
        {
            Node foundNode = null;
            bool foundNodeStatus = false;

            // Returns the first node with this id and ignores process and embedded count. Nodes
            // from different embedded processes can share an id, so this may not return the
            // intended one.
            for (int i = 0; i < this.Count && !foundNodeStatus; i++)
            {
                Node node = this[i];

                if (node.Identity.Id == nodeId)
                {
                    foundNode = node;
                    foundNodeStatus = true;
                }
            }

            return foundNode;
        }

        /// <summary>
        /// Gets the specific node from the collection - using the process and the node ID, embedded process count.
        /// </summary>
        /// <param name="nodeId">The node id.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="nodeProcess">The process.</param>
        /// <returns>Node.</returns>
        public Node GetNode(int nodeId, int embeddedProcessCount, ProcessIdentity nodeProcess)
        {
            // All four keys must match, with the version compared exactly. Returns null when
            // nothing matches.
            ArgumentValidator.ValidateForNotNull("nodeProcess", nodeProcess);

            Node foundNode = null;
            bool foundNodeStatus = false;

            for (int i = 0; i < this.Count && !foundNodeStatus; i++)
            {
                Node node = this[i];

                if (node.Identity.Id == nodeId && node.EmbeddedProcessCount == embeddedProcessCount &&
                    node.Process.Identity.Id == nodeProcess.Id && node.Process.Identity.Version == nodeProcess.Version)
                {
                    foundNode = node;
                    foundNodeStatus = true;
                }
            }

            return foundNode;
        }

        /// <summary>
        /// Check if the specified node exists in the collection or not.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>True if it contains, false otherwise.</returns>
        public bool Contains(Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);

            bool containsNode = false;

            // Membership is by id, embedded count, process id and version, not by reference. An
            // equal-keyed node counts as present even if it is a different instance.
            if (this.GetNode(node.Identity.Id, node.EmbeddedProcessCount, node.Process.Identity) != null)
            {
                containsNode = true;
            }

            return containsNode;
        }

        /// <summary>
        /// Add a range of unique nodes.
        /// </summary>
        /// <param name="nodes">The collection.</param>
        public void AddUniqueRange(NodeCollection nodes)
        {
            ArgumentValidator.ValidateForNotNull("nodes", nodes);

            foreach (Node node in nodes)
            {
                // Contains checks this collection after each add, so duplicates inside nodes are
                // also added only once, and the first one wins.
                if (!this.Contains(node))
                {
                    this.Add(node);
                }
            }
        }

        /// <summary>
        /// Load object from repository.
        /// </summary>
        public void LoadFromRepository()
        {
            this.LoadFromRepository(null);
        }
        /// <summary>
        /// Load object from repository.
        /// </summary>
        public void LoadFromRepository(SkinIdentity skinIdentity)
        {
            // Nodes are appended without clearing first, so calling this twice loads every node
            // twice.
            foreach (NodeSummary nodeSummary in RepositoryFactory.CreateNodeRepository().GetNodes(this.process.ProcessIdentity))
            {
                Node newNode = NodeFactory.CreateNode(nodeSummary.Identity.NodeType, nodeSummary.Identity, this.process.ProcessSummary, skinIdentity);
                RepositoryPersister.LoadFromRepository(newNode);
                if (Redraw)
                {
                    DesignTimeSettings designTimeSettings = new DesignTimeSettings();
                    // UpdateNodeAttribute takes the node by ref, so it may replace the instance.
                    // The node added next is the possibly replaced one.
                    designTimeSettings.UpdateNodeAttribute(ref newNode);
                }
                base.Add(newNode);
            }
        }

        /// <summary>
        /// Save object to repository.
        /// </summary>
        public void SaveToRepository()
        {
            foreach (Node node in this)
            {
                // The collection's flag overwrites each node's own flag before the save, so every
                // node is saved with the same value.
                node.IsImportOrUpgrade = IsImportOrUpgrade;
                RepositoryPersister.SaveToRepository(node);
            }
        }

        /// <summary>
        /// Converts the xml (converts fromxml to node collection) into a node collection.
        /// </summary>
        /// <param name="xmlData">The XML data to convert from.</param>
        /// <param name="converterFilter">.</param>
        /// <returns>Null.</returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

            XPathNodeIterator nodeIterator = xmlData.Select("node");
            while (nodeIterator.MoveNext())
            {
                XPathNavigator nodeTypeNavigator = nodeIterator.Current.SelectSingleNode("nodetype");
                // Enum.Parse accepts either the enum name or its numeric text, for example "5". An
                // unknown name throws, and a missing nodetype element throws before the parse.
                NodeType nodeType = (NodeType)Enum.Parse(typeof(NodeType), nodeTypeNavigator.Value);

                if (nodeType == NodeType.OrdinaryActivity)
                {
                    // activitydata/tasktype must be present for an OrdinaryActivity entry, or this
                    // line throws. Its integer value picks the concrete node type.
                    nodeType = Enums.GetNodeTypeFromActivityType((ActivityType)nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("tasktype").ValueAsInt);
                    // Automatic is the default. It stays true when the element is missing or
                    // empty, or holds anything other than a trimmed "1" or "0".
                    bool isAutomatic = true;
                    XPathNavigator activityDataNavigator = nodeIterator.Current.SelectSingleNode("activitydata");
                    if (activityDataNavigator != null)
                    {
                        XPathNavigator automaticNavigator = activityDataNavigator.SelectSingleNode("automatic");
                        if (automaticNavigator != null && !string.IsNullOrEmpty(automaticNavigator.Value))
                        {
                            if (automaticNavigator.Value.Trim() == "1")
                            {
                                isAutomatic = true;
                            }
                            else if (automaticNavigator.Value.Trim() == "0")
                            {
                                isAutomatic = false;
                            }
                        }
                    }

                    Node newNode = NodeFactory.CreateNode(nodeType, this.process.ProcessSummary, null);

                    // A task-style activity marked manual ("0") is forced to automatic. Its
                    // resource, assignment and email settings in the source XML are reset first,
                    // because the conversion at the end of this branch reads those values from the
                    // same XML.
                    if (nodeType != NodeType.OrdinaryActivity && !(isAutomatic))
                    {
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("automatic").SetValue("1");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityruntimesettings").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("sendemail").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("requiredresources").SetValue(string.Empty);
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("usableresources").SetValue(string.Empty);
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("dynamicresourcesdata").SelectSingleNode("overwriteusableresources").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("dynamicresourcesdata").SelectSingleNode("dynamicresourcesvariables").SetValue(string.Empty);
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("useadvworkflowrules").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("seqactivityassignment").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("concuractivityaccess").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("noofusableresourcesreq").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("exitcondition").SetValue(string.Empty);
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("expandgroups").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("noofusableresourcesreqvarid").SetValue(string.Empty);
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("activityinfo").SelectSingleNode("seqactivityassignment").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("usesameasprevious").SetValue("0");
                        nodeIterator.Current.SelectSingleNode("activitydata").SelectSingleNode("usesameasprevioustype").SetValue("0");
                    }

                    XmlConverter.ConvertFromXml(new XmlData(nodeIterator.Current, xmlData), newNode, converterFilter);
                    base.Add(newNode);
                }
                else
                {
                    Node newNode = NodeFactory.CreateNode(nodeType, this.process.ProcessSummary, null);
                    // For non-ordinary types, an entry the factory cannot build is skipped without
                    // any error.
                    if (newNode != null)
                    {
                        XmlConverter.ConvertFromXml(new XmlData(nodeIterator.Current, xmlData), newNode, converterFilter);
                        base.Add(newNode);
                    }
                }
            }

            // The converted nodes are appended to this collection and are never returned. Existing
            // items are not cleared first.
            return null;
        }

        #region IXmlSerializable Members
        /// <summary>
        /// Converts the node collection into an XmlData - using the existing XML data.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>The XML data here.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);

            // Create main parts.
            XmlElement nodeListElement = existingXmlData.Document.CreateElement("nodelist");
            
            foreach (Node node in this)
            {
                // Start points are never written to nodelist.
                if (node.NodeType != NodeType.StartPoint)
                {
                    // Create nodes.
                    XmlElement nodeElement = existingXmlData.Document.CreateElement("node");
                    XmlElement nodeTypeElement = existingXmlData.Document.CreateElement("nodetype");

                    // The nodetype written below is taken here, before the generalized-export
                    // switch, so the element keeps this value. Every task-style activity in the
                    // list that follows is written as OrdinaryActivity, and ConvertFromXml turns
                    // it back into a specific type using activitydata/tasktype.
                    short nodeTypeId = (short)node.NodeType;
                    // If ActivityType of Node is Task activity, then set NodeType to OrdinaryActivity for task activity (Since the activity type is same for Cloudbpm 6.2.1.8 version)
                    if (node.NodeType == NodeType.ScriptActivity
                        || node.NodeType == NodeType.DotNetActivity
                        || node.NodeType == NodeType.WebServiceActivity
                        || node.NodeType == NodeType.XmlActivity
                        || node.NodeType == NodeType.CSharpActivity
                        || node.NodeType == NodeType.VBNetActivity
                        || node.NodeType == NodeType.CreateNewJobActivity
                        || node.NodeType == NodeType.CreateSubJobActivity
                        || node.NodeType == NodeType.DataAccessActivity
                        || node.NodeType == NodeType.ResourceInfoActivity
                        || node.NodeType == NodeType.JobOwnerActivity
                        || node.NodeType == NodeType.JobVariableInfoActivity
                        || node.NodeType == NodeType.SleepActivity
                        || node.NodeType == NodeType.CustomNode)
                    {
                        nodeTypeId = (short)NodeType.OrdinaryActivity;
                    }

                    //Set the nodeType to SynchronizationActivity, if task activities are exported in general format
                    ProcessExportOptions processExportOptions = (ProcessExportOptions)options;
                    // options must be a ProcessExportOptions. Any other type fails the cast above,
                    // and null fails here.
                    if (processExportOptions.GeneralizedExport)
                    {
                        // This switch changes the node that lives in the collection, not a copy.
                        // After export, these nodes stay SynchronizationActivity and have their
                        // mapping or script set to null.
                        switch (node.NodeType)
                        {
                            case NodeType.WebServiceActivity:
                                node.NodeType = NodeType.SynchronizationActivity;
                                node.DesignTimeType = 24;
                                ((WebServiceActivity)node).WebServiceActivitySummary.ParamsMappingXML = null;
                                break;
                            case NodeType.DotNetActivity:
                                node.NodeType = NodeType.SynchronizationActivity;
                                node.DesignTimeType = Convert.ToInt16(NodeType.SynchronizationActivity, CultureInfo.InvariantCulture);
                                ((DotNetActivity)node).ParamsMappingXML = null;
                                break;
                            case NodeType.ScriptActivity:
                                node.NodeType = NodeType.SynchronizationActivity;
                                node.DesignTimeType = Convert.ToInt16(NodeType.SynchronizationActivity, CultureInfo.InvariantCulture);
                                ((ScriptActivity)node).Script = null;
                                break;
                            case NodeType.VBNetActivity:
                                node.NodeType = NodeType.SynchronizationActivity;
                                node.DesignTimeType = Convert.ToInt16(NodeType.SynchronizationActivity, CultureInfo.InvariantCulture);
                                ((VBDotNetScriptActivity)node).Script = null;
                                break;
                            case NodeType.CSharpActivity:
                                node.NodeType = NodeType.SynchronizationActivity;
                                node.DesignTimeType = Convert.ToInt16(NodeType.SynchronizationActivity, CultureInfo.InvariantCulture);
                                ((CSharpScriptActivity)node).Script = null;
                                break;
                            default:
                                break;
                        }
                    }
                    if (processExportOptions.ProcessDocument)
                    {
                        // This only affects DotNetActivity nodes whose DesignTimeType is one of
                        // the listed values. Other nodes pass through unchanged.
                        GetNodeInputOutputVariablesForDocumentation(node);
                    }
                    // Create node type element.
                    nodeTypeElement.InnerText = Convert.ToString(nodeTypeId, CultureInfo.InvariantCulture);
                    nodeElement.AppendChild(nodeTypeElement);

                    // Convert our node to xml - passing actual null xml just so we can create the element name again.
                    XmlConverter.ConvertToXml(node, existingXmlData, options);
                    // existingXmlData serves as a scratch buffer. Each converter call leaves only
                    // that node's XML in it, which is copied into nodeElement. After the loop it
                    // is overwritten with the whole nodelist.
                    nodeElement.InnerXml += existingXmlData.Xml;

                    // Add task xml to task list.
                    nodeListElement.AppendChild(nodeElement);           
                }
            }

            // Add the attributes to the main data xml.
            existingXmlData.Xml = nodeListElement.OuterXml;

            return existingXmlData;
        }

        /// <summary>
        ///  Separates the input and output variables of a .NET activity for the process documentation.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public void GetNodeInputOutputVariablesForDocumentation(Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);

            DotNetActivity dotNetActivity = node as DotNetActivity;
            if (dotNetActivity != null)
            {
                // Any DesignTimeType not listed here leaves the activity's variables as they are.
                switch (node.DesignTimeType)
                {
                    case 10:
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                    case 101:
                    case 102:
                    case 104:
                    case 106:
                    case 110:
                    case 111:
                    case 112:
                    case 113:
                    case 114:
                    case 116:
                    case 117:
                    case 118:
                    case 119:
                    case 121:
                    case 122:
                    case 125:
                    case 126:
                    case 132:
                    case 133:
                    case 144:
                    case 148:
                    case 149:
                    case 150:
                    case 157:
                    case 158:
                    case 159:
                    case 160:
                    case 161:
                    case 162:
                        dotNetActivity.SeparateInputAndOutputVariables();
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the design time settings of the start nodes as XML.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public string GetStartNodesAsXML()
        {
            string nodesDesignTimeInfo = string.Empty;

            // Create document
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement designTimeSettings = xmlDocument.CreateElement("startnodes");

            foreach (Node node in this)
            {
                if (node is StartNode)
                {
                    // Create nodes.
                    XmlElement designTimeSettingsNode = xmlDocument.CreateElement("startnode");

                    // Append child nodes after external data node.
                    designTimeSettingsNode.InnerXml += node.GetDesignTimeSettingsAsXML();
                    designTimeSettings.AppendChild(designTimeSettingsNode);

                    // Each start node is appended to the same startnodes element. With none, the
                    // result is an empty string.
                    nodesDesignTimeInfo = designTimeSettings.OuterXml;
                }
            }
            return nodesDesignTimeInfo;
        }

        /// <summary>
        /// Store the start node coordinates in primary db.
        /// </summary>
        public void SetStartNodesFromXML(string xml, ProcessSummary processSummary)
        {
            foreach (Node node in this)
            {
                if (node is StartNode)
                {
                    // For every StartNode found, a newly created start node receives the same XML.
                    // The StartNode instances in this collection are not modified.
                    Node startNode = NodeFactory.CreateNode(NodeType.StartPoint, processSummary, null);
                    startNode.SetDesignTimeSettingsFromXML(xml);
                }
            }
        }

        /// <summary>
        /// Converts the node ids of the collection to XML.
        /// </summary>
        public string ConvertNodeIdsToXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // XmlWriter.Create with default settings prefixes an XML declaration that says utf-16.
            // The writer must be disposed before ToString so everything is flushed. For ids 3 and
            // 7 the body is
            // <destinationnodes><destinationnode>3</destinationnode><destinationnode>7</destinationnode></destinationnodes>.
            using (XmlWriter writer = XmlWriter.Create(stringBuilder))
            {
                writer.WriteStartElement("destinationnodes");

                foreach (Node node in this)
                {
                    writer.WriteElementString("destinationnode", Convert.ToString(node.Identity.Id, CultureInfo.InvariantCulture));
                }

                writer.WriteEndElement();
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Store the start node coordinates in primary db.
        /// </summary>
        /// <param name="xml">DesignTimeSettingsData</param>
        /// <param name="businessProcess">Current business Process</param>
        public void SetStartNodesFromProcessDesignTimeSettings(string xml, Process businessProcess)
        {
            ArgumentValidator.ValidateForNotNull("businessProcess", businessProcess);

            XmlData xmlData = new XmlData(xml);
            // The root element must be designtimesettings, or this line throws. A missing
            // startnodes child simply adds nothing.
            XPathNavigator designTimeSettingsNode = xmlData.XmlDocument.CreateNavigator().SelectSingleNode("designtimesettings").SelectSingleNode("startnodes");           

            if (designTimeSettingsNode != null)
            {
                //This is for Migration of designTime Settings of each Start Node from PRocess Level to Node Level
                XPathNodeIterator tasksIterator = designTimeSettingsNode.Select("startnode");
                while (tasksIterator.MoveNext())
                {
                    Node startNode = NodeFactory.CreateNode(NodeType.StartPoint, businessProcess.ProcessSummary, null);

                    XPathNavigator currentDesignTimeSettingsNode = tasksIterator.Current;
                    startNode.SetDesignTimeSettingsFromXML(currentDesignTimeSettingsNode.InnerXml);
                    // The nodes go into the owning process's collection, through this.process, not
                    // into the businessProcess argument. An instance built with the parameterless
                    // constructor throws here.
                    this.process.Nodes.Add(startNode);
                }
            }
        }

        /// <summary>
        /// Converts the node collection to basic XML.
        /// </summary>
        /// <returns>Basic XML</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public XmlData ConvertToBasicXml(XmlData existingXmlData)
        {
            ArgumentValidator.ValidateForNotNull("xmlDocument", existingXmlData);

            // Create main parts.
            XmlElement nodeListElement = existingXmlData.Document.CreateElement("nodelist");

            foreach (Node node in this)
            {
                if (node.NodeType != NodeType.StartPoint)
                {
                    // Create nodes.
                    XmlElement nodeElement = existingXmlData.Document.CreateElement("node");
                    // Unlike ConvertToXml, this writes each node's actual type, with no folding
                    // into OrdinaryActivity and no export options.
                    XmlElement nodeTypeElement = existingXmlData.Document.CreateElement("nodetype");

                    short nodeTypeId = (short)node.NodeType;

                    // Create node type element.
                    nodeTypeElement.InnerText = Convert.ToString(nodeTypeId, CultureInfo.InvariantCulture);
                    nodeElement.AppendChild(nodeTypeElement);

                    // Convert our node to xml - passing actual null xml just so we can create the element name again.
                    node.ConvertToBasicXml(existingXmlData);
                    nodeElement.InnerXml += existingXmlData.Xml;

                    // Add task xml to task list.       
                    nodeListElement.AppendChild(nodeElement);
                }
            }

            // Set the xml data.
            existingXmlData.Xml = nodeListElement.OuterXml;

            // Return to the caller.
            return existingXmlData;
        }
        #endregion //IXmlSerializable Members

        #region Validation
        /// <summary>
        ///  Validates a collection of nodes.
        /// </summary>
        /// <param name="release">If true, release; otherwise, false.</param>
        /// <param name="errorsList">The Errors list.</param>
        /// <param name="caseVariables">Same as case variables for Release Process. Used for Export process without case variables.</param>
        /// <param name="secureServerVariables">The secure server variables.</param>
        /// <param name="processVariables">The process variables.</param>
        /// <param name="overwrite">If true, overwrite; otherwise, false.</param>
        /// <param name="allowSave">If true, allow save; otherwise, false.</param>
        /// <param name="isSecureVariableUsedInactivity">Is Secure Variable Used In activity</param>
        /// <param name="doesTerminationNodeExists">If true, a termination node exists; otherwise, false.</param>
        /// <param name="isSynchronous">If true, this node is synchronous; otherwise, false.</param>
        /// <param name="isIntegrationServerMode">If true, this node is in integration server mode; otherwise, false.</param>
        /// <param name="associatedDotNetReferences">List of .Net references associated for the project</param>
        /// <param name="pageRenditions">List of capture renditions</param>
        /// <param name="saveProcessOptions">Options for saving the process.</param>
        [SuppressMessage("Microsoft.Design", "CA1045: Consider design change", Scope = "class", Justification = "No need to avoid excessive class coupling")]
        public void Validate(bool release, ArrayList errorsList, 
            VariableCollection caseVariables, VariableCollection secureServerVariables,
            VariableCollection processVariables, bool overwrite, ref bool allowSave, 
            ref bool doesTerminationNodeExists, ref bool isSecureVariableUsedInactivity, bool isSynchronous, 
            bool isIntegrationServerMode, DotNetReferenceIdentityCollection associatedDotNetReferences,
            PageRenditionCollection pageRenditions, SaveProcessOptions saveProcessOptions)
        {
            ArgumentValidator.ValidateForNotNull("Errors list", errorsList);
            ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

            int processNodesCount = 0;   // Non start nodes counter

            for (int i = 0; i < this.Count; i++)
            {
                Node node = (Node)this[i];

                if (node.Process != null)
                {
                    // These process settings are set before node.Validate because that validation
                    // reads them.
                    node.Process.Synchronous = isSynchronous;
                    // Needed for validation of start node when in aggregate mode aux.
                    node.Process.IsIntegrationServerMode = isIntegrationServerMode;
                    // Needed later for process rendition data client side validation
                    node.Process.PageRenditions = pageRenditions;
                }

                // References and the quick-publish flag are also set before node.Validate for the
                // same reason.
                node.SetProcessDotNetReferences(associatedDotNetReferences);
                node.IsQuickWorkflowSolutionPublish = saveProcessOptions.IsQuickWorkflowSolutionPublish;
                node.Validate(errorsList, secureServerVariables, caseVariables, processVariables, overwrite, ref isSecureVariableUsedInactivity);

                // allowSave is only ever set to true here, never reset. When release is false the
                // caller's value passes through unchanged.
                if (release)
                {
                    allowSave = true;
                }

                // Routing nodes are used for native process diagram.
                if (node.NodeType != NodeType.EndPoint && node.NodeType != NodeType.StartPoint)
                {
                    processNodesCount++;
                }

                if (node.NodeType == NodeType.EndPoint)
                {
                    // An event type of 0 counts as termination, the same as Terminate and Error.
                    if (node.EndNodeEventType == 0 || node.EndNodeEventType == EndNodeEventType.Terminate || node.EndNodeEventType == EndNodeEventType.Error)
                    {
                        doesTerminationNodeExists = true;
                    }
                }
            }

            if (processNodesCount == 0)
            {
                string errMsg = ErrorStrings.GetErrorString(ErrorCode.NodesCount);
                errorsList.Add(errMsg);
            }

            // doesTerminationNodeExists is only ever set to true. If the caller passes true, the
            // SystemTerminationNode error is never added.
            if (!doesTerminationNodeExists)
            {
                string errMsg = ErrorStrings.GetErrorString(ErrorCode.SystemTerminationNode);
                errorsList.Add(errMsg);
            }
        }

        #endregion // Validation

        /// <summary>
        /// Finds the node - using the node Id, embedded process count, process Id and version.
        /// </summary>
        /// <param name="nodeId">The node ID.</param>
        /// <param name="embeddedProcessCount">The embedded process count.</param>
        /// <param name="processId">The process Id.</param>
        /// <param name="version">The version.</param>
        /// <param name="subNodeId">The subNodeId.</param>
        /// <returns>Index of node in node collection.</returns>
        public Node FindNode(short nodeId, short embeddedProcessCount, string processId, double version, short subNodeId)
        {
            // This overload also matches SubNodeId and returns the node itself rather than an
            // index. A call with four arguments binds to the index-returning FindNode.
            foreach (Node node in this)
            {
                if (node.Identity.Id == nodeId && node.EmbeddedProcessCount == embeddedProcessCount && node.Identity.SubNodeId == subNodeId &&
                    node.Process.Identity.Id == processId && node.Process.Identity.Version == version)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the node list - which will either be added or deleted.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="subNodeId">The nodeSubId.</param>
        /// <param name="combinedActivityType">The combinedActivityType.</param>
        /// <param name="deleteActiveActivities">The deleteActiveActivities.</param>
        /// <param name="status">The live activity status.</param>
        /// <param name="activitiesToRemove">The node to be added or deleted.</param>
        /// <param name="activitiesToUpdate">The updated activities list.</param>
        /// <returns>bool value to indicate if node has/is be updated.</returns>
        public bool GetNodeListForUpdate(Node node, short subNodeId, long combinedActivityType, LiveActivityStatus status, bool deleteActiveActivities, NodeCollection activitiesToRemove, NodeCollection activitiesToUpdate)
        {
            ArgumentValidator.ValidateForNotNull("node", node);

            bool skipNotify = false;

            // Returns true when the node is already present, meaning no notification is needed.
            // Otherwise a placeholder is built, using the given sub-node id and embedded count.
            Node existingNode = this.FindNode(node.Identity.Id, node.EmbeddedProcessCount, node.Process.Identity.Id, node.Process.Identity.Version, subNodeId);
            if (existingNode != null)
            {
                skipNotify = true;
            }
            else
            {
                existingNode = NodeFactory.CreateNode(node.NodeType, node.Identity, node.Process, null);
                existingNode.Identity.SubNodeId = subNodeId;
                existingNode.EmbeddedProcessCount = node.EmbeddedProcessCount;

                // An active activity is updated unless deleting active activities was requested.
                // Every other case goes to the removal list.
                if (status == LiveActivityStatus.Active && !deleteActiveActivities)
                {
                    if (activitiesToUpdate == null)
                    {
                        activitiesToUpdate = new NodeCollection();
                    }
                    // The activity type is converted from the live type to a node type, and the
                    // result is written to the passed-in node's identity.
                    node.Identity.NodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)combinedActivityType));
                    activitiesToUpdate.Add(existingNode);
                }
                else
                {
                    if (activitiesToRemove == null)
                    {
                        activitiesToRemove = new NodeCollection();
                    }
                    activitiesToRemove.Add(existingNode);
                }
            }

            return skipNotify;
        }

        /// <summary>
        /// Updates the resource info of the activities for the given process.
        /// </summary>
        public void UpdateActivityResourcesForProcess()
        {
            foreach (Node node in this)
            {
                ActivityNode activityNode = node as ActivityNode;
                if (activityNode != null)
                {
                    activityNode.UpdateResourceInfo();
                }
            }
        }

        /// <summary>
        /// Method returns this as NodeCollection.
        /// </summary>
        /// <returns>NodeCollection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This was already declared as a method")]
        public NodeCollection GetNodeCollection()
        {
            // This is a shallow copy: the same Node instances in a new collection with no process
            // set, so AddCopy without a summary fails on it.
            NodeCollection nodeCollection = new NodeCollection();

            nodeCollection.AddRange(this);

            return nodeCollection;
        }

        /// <summary>
        /// Converts a Xpdl xml node to a node collection.
        /// </summary>
        /// <param name="xmlNode">The XML node to convert from.</param>
        /// <param name="processIdentity">The Xpdl process.</param>
        /// <param name="nodeTransitions">The Xpdl transitions.</param>
        /// <param name="processRoles">The Xpdl processRoles.</param>
        /// <param name="defaultProperties">The Cloudbpm Xpdl default properites.</param>
        /// <param name="packageLevelElements">Xpdl package level elements.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "ok")]
        public void ConvertFromXpdl(XmlNode xmlNode, ProcessIdentity processIdentity, XpdlNodeTransitionCollection nodeTransitions,
            ResourceCollection processRoles, XpdlDefaultProperties defaultProperties, XpdlPackageLevelElement packageLevelElements)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("nodeTransitions", nodeTransitions);
            ArgumentValidator.ValidateForNotNull("processRoles", processRoles);
            ArgumentValidator.ValidateForNotNull("defaultProperties", defaultProperties);
            ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElements);

            XpdlNodeCollection xpdlNodes = new XpdlNodeCollection(processIdentity.Id);
            xpdlNodes.ConvertFromXpdl(xmlNode, processRoles, nodeTransitions, packageLevelElements);

            foreach (XpdlNode xpdlNode in xpdlNodes)
            {
                // Nodes that carry a collaboration node id are not created as nodes here.
                if (string.IsNullOrEmpty(xpdlNode.CollaborationNodeId))
                {
                    // Set the node type.
                    NodeType nodeType = xpdlNode.NodeType;
                    xpdlNode.NodeType = nodeType;
                    // Create node summary.
                    ProcessSummary processSummary = new ProcessSummary(processIdentity);

                    // Create node.
                    Node node = NodeFactory.CreateNode(xpdlNode.NodeType, processSummary, null);
                    // The XPDL node id replaces the factory-assigned id before conversion, so the
                    // node carries the XPDL id while it is converted.
                    node.Identity.Id = xpdlNode.NodeId;

                    // Convert the xpdl node.
                    node.ConvertFromXpdl(xpdlNode, nodeTransitions, xpdlNodes, defaultProperties, packageLevelElements);

                    // Add node to collection.
                    this.Add(node);
                }
            }
        }

        /// <summary>
        /// Gets the library nodes with the help of manager classes.
        /// </summary>
        public virtual void GetLibraryNodes()
        {
            INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();

            // Get the nodes 
            foreach (LibraryNodeSummary libNodeSummary in nodeRepository.GetLibraryNodes())
            {
                // Create the node of activtytype     
                Node libNode = NodeFactory.CreateNode(libNodeSummary.Identity.NodeType, libNodeSummary.Identity, libNodeSummary.ProcessSummary, null);
                // load the node from repository
                RepositoryPersister.LoadFromRepository(libNode);
                //Get the name from NodeSummary and set it to Node (for Node Grid)
                libNode.Identity.Name = libNodeSummary.Identity.Name;

                // Get the task properties for AN
                nodeRepository.GetLibraryActivityNodeDetails(libNode as ActivityNode);

                // Get the script properties for CN
                if (libNode.NodeType == NodeType.ScriptActivity)
                {
                    nodeRepository.GetLibraryScriptActivityDetails(libNode as ScriptActivity);
                }

                //THE FOLLOWING CONDITION IS FOR NEW EXPRESS DESIGNER DESIGN TIME SETTINGS MIGRATION -- APPENDING XML STRING TO THE 
                //DESIGN TIME SETTINGS COLUMN IN NODE TABLE.
                //THIS PIECE OF CODE IS TO BE RUN WHEN THE PROCESSES HAVE TERMINATION NODE AT DIFFERENT LOCATIONS FROM WHERE THEY ARE SHOWN IN EXPRESS DESIGNER.
                if (Redraw)
                {
                    DesignTimeSettings designTimeSettings = new DesignTimeSettings();
                    designTimeSettings.UpdateNodeAttribute(ref libNode);
                }

                //Adding node to Node collection.
                base.Add(libNode);
            }
        }

        /// <summary>
        /// Compare the collection of nodes with given collection of nodes to find whether the collection values are upgrade or reverted values.
        /// </summary>
        /// <param name="nodesToCompareWith">List of nodes from DB.</param>
        /// <param name="version">The process version.</param>
        /// <param name="versionToCompareWith">The version to compare with.</param>
        /// <param name="allVariables">All variables in the process.</param>
        /// <param name="allVariablesToCompareWith">All variables to compare with.</param>
        /// <param name="pageRenditions">List of capture renditions</param>
        /// <returns>
        /// Artifact compare results to display what is changed.
        /// </returns>
        public ArtefactCompareResultCollection CompareWith(NodeCollection nodesToCompareWith, double version, double versionToCompareWith, VariableCollection allVariables, VariableCollection allVariablesToCompareWith, PageRenditionCollection pageRenditions)
        {
            ArgumentValidator.ValidateForNotNull("nodesToCompareWith", nodesToCompareWith);

            ArtefactCompareResultCollection resultCollection = new ArtefactCompareResultCollection();
            // The identity arrays are built once and shared by every per-node comparison.
            NodeIdentity[] nodeIdentities = this.GetNodeIdentities();
            NodeIdentity[] nodeIdentitiesToCompareWith = nodesToCompareWith.GetNodeIdentities();
            foreach (Node node in this)
            {
                // Nodes are paired by Identity.Id only. A node present in just one of the two
                // collections produces no result.
                Node nodeToCompareWith = nodesToCompareWith.Find(delegate (Node n) { return n.Identity.Id == node.Identity.Id; });
                //Both having same nodes perform compare
                if (nodeToCompareWith != null)
                {
                    NodeCompareInfo nodeCompareInfo = new NodeCompareInfo();
                    nodeCompareInfo.NodeToCompareWith = nodeToCompareWith;
                    nodeCompareInfo.Version = version;
                    nodeCompareInfo.VersionToCompareWith = versionToCompareWith;
                    nodeCompareInfo.NodeIdentities = nodeIdentities;
                    nodeCompareInfo.NodeIdentitiesToCompareWith = nodeIdentitiesToCompareWith;
                    nodeCompareInfo.AllVariables = allVariables;
                    nodeCompareInfo.AllVariablesToCompareWith = allVariablesToCompareWith;
                    nodeCompareInfo.PageRenditions = pageRenditions;
                    ArtefactCompareResult compareResult = node.CompareWith(nodeCompareInfo);

                    // Only nodes with at least one changed child artefact are reported. An empty
                    // result means no differences were found among the shared ids.
                    if (compareResult.ChildArtefacts.Count > 0)
                    {
                        resultCollection.Add(compareResult);
                    }
                }

            }
            return resultCollection;
        }

        /// <summary>
        /// Returns the node id and name of all of the TaskNodes in the process.
        /// </summary>
        /// <returns>An array of node identies which can be compared against.</returns>
        internal NodeIdentity[] GetNodeIdentities()
        {
            // These are the same identity instances the nodes hold, in collection order, not
            // copies.
            return this.Select(n => n.Identity).ToArray();
        }
    }
}
