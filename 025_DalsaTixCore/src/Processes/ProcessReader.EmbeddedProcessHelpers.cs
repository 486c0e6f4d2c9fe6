/*
 * Rewrites the embedded process names inside a cached process map XML, matching each embedded node
 * by node id against the job properties, then against the job's process history, and finally
 * falling back to a lookup through NodeReader. It also reports whether any data model bound to a
 * process's mapped variables has changed since the process data was last modified. A third helper
 * copies the parent process map id and version from an element's attributes into a caller-supplied
 * identity and then asks whether that version exists.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography.X509Certificates;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.DataModel;
using System.Globalization;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;
namespace DalsaTix.Core.Processes
{
    public partial class ProcessReader
    {
        #region Variables
        #endregion

        #region Constructors
        #endregion

        #region Public Methods

        /// <summary>
        /// Edits the parsed map in place through its navigator and returns the resulting XML; the
        /// job properties string is parsed once and searched again for every embedded node.
        /// </summary>
        private string UpdateEmbeddedProcessName(string cachedMapControlXml, string jobProperties)
        {
            NodeReader nodeReader = new NodeReader();
            XmlData processMapData = new XmlData(cachedMapControlXml);
            XPathNavigator navigator = processMapData.XmlDocument.CreateNavigator();
            // Pointing XmlNode at the root navigator lets the following relative "processmap"
            // selection start from the document root.
            processMapData.XmlNode = navigator;
            //Update the embedded process name on the basis of job properties
            XPathNavigator processMapNavigator = processMapData.XmlNode.SelectSingleNode("processmap");
            // Per-node flag meaning "no source has supplied a name yet"; it is set for every node
            // and cleared as soon as a matching entry is found, which stops the later fallbacks
            // from running.
            bool updateProcessName = false;
            XmlData jobPropertyXmlData = new XmlData(jobProperties);
            // The leading "//" makes this search start from the document root, not from
            // processMapNavigator.
            XPathNodeIterator embedProcessMapIterator = processMapNavigator.Select("//processmap/nodelist/node");
            while (embedProcessMapIterator.MoveNext()) //10
            {
                updateProcessName = true;
                // Each listed node must carry an integer nodetype element; only embedded process
                // nodes are rewritten, all others are skipped.
                if (Convert.ToInt16(embedProcessMapIterator.Current.SelectSingleNode("nodetype").ValueAsInt, CultureInfo.InvariantCulture) == (int)DalsaTix.Core.Model.Enumerations.NodeType.EmbeddedProcessNode)
                {
                    XPathNavigator embeddedProcessIdNode = embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("processid");
                    // Parsed with the invariant culture, so "2.5" becomes 2.5; this value is later
                    // compared exactly against the history version.
                    Double version = Convert.ToDouble(embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("version").Value, CultureInfo.InvariantCulture);
                    // The node id is the only key used to pair map nodes with job property and
                    // history entries.
                    short nodeId = Convert.ToInt16(embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("nodeid").ValueAsInt, CultureInfo.InvariantCulture);
                    XPathNavigator dynamicNaviagtor = embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("isdynamicprocess");
                    // A fresh iterator is created for every embedded node so the search always
                    // starts at the first job property entry.
                    XPathNodeIterator jobPropertyiterator = jobPropertyXmlData.XmlDocument.CreateNavigator().Select("//jobproperties/embeddedprocesses/embeddedprocess");
                    while (jobPropertyiterator.MoveNext()) //4
                    {
                        // Empty embeddedprocess entries are ignored rather than being read for a
                        // node id.
                        if (jobPropertyiterator.Current != null && !string.IsNullOrEmpty(jobPropertyiterator.Current.InnerXml))
                        {
                            XPathNavigator nodeIdNode = jobPropertyiterator.Current.SelectSingleNode("nodeid");
                            XPathNavigator processNameNode = jobPropertyiterator.Current.SelectSingleNode("processname");
                            XPathNavigator processIdNode = jobPropertyiterator.Current.SelectSingleNode("processid");
                            // The first entry with the same node id wins, because the loop breaks
                            // after handling it.
                            if (Convert.ToInt16(nodeIdNode.ValueAsInt, CultureInfo.InvariantCulture) == nodeId)
                            {

                                XPathNavigator embeddedProcessNameNode = embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("embeddedprocessname");
                                XPathNavigator embeddedNameNode = embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("embeddedname");
                                // The process name is always copied, but embeddedname is replaced
                                // only for dynamic processes ("1") that have a non-empty
                                // processid.
                                embeddedProcessNameNode.SetValue(processNameNode.Value);
                                if (dynamicNaviagtor != null && dynamicNaviagtor.Value == "1" && !string.IsNullOrEmpty(processIdNode.Value))
                                {
                                    embeddedNameNode.SetValue(processIdNode.Value);
                                }
                                // Clearing the flag skips both the history search and the lookup
                                // fallback for this node.
                                updateProcessName = false;
                                break;
                            }
                        }
                    }// 4
                    // check the history if the job properties had no embedded process with the same node id
                    // search for the process id in the process history
                    if (updateProcessName)
                    {
                        // History is consulted only when no job property entry had this node id.
                        XPathNodeIterator historyPropertyiterator = jobPropertyXmlData.XmlDocument.CreateNavigator().Select("//jobproperties/processhistory/item");
                        while (historyPropertyiterator.MoveNext()) //9
                        {
                            if (historyPropertyiterator.Current != null && !string.IsNullOrEmpty(historyPropertyiterator.Current.InnerXml))
                            {
                                XPathNavigator nodeIdNode = historyPropertyiterator.Current.SelectSingleNode("nodeid");
                                XPathNavigator processNameNode = historyPropertyiterator.Current.SelectSingleNode("processname");
                                XPathNavigator processIdNode = historyPropertyiterator.Current.SelectSingleNode("processid");
                                XPathNavigator versionNode = historyPropertyiterator.Current.SelectSingleNode("version");
                                XPathNavigator targetprocessidNode = historyPropertyiterator.Current.SelectSingleNode("targetprocessid");
                                //In case of SWT in non-dynamic case the targetprocessid gets 0, but this process id can be set to the embeddedname
                                XPathNavigator straightThrough = processMapNavigator.SelectSingleNode("straightthrough");
                                Double historyversion = Convert.ToDouble(versionNode.Value, CultureInfo.InvariantCulture);
                                // Any history item with this node id ends the search, even if
                                // neither branch below writes anything. For example, with
                                // processid matching and versions 2.0 and 2.0, the name is copied;
                                // with versions 1.0 and 2.0, straightthrough "1" and
                                // targetprocessid "X", only embeddedname becomes "X".
                                if (Convert.ToInt16(nodeIdNode.ValueAsInt, CultureInfo.InvariantCulture) == nodeId)
                                {
                                    XPathNavigator embeddedNameNode = embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("embeddedname");
                                    // in case of history, the embedded process should have the same
                                    // process id and the version should also match
                                    if (embeddedProcessIdNode.Value == processIdNode.Value && historyversion == version)
                                    {
                                        embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("embeddedprocessname").SetValue(processNameNode.Value);
                                        if (!string.IsNullOrEmpty(targetprocessidNode.Value))
                                        {
                                            embeddedNameNode.SetValue(targetprocessidNode.Value);
                                        }
                                    }
                                    else if (!string.IsNullOrEmpty(straightThrough.Value) && straightThrough.Value == "1" &&
                                             !string.IsNullOrEmpty(targetprocessidNode.Value)) // handle the SWT case
                                    {
                                        embeddedNameNode.SetValue(targetprocessidNode.Value);
                                    }
                                    updateProcessName = false;
                                    break;
                                }
                            }
                        }// 9
                    }
                    // if still no matching process was found either in the job properties or the process history
                    // then get the current process name
                    if (updateProcessName)
                    {
                        // Fallback: an identity carrying only the id stored in embeddedname is
                        // handed to NodeReader, which fills in ProcessIdentity.Name, and that name
                        // is written back.
                        EmbeddedProcessNode embedProcessNode = new EmbeddedProcessNode();
                        embedProcessNode.Process = new ProcessSummary();
                        embedProcessNode.ProcessIdentity = new ProcessIdentity();
                        //Get the id from the cached xml
                        XPathNavigator embeddedNameNode = embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("embeddedname");
                        embedProcessNode.ProcessIdentity.Id = embeddedNameNode.Value;
                        //get the embedded process name
                        nodeReader.GetEmbeddedProcessName(embedProcessNode);
                        // set the new process name
                        embedProcessMapIterator.Current.SelectSingleNode("nodedata").SelectSingleNode("embeddedprocessname").SetValue(embedProcessNode.ProcessIdentity.Name);

                    }
                }
            }//10
            // The navigator sits on the document root, so its InnerXml is the whole edited map,
            // including every change made above.
            return cachedMapControlXml = navigator.InnerXml.ToString();
        }

        /// <summary>
        /// Returns true at the first DataModel variable that has a field mapping and whose model
        /// was modified after process.Data.LastModifiedOn; otherwise returns false.
        /// </summary>
        private bool CheckIfDataModelFieldChanged(Process process)
        {
            DataModelReader dataModelReader = new DataModelReader();
            foreach (Variable variable in process.Variables)
            {
                if ((int)variable.VariableType == (int)VariableType.DataModel)
                {
                    // A mapping belongs to this variable when the part of its field id before the
                    // first underscore equals the variable id, for example "abc_field1" gives
                    // "abc".
                    if (process.Data.Settings.DataObjectVariableFieldMappingCollection.FindIndex(item => item.DataObjectVariableFieldId.Split('_')[0] == variable.Identity.Id) > -1)
                    {
                        // The variable value is expected to be a JSON DataObject; its
                        // ModelIdentity selects which data model is fetched.
                        DataObject dataObject = JsonConverter.ConvertFromJson<DataObject>(variable.Value.ToString());
                        Model.Server.DataModel dataModel = dataModelReader.GetDataModel(dataObject.ModelIdentity);
                        // A model that cannot be found counts as unchanged.
                        if (dataModel != null && dataModel.LastModifiedDate > process.Data.LastModifiedOn)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites processIdentity's Id and Version with the element's parentprocessmapid and
        /// parentprocessmapversion attributes, then checks that identity through
        /// DoesProcessMapVersionExists. Both attributes must be present, and the version must parse
        /// with the invariant culture, for example "3.1".
        /// </summary>
        private bool CheckIfParentMapVersionExists(XmlElement processMaps, ProcessIdentity processIdentity)
        {
            bool versionExists = false;
            // Only processIdentity is validated here; processMaps is used without a null check.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            try
            {
                XmlAttributeCollection attributes = processMaps.Attributes;
                if (attributes != null)
                {
                    XmlAttribute parentProcessMapIdAttribute = attributes["parentprocessmapid"];
                    processIdentity.Id = parentProcessMapIdAttribute.InnerText;
                    XmlAttribute parentProcessMapVersionAttribute = attributes["parentprocessmapversion"];
                    processIdentity.Version = Convert.ToDouble(parentProcessMapVersionAttribute.InnerText, CultureInfo.InvariantCulture);
                }
                // When the attribute collection is null, the identity is checked with the values
                // the caller already gave it.
                versionExists = DoesProcessMapVersionExists(processIdentity);
            }
            catch (System.Exception)
            {
                throw;
            }
            return versionExists;
        }
        #endregion

        #region Public Properties
        #endregion

        #region Private Methods
        #endregion

        #region Events
        #endregion
    }
}
