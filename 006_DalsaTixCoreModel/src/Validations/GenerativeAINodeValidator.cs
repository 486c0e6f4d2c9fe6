/*
 * Checks the parameter XML of a generative AI node and appends a formatted error message, carrying
 * the node's name, to the caller's list for each missing setting. Validate runs the base
 * validation and then the field check. The field check deserializes the XML and goes through every
 * param. Params named "inputs" are checked for provider, document source, temperature, seed and
 * input script; params named "Return Parameter" supply the Response member. The provider type is
 * looked up in the AI repository when a provider name is given, and is kept for the whole loop. An
 * AIAgent provider skips the script check and the final Response check. That Response check runs
 * after the loop, so it sees the last Response found and the last provider type resolved.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Xml.Serialization;

using Server = DalsaTix.Core.Model;
using Integration = DalsaTix.Core.Model.Integration;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.DotNet;
using System.Transactions;
using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Validations
{
    public class GenerativeAINodeValidator : CustomNodeValidator
    {
        public GenerativeAINodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // The list is checked first because every error path appends to it; a null list fails
            // before the base validation.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            ValidateGenerativeAINodeFields(paramsMappingXML, errorsList);
        }

        /// <summary>
        /// The checks share one loop so that the provider type and the Response member found in
        /// different params can be used together. Problems are appended to the list, not thrown.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void ValidateGenerativeAINodeFields(string paramXml, ArrayList errorsList)
        {
            // Blank or whitespace-only XML skips every field check, which leaves only the base
            // validation's result.
            if (!string.IsNullOrWhiteSpace(paramXml))
            {
                parameters parameters = null;

                XmlSerializer xml_serialize = new XmlSerializer(typeof(parameters));

                using (StringReader rdr = new StringReader(paramXml))
                {
                    XmlTextReader xml_reader = new XmlTextReader(rdr);
                    xml_reader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)xml_serialize.Deserialize(xml_reader);
                }

                // Each "Return Parameter" param overwrites this, so only the last one's Response
                // is checked.
                Member responseMember = null;
                string strError;
                // The default is not AIAgent, so the script and Response checks apply unless a
                // named provider resolves to AIAgent.
                AIProviderType providerType = AIProviderType.AzureOpenAI;
                foreach (Parameter param in parameters.param)
                {
                    if (param.Name.Equals("inputs", StringComparison.OrdinalIgnoreCase))
                    {
                        Member providerMember = param.Member.Find((i) => i.Name.Equals("AIProviderName", StringComparison.OrdinalIgnoreCase));
                        if (providerMember == null || String.IsNullOrEmpty(providerMember.Value))
                        {
                            // A missing provider adds an error, but the remaining checks still run
                            // with the provider type unchanged.
                            strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingAIProviderConfigurationParameter), Node.Identity.Name);
                            errorsList.Add(strError);
                        }

                        // Get the AI provider details only if the AIProvidere is specified
                        if (providerMember != null && !String.IsNullOrEmpty(providerMember.Value))
                        {
                            Model.Integration.GenerativeAI.AIProviderIdentity aiProviderIdentity = new Model.Integration.GenerativeAI.AIProviderIdentity() { Name = providerMember.Value };
                            // The scope is requested with TransactionScopeOption.Suppress, under
                            // which repository work does not join any ambient transaction.
                            using (TransactionScope suppressedTransactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                            {
                                // The type comes from the stored provider's summary. A later
                                // "inputs" param with a provider name replaces it.
                                providerType = RepositoryFactory.CreateAIRepository().GetAIProvider(aiProviderIdentity).Summary.AIProviderType;
                            }
                        }

                        Member sourceFormatMember = param.Member.Find((m) => m.Name.Equals("SourceFormat", StringComparison.OrdinalIgnoreCase));
                        AISourceFormatType sourceFormatType = AISourceFormatType.Unknown;
                        bool documentValidationRequired = false;

                        if (sourceFormatMember != null)
                        {
                            // Parsing ignores case. A value that does not parse is treated as
                            // Unknown, and Unknown skips every document check below.
                            if (!Enum.TryParse(sourceFormatMember.Value, true, out sourceFormatType))
                            {
                                sourceFormatType = AISourceFormatType.Unknown;
                            }

                            if (sourceFormatType != AISourceFormatType.Unknown)
                            {
                                Member docIdMember = null;
                                Member base64Member = null;

                                docIdMember = param.Member.Find((m) => m.Name.Equals("DocumentId", StringComparison.OrdinalIgnoreCase));

                                // DocumentId is checked first, and DocumentBase64Data is looked at
                                // only when DocumentId is empty. Either one being non-empty marks
                                // the document as present.
                                if (docIdMember == null || String.IsNullOrEmpty(docIdMember.Value))
                                {
                                    base64Member = param.Member.Find((m) => m.Name.Equals("DocumentBase64Data", StringComparison.OrdinalIgnoreCase));

                                    if (base64Member == null || String.IsNullOrEmpty(base64Member.Value))
                                    {
                                        strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_NoDocumentDataAvailable), Node.Identity.Name);
                                        errorsList.Add(strError);
                                    }
                                    else
                                    {
                                        documentValidationRequired = true;
                                    }
                                }
                                else
                                {
                                    documentValidationRequired = true;
                                }
                            }
                        }

                        // DocumentFileType is required only when the format parsed to Document and
                        // some document data was given. With no data, only the no-data error is
                        // reported.
                        if (documentValidationRequired && sourceFormatType == AISourceFormatType.Document)
                        {
                            Member fileTypeMember = param.Member.Find((i) => i.Name.Equals("DocumentFileType", StringComparison.OrdinalIgnoreCase));

                            if (fileTypeMember == null || String.IsNullOrEmpty(fileTypeMember.Value))
                            {
                                strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingDocumentFileTypeParameter), Node.Identity.Name);
                                errorsList.Add(strError);
                            }
                        }

                        Member temperatureMember = param.Member.Find((i) => i.Name.Equals("Temperature", StringComparison.OrdinalIgnoreCase));
                        // Every "inputs" param must carry a non-empty Temperature, whatever the
                        // provider or source format.
                        if (temperatureMember == null || String.IsNullOrEmpty(temperatureMember.Value))
                        {
                            strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingTemperatureParameter), Node.Identity.Name);
                            errorsList.Add(strError);
                        }

                        Member useSeedMember = param.Member.Find((i) => i.Name.Equals("UseSeed", StringComparison.OrdinalIgnoreCase));
                        // An absent UseSeed member, or a null value, skips the seed check
                        // entirely.
                        if(useSeedMember != null && useSeedMember.Value != null)
                        {
                            String useSeedValue = useSeedMember.Value;
                            bool useSeedBooleanValue = false;
                            bool validateSeed = false;
                            // bool.TryParse ignores case, so "True" requires a Seed and "false"
                            // does not. A value that is not a boolean, such as "yes" or "", also
                            // requires a Seed.
                            if (bool.TryParse(useSeedValue, out useSeedBooleanValue))
                            {
                                if(useSeedBooleanValue)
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
                                Member seedMember = param.Member.Find((i) => i.Name.Equals("Seed", StringComparison.OrdinalIgnoreCase));
                                if (seedMember == null || String.IsNullOrEmpty(seedMember.Value))
                                {
                                    strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingSeedParameter), Node.Identity.Name);
                                    errorsList.Add(strError);
                                }
                            }

                        }

                        bool scriptExists = false;
                        // The Script value sits in the SubMember list of the InputValue member,
                        // not directly among the param's members.
                        var inputValueSubParams = param.Member.Find((i) => i.Name.Equals("InputValue", StringComparison.OrdinalIgnoreCase));
                        if (inputValueSubParams != null)
                        {
                            Member scriptMember = inputValueSubParams.SubMember.Find((i) => i.Name.Equals("Script", StringComparison.OrdinalIgnoreCase));
                            if (scriptMember != null && !String.IsNullOrEmpty(scriptMember.Value))
                            {
                                scriptExists = true;
                            }
                        }
                        // A provider other than AIAgent needs a non-empty Script. The type used
                        // here is the one resolved so far, or the AzureOpenAI default when no
                        // provider name was given.
                        if (providerType != AIProviderType.AIAgent && scriptExists == false)
                        {
                            strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingInputValueScriptParameter), Node.Identity.Name);
                            errorsList.Add(strError);

                        }
                    }

                    // This is tested separately from "inputs", so any param whose name matches in
                    // any casing replaces the saved Response member.
                    if (param.Name.Equals("Return Parameter", StringComparison.OrdinalIgnoreCase))
                    {
                        responseMember = param.Member.Find((i) => i.Name.Equals("Response", StringComparison.OrdinalIgnoreCase));
                    }
                }

                // This runs once after the loop with the final provider type. For example, with no
                // provider name anywhere, the AzureOpenAI default stays, and a missing or empty
                // Response adds an error.
                if (providerType != AIProviderType.AIAgent)
                {
                    if (responseMember == null || String.IsNullOrEmpty(responseMember.Value))
                    {
                        strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingResponseParameter), Node.Identity.Name);
                        errorsList.Add(strError);
                    }
                }

            }
        }
    }
}
