/*
 * Helper methods that read capture-related information out of workflow variables. Activity input
 * and output variables come from a ProcessReader, and process initialization variables come from
 * the core process service over a channel created on each call. The document-type and folder-type
 * lookups scan a variable list for the first variable of the matching kind and rebuild an identity
 * from its XML value through Deserialize. AreActivityVariablesValid only checks whether such a
 * variable exists, and SetDocumentContainerPropertiesDisplayName hands the process and case
 * document rules to JobDocumentsProcessor.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using WellKnownVariableType = DalsaTix.Core.Model.Enumerations.VariableType;

namespace DalsaTix.Core.Forms
{
    public static class CaptureFormVariableHelper
    {
        /// <summary>
        /// Returns null when no node is given; otherwise the node's identity id selects the
        /// activity whose variables are read.
        /// </summary>
        public static InputOutputVariables GetActivityInputAndOutputVariables(NodeSummary activityNode, ProcessIdentity process)
        {
            InputOutputVariables iovariables = null;
            if (activityNode != null)
            {
                iovariables = InternalGetActivityInputOutputVariables(activityNode.Identity.Id, process);
            }

            return iovariables;
        }

        public static ProcessInitialization GetProcessInitVariables(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessInitialization processInit = null;
            ProcessInitializationOptions initOptions =
                new ProcessInitializationOptions();
            // Both evaluation flags are set, so the service is asked to evaluate XML expressions
            // and XML variables before returning them.
            initOptions.EvaluateXmlExpressions = true;
            initOptions.EvaluateXmlVariables = true;

            // A new channel factory is created on every call and disposed when the block ends, so
            // only the returned initialization outlives the call.
            using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                var processService = channelFactory.CreateChannel();
                // The data is requested in XML form, which matches the XML parsing the type
                // lookups below apply to each variable value.
                processInit = processService.GetProcessInitialization2(sessionId, processIdentity, initOptions, Model.Enumerations.DataFormat.Xml, false);
            }

            return processInit;
        }

        /// <summary>
        /// Returns null when the initialization or its input list is null, or when no Document
        /// variable is present. Only the first Document variable counts, and any later ones are
        /// ignored.
        /// </summary>
        public static DocumentTypeIdentity GetDocumentTypeFromProcessInputVariables(ProcessInitialization initVars)
        {
            DocumentTypeIdentity docType = null;

            if (initVars != null && initVars.InputVariables != null)
            {
                foreach (JobVariable jobVar in initVars.InputVariables)
                {
                    if (jobVar.VariableType == WellKnownVariableType.Document)
                    {
                        // The value is parsed as an XML DocumentVariableValue, and its document
                        // type id and name become the returned identity.
                        DocumentVariableValue docVar = (DocumentVariableValue)CaptureFormVariableHelper.Deserialize(jobVar.Value as string, typeof(DocumentVariableValue));
                        docType = new DocumentTypeIdentity() { Id = docVar.DocumentType, Name = docVar.DocumentName };
                        break;
                    }
                }
            }

            return docType;
        }

        /// <summary>
        /// Same first-match scan as the document lookup, but for the first Folder variable. It
        /// gives null in the same empty or null cases.
        /// </summary>
        public static FolderTypeIdentity GetFolderTypeFromProcessInputVariables(ProcessInitialization initVars)
        {
            FolderTypeIdentity folderType = null;

            if (initVars != null && initVars.InputVariables != null)
            {
                foreach (JobVariable jobVar in initVars.InputVariables)
                {
                    if (jobVar.VariableType == WellKnownVariableType.Folder)
                    {
                        FolderVariableValue folderVar = (FolderVariableValue)CaptureFormVariableHelper.Deserialize(jobVar.Value as string, typeof(FolderVariableValue));
                        folderType = new FolderTypeIdentity() { Id = folderVar.FolderType, Name = folderVar.FolderName };
                        break;
                    }
                }
            }

            return folderType;
        }

        /// <summary>
        /// Same first-match scan as the process-input version, but over an activity's
        /// VariableCollection. Here the value is turned into text with ToString before parsing.
        /// </summary>
        public static DocumentTypeIdentity GetDocumentTypeFromActivityVariables(VariableCollection variables)
        {
            DocumentTypeIdentity docType = null;

            if (variables != null)
            {
                foreach (Variable activityVar in variables)
                {
                    if (activityVar.VariableType == WellKnownVariableType.Document)
                    {
                        DocumentVariableValue docVar = (DocumentVariableValue)CaptureFormVariableHelper.Deserialize(activityVar.Value.ToString(), typeof(DocumentVariableValue));
                        docType = new DocumentTypeIdentity() { Id = docVar.DocumentType, Name = docVar.DocumentName };
                        break;
                    }
                }
            }

            return docType;
        }

        /// <summary>
        /// Folder counterpart of the activity document lookup. The value is read with an "as
        /// string" cast before parsing.
        /// </summary>
        public static FolderTypeIdentity GetFolderTypeFromActivityVariables(VariableCollection variables)
        {
            FolderTypeIdentity folderType = null;

            if (variables != null)
            {
                foreach (Variable activityVar in variables)
                {
                    if (activityVar.VariableType == WellKnownVariableType.Folder)
                    {
                        FolderVariableValue folderVar = (FolderVariableValue)CaptureFormVariableHelper.Deserialize(activityVar.Value as string, typeof(FolderVariableValue));
                        folderType = new FolderTypeIdentity() { Id = folderVar.FolderType, Name = folderVar.FolderName };
                        break;
                    }
                }
            }

            return folderType;
        }

        /// <summary>
        /// Gives false for a null or empty collection and true as soon as one Folder or Document
        /// variable is found. For example, if the first item is of another type and the second is a
        /// Folder variable, the loop stops at the second item and returns true.
        /// </summary>
        public static bool AreActivityVariablesValid(VariableCollection variables)
        {
            bool isValidForLaunchingCaptureClient = false;
            if (variables != null && variables.Count > 0)
            {
                foreach (Variable activityVar in variables)
                {
                    if (activityVar.VariableType == WellKnownVariableType.Folder || activityVar.VariableType == WellKnownVariableType.Document)
                    {
                        isValidForLaunchingCaptureClient = true;
                        break;
                    }
                }
            }

            return isValidForLaunchingCaptureClient;
        }

        /// <summary>
        /// Does nothing unless some variable id contains the fixed document-container marker. The
        /// process rules are applied first with the final flag false, then the associated case
        /// rules with it true. When both sources have rules, the case call therefore runs second.
        /// </summary>
        public static void SetDocumentContainerPropertiesDisplayName(VariableCollection variableCollection, Process process, Process associatedCase)
        {
            var underscoreDocTypeDocumentContainerId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E";
            // Matching uses Contains, so any id that embeds the marker counts. The collection must
            // not be null, because Where rejects a null source.
            var documentContainerVariable = variableCollection.Where(item => item.Identity.Id.Contains(underscoreDocTypeDocumentContainerId)).FirstOrDefault();
            if (documentContainerVariable != null)
            {
                // Each source is skipped when it is null or has no document rules.
                if (process != null && process.Data.DocumentProcessRules != null && process.Data.DocumentProcessRules.Any())
                {
                    JobDocumentsProcessor.SetDocumentContainerPropertiesDisplayName(variableCollection, process.Data.DocumentProcessRules, null, false);
                }
                if (associatedCase != null && associatedCase.Data.DocumentProcessRules != null && associatedCase.Data.DocumentProcessRules.Any())
                {
                    JobDocumentsProcessor.SetDocumentContainerPropertiesDisplayName(variableCollection, associatedCase.Data.DocumentProcessRules, null, true);
                }
            }
        }

        /// <summary>
        /// Parses xmlData into an instance of dataType with XmlSerializer, and the caller casts the
        /// result. xmlData must not be null, because StringReader rejects null.
        /// </summary>
        public static object Deserialize(string xmlData, Type dataType)
        {
            using (TextReader tr = new StringReader(xmlData))
            using (XmlReader xmlReader = XmlReader.Create(tr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer deserializer = new XmlSerializer(dataType);
                return deserializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// Hands the new object's InputVariables and OutputVariables lists to the reader and
        /// returns that same object. Whatever the reader adds to those lists becomes the result.
        /// </summary>
        private static InputOutputVariables InternalGetActivityInputOutputVariables(short nodeId, ProcessIdentity process)
        {
            ProcessReader reader = new ProcessReader();
            InputOutputVariables iovariables = new InputOutputVariables();
            reader.GetInputAndOutputVariablesForActivity(process, nodeId, iovariables.InputVariables, iovariables.OutputVariables);

            return iovariables;
        }
    }
}
