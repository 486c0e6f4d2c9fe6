/*
 * Checks the settings of a node that deletes from a knowledge base and appends a formatted error
 * message, carrying the node's name, for each problem. Validate checks the list, runs the base
 * validation, and then passes the mapping XML to the field check. The field check deserializes the
 * XML and inspects each param named "settings" in any casing. For each such param it requires an
 * AIRagConfigurationId, then an AzureAISearchIndex, and an IndexFieldValue when an index field is
 * chosen.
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

namespace DalsaTix.Core.Model.Validations
{
    public class DeleteFromKnowledgeBaseNodeValidator : CustomNodeValidator
    {
        public DeleteFromKnowledgeBaseNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // The list is checked before anything is appended to it, so a null list fails before
            // the base or field checks run.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            // The field checks run after the base validation, so their messages come after any
            // that the base added.
            ValidateDeleteFromKnowledgeBaseNodeFields(paramsMappingXML, errorsList);
        }

        private void ValidateDeleteFromKnowledgeBaseNodeFields(string paramXml, ArrayList errorsList)
        {
            // Blank or whitespace-only XML means there is nothing to inspect, and no field errors
            // are added.
            if (!string.IsNullOrWhiteSpace(paramXml))
            {
                parameters parameters = null;

                XmlSerializer xml_serialize = new XmlSerializer(typeof(parameters));
                String strError;

                using (StringReader rdr = new StringReader(paramXml))
                {
                    XmlTextReader xml_reader = new XmlTextReader(rdr);
                    xml_reader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)xml_serialize.Deserialize(xml_reader);
                    xml_reader.Dispose();
                }

                // The parameter name is compared without regard to case. Several settings params
                // are each checked, and each adds its own errors.
                foreach (Parameter param in parameters.param)
                {
                    if (param.Name.Equals("settings", StringComparison.OrdinalIgnoreCase))
                    {
                        // List.Find returns the first member whose name matches in any casing, or
                        // null when none does.
                        Member settingsMember = param.Member.Find((i) => i.Name.Equals("AIRagConfigurationId", StringComparison.OrdinalIgnoreCase));
                        // A missing configuration id reports its error and skips the index check,
                        // so at most one of these two errors comes from each settings param.
                        if (settingsMember == null || String.IsNullOrEmpty(settingsMember.Value))
                        {
                            strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingAIRAGconfigurationParameter), Node.Identity.Name);
                            errorsList.Add(strError);
                        }
                        else
                        {
                            Member indexMember = param.Member.Find((i) => i.Name.Equals("AzureAISearchIndex", StringComparison.OrdinalIgnoreCase));
                            if ((indexMember == null || String.IsNullOrEmpty(indexMember.Value)))
                            {
                                strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingAzureAISearchIndexParameter), Node.Identity.Name);
                                errorsList.Add(strError);
                            }
                        }


                        // The index-field check runs whatever the outcome of the configuration id
                        // check above.
                        Member indexFieldIdMember = param.Member.Find((i) => i.Name.Equals("IndexFieldId", StringComparison.OrdinalIgnoreCase));
                        Member indexFieldValueMember = param.Member.Find((i) => i.Name.Equals("IndexFieldValue", StringComparison.OrdinalIgnoreCase));
                        // An error needs all of these: both members present, an IndexFieldId that
                        // is not exactly "None" (case-sensitive), and an empty IndexFieldValue.
                        // For example, "Title" with an empty value is an error. "None", or no
                        // IndexFieldValue member at all, is not.
                        if (indexFieldIdMember != null && indexFieldIdMember.Value != "None" && indexFieldValueMember != null && String.IsNullOrEmpty(indexFieldValueMember.Value))
                        {
                            strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_MissingIndexFieldValue), Node.Identity.Name);
                            errorsList.Add(strError);
                        }


                    }
                }
            }
        }
    }
}
