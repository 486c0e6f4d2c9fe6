/*
 * Checks a search-knowledge-base node by deserializing its parameter-mapping XML and walking every
 * parameter. For a parameter named input it checks, in turn, the RAG configuration and search
 * index under the settings member, the query script, the seed when seeding is on, the case
 * identity when case input data is given, and the response profile when one is requested.
 * Independently, any parameter whose direction is Ret must carry a RagSearchResultJson member.
 * Every failure appends an error string to errorsList after the base errors, so one call can
 * report many problems.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Validations
{
    public class SearchKnowledgeBaseNodeValidator : CustomNodeValidator
    {
        public SearchKnowledgeBaseNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        /// <summary>
        /// Validate Node
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // Both base and node-specific checks append to this list, so it must not be null.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            ValidateSearchKnowledgeBaseNode(paramsMappingXML, errorsList);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void ValidateSearchKnowledgeBaseNode(string paramXml, ArrayList errorsList)
        {
            // Blank or whitespace-only XML skips all node-specific checks, leaving only base
            // errors.
            if (!string.IsNullOrWhiteSpace(paramXml))
            {
                parameters parameters = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                string errorString;
                using (StringReader strReader = new StringReader(paramXml))
                {
                    XmlTextReader reader = new XmlTextReader(strReader);
                    // A document declaring a DTD makes the reader throw, so deserialization fails
                    // with an exception rather than an entry in the error list.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)serializer.Deserialize(reader);
                    reader.Dispose();
                }

                // Every parameter is visited; several named input would each be validated and
                // could add repeated errors.
                foreach (var param in parameters.param)
                {
                    // Names are compared case-insensitively, so Input or INPUT also match.
                    if (param.Name.Equals("input", StringComparison.OrdinalIgnoreCase))
                    {
                        // The settings member may be absent: lookups through it use ?. and yield
                        // null, which for the configuration id counts as missing and adds
                        // AIRagConfigurationIdRequired.
                        var settings = param.Member.Find(i => i.Name.Equals("settings", StringComparison.OrdinalIgnoreCase));

                        {
                            var ragConfigId = settings?.SubMember.Find(i => i.Name.Equals("AIRagConfigurationId", StringComparison.OrdinalIgnoreCase));

                            // Configuration Id is mandatory
                            if (ragConfigId == null || string.IsNullOrEmpty(ragConfigId.Value))
                            {
                                errorString = ErrorStrings.GetErrorString(ErrorCode.AIRagConfigurationIdRequired, Node.Identity.Name);
                                errorsList.Add(errorString);
                            }
                            else
                            {
                                // settings is non-null here because a configuration id was found
                                // under it; the index is checked only then, so a node without
                                // settings reports one error, not two.
                                var azureAISearchIndex = settings.SubMember.Find(i => i.Name.Equals("AzureAISearchIndex", StringComparison.OrdinalIgnoreCase));

                                // Search index is mandatory
                                if (azureAISearchIndex == null || string.IsNullOrEmpty(azureAISearchIndex.Value))
                                {
                                    errorString = ErrorStrings.GetErrorString(ErrorCode.AIRagAzureSearchIndexRequired, Node.Identity.Name);
                                    errorsList.Add(errorString);
                                }
                            }
                        }

                        {
                            // Query is a direct member of the input parameter, not of settings;
                            // its Script submember must have a value, and a missing Query, missing
                            // Script or empty Script each add the same QueryScriptRequired error.
                            var query = param.Member.Find(i => i.Name.Equals("Query", StringComparison.OrdinalIgnoreCase));
                            var scriptsEntered = false;
                            if (query != null)
                            {
                                var script = query.SubMember.Find(i => i.Name.Equals("Script", StringComparison.OrdinalIgnoreCase));
                                if (script != null && !string.IsNullOrEmpty(script.Value))
                                {
                                    scriptsEntered = true;
                                }
                            }

                            if (!scriptsEntered)
                            {
                                errorString = ErrorStrings.GetErrorString(ErrorCode.QueryScriptRequired, Node.Identity.Name);
                                errorsList.Add(errorString);
                            }
                        }

                        {
                            // Seed
                            var useSeed = settings?.SubMember.Find(i => i.Name.Equals("UseSeed", StringComparison.OrdinalIgnoreCase));
                            // The seed rule applies only when UseSeed is present with a non-null
                            // value; an absent UseSeed needs no seed.
                            if (useSeed != null && useSeed.Value != null)
                            {
                                string useSeedValue = useSeed.Value;
                                bool parsedValue = false;
                                bool validateSeed = false;
                                // UseSeed true in any case requires a seed, false skips it, and
                                // text that is not a boolean, such as yes or 1, is treated like
                                // true, so a Seed member is still demanded.
                                if (bool.TryParse(useSeedValue, out parsedValue))
                                {
                                    if (parsedValue)
                                    {
                                        validateSeed = true;
                                    }
                                }
                                else
                                {
                                    validateSeed = true;
                                }

                                if (validateSeed)
                                {
                                    var seed = settings.SubMember.Find(i => i.Name.Equals("Seed", StringComparison.OrdinalIgnoreCase));
                                    if (seed == null || string.IsNullOrEmpty(seed.Value))
                                    {
                                        errorString = ErrorStrings.GetErrorString(ErrorCode.SeedRequired, Node.Identity.Name);
                                        errorsList.Add(errorString);
                                    }
                                }
                            }

                        }

                        {
                            // Case Input Data
                            var caseInputData = settings?.SubMember.Find(i => i.Name.Equals("CaseInputData", StringComparison.OrdinalIgnoreCase));

                            {
                                // Case input data is optional; when the member is missing no case
                                // identity is checked.
                                if (caseInputData != null)
                                {
                                    // The CaseReferenceType member's text is converted to a 16-bit
                                    // integer with invariant culture; a null value converts to 0
                                    // and non-numeric text throws FormatException rather than
                                    // adding an error.
                                    var refType = Convert.ToInt16(caseInputData.SubMember.Find(i => i.Name.Equals("CaseReferenceType", StringComparison.OrdinalIgnoreCase)).Value, CultureInfo.InvariantCulture);
                                    var caseIdentity = caseInputData.SubMember.Find(i => i.Name.Equals("CaseIdentity", StringComparison.OrdinalIgnoreCase));
                                    // Type 0 needs a CaseReference under CaseIdentity; any other
                                    // number, such as 1 or 7, falls to the else branch and needs
                                    // CaseId. Both branches report the same
                                    // SearchKnowledgeBaseNodeCaseIDRequired error.
                                    if (refType == 0) // 0 (Case Reference)
                                    {
                                        var caseReference = caseIdentity.SubMember.Find(i => i.Name.Equals("CaseReference", StringComparison.OrdinalIgnoreCase));
                                        if (caseReference == null || string.IsNullOrEmpty(caseReference.Value))
                                        {
                                            errorString = ErrorStrings.GetErrorString(ErrorCode.SearchKnowledgeBaseNodeCaseIDRequired, Node.Identity.Name);
                                            errorsList.Add(errorString);
                                        }
                                    }
                                    else // 1 (Case Id)
                                    {
                                        var caseId = caseIdentity.SubMember.Find(i => i.Name.Equals("CaseId", StringComparison.OrdinalIgnoreCase));
                                        if (caseId == null || string.IsNullOrEmpty(caseId.Value))
                                        {
                                            errorString = ErrorStrings.GetErrorString(ErrorCode.SearchKnowledgeBaseNodeCaseIDRequired, Node.Identity.Name);
                                            errorsList.Add(errorString);
                                        }
                                    }
                                }
                            }
                        }

                        {
                            // Use Response Profile
                            var useResponseProfile = param.Member.Find(i => i.Name.Equals("UseResponseProfile", StringComparison.OrdinalIgnoreCase));
                            // UseResponseProfile is a direct member of input, compared by
                            // upper-casing both sides with invariant culture, so true, True and
                            // TRUE all require a ResponseProfile, while any other text, including
                            // 1, skips the check.
                            if (useResponseProfile != null && useResponseProfile.Value != null && useResponseProfile.Value.ToUpper(CultureInfo.InvariantCulture) == "True".ToUpper(CultureInfo.InvariantCulture))
                            {
                                var responseProfile = param.Member.Find(i => i.Name.Equals("ResponseProfile", StringComparison.OrdinalIgnoreCase));
                                if (responseProfile == null || string.IsNullOrEmpty(responseProfile.Value))
                                {
                                    errorString = ErrorStrings.GetErrorString(ErrorCode.ResponseProfileRequired, Node.Identity.Name);
                                    errorsList.Add(errorString);
                                }
                            }
                        }

                    }

                    // This test is separate from the name test, so any parameter with direction
                    // Ret, in any case, is checked, whatever its name.
                    if (param.Direction.Equals("Ret", StringComparison.OrdinalIgnoreCase))
                    {
                        // RagSearchResultJson should not be blank
                        var ragSearchResultJson = param.Member.Find(i => i.Name.Equals("RagSearchResultJson", StringComparison.OrdinalIgnoreCase));
                        if (ragSearchResultJson == null || string.IsNullOrEmpty(ragSearchResultJson.Value))
                        {
                            errorString = ErrorStrings.GetErrorString(ErrorCode.RagSearchResultJsonRequired, Node.Identity.Name);
                            errorsList.Add(errorString);
                        }
                    }
                }
            }
        }
    }
}
