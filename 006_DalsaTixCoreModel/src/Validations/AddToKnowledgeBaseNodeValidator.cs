/*
 * Checks the settings of an add-to-knowledge-base node by parsing its parameter-mapping XML into
 * the serializable parameters type and appending an error string from ErrorStrings to the caller's
 * list for each missing value. Validate first runs the shared base checks, then
 * ValidateAddToKnowledgeBaseNodeFields inspects every parameter named settings. Problems are
 * reported by adding to errorsList rather than by throwing, so one call can report several errors
 * at once.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Validations
{
    public class AddToKnowledgeBaseNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Passes the node and its process to the base validator, which exposes the node as Node
        /// for use in error messages.
        /// </summary>
        public AddToKnowledgeBaseNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        /// <summary>
        /// Validate Node
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // The list must exist up front because both the base checks and the field checks
            // append to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            // Runs after the base checks, so field errors follow any base errors in the list.
            ValidateAddToKnowledgeBaseNodeFields(paramsMappingXML, errorsList);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void ValidateAddToKnowledgeBaseNodeFields(string paramXml, ArrayList errorsList)
        {
            // A null, empty or whitespace-only mapping skips every field check, leaving only the
            // base errors.
            if (!string.IsNullOrWhiteSpace(paramXml))
            {
                parameters parameters = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                string errorString;
                using (StringReader strReader = new StringReader(paramXml))
                {
                    XmlTextReader reader = new XmlTextReader(strReader);
                    // Prohibiting DTDs makes the reader throw on a document that declares one, so
                    // that failure surfaces as an exception from Deserialize instead of an entry
                    // in errorsList.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)serializer.Deserialize(reader);
                    reader.Dispose();
                }
                foreach (var param in parameters.param)
                {
                    // Only parameters whose name is settings, in any letter case, are checked;
                    // others are ignored. If several match, each is validated and may add its own
                    // errors.
                    if (param.Name.Equals("settings", StringComparison.OrdinalIgnoreCase))
                    {
                        var docId = param.Member.Find(i => i.Name.Equals("DocumentId", StringComparison.OrdinalIgnoreCase));
                        var folderId = param.Member.Find(i => i.Name.Equals("FolderId", StringComparison.OrdinalIgnoreCase));
                        var nonDocData = param.Member.Find(i => i.Name.Equals("NonDocumentData", StringComparison.OrdinalIgnoreCase));
                        
                        // The three nested tests raise InvalidInputAddToKBNode only when
                        // DocumentId, FolderId and NonDocumentData are all missing or empty; for
                        // example DocumentId empty, FolderId 42 and no NonDocumentData gives no
                        // error, since one source is enough.
                        if (docId == null || string.IsNullOrEmpty(docId.Value))
                        {
                            if (folderId == null || string.IsNullOrEmpty(folderId.Value))
                            {
                                if (nonDocData == null || string.IsNullOrEmpty(nonDocData.Value))
                                {
                                    errorString = ErrorStrings.GetErrorString(ErrorCode.InvalidInputAddToKBNode, Node.Identity.Name);
                                    errorsList.Add(errorString);
                                }
                            }
                        }

                        // A NonDocumentData value needs a companion NonDocumentDataReference; for
                        // example NonDocumentData set with the reference absent adds
                        // InvalidInputAddToKBNodeNonDocumentRef, while a missing NonDocumentData
                        // skips this check.
                        var nonDocDataReference = param.Member.Find(i => i.Name.Equals("NonDocumentDataReference", StringComparison.OrdinalIgnoreCase));
                        if (nonDocData != null && !string.IsNullOrEmpty(nonDocData.Value))
                        {
                            if (nonDocDataReference == null || string.IsNullOrEmpty(nonDocDataReference.Value))
                            {
                                errorString = ErrorStrings.GetErrorString(ErrorCode.InvalidInputAddToKBNodeNonDocumentRef, Node.Identity.Name);
                                errorsList.Add(errorString);
                            }
                        }
                        
                        {
                            var ragConfigId = param.Member.Find(i => i.Name.Equals("AIRagConfigurationId", StringComparison.OrdinalIgnoreCase));

                                            // Configuration Id is mandatory
                            if (ragConfigId == null || string.IsNullOrEmpty(ragConfigId.Value))
                            {
                                errorString = ErrorStrings.GetErrorString(ErrorCode.AIRagConfigurationIdRequired, Node.Identity.Name);
                                errorsList.Add(errorString);
                            }
                            else
                            {
                                // The search index is looked up only when a configuration id
                                // exists, so a node lacking both reports just the configuration
                                // error, not two.
                                var azureAISearchIndex = param.Member.Find(i => i.Name.Equals("AzureAISearchIndex", StringComparison.OrdinalIgnoreCase));

                                // Search index is mandatory
                                if (azureAISearchIndex == null || string.IsNullOrEmpty(azureAISearchIndex.Value))
                                {
                                    errorString = ErrorStrings.GetErrorString(ErrorCode.AIRagAzureSearchIndexRequired, Node.Identity.Name);
                                    errorsList.Add(errorString);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
