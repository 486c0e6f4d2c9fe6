/*
 * Checks the input-parameter mapping of a .NET activity node that adds a document and reports each
 * required value that is absent or blank. Validate first runs the base node checks. It then
 * deserializes the mapping XML into a parameters object and walks from the documentInput parameter
 * to its members, to the Id and Location sub-members of IntegrationSiteIdentity, and to the
 * top-level Return Value parameter. The method name captured by the constructor decides whether a
 * document title or a record number is required. Missing values never throw here; each one appends
 * a message carrying the node's name to the caller's list.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Validations
{
    public class TrimAddDocumentValidator : CustomNodeValidator
    {
        /// <summary>
        /// Holds the node's method name, read once at construction. It is only ever compared to
        /// CheckIn2, ignoring case.
        /// </summary>
        string methodName = string.Empty;
        public TrimAddDocumentValidator(DotNetActivity node, ProcessSummary process) :
            base(node, process)
        {
            // Checks node for null before its MethodName is read on the next line.
            ArgumentValidator.ValidateForNotNull("node", node);
            methodName = node.MethodName;
        }

        /// <summary>
        /// Validate the activity parameter details
        /// </summary>
        /// <param name="errorsList">Array List of error strings </param>
        /// <param name="secureServerVariables">Server variables</param>
        /// <param name="caseVariables">Case variables</param>
        /// <param name="processVariables">Process variables</param>
        /// <param name="inputVariables"> Node input variables </param>
        /// <param name="paramsMappingXML">Input Parameters Mapping in XML format</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // errorsList must not be null, because every check below appends to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            // Base checks run first, so any messages they add come before the ones added here.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            string errorMessage = string.Empty;

            // A null, empty or whitespace-only mapping skips every check below, leaving only the
            // base results.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters inputParameters = null; // XML Input Serialized into parametersObject

                // The mapping's root must match the parameters type. XML of another shape makes
                // Deserialize throw instead of adding an error.
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader xmlTextReader = new XmlTextReader(stringReader);
                    // A mapping that contains a DTD makes the read throw instead of being
                    // processed.
                    xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    xmlTextReader.XmlResolver = null;

                    inputParameters = (parameters)serializer.Deserialize(xmlTextReader);
                }

                // A mapping lacking documentInput or IntegrationSiteIdentity leaves their members
                // null, so each missing item adds its own error.
                Parameter documentInput = inputParameters.param.FirstOrDefault(param => param.Name.Equals("documentInput", StringComparison.OrdinalIgnoreCase));
                // Member names here are matched ordinal and ignoring case, and only the first
                // match is used.
                Member integrationSiteIdentity = documentInput == null ? null : documentInput.Member.FirstOrDefault(member => member.Name.Equals("IntegrationSiteIdentity", StringComparison.OrdinalIgnoreCase));
                // The Id and Location sub-member names are compared case-sensitively, and
                // SingleOrDefault throws if two sub-members share the name.
                Member integrationSiteId = integrationSiteIdentity == null ? null : integrationSiteIdentity.SubMember.SingleOrDefault(subMember => subMember.Name == "Id");

                // An Id sub-member that exists but has an empty Value counts as missing, just like
                // an absent one.
                if (integrationSiteId == null || string.IsNullOrEmpty(integrationSiteId.Value))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_MissingIntegrationSiteId), Node.Identity.Name);
                    errorsList.Add(errorMessage);
                }

                // Location is checked independently of Id, so a missing IntegrationSiteIdentity
                // adds both errors.
                Member recordLocationProp = integrationSiteIdentity == null ? null : integrationSiteIdentity.SubMember.SingleOrDefault(subMember => subMember.Name == "Location");
                if (recordLocationProp == null || string.IsNullOrEmpty(recordLocationProp.Value))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_IntegrationSiteLocation_Null), Node.Identity.Name);
                    errorsList.Add(errorMessage);
                }

                // FilePath is a direct member of documentInput, not a sub-member of the site
                // identity.
                Member filePathMember = documentInput == null ? null : documentInput.Member.FirstOrDefault(member => member.Name.Equals("FilePath", StringComparison.OrdinalIgnoreCase));
                if (filePathMember == null || string.IsNullOrEmpty(filePathMember.Value))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_FilePath_Null), Node.Identity.Name);
                    errorsList.Add(errorMessage);
                }

                // Starts true and is cleared only when the title is missing. The record-number
                // check below fires only in that cleared state.
                bool shouldCheckRecordNumber = true;
                Member documentTitleMember = documentInput == null ? null : documentInput.Member.FirstOrDefault(member => member.Name.Equals("DocumentTitle", StringComparison.OrdinalIgnoreCase));
                if (documentTitleMember == null || string.IsNullOrEmpty(documentTitleMember.Value))
                {
                    shouldCheckRecordNumber = false; // Because we need to make either this document title or record number to be set.
                     // But when the API is CheckIn2 then only the recordnumber is required.
                    if (!methodName.Equals("CheckIn2", StringComparison.OrdinalIgnoreCase))
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_DocumentTitle_Null), Node.Identity.Name);
                        errorsList.Add(errorMessage);
                    }
                }

                // RecordType uses IsNullOrWhiteSpace, so a value made only of spaces counts as
                // missing, while the earlier checks accept it.
                Member recordTypeMember = documentInput == null ? null : documentInput.Member.FirstOrDefault(member => member.Name.Equals("RecordType", StringComparison.OrdinalIgnoreCase));
                if (recordTypeMember == null || string.IsNullOrWhiteSpace(recordTypeMember.Value))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_RecordType_Null), Node.Identity.Name);
                    errorsList.Add(errorMessage);
                }
                Member recordNumberMember = documentInput == null ? null : documentInput.Member.FirstOrDefault(member => member.Name.Equals("recordNumber", StringComparison.OrdinalIgnoreCase));
                if (recordNumberMember == null || string.IsNullOrWhiteSpace(recordNumberMember.Value))
                {
                    // A record number is demanded only for CheckIn2 with no title. For example,
                    // CheckIn2 with neither value adds one RecordNumber error, CheckIn2 with a
                    // title but no number adds none, and any other method with neither value adds
                    // only the DocumentTitle error.
                    if (!shouldCheckRecordNumber && methodName.Equals("CheckIn2", StringComparison.OrdinalIgnoreCase))
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_RecordNumber_Null), Node.Identity.Name);
                        errorsList.Add(errorMessage);
                    }
                }

                // Return Value is a top-level parameter matched by name ignoring case, and it must
                // have a non-empty Value of its own.
                Parameter resultOutput = inputParameters.param.FirstOrDefault(param => param.Name.Equals("Return Value", StringComparison.OrdinalIgnoreCase));
                if (resultOutput == null || string.IsNullOrEmpty(resultOutput.Value))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AD_RM_ReturnValue_Null), Node.Identity.Name);
                    errorsList.Add(errorMessage);
                }
            }
        }
    }
}
