/*
 * Represents a restart position as a chain of nodes, each holding a node id, a process identity
 * and a link to its parent. GetRestartAtNodeFromXml reads a nodelist element and looks up each
 * node's name, type and process name through a process repository. It links every node to the one
 * read before it and returns the last node. ConvertToXml writes the chain back by walking from a
 * node up through its parents and prepending each one, so the outermost ancestor comes first,
 * matching the order the reader expects.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Nodes
{
  [DataContract]
  public class RestartAtNode
  {
    public RestartAtNode()
    {
      Initialize();
    }

    [DataMember]
    public short Id { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public Enumerations.NodeType NodeType { get; set; }
    [DataMember]
    public ProcessIdentity ProcessIdentity { get; set; }
    [DataMember]
    public RestartAtNode ParentNode { get; set; }

    /// <summary>
    /// Instance method that ignores its own state and builds a new chain; loadProcessWarnings and
    /// suppressErrors are passed unchanged to the repository name lookup for every node.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "ref parameter is required here to load process warnings is suprressError parameter is true")]
    public RestartAtNode GetRestartAtNodeFromXml(string xml,
                                                          ref StringCollection loadProcessWarnings,
                                                          bool suppressErrors,
                                                          string stateNameForRestartNode = null)
    {
      // Stays null when the document has no nodelist root element; if nodelist has no node
      // children, the empty instance created below is returned instead.
      RestartAtNode restartAtNode = null;
      ArgumentValidator.ValidateStringForNotNullOrEmpty("xmlString", xml);
      var xmlData = new XmlData(xml);
      var xpathNavigator = xmlData.XmlDocument.CreateNavigator().SelectSingleNode("nodelist");
      if (xpathNavigator != null)
      {
        restartAtNode = new RestartAtNode();
        RestartAtNode nextRestartAtNode = null;
        IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
        XPathNodeIterator xpathNodeIterator = xpathNavigator.Select("node");
        int index = 0;
        while (xpathNodeIterator.MoveNext())
        {
          restartAtNode = new RestartAtNode();
          XPathNavigator idNavigator = xpathNodeIterator.Current.SelectSingleNode("nodeid");
          restartAtNode.Id = (short)idNavigator.ValueAsInt;
          XPathNavigator processIdNavigator = xpathNodeIterator.Current.SelectSingleNode("processid");
          restartAtNode.ProcessIdentity.Id = processIdNavigator.Value;
          // A temporary identity carries the id into the repository call; its NodeType is read
          // back afterwards, so any type the repository sets on it reaches this node.
          var tempNodeIdentity = new NodeIdentity();
          tempNodeIdentity.Id = restartAtNode.Id;
          restartAtNode.Name = processRepository.GetNodeNameForRestartAtNode(restartAtNode.ProcessIdentity, tempNodeIdentity, ref loadProcessWarnings, suppressErrors, stateNameForRestartNode);
          restartAtNode.NodeType = tempNodeIdentity.NodeType;
          restartAtNode.ProcessIdentity.Name = processRepository.GetProcessNameUsingId(restartAtNode.ProcessIdentity.Id);
          // The first node gets no parent, and each later node points to the one read before it;
          // nodes A, B, C give the chain C→B→A, with C returned.
          if (index++ > 0)
          {
            restartAtNode.ParentNode = nextRestartAtNode;
          }
          nextRestartAtNode = restartAtNode;
        }
      }
      return restartAtNode;
    }

    /// <summary>
    /// Appends the serialized chain to existingData.Xml as text and returns that same instance; the
    /// elements are created from existingData.Document but never attached to it.
    /// </summary>
    public XmlData ConvertToXml(XmlData existingData)
    {
      ArgumentValidator.ValidateForNotNull("existingData", existingData);
      XmlElement nodeListElement = existingData.Document.CreateElement("nodelist");
      UpdateNodeListXml(existingData.Document, nodeListElement);
      existingData.Xml += nodeListElement.OuterXml;
      return existingData;
    }

    /// <summary>
    /// Recursive: each call prepends this node and then hands the same list element to ParentNode,
    /// so ancestors land in front and the root of the chain ends up first.
    /// </summary>
    private void UpdateNodeListXml(XmlDocument xmlDocument, XmlElement nodeListElement)
    {
      ArgumentValidator.ValidateForNotNull("xmlDocument", xmlDocument);
      ArgumentValidator.ValidateForNotNull("nodeListElement", nodeListElement);

      XmlElement nodeElement = xmlDocument.CreateElement("node");
      XmlElement nodeIdElement = xmlDocument.CreateElement("nodeid");
      nodeIdElement.InnerText = Convert.ToString(Id, CultureInfo.InvariantCulture);
      XmlElement processIdElement = xmlDocument.CreateElement("processid");
      processIdElement.InnerText = ProcessIdentity.Id;
      // processid is written before nodeid; the reader selects both children by name, so this
      // order does not affect it.
      nodeElement.AppendChild(processIdElement);
      nodeElement.AppendChild(nodeIdElement);
      nodeListElement.PrependChild(nodeElement);
      if (ParentNode != null)
      {
        ParentNode.UpdateNodeListXml(xmlDocument, nodeListElement);
      }
    }

    /// <summary>
    /// ProcessIdentity must exist before the reader assigns its Id and Name; the serializer skips
    /// constructors, so the deserializing hook calls this too.
    /// </summary>
    private void Initialize()
    {
      ProcessIdentity = new ProcessIdentity();
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
