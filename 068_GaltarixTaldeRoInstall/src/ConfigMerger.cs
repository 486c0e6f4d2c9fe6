/*
 * Merges an existing .config XmlDocument with the configuration file at a given path during an
 * upgrade, then writes the merged result back to that same path. MergeConfigurationFiles loads the
 * file at the path as the reference document. It first deletes or rewrites outdated entries in the
 * existing document, depending on which file name the path contains. It then walks the reference
 * document's top-level children and recursively adds missing elements, attributes and comments,
 * without overwriting attribute values that already exist. Afterwards it adjusts binding
 * redirects, Unity container registrations, trace listeners and WCF bindings, and saves; the
 * private helpers all read the four fields that this method sets at its start.
 */
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using Galtarix.TaldeRo.Install.Common;
using Galtarix.TaldeRo.Install.Common.DataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Each call to MergeConfigurationFiles overwrites every field, so an instance holds the state
    /// of one merge at a time. The private helpers only make sense while that call is running. The
    /// public Delete methods take the document as a parameter instead, and the document-returning
    /// ones hand back the same instance they were given.
    /// </summary>
    public class ConfigMerger
    {
        #region Private Variables
        /// <summary>
        /// Path that is both loaded as the reference document and, at the end of the merge,
        /// overwritten with the merged current document; it is also written into error messages.
        /// </summary>
        private string latestConfigFileName = string.Empty;
        /// <summary>
        /// Parsed reference document read from latestConfigFileName. It is only read, never saved,
        /// and it supplies the elements, attributes, comments, binding redirects and Unity
        /// registrations that are copied across.
        /// </summary>
        private XmlDocument latestConfigXml;
        /// <summary>
        /// Document being changed and finally saved. The helpers that return an XmlDocument return
        /// the same instance they receive, so reassigning this field from their results keeps
        /// pointing at one document.
        /// </summary>
        private XmlDocument currentConfigXml;
        /// <summary>
        /// Document element of currentConfigXml, cached at the start. UpdateConfiguration and
        /// UpdateBindingRedirects search its direct children for top-level counterparts, and new
        /// top-level sections are inserted under it.
        /// </summary>
        private XmlElement currentRoot;
        #endregion


        #region Update Config
        /// <summary>
        /// Merge existing config file with latest config file
        /// </summary>
        /// <param name="latestConfigFileName">Path of the existing/current config file</param>
        /// <param name="configDocument">Latest config configDocument</param>
        /// <param name="productVersionInfo">Product info</param>
        public void MergeConfigurationFiles(string latestConfigFileName, XmlDocument configDocument, ProductVersionInfo productVersionInfo = null)
        {
            try
            {
                // The fields must be set before any helper runs, because the private helpers read
                // them instead of taking the documents as parameters.
                this.latestConfigFileName = latestConfigFileName;
                this.latestConfigXml = GetLatestConfigXml();
                this.currentConfigXml = configDocument;
                this.currentRoot = this.currentConfigXml.DocumentElement;
                // Runs before any merging because it reads EnableLogging, or removes the old Unity
                // logging extension from the untouched document. The returned entity is only
                // applied near the end, after the merge has rebuilt the container and appSettings.
                UnityLoggingEntity unityExtensionTag = RemoveOldUnityExtensionTag(currentConfigXml);

                // This is an additional fix :: We need it as this has been de-registered in a release of 8.0 product build version 8.0.1.4
                if (productVersionInfo != null && productVersionInfo.Major == 8 && productVersionInfo.Minor == 0 &&
                    (productVersionInfo.Build < 1 || (productVersionInfo.Build == 1 && productVersionInfo.Revision < 4)))
                {
                    this.RemoveDuplicateContainerNode();
                }

                //Streaming service
                if (latestConfigFileName.Contains(Constants.StreamingServiceConfigFileName))
                {
                    // Applies when the path contains the streaming service file name. Every
                    // top-level system.serviceModel element is handled, and each gets its
                    // streaming endpoint rebound and its import endpoints replaced by a json
                    // endpoint.
                    foreach (XmlNode node in currentConfigXml.DocumentElement.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element && node.Name == "system.serviceModel")
                        {
                            // Rebinding happens before endpoint removal. The json endpoint
                            // appended afterwards has a non-empty address, so the empty-address
                            // rebind never applies to it.
                            this.UpdateServicesCustomBindings(node);
                            this.DeleteStreamingServiceEndpoints(node);
                        }
                    }
                }

                //License service
                if (!latestConfigFileName.Contains(Constants.LicenseServiceConfigFile))
                {
                    // Everything in this block is skipped when the path contains the license
                    // service file name; that file gets MergeRuntimeNodes further down instead.
                    // These removals run before the reference document is merged in.
                    currentConfigXml = DeleteSqlDataDependentAssembly(this.currentConfigXml);
                    this.RemoveAppSettings();
                    currentConfigXml = DeleteEndpoints(this.currentConfigXml);

                    if (latestConfigFileName.Contains(Constants.CoreServiceConfigFileName))
                    {
                        // Core service only. The cleanup task is taken out of the job thread pools
                        // first and the required tasks are appended afterwards. A pool whose task
                        // list held only the cleanup task is therefore deleted rather than
                        // emptied.
                        currentConfigXml = DeleteCaptureDataCleanupJobThreadPool(this.currentConfigXml);
                        currentConfigXml = AddJobTaskToJobThreadPool(this.currentConfigXml);
                    }

                    // Copies missing Unity register entries into the current containers before the
                    // deletion below runs. An entry listed for deletion is therefore removed even
                    // if it was just copied from the reference document.
                    UpdateUnityTypesSection();

                    List<string> values = new List<string>
                    {
                        Constants.ReportServiceRepository,
                        Constants.IReportService,
                        Constants.SimulationServiceRepository,
                        Constants.SimulationCoreModel,
                        Constants.SimulationSdkModel,
                        Constants.ExchangeSubscribeCoreModel,
                        Constants.EmailNotificationServiceCoreModel,
                        Constants.VirtualFolderSdkModel
                    };

                    // Matches only the first attribute value of each entry in the first unity
                    // container, so these names must equal that attribute exactly.
                    currentConfigXml = DeleteUnityNodeAttributeInConfig(currentConfigXml, values.ToArray());
                }

                // Independent of the license check above: this path rule is evaluated for every
                // file.
                if (latestConfigFileName.Contains(Constants.RegAscScConfigFile))
                {
                    string[] attributes = new string[]
                    {
                        Constants.CaptureRuntimeRestService
                    };
                    currentConfigXml = DeleteUnityNodeAttributeInConfig(currentConfigXml, attributes);
                }

                //Reorder the interception nodes with interception nodes first to avoid performance issues
                ReorderInterceptionNodes();

                //Merging the TCM Rewrite Rules if they exist
                MergeTCMRewriteRules();

                // Main merge. Every top-level element of the reference document is merged
                // recursively into the current root. Each top-level comment is placed next to the
                // counterpart of its previous sibling when no equal comment exists yet.
                foreach (XmlNode node in this.latestConfigXml.DocumentElement.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        this.UpdateConfiguration(node);

                        if (node.Name == "runtime")
                        {
                            // The runtime section additionally gets selected binding redirect
                            // versions overwritten. The generic merge only adds missing attributes
                            // and would keep the old version numbers.
                            this.UpdateBindingRedirects(node);
                        }
                    }
                    else if (node.NodeType == XmlNodeType.Comment)
                    {
                        // The position comes from the comment's previous sibling in the reference
                        // root, resolved to its counterpart among the current root's children.
                        this.AddCommentsToNode(this.currentRoot, node.Value, node.PreviousSibling);
                    }
                }

                // Runs after the merge, so client endpoints that the merge just added from the
                // reference document are rebound as well.
                foreach (XmlNode node in this.currentConfigXml.DocumentElement.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element && node.Name == "system.serviceModel")
                    {
                        this.UpdateSystemServiceModelClientCustomBindings(node);
                    }
                }

                // Removes the integration endpoint comments from the first client element. It
                // follows the merge, which may have copied such comments from the reference
                // document.
                RemoveIntegrationcommentsFromcurrentconfigXml(this.currentConfigXml);

                foreach (XmlNode node in this.currentConfigXml.DocumentElement.ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element && node.Name == "configSections")
                    {
                        // Rewrites the Unity section type after the merge, so a configSections
                        // element copied in from the reference is handled too.
                        this.UpdateConfigSectionUnity(node);
                    }
                }
                //If old unity extension tag exists.As part of upgrade we have to put that tag based on defult or custom setting. 
                if (unityExtensionTag.DoesExtensionExist)
                {
                    UpdateEnableLogging(currentConfigXml, unityExtensionTag.UnityLoggingType);
                }
                if (unityExtensionTag.UnityLoggingType == UnityLogging.Custom)
                {
                    // Custom logging adds an interceptor and a behavior to every Core model
                    // interface registration that has no interceptor yet; this needs the
                    // register nodes that the merge produced.
                    UpdateUnityConfig(currentConfigXml, unityExtensionTag.UnityLoggingType);
                }

                //This method will reorder the interception node to avoid the interception for non relevant nodes.
                ReorderInterceptionNodes();
                // Trace listener cleanup happens before UnCommentSourceNodeBasedOnLegacyTrace.
                // That method reads the first child of the trace element and then deletes the
                // whole trace element.
                RemoveDuplicateKTAListeners();
                RemoveDuplicateRewriteRules();
                UnCommentSourceNodeBasedOnLegacyTrace();
                // Export worker and export service configs only: the first comment mentioning
                // system.diagnostics is dropped.
                if (latestConfigFileName.Contains("DalsaTix.Core.ExportWorker.Host.exe.config") ||
                    latestConfigFileName.Contains(Constants.ExportServiceConfigFile))
                {
                    RemoveCommentedSystemDiagnostics();
                }

                // the flag will get trigered in upgrade for licensing service as there is changes to existing config in each release
                if (latestConfigFileName.ToUpperInvariant().Contains(Constants.LicenseServiceConfigFile.ToUpperInvariant()))
                {
                    // The file match is case-insensitive because both sides are upper-cased.
                    // License service configs get their assemblyBinding entries synced by
                    // dependent assembly name, on top of the generic runtime merge above.
                    this.MergeRuntimeNodes();
                }

                // Applied to every file, including serviceDebug elements merged in from the
                // reference: an includeExceptionDetailInFaults value of exactly true becomes
                // false.
                ChangeIncludeExceptionDetailInFaultsToFalse();

                // the flag will get trigered in upgrade for Reporting service as there can be duplicate Agility.Sdk.Model register tags present in config
                if (latestConfigFileName.ToUpperInvariant().Contains(Constants.ReportingServiceConfigFile.ToUpperInvariant()))
                {
                    this.RemoveAgilitySdkRegisterTags();
                }

                // The merged current document overwrites the reference file on disk.
                // GetLatestConfigXml cleared that file's attributes when it was loaded.
                this.currentConfigXml.Save(this.latestConfigFileName);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error merging config file : " + this.latestConfigFileName + " " + ex.ToString(), LogCategory.Error);
                // Any failure is logged with the file path and rethrown. An exception raised
                // before Save leaves the file content on disk as it was.
                throw ex;
            }
        }

        /// <summary>
        /// This method adds missing Runtime nodes from latest licensing service to current configuration
        /// </summary>
        private void MergeRuntimeNodes()
        {
            // assemblyBinding and its children live in the asm.v1 namespace, so XPath needs a
            // prefix bound to it. The runtime element itself is found by local name, whatever its
            // namespace.
            XmlNamespaceManager nsManager = new XmlNamespaceManager(currentConfigXml.NameTable);
            nsManager.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");

            XmlNode currentRuntimeNode = currentConfigXml.SelectSingleNode("//*[local-name()='runtime']", nsManager);
            XmlNode latestRuntimeNode = latestConfigXml.SelectSingleNode("//*[local-name()='runtime']", nsManager);

            if (latestRuntimeNode != null)
            {
                Logger.LogMessage("Started MergeRuntimeNodes for licensing configs::", LogCategory.Information);

                // Each reference assemblyBinding is keyed by the name of the first
                // dependentAssembly/assemblyIdentity it contains. A current assemblyBinding
                // holding any dependentAssembly with that name counts as its counterpart.
                foreach (XmlNode latestNode in latestRuntimeNode.SelectNodes("asm:assemblyBinding", nsManager))
                {
                    // Extract the assemblyIdentity name from the assemblyBinding
                    string dllName = latestNode.SelectSingleNode("asm:dependentAssembly/asm:assemblyIdentity/@name", nsManager)?.InnerText;

                    // Check if the current configuration contains the same assemblyIdentity
                    XmlNode existingBinding = currentRuntimeNode.SelectSingleNode(
                        "asm:assemblyBinding[asm:dependentAssembly/asm:assemblyIdentity/@name='" + dllName + "']", nsManager);

                    // When there is no counterpart, the whole reference assemblyBinding, with all
                    // its dependent assemblies, is deep-imported into this document and appended
                    // to runtime.
                    if (existingBinding == null)
                    {
                        XmlNode newNode = currentConfigXml.ImportNode(latestNode, true);
                        currentRuntimeNode.AppendChild(newNode);
                    }
                    else
                    {
                        // Compare and update the bindingRedirect if needed
                        XmlNode existingBindingRedirect = existingBinding.SelectSingleNode("asm:dependentAssembly/asm:bindingRedirect", nsManager);
                        XmlNode latestBindingRedirect = latestNode.SelectSingleNode("asm:dependentAssembly/asm:bindingRedirect", nsManager);

                        if (existingBindingRedirect != null && latestBindingRedirect != null)
                        {
                            var existingOldVersion = existingBindingRedirect.Attributes["oldVersion"];
                            var existingNewVersion = existingBindingRedirect.Attributes["newVersion"];
                            var latestOldVersion = latestBindingRedirect.Attributes["oldVersion"];
                            var latestNewVersion = latestBindingRedirect.Attributes["newVersion"];

                            // Update the attributes if they differ
                            if (existingOldVersion != null && latestOldVersion != null && existingOldVersion.Value != latestOldVersion.Value)
                            {
                                existingOldVersion.Value = latestOldVersion.Value;
                            }

                            if (existingNewVersion != null && latestNewVersion != null && existingNewVersion.Value != latestNewVersion.Value)
                            {
                                existingNewVersion.Value = latestNewVersion.Value;
                            }
                        }
                        else if (existingBindingRedirect == null && latestBindingRedirect != null)
                        {
                            // If the bindingRedirect doesn't exist in current nodes, add it
                            XmlNode newBindingRedirect = currentConfigXml.ImportNode(latestBindingRedirect, true);
                            // Only the first bindingRedirect on each side is compared. A
                            // bindingRedirect absent from the current side is imported from the
                            // reference and appended to the current dependentAssembly.
                            XmlNode dependentAssemblyNode = existingBinding.SelectSingleNode("asm:dependentAssembly", nsManager);
                            dependentAssemblyNode.AppendChild(newBindingRedirect);
                        }
                    }
                    Logger.LogMessage("Ended MergeRuntimeNodes for licensing configs::", LogCategory.Information);
                }
            }
        }


        /// <summary>
        /// Remove Agility.Sdk.Model register tags
        /// </summary>
        private void RemoveAgilitySdkRegisterTags()
        {
            try
            {
                Logger.LogMessage("Started RemoveAgilitySdkRegisterTags for Reporting config ::", LogCategory.Information);
                // Selects the register elements through the shared RegisterPath expression. An
                // empty result ends the method without logging the end message.
                XmlNodeList unityRegisterNodes = currentConfigXml.SelectNodes(AgilityConstants.RegisterPath);

                if (unityRegisterNodes == null || unityRegisterNodes.Count == 0)
                {
                    return;
                }

                // Nodes are collected first and removed in a second pass, so the document is not
                // changed while the selected list is being enumerated.
                List<XmlNode> nodesToRemove = new List<XmlNode>();

                foreach (XmlNode unityRegisterTypeNode in unityRegisterNodes)
                {
                    if (unityRegisterTypeNode.Attributes != null)
                    {
                        XmlAttribute mapToAttribute = unityRegisterTypeNode.Attributes["type"] ?? unityRegisterTypeNode.Attributes["type"];
                        // Ordinal StartsWith makes the match case-sensitive: type
                        // Agility.Sdk.Model.X is removed, while agility.sdk.model.X is kept.
                        if (mapToAttribute != null && mapToAttribute.Value.StartsWith("Agility.Sdk.Model", StringComparison.Ordinal))
                        {
                            nodesToRemove.Add(unityRegisterTypeNode);
                        }
                    }
                }

                foreach (XmlNode nodeToRemove in nodesToRemove)
                {
                    nodeToRemove.ParentNode.RemoveChild(nodeToRemove); // remove the xml node
                }

                Logger.LogMessage("Ended RemoveAgilitySdkRegisterTags for Reporting config ::", LogCategory.Information);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failure here does not stop the rest of the
                // merge or the final Save.
                Logger.LogMessage("Error removing Agility.Sdk.Model register tags for Reporting config :: " + ex.ToString(), LogCategory.Error);
            }
        }

        /// <summary>
        /// Remove commented system.diagnostics in exportservice and exportworker configs
        /// </summary>
        private void RemoveCommentedSystemDiagnostics()
        {
            Logger.LogMessage("Started RemoveCommentedSystemDiagnostics ::", LogCategory.Information);
            //Fetching and removing duplicate system.diagnostics comment
            var oldNode = currentConfigXml.SelectNodes("//comment()")
                                 .Cast<XmlNode>()
                                 .Where(comment => comment.Value.Contains("system.diagnostics")).FirstOrDefault();
            // Only the first comment in document order whose text contains system.diagnostics is
            // removed; any later such comments stay.
            if (oldNode != null)
            {
                oldNode.ParentNode.RemoveChild(oldNode);
            }
            Logger.LogMessage("Ended RemoveCommentedSystemDiagnostics ::", LogCategory.Information);
        }

        /// <summary>
        /// Change includeExceptionDetailInFaults to false by default
        /// </summary>
        private void ChangeIncludeExceptionDetailInFaultsToFalse()
        {
            var nodes = this.currentConfigXml.SelectNodes("//*[local-name()='serviceDebug']");
            if (nodes != null && nodes.Count > 0)
            {
                // include exception details flag needs to be false by default 
                Logger.LogMessage("Started ChangeIncludeExceptionDetailInFaultsToFalse ::", LogCategory.Information);
                foreach (XmlNode node in nodes)
                {
                    // The comparison is ordinal and exact, so only the literal value true is
                    // changed; a value such as True is left as it is.
                    if (node.Attributes != null && node.Attributes["includeExceptionDetailInFaults"] != null
                        && node.Attributes["includeExceptionDetailInFaults"].Value == "true")
                    {
                        node.Attributes["includeExceptionDetailInFaults"].Value = "false";
                    }
                }

                Logger.LogMessage("Ended ChangeIncludeExceptionDetailInFaultsToFalse ::", LogCategory.Information);
            }
        }

        /// <summary>
        /// Remove the the KTALogger or ThinClientServerLogger from trace and listeners node and update the default log to BPMListener
        /// </summary>
        private void UnCommentSourceNodeBasedOnLegacyTrace()
        {
            // Only the first trace element anywhere in the document is considered, and its first
            // child is taken as the listeners collection.
            XmlNode parentNode = this.currentConfigXml.SelectSingleNode("//*[local-name()='trace']");
            XmlNode listeners = null;
            if (parentNode != null)
            {
                Logger.LogMessage("Started UnCommentSourceNodeBasedOnLegacyTrace ::", LogCategory.Information);

                bool isKTALoggingEnabled = false;
                bool isThinClientEnabled = false;
                listeners = parentNode.ChildNodes[0];
                bool isUpdateLegacyLogs = false;
                if (listeners != null)
                {
                    isKTALoggingEnabled = IsTraceEnabled(listeners, "KTALog");
                    isThinClientEnabled = IsTraceEnabled(listeners, "ThinClientServer");

                    // For each legacy listener present, its log path is carried over to the shared
                    // BPMListener and the commented BPM source is turned back into an element. If
                    // both listeners are present, the second call overwrites the path, so
                    // BPMListener ends up with the ThinClientServer path. That second call finds
                    // no BPM comment left when the first call already replaced the only one.
                    if (isKTALoggingEnabled)
                    {
                        this.UnCommentSourceAndUpdateLegacyPathInListeners(listeners, "KTALog", "//comment()[contains(., 'source name=\"BPM\"')]", "BPMListener");
                        isUpdateLegacyLogs = true;
                    }
                    if (isThinClientEnabled)
                    {
                        this.UnCommentSourceAndUpdateLegacyPathInListeners(listeners, "ThinClientServer", "//comment()[contains(., 'source name=\"BPM\"')]", "BPMListener");
                        isUpdateLegacyLogs = true;
                    }
                }

                // The whole trace element is removed whether or not a legacy listener was found.
                // This is why RemoveDuplicateKTAListeners must already have finished with it.
                parentNode.ParentNode.RemoveChild(parentNode);

                // Only when at least one legacy listener was found, the BPM source listener
                // without a legacy counterpart is commented out. Example: KTALog present and
                // ThinClientServer absent leaves BPMListener active and comments out the
                // ThinClientServer entry.
                if (isUpdateLegacyLogs)
                {
                    if (!isKTALoggingEnabled)
                    {
                        this.CommentTraceDisabledNodes("BPMListener");
                    }

                    if (!isThinClientEnabled)
                    {
                        this.CommentTraceDisabledNodes("ThinClientServer");
                    }
                }

                Logger.LogMessage("Ended UnCommentSourceNodeBasedOnLegacyTrace ::", LogCategory.Information);
            }
        }

        /// <summary>
        /// comment the trace disabled nodes from sources
        /// </summary>
        /// <param name="nodeToComment"></param>
        private void CommentTraceDisabledNodes(string nodeToComment)
        {
            // Looks only at the first sources element. Inside the BPM source, which must carry at
            // least two attributes, the last listener named nodeToComment is selected.
            var sources = this.currentConfigXml.SelectSingleNode("//*[local-name()='sources']");
            if (sources != null)
            {
                string comment = string.Empty;
                XmlNode childNodeToComment = null;
                foreach (XmlNode sourceNode in sources.ChildNodes)
                {
                    if (sourceNode.NodeType == XmlNodeType.Element && sourceNode.Attributes != null && sourceNode.Attributes.Count > 1
                        && sourceNode.Attributes["name"].Name == "name" && sourceNode.Attributes["name"].Value == "BPM")
                    {
                        XmlNode listenerNodes = sourceNode.SelectSingleNode("listeners");
                        if (listenerNodes != null)
                        {
                            foreach (XmlNode listenerNode in listenerNodes.ChildNodes)
                            {
                                if (listenerNode.NodeType == XmlNodeType.Element && listenerNode.Attributes != null
                                    && listenerNode.Attributes.Count > 0 && listenerNode.Attributes["name"].Name == "name"
                                    && listenerNode.Attributes["name"].Value == nodeToComment)
                                {
                                    childNodeToComment = listenerNode;
                                    comment = listenerNode.OuterXml;
                                }
                            }
                        }
                    }
                }

                // Replacing in place keeps the commented listener markup at the same position
                // among its siblings; the comment text is the listener's full OuterXml.
                if (!string.IsNullOrEmpty(comment) && childNodeToComment != null)
                {
                    string updatedComment = comment;
                    XmlComment childComment = this.currentConfigXml.CreateComment(updatedComment);
                    childNodeToComment.ParentNode.ReplaceChild(childComment, childNodeToComment);
                }
            }
        }

        /// <summary>
        /// Unomment the source nodes and update the legacy log path
        /// </summary>
        /// <param name="listeners"></param>
        /// <param name="logName"></param>
        /// <param name="sourceToUncomment"></param>
        /// <param name="listenerName"></param>
        private void UnCommentSourceAndUpdateLegacyPathInListeners(XmlNode listeners, string logName, string sourceToUncomment, string listenerName)
        {
            string updateMyPath = string.Empty;
            XmlNode uncomment;
            foreach (XmlNode listener in listeners.ChildNodes)
            {
                if (listener.NodeType == XmlNodeType.Element && listener.Attributes != null && listener.Attributes.Count > 1
                    && listener.Attributes["name"].Value == logName)
                {
                    // Callers only invoke this after IsTraceEnabled found a listener by the same
                    // criteria, so the path is taken from it. When several listeners share the
                    // name, the last one wins.
                    updateMyPath = listener.Attributes["initializeData"].Value;
                }
            }

            uncomment = this.currentConfigXml.SelectSingleNode(sourceToUncomment);
            if (uncomment != null)
            {
                // The comment's text is parsed as XML, and the node that ReadNode creates in this
                // document replaces the comment. The text must therefore hold one well-formed
                // element.
                XmlReader reader = XmlReader.Create(new StringReader(uncomment.Value));
                XmlNode updatedComment = this.currentConfigXml.ReadNode(reader);
                uncomment.ParentNode.ReplaceChild(updatedComment, uncomment);
            }

            // Expects a sharedListeners element. Each shared listener named listenerName gets the
            // legacy path as its initializeData.
            foreach (XmlNode sharedListener in this.currentConfigXml.SelectSingleNode("//*[local-name()='sharedListeners']").ChildNodes)
            {
                if (sharedListener.NodeType == XmlNodeType.Element && sharedListener.Attributes != null && sharedListener.Attributes.Count > 1
                    && sharedListener.Attributes["name"].Value == listenerName)
                {
                    sharedListener.Attributes["initializeData"].Value = updateMyPath;
                }
            }

            // Only the KTALog case raises BPMSwitch to Information; the ThinClientServer case
            // leaves the switch value unchanged.
            if (logName == "KTALog")
            {
                foreach (XmlNode switchMode in this.currentConfigXml.SelectSingleNode("//*[local-name()='switches']").ChildNodes)
                {
                    if (switchMode.NodeType == XmlNodeType.Element && switchMode.Attributes != null && switchMode.Attributes.Count > 1
                        && switchMode.Attributes["name"].Value == "BPMSwitch")
                    {
                        switchMode.Attributes["value"].Value = "Information";
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the trace is enabled in config
        /// </summary>
        /// <param name="listeners"></param>
        /// <param name="logName"></param>
        /// <returns></returns>
        private bool IsTraceEnabled(XmlNode listeners, string logName)
        {
            // A listener counts only if it is an element with at least two attributes whose name
            // attribute equals logName exactly (ordinal). A node with no children, such as a
            // comment, yields false.
            foreach (XmlNode listener in listeners.ChildNodes)
            {
                if (listener.NodeType == XmlNodeType.Element && listener.Attributes != null && listener.Attributes.Count > 1
                    && listener.Attributes["name"].Value == logName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Remove duplicate KTA List node
        /// </summary>
        private void RemoveDuplicateKTAListeners()
        {
            List<XmlNode> removeKTAComments = new List<XmlNode>();
            List<XmlNode> duplicateListenedNodes = new List<XmlNode>();
            var traceParentNode = this.currentConfigXml.SelectSingleNode("//*[local-name()='trace']");

            if (traceParentNode != null)
            {
                Logger.LogMessage("Started RemoveDuplicateKTAListeners ::", LogCategory.Information);
                //Fetching and removing duplicate listener comments
                if (traceParentNode.ChildNodes != null && traceParentNode.ChildNodes.Count > 0)
                {
                    // Comment nodes sitting directly under trace are gathered here and removed in
                    // the following pass, after enumeration has finished.
                    foreach (XmlNode trace in traceParentNode.ChildNodes)
                    {
                        if (!IsTraceEnabled(trace, "KTALog") && !trace.HasChildNodes && trace.NodeType == XmlNodeType.Comment)
                        {
                            removeKTAComments.Add(trace);
                        }
                    }

                    foreach (var commentNode in removeKTAComments)
                    {
                        traceParentNode.RemoveChild(commentNode);
                    }

                    // A clear element inside listeners is detached and re-added as the first child
                    // of trace's first child, so it precedes the add entries.
                    var clearNode = traceParentNode.SelectSingleNode("listeners/clear");
                    if (clearNode != null)
                    {
                        clearNode.ParentNode.RemoveChild(clearNode);
                        traceParentNode.ChildNodes[0].PrependChild(clearNode);
                    }
                }

                // Comments inside the first child of trace are pruned only when that child has
                // more than two children. Comments holding one of the known default listener texts
                // are kept, and every other comment there is removed.
                if (traceParentNode.ChildNodes[0] != null && traceParentNode.ChildNodes[0].ChildNodes != null && traceParentNode.ChildNodes[0].ChildNodes.Count > 2)
                {
                    foreach (XmlNode childNode in traceParentNode.ChildNodes[0].ChildNodes)
                    {
                        bool isKTALoggingEnabled = IsTraceEnabled(childNode, "KTALog");
                        if (childNode.NodeType == XmlNodeType.Comment)
                        {
                            if (childNode.Value.Contains("initializeData=\"KTALog.txt\"") || childNode.Value.Contains("initializeData=\"c:\\ThinClientServerLog.txt\"") ||
                                childNode.Value.Contains("to enable TA Logging specify a trace listener with KTALog as name") || childNode.Value.Contains("initializeData =\"WorkerServiceLog.txt\"")
                                || childNode.Value.Contains("initializeData=\"StreamingLog.txt\""))
                            {
                                if (isKTALoggingEnabled && (childNode.Value.Contains("initializeData=\"KTALog.txt\"") ||
                                    childNode.Value.Contains("initializeData=\"StreamingLog.txt\"") ||
                                    childNode.Value.Contains("initializeData=\"StreamingLog.txt\"")))
                                {
                                    duplicateListenedNodes.Add(childNode);
                                }

                                else
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                duplicateListenedNodes.Add(childNode);
                            }
                        }
                    }

                    // Removal runs after enumeration, so ChildNodes is not changed while it is
                    // being walked.
                    foreach (var listenerNode in duplicateListenedNodes)
                    {
                        traceParentNode.ChildNodes[0].RemoveChild(listenerNode);
                    }
                }
                Logger.LogMessage("Ended RemoveDuplicateKTAListeners ::", LogCategory.Information);
            }
        }

        /// <summary>
        /// Remove legacy and duplicate container node
        /// </summary>
        private void RemoveLegacyAndDuplicateContainerNode()
        {
            List<XmlNode> containerlist = new List<XmlNode>();
            //Fetching and removing the duplicate container nodes
            var unityNode = currentConfigXml.SelectSingleNode("//*[local-name()='unity']");

            if (unityNode != null && unityNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode container in unityNode.ChildNodes)
                {
                    if (container.Attributes.Count == 0 && container.HasChildNodes)
                    {
                        foreach (XmlNode childNode in container.ChildNodes)
                        {
                            if (childNode.Name == "register" && childNode.Attributes[0].Value.Contains("Repository"))
                            {
                                containerlist.Add(container);
                                break;
                            }
                        }
                    }
                }

                for (int i = unityNode.ChildNodes.Count - 1, j = 0; i >= j; --i, ++j)
                {
                    if (unityNode.ChildNodes[i].Attributes.Count == 0 && unityNode.ChildNodes[i].HasChildNodes)
                    {
                        if (unityNode.ChildNodes[i].OuterXml == unityNode.ChildNodes[j].OuterXml)
                        {
                            containerlist.Add(unityNode.ChildNodes[i]);
                        }
                    }
                }
                foreach (var containerNode in containerlist)
                {
                    unityNode.RemoveChild(containerNode);
                }
            }
        }

        /// <summary>
        /// Remove Duplicate container node
        /// </summary>
        private void RemoveDuplicateContainerNode()
        {
            List<XmlNode> containerlist = new List<XmlNode>();
            // Uses the first unity element found anywhere. Containers without attributes are
            // deleted, and the container named AgilityContainer loses all its attributes. Example:
            // an unnamed container plus a container named AgilityContainer become a single
            // container with no attributes.
            var unityNode = currentConfigXml.SelectSingleNode("//*[local-name()='unity']");

            if (unityNode != null && unityNode.ChildNodes.Count > 0)
            {
                foreach (XmlNode container in unityNode.ChildNodes)
                {
                    if (container.Name == "container" && container.Attributes.Count == 0)
                    {
                        containerlist.Add(container);
                    }
                    else if (container.Name == "container" && container.Attributes["name"].Value == Constants.AgilityContainer)
                    {
                        container.Attributes.RemoveAll();
                    }
                }

                foreach (var containerNode in containerlist)
                {
                    unityNode.RemoveChild(containerNode);
                }
            }
        }

        /// <summary>
        /// Remove AppSettings
        /// </summary>
        private void RemoveAppSettings()
        {
            // These keys have their entries dropped from the first configuration/appSettings
            // element; two of them come from Constants.
            List<string> keyList = new List<string>();
            keyList.Add("SimulatorDBConnectionString");
            keyList.Add("RecoveryModeSessionId");
            keyList.Add(Constants.LiveHostName);
            keyList.Add(Constants.DevHostName);
            keyList.Add("IsAzureLicensing");
            List<XmlNode> removableNodes = new List<XmlNode>();
            var appSettings = currentConfigXml.SelectSingleNode("//configuration/appSettings");

            if (appSettings != null)
            {
                // For each key only the first matching add entry is removed, because the inner
                // loop breaks on a match; a key present twice keeps its second entry. The
                // comparison is exact and case-sensitive.
                foreach (string key in keyList)
                {
                    foreach (XmlNode node in appSettings)
                    {
                        if (node.NodeType != XmlNodeType.Comment && node.Attributes != null && node.Attributes.Count > 0 && node.Attributes["key"].InnerText != null && node.Attributes["key"].Value == key)
                        {
                            removableNodes.Add(node);
                            break;
                        }
                    }
                }
            }

            // When appSettings is absent nothing was collected, so this loop does not run.
            foreach (var removableNode in removableNodes)
            {
                appSettings.RemoveChild(removableNode);
            }
        }

        /// <summary>
        /// Update the unity type section
        /// </summary>
        private void UpdateUnityTypesSection()
        {
            try
            {
                Logger.LogMessage("Started UpdateUnityTypesSection ::", LogCategory.Information);
                // Container elements are matched by local name anywhere in both documents. Every
                // reference container is paired with every current container that has the same
                // name and the same attribute count.
                var prevConfigContainerNodes = currentConfigXml.SelectNodes("//*[local-name()='container']");
                var latestConfigContainerNodes = latestConfigXml.SelectNodes("//*[local-name()='container']");
                if (prevConfigContainerNodes != null && latestConfigContainerNodes != null)
                {
                    foreach (XmlNode latestContainerNode in latestConfigContainerNodes)
                    {
                        foreach (XmlNode prevContainerNode in prevConfigContainerNodes)
                        {
                            // Example: a reference container and a current container with one
                            // attribute each pair up even when the attribute values differ.
                            // Containers without attributes pair with every other container
                            // without attributes.
                            if (latestContainerNode.Name == prevContainerNode.Name && latestContainerNode.Attributes.Count == prevContainerNode.Attributes.Count)
                            {
                                AddNewUnityRegisterTypes(prevContainerNode, latestContainerNode);
                            }
                        }
                    }
                }

                Logger.LogMessage("Ended UpdateUnityTypesSection ::", LogCategory.Information);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the merge continues without the new
                // registrations.
                Logger.LogMessage("Error updating new unity register type in container section  : " + ex.ToString(), LogCategory.Error);
            }
        }


        /// <summary>
        /// Add the new unity register types to the container
        /// </summary>
        /// <param name="prevContainer"></param>
        /// <param name="latestContainer"></param>
        private void AddNewUnityRegisterTypes(XmlNode prevContainer, XmlNode latestContainer)
        {
            Logger.LogMessage("Started AddNewUnityRegisterTypes ::", LogCategory.Information);
            List<XmlNode> newUnityRegisterTypes = new List<XmlNode>();

            if (prevContainer != null && latestContainer != null)
            {
                // Candidates are the reference register elements with exactly two attributes.
                // Registers with more or fewer attributes are never copied by this method.
                var latestUnityRegisterTypes = latestContainer.Cast<XmlNode>().Where(mynode => mynode.NodeType == XmlNodeType.Element && mynode.Name == "register" && mynode.Attributes.Count == 2);
                if (latestUnityRegisterTypes != null && latestUnityRegisterTypes.Count() > 0)
                {
                    newUnityRegisterTypes = latestUnityRegisterTypes.ToList();
                    foreach (XmlNode updatedConfigNode in latestContainer)
                    {
                        if (updatedConfigNode.NodeType == XmlNodeType.Element && updatedConfigNode.Name == "register")
                        {
                            foreach (XmlNode prevConfigNode in prevContainer)
                            {
                                // A reference register counts as present when its type value is a
                                // substring of some current register's type. Example: reference
                                // type IFoo matches current IFooService, so IFoo is not added.
                                // Removing a register that was never a candidate has no effect.
                                if (prevConfigNode.NodeType == XmlNodeType.Element && prevConfigNode.Name == "register" && prevConfigNode.Attributes["type"].Value.Contains(updatedConfigNode.Attributes["type"].Value))
                                {
                                    newUnityRegisterTypes.Remove(updatedConfigNode);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Missing registrations are appended at the end of the current container, after every
            // existing child, with attributes only.
            foreach (XmlNode newUnityRegisterType in newUnityRegisterTypes)
            {
                AddUnityRegisterForNewServices(this.currentConfigXml, prevContainer, newUnityRegisterType);
            }

            Logger.LogMessage("Ended AddNewUnityRegisterTypes ::", LogCategory.Information);
        }

        /// <summary>
        /// Updates the dll assembly binding versions
        /// </summary>
        /// <param name="runtimeNode"></param>
        private void UpdateBindingRedirects(XmlNode runtimeNode)
        {
            Logger.LogMessage("Started UpdateBindingRedirects ::", LogCategory.Information);
            // Finds the current runtime element among the root's direct children by
            // case-insensitive name. The reference runtime node is the one passed in.
            var currentRuntimeNode = this.currentRoot.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals(runtimeNode.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
            List<XmlNode> currentAssemblyBindingNodes = GetAssemblyBindingNodes(currentRuntimeNode);
            List<XmlNode> latestAssemblyBindingNodes = GetAssemblyBindingNodes(runtimeNode);
            List<(string dependentAssemblyToLookFor, string oldVersion, string newVersion, string cultureinfo)> dlls = new List<(string dependentAssemblyToLookFor, string oldVersion, string newVersion, string cultureinfo)>();
            // Prefixes are compared with ordinal StartsWith, so Newtonsoft covers Newtonsoft.Json
            // and Atala covers any assembly name starting with Atala. Only these assemblies get
            // their versions overwritten here.
            string[] dllNamesToCheck =
            {
                "Atala",
                "Newtonsoft",
                "System.Runtime.Compiler",
                "System.Diagnostics.DiagnosticSource",
                "Azure.Core",
                "System.Text.Json",
                "Microsoft.IdentityModel.Abstractions",
                "System.Memory",
                "Azure.Identity",
                "Microsoft.Identity.Client"
            };

            // For an assemblyBinding with several children, each child is inspected; for one with
            // a single child, only that child is passed on.
            foreach (XmlNode dependentAssemblyNode in latestAssemblyBindingNodes)
            {
                if (dependentAssemblyNode.ChildNodes.Count > 1)
                {
                    foreach (XmlNode dependentAssemblyChildNodes in dependentAssemblyNode.ChildNodes)
                    {
                        this.ProcessAssemblyBindingNodeChilds(dependentAssemblyChildNodes, dllNamesToCheck, ref dlls);
                    }
                }
                else
                {
                    this.ProcessAssemblyBindingNodeChilds(dependentAssemblyNode.ChildNodes[0], dllNamesToCheck, ref dlls);
                }
            }

            // Each collected entry is applied to the current dependent assembly with exactly the
            // same name. Assemblies absent from the current config are not added here.
            foreach (var dllItem in dlls)
            {
                foreach (XmlNode dependentAssemblyNode in currentAssemblyBindingNodes)
                {
                    if (dependentAssemblyNode.ChildNodes.Count > 1)
                    {
                        foreach (XmlNode dependentAssemblyChildNodes in dependentAssemblyNode.ChildNodes)
                        {
                            // A true result ends the scan of this assemblyBinding's children. For
                            // a single-child assemblyBinding, it ends the scan of all remaining
                            // assemblyBinding elements for this entry.
                            bool updateBindingRedirectValues = this.UpdateBindingRedirectAttributeValues(dependentAssemblyChildNodes, dllItem);
                            if (updateBindingRedirectValues)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        bool updateBindingRedirectValues = this.UpdateBindingRedirectAttributeValues(dependentAssemblyNode.FirstChild, dllItem);
                        if (updateBindingRedirectValues)
                        {
                            break;
                        }
                    }
                }
            }

            Logger.LogMessage("Ended UpdateBindingRedirects ::", LogCategory.Information);
        }

        /// <summary>
        /// Get assembly binding node from runtime node
        /// </summary>
        /// <param name="runtimeNode"></param>
        /// <returns></returns>
        private List<XmlNode> GetAssemblyBindingNodes(XmlNode runtimeNode)
        {
            // Returns the direct assemblyBinding children of a runtime element, with names
            // compared case-insensitively.
            return runtimeNode.Cast<XmlNode>().Where(thisNode => thisNode.Name.Equals("assemblyBinding", StringComparison.OrdinalIgnoreCase) && thisNode.NodeType != XmlNodeType.Comment).ToList();
        }

        /// <summary>
        /// Process the assemblybinding nodes in the configuration xml file and fetch the child node values , assembly version number , old version numbr and new version number
        /// </summary>
        /// <param name="dependentAssemblyNode"></param>
        /// <param name="dllNamesToCheck"></param>
        /// <param name="dlls"></param>
        private void ProcessAssemblyBindingNodeChilds(XmlNode dependentAssemblyNode, string[] dllNamesToCheck, ref List<(string dependentAssemblyToLookFor, string oldVersion, string newVersion, string cultureinfo)> dlls)
        {

            if (dependentAssemblyNode != null)
            {
                if (dependentAssemblyNode.NodeType == XmlNodeType.Comment)
                {
                    return;
                }

                // Relies on the child order inside dependentAssembly: assemblyIdentity first,
                // bindingRedirect second, and an optional third element. That element's version
                // attribute becomes the last tuple value, or an empty string when it is absent.
                XmlNode assemblyIdentityChildNode = dependentAssemblyNode.FirstChild;
                foreach (var item in dllNamesToCheck)
                {
                    // The first matching prefix records the entry and returns, so each
                    // dependentAssembly adds at most one tuple.
                    if (assemblyIdentityChildNode.Attributes["name"].Value.StartsWith(item, StringComparison.Ordinal))
                    {
                        Logger.LogMessage("Started ProcessAssemblyBindingNodeChilds for ::" + item, LogCategory.Information);

                        var bindingRedirect = assemblyIdentityChildNode.NextSibling;
                        var cultureNode = bindingRedirect.NextSibling;
                        if (cultureNode != null)
                        {
                            dlls.Add((assemblyIdentityChildNode.Attributes["name"].Value, bindingRedirect.Attributes["oldVersion"].Value,
                                       bindingRedirect.Attributes["newVersion"].Value, cultureNode.Attributes["version"].Value));
                        }
                        else
                        {
                            dlls.Add((assemblyIdentityChildNode.Attributes["name"].Value, bindingRedirect.Attributes["oldVersion"].Value,
                                      bindingRedirect.Attributes["newVersion"].Value, string.Empty));
                        }
                        Logger.LogMessage("Ended ProcessAssemblyBindingNodeChilds", LogCategory.Information);
                        return;
                    }
                }
            }
            return;


        }

        /// <summary>
        /// Use the node and dll parameters to update the value of attributes of matching dlls
        /// </summary>
        /// <param name="dependentAssemblyNode"></param>
        /// <param name="dllItem"></param>
        /// <returns></returns>
        private bool UpdateBindingRedirectAttributeValues(XmlNode dependentAssemblyNode, (string dependentAssemblyToLookFor, string oldVersion, string newVersion, string cultureInfo) dllItem)
        {
            if (dependentAssemblyNode != null)
            {
                if (dependentAssemblyNode.NodeType == XmlNodeType.Comment)
                {
                    return false;
                }

                XmlNode assemblyIdentityChildNode = dependentAssemblyNode.FirstChild;
                // Uses an exact, case-sensitive name match and the same positional layout as
                // ProcessAssemblyBindingNodeChilds. The reference values replace oldVersion,
                // newVersion and, when a third element exists, its version.
                if (assemblyIdentityChildNode.Attributes["name"].Value == dllItem.dependentAssemblyToLookFor)
                {
                    Logger.LogMessage("Started UpdateBindingRedirectAttributeValues for :: " + dllItem.dependentAssemblyToLookFor, LogCategory.Information);

                    XmlNode bindingRedirect = assemblyIdentityChildNode.NextSibling;
                    if (bindingRedirect.Attributes["oldVersion"].Value != dllItem.oldVersion)
                    {
                        bindingRedirect.Attributes["oldVersion"].Value = dllItem.oldVersion;
                    }

                    if (bindingRedirect.Attributes["newVersion"].Value != dllItem.newVersion)
                    {
                        bindingRedirect.Attributes["newVersion"].Value = dllItem.newVersion;
                    }

                    var cultureNode = bindingRedirect.NextSibling;
                    if (cultureNode != null && cultureNode.Attributes["version"].Value != dllItem.cultureInfo)
                    {
                        cultureNode.Attributes["version"].Value = dllItem.cultureInfo;
                    }

                    Logger.LogMessage("Ended UpdateBindingRedirectAttributeValues for :: " + dllItem.dependentAssemblyToLookFor, LogCategory.Information);
                    // true tells the caller the assembly was found, whether or not any value
                    // actually changed.
                    return true;
                }
            }
            return false;
        }


        #endregion

        #region Delete Nodes
        /// <summary>
        /// Delete Endpoints
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public XmlDocument DeleteEndpoints(XmlDocument xmlDocument)
        {
            try
            {
                Logger.LogMessage("Started DeleteEndpoints ::", LogCategory.Information);
                List<XmlNode> nodesToDelete = new List<XmlNode>();
                // Only the first client element in the document is examined, and each child is
                // identified by the value of its first attribute. Comment children have no
                // attributes and are skipped.
                XmlNode clientNode = xmlDocument.GetElementsByTagName("client")[0];

                if (clientNode != null && clientNode.HasChildNodes)
                {
                    foreach (XmlNode node in clientNode.ChildNodes)
                    {
                        if (node.Attributes != null)
                        {
                            if (node.Attributes[0].Value == "CoreSimulationServiceEndpoint" ||
                                node.Attributes[0].Value == "SdkSimulationServiceEndpoint" ||
                                node.Attributes[0].Value == "CoreExchangeSubscribeServiceEndpoint" ||
                                node.Attributes[0].Value == "CoreEmailNotificationServiceEndpoint" ||
                                node.Attributes[0].Value == "SdkVirtualFolderServiceEndpoint")
                            {
                                nodesToDelete.Add(node);
                            }
                        }
                    }
                }

                // Deleting after the scan avoids changing ChildNodes while it is being enumerated.
                foreach (XmlNode nodeToDelete in nodesToDelete)
                {
                    clientNode.RemoveChild(nodeToDelete);
                }
                Logger.LogMessage("Ended DeleteEndpoints ::", LogCategory.Information);
            }
            catch (Exception ex)
            {
                // Rethrown without logging; MergeConfigurationFiles logs it with the file path.
                throw;
            }
            return xmlDocument;
        }

        /// <summary>
        /// Delete streaming service endpoints
        /// </summary>
        /// <param name="servicesNode"></param>
        /// <returns></returns>
        public XmlNode DeleteStreamingServiceEndpoints(XmlNode servicesNode)
        {
            try
            {
                if (servicesNode != null)
                {
                    Logger.LogMessage("Started DeleteStreamingServiceEndpoints ::", LogCategory.Information);

                    // Walks the services elements under the given system.serviceModel node. In the
                    // PackageStreamingService service, matched by case-insensitive name, every
                    // endpoint with address import is removed and then a json endpoint is ensured.
                    foreach (XmlNode node in servicesNode.ChildNodes)
                    {
                        if (node.Name == "services")
                        {
                            foreach (XmlNode service in node)
                            {
                                if (service.Attributes != null && service.Attributes["name"].Value.Equals("Agility.Sdk.Services.PackageStreamingService", StringComparison.OrdinalIgnoreCase))
                                {
                                    List<XmlNode> nodesToRemove = new List<XmlNode>();

                                    foreach (XmlNode child in service.ChildNodes)
                                    {
                                        if (child.Attributes != null && child.Attributes["address"] != null
                                            && child.Attributes["address"].Value.Equals("import", StringComparison.OrdinalIgnoreCase))
                                        {
                                            nodesToRemove.Add(child);
                                        }
                                    }

                                    nodesToRemove.ForEach(x => service.RemoveChild(x));

                                    // Runs once per matching service element. No endpoint is added
                                    // when a json endpoint already exists, so repeated merges do
                                    // not duplicate it.
                                    this.AddJsonEndpointToStreamingService(service);
                                }
                            }

                        }
                    }
                    Logger.LogMessage("Ended DeleteStreamingServiceEndpoints ::", LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error updating the bindings for Streaming service config. :" + ex.ToString(), LogCategory.Error);
                throw;
            }
            return servicesNode;
        }

        /// <summary>
        /// Delete Unity Node Attribute
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public XmlDocument DeleteUnityNodeAttributeInConfig(XmlDocument xmlDocument, string[] attributes)
        {
            Logger.LogMessage("Started DeleteUnityNodeAttributeInConfig ::", LogCategory.Information);
            List<XmlNode> nodesToDelete = new List<XmlNode>();
            // Only the first unity element and its first container child are examined, so
            // registrations in other containers stay.
            XmlNode unityNode = xmlDocument.GetElementsByTagName("unity")[0];

            if (unityNode != null && unityNode.HasChildNodes)
            {
                XmlNode containerNode = unityNode.SelectSingleNode("*[local-name()='container']");
                if (containerNode != null && containerNode.HasChildNodes)
                {
                    foreach (XmlNode node in containerNode.ChildNodes)
                    {
                        // Container children without attributes, such as interception, are skipped.
                        if (node.Attributes != null && node.Attributes.Count > 0)
                        {
                            foreach (var attribute in attributes)
                            {
                                // The first attribute of each child is compared exactly. Example:
                                // a register whose first attribute equals a listed name is
                                // removed, while one carrying that name only in its second
                                // attribute stays.
                                if (node.Attributes[0].Value == attribute)
                                {
                                    nodesToDelete.Add(node);
                                }
                            }
                        }
                    }
                }

                foreach (var node in nodesToDelete)
                {
                    containerNode.RemoveChild(node);
                }
            }
            Logger.LogMessage("Ended DeleteUnityNodeAttributeInConfig ::", LogCategory.Information);
            return xmlDocument;
        }

        /// <summary>
        /// Delete Sql data dependent assembly
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        public XmlDocument DeleteSqlDataDependentAssembly(XmlDocument xmlDocument)
        {
            try
            {
                Logger.LogMessage("Started DeleteSqlDataDependentAssembly ::", LogCategory.Information);
                XmlNode nodeToDelete = null;
                foreach (XmlNode dependentAssembly in xmlDocument.GetElementsByTagName("dependentAssembly"))
                {
                    // The first attribute of the first child of each dependentAssembly is taken as
                    // the assembly name. When several match, each overwrites the previous one, so
                    // only the last matching dependentAssembly is removed.
                    if (dependentAssembly.ChildNodes[0].Attributes[0].Value == "System.Data.SqlServerCe")
                    {
                        nodeToDelete = dependentAssembly;
                    }
                }

                if (nodeToDelete != null)
                {
                    nodeToDelete.ParentNode.RemoveChild(nodeToDelete);
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            Logger.LogMessage("Ended DeleteSqlDataDependentAssembly ::", LogCategory.Information);
            return xmlDocument;
        }

        /// <summary>
        /// Remove Integration comments from configurations
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        private XmlDocument RemoveIntegrationcommentsFromcurrentconfigXml(XmlDocument xmlDocument)
        {
            try
            {
                if (xmlDocument.GetElementsByTagName("client") != null)
                {
                    Logger.LogMessage("Started RemoveIntegrationcommentsFromcurrentconfigXml ::", LogCategory.Information);
                    XmlNode clientNode = xmlDocument.GetElementsByTagName("client")[0];
                    List<XmlNode> nodesToDelete = new List<XmlNode>();

                    if (clientNode != null)
                    {
                        // Removes every comment in the first client element whose text equals
                        // CommentIntegrationEndpoints exactly. Matching here is case-sensitive,
                        // while AddCommentsToNode compares case-insensitively.
                        foreach (XmlNode node in clientNode)
                        {
                            if (node.NodeType == XmlNodeType.Comment && node.Value == Constants.CommentIntegrationEndpoints)
                            {
                                nodesToDelete.Add(node);
                            }
                        }

                        foreach (var node in nodesToDelete)
                        {
                            clientNode.RemoveChild(node);
                        }
                    }
                    Logger.LogMessage("Ended RemoveIntegrationcommentsFromcurrentconfigXml ::", LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the merge goes on.
                Logger.LogMessage("Error removing integration endpoint comment from : " + this.latestConfigFileName + " " + ex.ToString(), LogCategory.Error);
            }
            return xmlDocument;
        }


        /// <summary>
        /// Remove integration endpoint comments from client node
        /// </summary>
        /// <param name="node"></param>
        private void RemoveIntegrationEndpointComments(XmlNode node)
        {
            // Acts only when the node itself is the client node. It removes the first matching
            // comment and returns at once, so enumeration does not continue over the changed
            // collection.
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Comment && node.Name == Constants.clientNodeName && childNode.Value == Constants.CommentIntegrationEndpoints)
                {
                    node.RemoveChild(childNode); 
                    return;
                }
            }
        }
        /// <summary>
        /// Delete capture data cleanup job thread pool
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        private XmlDocument DeleteCaptureDataCleanupJobThreadPool(XmlDocument xmlDocument)
        {
            try
            {
                XmlNode nodeToDelete = null;
                // Looks at the first JobThreadPools element. A pool whose WorkerTasks is exactly
                // the cleanup task is deleted, or the last such pool when there are several. In
                // other pools the task name is cut out of the comma list.
                var threadNode = xmlDocument.SelectSingleNode("//JobThreadPools");
                if (threadNode != null)
                {
                    Logger.LogMessage("Started DeleteCaptureDataCleanupJobThreadPool ::", LogCategory.Information);
                    foreach (XmlNode childNode in threadNode.ChildNodes)
                    {
                        if (childNode.Attributes != null && childNode.Attributes["WorkerTasks"].Value != null && childNode.Attributes["WorkerTasks"].Value == "CaptureDataCleanUpSystemTask")
                        {
                            nodeToDelete = childNode;
                        }
                        else if (childNode.Attributes != null && childNode.Attributes["WorkerTasks"].Value.Contains("CaptureDataCleanUpSystemTask"))
                        {
                            // Example: A, CaptureDataCleanUpSystemTask, B becomes A, B through the
                            // first Replace. The four patterns handle the separator written with
                            // or without a space on either side.
                            string path = childNode.Attributes["WorkerTasks"].Value;
                            path = path.Replace(", CaptureDataCleanUpSystemTask", string.Empty);
                            path = path.Replace("CaptureDataCleanUpSystemTask,", string.Empty);
                            path = path.Replace(",CaptureDataCleanUpSystemTask", string.Empty);
                            path = path.Replace("CaptureDataCleanUpSystemTask ,", string.Empty);
                            childNode.Attributes["WorkerTasks"].Value = path;
                        }
                    }
                }

                if (nodeToDelete != null)
                {
                    nodeToDelete.ParentNode.RemoveChild(nodeToDelete);
                    Logger.LogMessage("Ended DeleteCaptureDataCleanupJobThreadPool ::", LogCategory.Information);
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            return xmlDocument;
        }

        /// <summary>
        /// Update Config Section unity
        /// </summary>
        /// <param name="node"></param>
        private void UpdateConfigSectionUnity(XmlNode node)
        {
            foreach (XmlNode childNode in node)
            {

                // Change the type attribute to directed to the new Unity assembly
                if (childNode.NodeType == XmlNodeType.Element
                    && childNode.Name == "section"
                    && childNode.Attributes != null
                    && childNode.Attributes["name"].Value == "unity"
                    && childNode.Attributes["type"].Value.Trim().Equals("Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Microsoft.Practices.Unity.Configuration, Version=2.1.505.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", StringComparison.OrdinalIgnoreCase))
                {
                    childNode.Attributes["type"].Value = "Microsoft.Practices.Unity.Configuration.UnityConfigurationSection, Unity.Configuration, Version=5.11.2.0, Culture=neutral, PublicKeyToken=489b6accfaf20ef0";
                }
            }
        }

        /// <summary>
        /// Add Tasks for threads in job server
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        private XmlDocument AddJobTaskToJobThreadPool(XmlDocument xmlDocument)
        {
            Logger.LogMessage("Started AddJobTaskToJobThreadPool ::", LogCategory.Information);
            // Pool Id 2 receives TerminateJobTask and DeArchiveJobTask, and pool Id 3 receives
            // GenerativeAIItemTask. Each call changes nothing when the pool is absent or already
            // lists the task.
            this.AddTaskToJobThreadPool(xmlDocument, "2", "TerminateJobTask");

            // Add New Job Task
            this.AddTaskToJobThreadPool(xmlDocument, "2", "DeArchiveJobTask");

            //Add GenerateItemTask
            this.AddTaskToJobThreadPool(xmlDocument, "3", "GenerativeAIItemTask");

            Logger.LogMessage("Ended AddJobTaskToJobThreadPool ::", LogCategory.Information);
            return xmlDocument;
        }

        /// <summary>
        /// Add the jon task to job thread pool
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        private XmlDocument AddTaskToJobThreadPool(XmlDocument xmlDocument, string Id, string task)
        {
            XmlNode threadNode = xmlDocument.SelectSingleNode("//JobThreadPools");
            if (threadNode != null)
            {
                Logger.LogMessage("Started AddTaskToJobThreadPool ::", LogCategory.Information);
                // The pool is the first add child of JobThreadPools whose Id equals the given
                // value exactly.
                XmlNode jobThreadNode = threadNode.ChildNodes.Cast<XmlNode>().Where(childNode => childNode.Name.Equals("add", StringComparison.OrdinalIgnoreCase))
                                                                              .Where(childNode => childNode.Attributes.Count > 0 && childNode.Attributes["Id"] != null && childNode.Attributes["Id"].Value == Id).FirstOrDefault();

                if (jobThreadNode != null)
                {
                    string workerTasks = jobThreadNode.Attributes["WorkerTasks"].Value;
                    // This is a substring check, so a task already present anywhere in the list is
                    // not added again. Example: WorkerTasks A, B plus TerminateJobTask becomes A,
                    // B, TerminateJobTask.
                    if (!workerTasks.Contains(task))
                    {
                        workerTasks = workerTasks + ", " + task;
                    }
                    jobThreadNode.Attributes["WorkerTasks"].Value = workerTasks;
                }
                Logger.LogMessage("Ended AddTaskToJobThreadPool ::", LogCategory.Information);
            }
            return xmlDocument;
        }

        /// <summary>
        /// Update the custom bindings for client
        /// </summary>
        /// <param name="node"></param>
        private void UpdateSystemServiceModelClientCustomBindings(XmlNode node)
        {
            Logger.LogMessage("Started UpdateSystemServiceModelClientCustomBindings ::", LogCategory.Information);
            foreach (XmlNode childNode in node)
            {
                if (childNode.NodeType == XmlNodeType.Element && childNode.Name == "client")
                {
                    this.UpdateClientCustomBindings(childNode);
                }
            }
            Logger.LogMessage("Ended UpdateSystemServiceModelClientCustomBindings ::", LogCategory.Information);
        }

        /// <summary>
        /// Update the client bindings
        /// </summary>
        /// <param name="clientNode"></param>
        private void UpdateClientCustomBindings(XmlNode clientNode)
        {
            Logger.LogMessage("Started UpdateClientCustomBindings ::", LogCategory.Information);
            foreach (XmlNode node in clientNode)
            {
                // Only element children whose bindingConfiguration is BasicHttpBinding_CoreService
                // (case-insensitive) are changed. Every element child of client is expected to
                // carry bindingConfiguration, since it is read before the comparison.
                if (node.NodeType == XmlNodeType.Element
                        && node.Attributes != null
                        && node.Attributes["bindingConfiguration"].Value.Equals("BasicHttpBinding_CoreService", StringComparison.OrdinalIgnoreCase))
                {
                    // The integration event endpoint moves to basicHttpBinding with
                    // BasicHttpBinding_Service. Every other matching endpoint moves to
                    // customBinding with CustomBinding_CoreService.
                    if (node.Attributes["name"].Value.Equals("CoreIntegrationEventServiceEndpoint", StringComparison.OrdinalIgnoreCase))
                    {
                        node.Attributes["binding"].Value = "basicHttpBinding";
                        node.Attributes["bindingConfiguration"].Value = "BasicHttpBinding_Service";
                    }
                    else
                    {
                        node.Attributes["binding"].Value = "customBinding";
                        node.Attributes["bindingConfiguration"].Value = "CustomBinding_CoreService";
                    }
                }
            }
            Logger.LogMessage("Ended UpdateClientCustomBindings ::", LogCategory.Information);
        }


        /// <summary>
        /// Update the service container nodes based on the custom bindings 
        /// </summary>
        /// <param name="servicesNode"></param>
        private void UpdateServicesCustomBindings(XmlNode servicesNode)
        {
            Logger.LogMessage("Started UpdateServicesCustomBindings ::", LogCategory.Information);
            foreach (XmlNode node in servicesNode)
            {
                if (node.Name == "services" && node.NodeType == XmlNodeType.Element)
                {
                    foreach (XmlNode service in node)
                    {
                        // Only the first PackageStreamingService service in the first services
                        // element is processed; the breaks below stop after it.
                        if (service.Attributes != null && service.Attributes["name"].Value.Equals("Agility.Sdk.Services.PackageStreamingService", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (XmlNode child in service)
                            {
                                // The first endpoint with an empty address that uses
                                // BasicHttpBinding_Service or WebHttpImportBinding_Service is
                                // rebound to BasicHttpStreamingBinding_Service, with
                                // basicHttpBinding and SdkServicesEndPointBehavior. It must
                                // already carry binding and behaviorConfiguration attributes.
                                if (child.Attributes != null
                                    && child.Attributes["address"] != null
                                    && string.IsNullOrEmpty(child.Attributes["address"].Value)
                                    && child.Attributes["bindingConfiguration"] != null)
                                {
                                    if (child.Attributes["bindingConfiguration"].Value.Equals("BasicHttpBinding_Service", StringComparison.OrdinalIgnoreCase)
                                        || child.Attributes["bindingConfiguration"].Value.Equals("WebHttpImportBinding_Service", StringComparison.OrdinalIgnoreCase))
                                    {
                                        child.Attributes["bindingConfiguration"].Value = "BasicHttpStreamingBinding_Service";
                                        child.Attributes["binding"].Value = "basicHttpBinding";
                                        child.Attributes["behaviorConfiguration"].Value = "SdkServicesEndPointBehavior";
                                        break;
                                    }
                                }
                            }

                            break;
                        }
                    }

                    break;
                }
            }
            Logger.LogMessage("Ended UpdateServicesCustomBindings ::", LogCategory.Information);
        }
        #endregion

        #region Update and Add Nodes
        /// <summary>
        /// Update Configuration
        /// </summary>
        /// <param name="node"></param>
        private void UpdateConfiguration(XmlNode node)
        {
            // Top-level sections are matched to the current root's children by case-insensitive
            // name, and the first match wins.
            XmlNode currentNode = this.currentRoot.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals(node.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            // location elements repeat with different paths, so they are matched by the
            // case-insensitive value of their first attribute instead. A reference location whose
            // path is absent gets a new element.
            if (node.Name == "location")
            {
                currentNode = null;
                currentNode = this.currentRoot.Cast<XmlNode>()
                                              .Where(updatingNode => updatingNode.Name.Equals(node.Name, StringComparison.OrdinalIgnoreCase) &&
                                                                     updatingNode.Attributes != null && node.Attributes != null &&
                                                                     updatingNode.Attributes.Count > 0 && node.Attributes.Count > 0 &&
                                                                     updatingNode.Attributes[0].Value.Equals(node.Attributes[0].Value, StringComparison.OrdinalIgnoreCase))
                                              .FirstOrDefault();
            }

            // Creates the top-level section if it is absent or adds its missing attributes, then
            // recurses into its children. currentNode is passed by ref so the recursion works on a
            // newly created element.
            this.CreateOrUpdateCurrentNode(ref currentNode, node, this.currentRoot);
            this.ProcessChildNodes(node, currentNode);
        }

        /// <summary>
        /// Process the child new and updated configuration child nodes
        /// </summary>
        /// <param name="node"></param>
        /// <param name="updateNode"></param>
        private void ProcessChildNodes(XmlNode node, XmlNode updateNode)
        {
            // The matching strategy is chosen once per reference parent. If its children repeat a
            // name, as decided by CheckNodeHasChildNodesWithSameName, each child is matched by a
            // key attribute; otherwise it is matched by element name only.
            bool isNodesWithSameName = this.CheckNodeHasChildNodesWithSameName(node);

            foreach (XmlNode child in node)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    // customBinding takes its own path. Its binding children are matched by name
                    // attribute, and their encodings and transports are limited to one each.
                    if (child.Name == "customBinding")
                    {
                        this.ProcessCustomBindingNode(updateNode, child);
                    }
                    else if (isNodesWithSameName)
                    {
                        this.CreateOrUpdateNodeWithSameName(updateNode, child);
                    }
                    else
                    {
                        this.CreateOrUpdateChildNode(updateNode, child);
                    }
                }
                else if (child.NodeType == XmlNodeType.Comment)
                {
                    // A comment is copied next to the counterpart of its previous sibling when the
                    // current parent has no equal comment.
                    this.AddCommentsToNode(updateNode, child.Value, child.PreviousSibling);
                }
            }
        }

        /// <summary>
        /// Create bindings for custom bindings in the configurations
        /// </summary>
        /// <param name="updateNode"></param>
        /// <param name="child"></param>
        private void ProcessCustomBindingNode(XmlNode updateNode, XmlNode child)
        {
            if (updateNode != null)
            {
                // The customBinding element itself is matched by name only; its binding children
                // are then merged one by one.
                XmlNode currentChild = updateNode.ChildNodes.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals(child.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                this.CreateOrUpdateCurrentNode(ref currentChild, child, updateNode);

                if (child.HasChildNodes)
                {
                    this.ProcessChildNodesForCustomBinding(child, currentChild);
                }
            }
        }

        /// <summary>
        /// Create bindings for custom bindings child node for new and updated configurations
        /// </summary>
        /// <param name="node"></param>
        /// <param name="updateNode"></param>
        private void ProcessChildNodesForCustomBinding(XmlNode node, XmlNode updateNode)
        {
            Logger.LogMessage("Started ProcessChildNodesForCustomBinding ::", LogCategory.Information);
            foreach (XmlNode child in node)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    if (updateNode != null)
                    {
                        // A binding child with attributes is looked up by its name attribute, or
                        // by its first attribute. A child without attributes is never matched and
                        // is always created as a new element.
                        XmlNode currentChild = null;
                        //if the child node has attributes then the current node and the child node will be decided based on the attributes otherwise the node needs to be withsame name
                        if (child.Attributes.Count > 0)
                        {
                            currentChild = this.GetNodeUsingAttributes(child, updateNode);
                        }

                        this.CreateOrUpdateCurrentNode(ref currentChild, child, updateNode);

                        if (child.HasChildNodes)
                        {
                            // The children of each binding go through ProcessChildNodesForBinding,
                            // which keeps at most one message encoding and one transport.
                            this.ProcessChildNodesForBinding(child, currentChild);
                        }
                    }

                }
                else if (child.NodeType == XmlNodeType.Comment)
                {
                    this.AddCommentsToNode(updateNode, child.Value, child.PreviousSibling);
                }
            }
            Logger.LogMessage("Ended ProcessChildNodesForCustomBinding ::", LogCategory.Information);
        }

        /// <summary>
        /// Create binding for new and updated configurations
        /// </summary>
        /// <param name="node"></param>
        /// <param name="updateNode"></param>
        private void ProcessChildNodesForBinding(XmlNode node, XmlNode updateNode)
        {
            Logger.LogMessage("Started ProcessChildNodesForBinding ::", LogCategory.Information);
            foreach (XmlNode child in node)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    if (updateNode != null)
                    {
                        // Binding sub-elements are matched by element name only, compared
                        // case-insensitively.
                        XmlNode currentChild = updateNode.ChildNodes.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals(child.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                        // A child absent from the current binding is created, unless it would be a
                        // second message encoding or a second transport. Example: the reference
                        // binding has binaryMessageEncoding and the current one has
                        // textMessageEncoding, so nothing is added. If the current binding has no
                        // encoding at all, binaryMessageEncoding is created.
                        if (currentChild == null)
                        {
                            // message encoding should not be created with other types of encoding
                            if (this.HasMessageEncodingInLatestConfig(child.Name))
                            {
                                // should not create message encodings
                                if (!this.HasMessageEncodingInCurrentConfig(updateNode))
                                {
                                    this.CreateBindingNodeChildren(ref currentChild, child, updateNode);
                                }
                            }
                            else if (this.HasTransportInCurrentConfig(child.Name))
                            {
                                // should not create transports
                                if (!this.HasTransportInLatestConfig(updateNode))
                                {
                                    this.CreateBindingNodeChildren(ref currentChild, child, updateNode);
                                }
                            }
                            else
                            {
                                this.CreateBindingNodeChildren(ref currentChild, child, updateNode);
                            }
                        }
                        else
                        {
                            // Adds missing attributes to the matching child.
                            this.AddNewAttributesToSelectedNode(currentChild, child.Attributes);
                        }


                        if (child.HasChildNodes)
                        {
                            // When creation was skipped, currentChild stays null, and the element
                            // helpers reached through ProcessChildNodes do nothing for a null
                            // parent.
                            this.ProcessChildNodes(child, currentChild);
                        }
                    }

                }
                else if (child.NodeType == XmlNodeType.Comment)
                {
                    this.AddCommentsToNode(updateNode, child.Value, child.PreviousSibling);
                }
            }
            Logger.LogMessage("Ended ProcessChildNodesForBinding ::", LogCategory.Information);
        }

        /// <summary>
        /// Create binding child node
        /// </summary>
        /// <param name="updateNode"></param>
        /// <param name="node"></param>
        /// <param name="parentNode"></param>
        private void CreateBindingNodeChildren(ref XmlNode updateNode, XmlNode node, XmlNode parentNode)
        {
            // Creates the element with attributes only; its children follow through recursion.
            // Without a previous sibling in the reference, it is placed before the current
            // parent's first child as located by GetPreviousNode, or appended when the parent is
            // empty. Otherwise it goes right after the counterpart of its reference previous
            // sibling.
            if (updateNode == null)
            {
                // Create new node
                updateNode = this.CreateNode(node);
                XmlNode previousNode = node.PreviousSibling;

                if (previousNode == null)
                {
                    XmlNode firstChildNode = parentNode.FirstChild;
                    XmlNode prevNode = this.GetPreviousNode(parentNode, firstChildNode);
                    if (prevNode != null)
                    {
                        parentNode.InsertBefore(updateNode, prevNode);
                    }
                    else
                    {
                        parentNode.AppendChild(updateNode);
                    }
                }
                else
                {
                    // Insert the new node if node has been created
                    XmlNode prevNode = this.GetPreviousNode(parentNode, previousNode);
                    if (prevNode != null)
                    {
                        parentNode.InsertAfter(updateNode, prevNode);
                    }
                    else
                    {
                        parentNode.AppendChild(updateNode);
                    }
                }
            }
        }

        /// <summary>
        /// Check if latest config node has message encoding
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool HasMessageEncodingInLatestConfig(string name)
        {
            // True for the three WCF message encoding element names. Only the given name is
            // checked, case-sensitively.
            if (name == "textMessageEncoding" || name == "binaryMessageEncoding" ||
                name == "mtomMessageEncoding")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// check the node is having transport encodign in the latest config
        /// </summary>
        /// <param name="updateNode"></param>
        /// <returns></returns>
        private bool HasMessageEncodingInCurrentConfig(XmlNode updateNode)
        {
            // True when the given binding node already has any message encoding child, with names
            // compared case-insensitively.
            return updateNode.ChildNodes.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals("textMessageEncoding", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("binaryMessageEncoding", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("mtomMessageEncoding", StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null;
        }

        /// <summary>
        /// Check the node the the new config node is having transport in the latest config
        /// </summary>
        /// <param name="updateNode"></param>
        /// <returns></returns>
        private bool HasTransportInLatestConfig(XmlNode updateNode)
        {
            // Checks the given binding node, which is the current-config node at its call site,
            // for any of the eight transport child names, case-insensitively.
            return updateNode.ChildNodes.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals("tcpTransport", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("httpTransport", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("httpsTransport", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("namedPipeTransport", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("peerTransport", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("msmqTransport", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("msmqIntegration", StringComparison.OrdinalIgnoreCase) ||
                                                                                updatingNode.Name.Equals("connectionOrientedTransport", StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null;
        }

        /// <summary>
        /// check if the config node is having transport in latest config
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool HasTransportInCurrentConfig(string name)
        {
            // Classifies a reference element name as one of the same eight transport names,
            // case-sensitively; no document is inspected.
            switch (name)
            {
                case "tcpTransport":
                case "httpTransport":
                case "peerTransport":
                case "msmqTransport":
                case "httpsTransport":
                case "namedPipeTransport":
                case "msmqIntegration":
                case "connectionOrientedTransport":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Create or update the child node with same name to the configurations
        /// </summary>
        /// <param name="updateNode"></param>
        /// <param name="child"></param>
        private void CreateOrUpdateNodeWithSameName(XmlNode updateNode, XmlNode child)
        {
            if (updateNode != null)
            {
                // For repeated sibling names, a child with attributes is matched by its name
                // attribute or its first attribute. An attribute-less child is matched through its
                // own first child, or as the lone clear element.
                XmlNode currentChild = null;

                //if the child node has attributes then the current node and the child node will be decided based on the attributes otherwise the node needs to be withsame name
                if (child.Attributes.Count > 0)
                {
                    currentChild = this.GetNodeUsingAttributes(child, updateNode);
                }
                else
                {
                    currentChild = this.GetNodeFromNodesWithSameName(child, updateNode);
                }

                this.CreateOrUpdateCurrentNode(ref currentChild, child, updateNode);

                if (child.HasChildNodes)
                {
                    this.ProcessChildNodes(child, currentChild);
                }
            }
        }

        /// <summary>
        /// Create or update child node to the configurations
        /// </summary>
        /// <param name="updateNode"></param>
        /// <param name="child"></param>
        private void CreateOrUpdateChildNode(XmlNode updateNode, XmlNode child)
        {
            if (updateNode != null)
            {
                // Matching is by name only: the first current child with the same case-insensitive
                // name is updated. This suits elements that occur once per parent.
                XmlNode currentChild = updateNode.ChildNodes.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals(child.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                this.CreateOrUpdateCurrentNode(ref currentChild, child, updateNode);

                if (child.HasChildNodes)
                {
                    this.ProcessChildNodes(child, currentChild);
                }
            }
        }

        /// <summary>
        /// Get the Imatchingrule node
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private XmlNode GetIMatchingRule(XmlNode container)
        {
            Logger.LogMessage("Started GetIMatchingRule ::", LogCategory.Information);
            // Evaluates RegisterPath relative to the container's first child. It returns the first
            // result whose type is IMatchingRule (case-insensitive), or null when there is none.
            XmlNode matchingRuleNode = container.ChildNodes[0].SelectNodes(AgilityConstants.RegisterPath).Cast<XmlNode>().Where(node => node.Attributes.Count > 0 && node.Attributes["type"] != null
                                                                                      && node.Attributes["type"].Value.Equals("IMatchingRule", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            Logger.LogMessage("Ended GetIMatchingRule ::", LogCategory.Information);
            return matchingRuleNode;
        }

        /// <summary>
        /// Check the Imatchingrule node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        private bool IsIMatchingRule(XmlNode node, XmlNode parentNode)
        {
            try
            {
                // True only for a register of type IMatchingRule named AllRule (exact,
                // case-sensitive) under a container where GetIMatchingRule finds none. Any
                // exception, such as an absent attribute, yields false through the catch.
                if (parentNode != null && parentNode.Name == "container" && node.Attributes != null && node.Attributes["type"].Value == "IMatchingRule"
                                    && node.Attributes["name"].Value == "AllRule" && this.GetIMatchingRule(parentNode) == null)
                {
                    return true;
                }

            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// Create or update the node in current node with latest node
        /// </summary>
        /// <param name="updateNode"></param>
        /// <param name="node"></param>
        /// <param name="parentNode"></param>
        private void CreateOrUpdateCurrentNode(ref XmlNode updateNode, XmlNode node, XmlNode parentNode)
        {
            // A new element is created when no counterpart exists, or when IsIMatchingRule asks
            // for a fresh AllRule registration. Otherwise only attributes absent on the
            // counterpart are added, so existing values are kept.
            if (updateNode == null || this.IsIMatchingRule(node, parentNode))
            {
                updateNode = this.CreateNode(node);
                XmlNode previousNode = node.PreviousSibling;

                //for timebasedassignmentservice previous node is getting as null so taking next node. But this is needed for the registry, attributes should be in specific order for higher namespaces
                if (node.PreviousSibling == null)
                {
                    previousNode = node.NextSibling;
                }

                // The new element is inserted after the counterpart of the reference previous
                // sibling, or of the next sibling when there is no previous one. Without a
                // counterpart, it is appended to parentNode.
                this.InsertNode(updateNode, parentNode, previousNode);
            }
            else
            {
                this.AddNewAttributesToSelectedNode(updateNode, node.Attributes);
            }
        }

        /// <summary>
        /// Create the node
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private XmlElement CreateNode(XmlNode node)
        {
            // Creates an empty element in the current document with the reference node's name and
            // namespace, and copies its attributes. Child nodes are not copied, because the
            // callers merge them recursively.
            XmlElement updateNode = this.currentConfigXml.CreateElement(node.Name, node.NamespaceURI);
            foreach (XmlAttribute attribute in node.Attributes)
            {
                updateNode.SetAttribute(attribute.Name, attribute.Value);
            }

            return updateNode;
        }

        /// <summary>
        /// Insert the new node to the configuration
        /// </summary>
        /// <param name="nodeToInsert"></param>
        /// <param name="node"></param>
        /// <param name="previousNode"></param>
        private void InsertNode(XmlNode nodeToInsert, XmlNode node, XmlNode previousNode)
        {
            XmlNode prevNode = this.GetPreviousNode(node, previousNode);

            if (prevNode != null)
            {
                node.InsertAfter(nodeToInsert, prevNode);
            }
            else
            {
                node.AppendChild(nodeToInsert);
            }
        }

        /// <summary>
        /// Update the existing configuration nodes with latest configuration attribute
        /// </summary>
        /// <param name="node"></param>
        /// <param name="updateNode"></param>
        /// <returns></returns>
        private XmlNode GetNodeUsingAttributes(XmlNode node, XmlNode updateNode)
        {
            // The key attribute is name, or the first attribute's name when name is absent.
            // Example: reference add key=Timeout value=30 matches current add key=timeout value=60
            // case-insensitively, and the current entry keeps value 60.
            string attributeName = "name";
            // to handle scenario where all rule node does not have any attribute
            if (node.Attributes["name"] == null)
            {
                attributeName = node.Attributes[0].Name;
            }

            return updateNode.ChildNodes.Cast<XmlNode>().Where(childNode => childNode.Name.Equals(node.Name, StringComparison.OrdinalIgnoreCase))
                                                        .Where(childNode => childNode.Attributes.Count > 0 && childNode.Attributes[attributeName] != null && childNode.Attributes[attributeName].Value.Equals(node.Attributes[attributeName].Value, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// update all the nodes with same name
        /// </summary>
        /// <param name="child"></param>
        /// <param name="updateNode"></param>
        /// <returns></returns>
        private XmlNode GetNodeFromNodesWithSameName(XmlNode child, XmlNode updateNode)
        {
            // With several same-named candidates, the match compares the key attribute of each
            // candidate's first child against the reference child's first child. A single
            // candidate is returned only if it is a clear element. Any other case returns null,
            // which makes the caller create a new element.
            var childNodesWithSameName = updateNode.ChildNodes.Cast<XmlNode>().Where(updatingNode => updatingNode.Name.Equals(child.Name, StringComparison.OrdinalIgnoreCase));
            if (childNodesWithSameName.Count() > 1)
            {
                if (child.HasChildNodes)
                {
                    string attributeName = "name";
                    if (child.FirstChild.NodeType == XmlNodeType.Element && child.FirstChild.Attributes["name"] == null)
                    {
                        attributeName = child.FirstChild.Attributes[0].Name;
                    }

                    if (child.FirstChild.NodeType == XmlNodeType.Element)
                    {
                        return childNodesWithSameName.Where(childNode => childNode.FirstChild.Attributes != null && childNode.FirstChild.Attributes.Count > 0 && childNode.FirstChild.Attributes[attributeName] != null
                                                                                                        && childNode.FirstChild.Attributes[attributeName].Value.Equals(child.FirstChild.Attributes[attributeName].Value, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    }
                }
            }
            else if (childNodesWithSameName.Count() == 1 && childNodesWithSameName.FirstOrDefault().Name == "clear")
            {
                return childNodesWithSameName.FirstOrDefault();

            }

            return null;
        }

        /// <summary>
        /// Check if node has the child nodes with same names
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private bool CheckNodeHasChildNodesWithSameName(XmlNode node)
        {
            bool isNodesWithSameName = false;
            if (node.HasChildNodes)
            {
                // Groups non-comment children by name. Example: add, add, add forms one group of
                // three, so true. clear, add, add gives the groups clear and add(2), so true. a,
                // b, b gives false, because the repeated group is not add.
                var childNodes = node.ChildNodes.Cast<XmlNode>().Where(child => child.NodeType != XmlNodeType.Comment).GroupBy(child => child.Name);
                if (childNodes.Count() == 1)
                {
                    foreach (var child in childNodes)
                    {
                        if (child.Count() > 1)
                        {
                            isNodesWithSameName = true;
                        }
                    }
                }
                else
                {
                    foreach (var child in childNodes)
                    {
                        if (child.Count() > 1 && child.Key == "add")
                        {
                            isNodesWithSameName = true;
                        }
                    }
                }
            }

            return isNodesWithSameName;
        }

        /// <summary>
        /// Update the new attributes to configuration
        /// </summary>
        /// <param name="currentElement"></param>
        /// <param name="attributes"></param>
        private void AddNewAttributesToSelectedNode(XmlNode currentElement, XmlAttributeCollection attributes)
        {
            // Only attributes absent on the current element are set, so existing attributes keep
            // their current values even when the reference differs. The cast assumes the current
            // node is an element.
            foreach (XmlAttribute attribute in attributes)
            {
                if (currentElement.Attributes[attribute.Name] == null)
                {
                    ((XmlElement)currentElement).SetAttribute(attribute.Name, attribute.Value);
                }
            }
        }

        /// <summary>
        /// Add comments to configuration
        /// </summary>
        /// <param name="node"></param>
        /// <param name="commentToAdd"></param>
        /// <param name="previousNode"></param>
        private void AddCommentsToNode(XmlNode node, string commentToAdd, XmlNode previousNode)
        {
            try
            {
                // An equal comment is looked up among the node's direct children, compared
                // case-insensitively.
                XmlNode sameComment = node.ChildNodes.Cast<XmlNode>().Where(comment => comment.NodeType == XmlNodeType.Comment).Where(comment => comment.Value.Equals(commentToAdd, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                bool needToAddComment = sameComment == null;
                //need to add duplicate comments even if we have previous node
                if (sameComment != null)
                {
                    if (previousNode != null && previousNode.ParentNode != null)
                    {
                        // When an equal comment already exists, a second copy is added only if the
                        // reference parent itself holds that comment more than once. Example: the
                        // reference client holds a comment twice and the current client once, so a
                        // second copy goes in. For the integration endpoints comment, that case
                        // instead removes one copy from the current node.
                        needToAddComment = previousNode.ParentNode.ChildNodes.Cast<XmlNode>().Where(comment => comment.NodeType == XmlNodeType.Comment)
                                                                   .Where(comment => comment.Value.Equals(commentToAdd, StringComparison.OrdinalIgnoreCase)).Count() > 1;
                        // Remove the duplicate default integration comments in client section
                        
                        if (commentToAdd == Constants.CommentIntegrationEndpoints && needToAddComment)
                        {
                           needToAddComment = false;
                           RemoveIntegrationEndpointComments(node);
                       }                       
                    } 
                }

                if (needToAddComment)
                {
                    XmlComment updateComment = this.currentConfigXml.CreateComment(commentToAdd);
                    // The comment is placed after the counterpart of the reference previous
                    // sibling, or appended when there is none.
                    XmlNode prevNode = this.GetPreviousNode(node, previousNode);
                    if (prevNode != null)
                    {
                        node.InsertAfter(updateComment, prevNode);
                    }
                    else
                    {
                        node.AppendChild(updateComment);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure only skips this comment; the merge continues.
                Logger.LogMessage("Error adding comment to config file : " + commentToAdd + " : " + ex.ToString(), LogCategory.Error);
            }
        }

        /// <summary>
        /// Get previous node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="previousNode"></param>
        /// <returns></returns>
        private XmlNode GetPreviousNode(XmlNode node, XmlNode previousNode)
        {
            XmlNode prevNode = null;
            if (previousNode != null)
            {
                if (previousNode.NodeType == XmlNodeType.Element)
                {
                    // For an element, the first same-named child in node is used. When several
                    // share the name, the choice is narrowed by attributes, or by the first-child
                    // comparison of GetNodeFromNodesWithSameName, which may return null.
                    var previousNodes = node.ChildNodes.Cast<XmlNode>().Where(childNode => childNode.Name == previousNode.Name);
                    prevNode = previousNodes.FirstOrDefault();

                    // if there are multiple nodes with same name , get the required node by porecessing the nodes
                    if (previousNodes.Count() > 1 && previousNode.NodeType == XmlNodeType.Element)
                    {
                        if (previousNode.Attributes.Count > 0)
                        {
                            prevNode = this.GetNodeUsingAttributes(previousNode, node);
                        }
                        else
                        {
                            prevNode = this.GetNodeFromNodesWithSameName(previousNode, node);
                        }
                    }
                }
                else
                {
                    // to handle default comment nodes
                    var specificComments = node.ChildNodes.Cast<XmlNode>().Where(comment => comment.NodeType == XmlNodeType.Comment).Where(comment => comment.Value.Equals(previousNode.Value, StringComparison.OrdinalIgnoreCase));
                    if (specificComments.Count() > 1)
                    {
                        // For a comment, the counterpart is a comment with the same text. When
                        // several exist, the one whose preceding sibling has the same name as the
                        // reference comment's preceding sibling is chosen.
                        prevNode = specificComments.Where(childNode => childNode.PreviousSibling.Name == previousNode.PreviousSibling.Name).FirstOrDefault();
                    }
                    else
                    {
                        prevNode = specificComments.FirstOrDefault();
                    }
                }
            }

            return prevNode;
        }

        /// <summary>
        /// Remove Old UnityExtensionTag from config.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <returns></returns>
        private UnityLoggingEntity RemoveOldUnityExtensionTag(XmlDocument xmlDocument)
        {
            Logger.LogMessage("Started RemoveOldUnityExtensionTag ::", LogCategory.Information);
            UnityLoggingEntity unityLoggingEntity = new UnityLoggingEntity();
            // An existing EnableLogging appSetting decides the logging type and leaves the
            // container untouched. Its value must be an exact UnityLogging member name, because
            // Enum.Parse is case-sensitive and throws otherwise.
            var xmlNode = xmlDocument.SelectSingleNode("//appSettings/add[@key='EnableLogging']");
            if (xmlNode != null)
            {
                unityLoggingEntity.UnityLoggingType = (UnityLogging)Enum.Parse(typeof(UnityLogging), xmlNode.Attributes["value"].InnerText);
            }
            else
            {
                // Without that setting, the first container is checked first for the old default
                // extension, then for the custom extension whose type contains
                // LogMethodRegistration. Whichever is found is removed and recorded with
                // DoesExtensionExist set.
                var containerNode = xmlDocument.SelectSingleNode("//*[local-name()='container']");
                if (containerNode != null)
                {
                    var oldLoggingNode = containerNode.SelectSingleNode(AgilityConstants.ExtensionPath);

                    if (oldLoggingNode != null)
                    {
                        containerNode.RemoveChild(oldLoggingNode);
                        unityLoggingEntity.DoesExtensionExist = true;
                        unityLoggingEntity.UnityLoggingType = UnityLogging.Default;
                    }
                    else
                    {
                        var customoldLoggingNode = containerNode.SelectSingleNode(AgilityConstants.ExtensionPathForUncomment);
                        if (customoldLoggingNode != null && customoldLoggingNode.Attributes["type"].Value.Contains("DalsaTix.Common.Logging.LogMethodRegistration"))
                        {
                            containerNode.RemoveChild(customoldLoggingNode);
                            unityLoggingEntity.DoesExtensionExist = true;
                            unityLoggingEntity.UnityLoggingType = UnityLogging.Custom;
                        }
                    }
                }
            }

            Logger.LogMessage("Ended RemoveOldUnityExtensionTag ::", LogCategory.Information);
            return unityLoggingEntity;
        }


        /// <summary>
        /// Update Enable Logging Value in latest config from old config.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="loggingType"></param>
        private void UpdateEnableLogging(XmlDocument xmlDocument, UnityLogging loggingType)
        {
            Logger.LogMessage("Started UpdateEnableLogging ::", LogCategory.Information);
            var xmlNode = xmlDocument.SelectSingleNode("//appSettings/add[@key='EnableLogging']");
            if (xmlNode != null)
            {
                // Writes the enum member name, such as Custom, into the EnableLogging value.
                // Nothing happens when the key is absent at this point after the merge.
                xmlNode.Attributes["value"].InnerText = Convert.ToString(loggingType, CultureInfo.InvariantCulture).Trim();
            }
            Logger.LogMessage("Ended UpdateEnableLogging ::", LogCategory.Information);
        }

        /// <summary>
        /// Builds a register element in the container's namespace rather than the reference node's,
        /// copies the attributes in their original order, and appends it at the end of the
        /// container. Child nodes of the reference register are not copied.
        /// </summary>
        private void AddUnityRegisterForNewServices(XmlDocument document, XmlNode containerNode, XmlNode node)
        {
            XmlElement updateNode = document.CreateElement(node.Name, containerNode.NamespaceURI);

            int numberofAttributes = node.Attributes.Count;

            for (int i = 1; i <= numberofAttributes; i++)
            {
                updateNode.SetAttribute(node.Attributes[i - 1].Name, node.Attributes[i - 1].Value);
            }
            containerNode.AppendChild(updateNode);
        }

        /// <summary>
        /// Get latest config
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetLatestConfigXml()
        {
            string xmlContent = File.ReadAllText(this.latestConfigFileName);
            var xmlString = new XmlDocument();
            // Clearing the file attributes, including read-only, lets the final Save in
            // MergeConfigurationFiles overwrite this same path. The text is read before the
            // attributes are cleared and parsed after.
            File.SetAttributes(this.latestConfigFileName, FileAttributes.Normal);
            xmlString.LoadXml(xmlContent);

            return xmlString;
        }

        /// <summary>
        /// Remove duplicate comment node from config for TCM_KCM upgrade
        /// </summary>
        private void RemoveDuplicateRewriteRules()
        {
            // Runs only when a rewrite element exists. The first comment anywhere whose text
            // contains CCMInteractiveProxy is removed, and any later ones stay.
            if (currentConfigXml.SelectNodes("//rewrite").Count > 0)
            {
                Logger.LogMessage("Started RemoveDuplicateRewriteRules ::", LogCategory.Information);
                //Fetching and removing duplicate comment node
                var oldNode = currentConfigXml.SelectNodes("//comment()")
                                .Cast<XmlNode>()
                                .Where(comment => comment.Value.Contains("CCMInteractiveProxy")).FirstOrDefault();
                if (oldNode != null)
                {
                    oldNode.ParentNode.RemoveChild(oldNode);
                }
                Logger.LogMessage("Ended RemoveDuplicateRewriteRules ::", LogCategory.Information);
            }
        }

        /// <summary>
        /// Add JSON endpoint to streaming service in case of upgrade
        /// </summary>
        /// <param name="service"></param>
        private void AddJsonEndpointToStreamingService(XmlNode service)
        {
            Logger.LogMessage("Started AddJsonEndpointToStreamingService ::", LogCategory.Information);
            bool addJsonEndpoint = false;

            // The flag is set when a json endpoint exists (address compared case-insensitively),
            // and that suppresses the addition below.
            foreach (XmlNode child in service.ChildNodes)
            {
                if (child.Attributes != null && child.Attributes["address"] != null &&
                    child.Attributes["address"].Value.Equals("json", StringComparison.OrdinalIgnoreCase))
                {
                    //If json endpoint is already present, don't add the endpoint
                    addJsonEndpoint = true;
                    break;
                }
            }

            if (!addJsonEndpoint)
            {
                // The new endpoint is created without a namespace and appended after every
                // existing child of the service.
                XmlElement endpoint = this.currentConfigXml.CreateElement("endpoint");
                endpoint.SetAttribute("address", "json");
                endpoint.SetAttribute("binding", "webHttpBinding");
                endpoint.SetAttribute("bindingConfiguration", "WebHttpImportBinding_Service");
                endpoint.SetAttribute("behaviorConfiguration", "jsonBehavior");
                endpoint.SetAttribute("contract", "Agility.Sdk.Model.Interfaces.Services.IPackageStreamingService");

                service.AppendChild(endpoint);
            }
            Logger.LogMessage("Ended AddJsonEndpointToStreamingService ::", LogCategory.Information);
        }


        /// <summary>
        /// UpdateUnityConfig methods updates the interceptor and Interception handler present in unity config.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="enableLogging"></param>
        private void UpdateUnityConfig(XmlDocument xmlDocument, UnityLogging enableLogging)
        {
            if (enableLogging == UnityLogging.Custom)
            {
                Logger.LogMessage("Started UpdateUnityConfig ::", LogCategory.Information);
                // Works on the first container only. A non-comment child whose type contains the
                // Core model interfaces namespace and has no interceptor child gets an
                // InterfaceInterceptor and a PolicyInjectionBehavior element. Both are marked
                // default for the type and created in the child's own namespace.
                var xmlNodeToAddLogging = (XmlElement)xmlDocument.SelectSingleNode("//*[local-name()='container']");

                var containerNodes = xmlNodeToAddLogging.ChildNodes;
                for (int i = 0; i < containerNodes.Count; ++i)
                {
                    var type = string.Empty;
                    if (containerNodes[i].NodeType != XmlNodeType.Comment)
                    {
                        type = Convert.ToString(((XmlElement)containerNodes[i]).GetAttribute("type"), CultureInfo.InvariantCulture);
                    }
                    // Example: a register of type DalsaTix.Core.Model.Interfaces.IFoo without an
                    // interceptor gains both children. Running the merge again finds the
                    // interceptor and adds nothing.
                    if (type.Contains("DalsaTix.Core.Model.Interfaces") && containerNodes[i].SelectSingleNode("*[local-name()='interceptor']") == null)
                    {
                        XmlElement xmlNode = xmlDocument.CreateElement("interceptor", containerNodes[i].NamespaceURI);
                        xmlNode.SetAttribute("type", Convert.ToString("InterfaceInterceptor", CultureInfo.InvariantCulture).Trim());
                        xmlNode.SetAttribute("isDefaultForType", "true");

                        containerNodes[i].AppendChild(xmlNode);

                        XmlElement xmlNode1 = xmlDocument.CreateElement("interceptionBehavior", containerNodes[i].NamespaceURI);
                        xmlNode1.SetAttribute("type", Convert.ToString("PolicyInjectionBehavior", CultureInfo.InvariantCulture).Trim());
                        xmlNode1.SetAttribute("isDefaultForType", "true");

                        containerNodes[i].AppendChild(xmlNode1);
                    }
                }
                Logger.LogMessage("Ended UpdateUnityConfig ::", LogCategory.Information);
            }
        }

        /// <summary>
        ///Move the Interception nodes before register nodes in an exe .config files (Activity, Reporting, Job, Natives, Utility, ExportWorker, DMProcessWorker, ExportService, ReportingService and ReportingService.exe.config).
        /// This will improve the performance and avoid interception for non-relevant nodes.
        /// </summary>
        private void ReorderInterceptionNodes()
        {
            Logger.LogMessage("Started ReorderInterceptionNodes ::", LogCategory.Information);
            XmlNamespaceManager nsManager = new XmlNamespaceManager(currentConfigXml.NameTable);
            nsManager.AddNamespace("asm", "urn:schemas-microsoft-com:asm.v1");
            // Fetch the sectionExtension and container node from current config.
            var prevConfigSectionExtNode = currentConfigXml.SelectSingleNode("//*[local-name()='sectionExtension']", nsManager);
            // Only the first sectionExtension and the first container, both found by local name,
            // take part in the reordering.
            var prevConfigContainerNode = currentConfigXml.SelectSingleNode("//*[local-name()='container']", nsManager);

            // if sectionExtension and container node is available in current config,move the sectionExtension node above containter node.
            if (prevConfigSectionExtNode != null && prevConfigContainerNode != null)
            {
                // sectionExtension is detached and reinserted directly before the first container
                // under its own parent. InsertBefore requires both to share that parent.
                var parentNode = prevConfigSectionExtNode.ParentNode;
                parentNode.RemoveChild(prevConfigSectionExtNode);
                parentNode.InsertBefore(prevConfigSectionExtNode, prevConfigContainerNode);
            }

            //Fetch the interception nodes and container node
            if (prevConfigContainerNode != null)
            {
                var unityExtensionNode = prevConfigContainerNode.SelectSingleNode(AgilityConstants.ExtensionPathForUncomment);
                var unityInterceptorNode = prevConfigContainerNode.SelectSingleNode(AgilityConstants.UnityInterceptionPath);
                var imatchingRuleNode = GetIMatchingRule(prevConfigContainerNode);

                // if interception nodes and container node is available in current config
                if (unityExtensionNode != null && unityInterceptorNode != null)
                {
                    // All interception nodes are detached before the first register is located.
                    // Since the IMatchingRule entry is itself a register, the register found
                    // afterwards is the first remaining one. They go back in the order extension,
                    // IMatchingRule, interceptor, and with no register left, InsertBefore with a
                    // null reference appends them.
                    prevConfigContainerNode.RemoveChild(unityExtensionNode);
                    // The IMatchingRule registration, when there is one, is moved together with
                    // the interception nodes.
                    if (imatchingRuleNode != null)
                    {
                        prevConfigContainerNode.RemoveChild(imatchingRuleNode);
                    }
                    prevConfigContainerNode.RemoveChild(unityInterceptorNode);

                    XmlNode registerNode = prevConfigContainerNode.SelectSingleNode(AgilityConstants.RegisterPath);
                    //Move interception nodes before register nodes
                    prevConfigContainerNode.InsertBefore(unityExtensionNode, registerNode);
                    if (imatchingRuleNode != null)
                    {
                        prevConfigContainerNode.InsertBefore(imatchingRuleNode, registerNode);
                    }
                    prevConfigContainerNode.InsertBefore(unityInterceptorNode, registerNode);
                }
            }
            Logger.LogMessage("Ended ReorderInterceptionNodes ::", LogCategory.Information);
        }

        /// <summary>
        /// Merge the TCM Rewrite Rules if they exist
        /// </summary>
        private void MergeTCMRewriteRules()
        {
            //Check if there is any TCM_KCM node present
            if (currentConfigXml.SelectSingleNode("//rewrite/rules/rule[@name='CCMInteractiveProxy']") == null)
            {
                return;
            }

            //If it is already present return
            if (currentConfigXml.SelectSingleNode("//rewrite/outboundRules/rule[@name='UpdateCCMCookiePath']") != null)
            {
                return;
            }

            //Get the commented TCM_KCM nodes from OOTB configurations
            var oldComment = latestConfigXml.SelectNodes("//comment()")
                    .Cast<XmlNode>()
                    .Where(comment => comment.Value.Contains("CCMInteractiveProxy")).First();

            //Create a new config document to fetch the uncommented value
            var newXmlDocument = new XmlDocument();
            // The first reference comment containing CCMInteractiveProxy is parsed as a separate
            // document, so its text must be one well-formed element containing
            // rewrite/outboundRules/rule. First throws when no such comment exists, and
            // MergeConfigurationFiles logs and rethrows that.
            newXmlDocument.LoadXml(oldComment.InnerText);

            //Get the required node
            var newNode = newXmlDocument.SelectSingleNode("//rewrite/outboundRules/rule[@name='UpdateCCMCookiePath']").OuterXml;

            //Create a new document fragment and uncomment the node
            XmlDocumentFragment docFrag = currentConfigXml.CreateDocumentFragment();
            // The outboundRules element is created when the current config does not have one yet.
            docFrag.InnerXml = newNode;

            //Merge the nodes to the config file
            XmlNode outboundRulesNode = currentConfigXml.SelectSingleNode("//rewrite/outboundRules");
            // A missing outboundRules element is created without a namespace and appended as the
            // last child of the first rewrite element.
            if (outboundRulesNode == null)
            {
                outboundRulesNode = currentConfigXml.SelectSingleNode("//rewrite").AppendChild(currentConfigXml.CreateElement("outboundRules"));
            }
            // Appending the fragment moves its parsed rule element into outboundRules. The guard
            // at the top keeps the rule from being added twice across merges.
            outboundRulesNode.AppendChild(docFrag);
        }
        #endregion
    }
}
