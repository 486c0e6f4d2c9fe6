/*
 * Checks that a SharePoint delete-item node's parameter mapping names an integration site, a list,
 * and an item to delete, after the base validator has run. Each missing input appends one message,
 * formatted with the node's name, to the caller's list. Validate deserializes the mapping XML into
 * the parameterEntity field and keeps the caller's list in errorList. Only after both are set does
 * it call the name-or-identifier helper, which reads both fields. Blank XML skips every SharePoint
 * check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.ErrorHandling;
using System.Collections;
using System.Globalization;

namespace DalsaTix.Core.Model.Validations
{
    /// <summary>
    /// Node validation for Process Studio inspection
    /// </summary>
    public class SharePointDeleteItemNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Holds the caller's list from the latest Validate call, so the helper appends to the same
        /// list the caller reads.
        /// </summary>
        ArrayList errorList;
        /// <summary>
        /// Set by Validate before the helper runs; the helper dereferences it without a null check,
        /// so it must not be called on its own.
        /// </summary>
        parameters parameterEntity;

        public SharePointDeleteItemNodeValidator(DotNetActivity node, ProcessSummary process) :
            base(node, process)
        {
        }

        /// <summary>
        /// Validate the inputs related sharepoint node
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables,
                    VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // Rejects a null list before the base validator or any parsing touches it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            errorList = errorsList;
            string genericErrorMsg = string.Empty;

            // Null, empty or whitespace-only XML means no mapping to inspect, so only the base
            // validator's errors are reported.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                this.parameterEntity = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader textReader = new XmlTextReader(stringReader);
                    // With Prohibit, the reader throws on a DOCTYPE instead of processing it, so
                    // deserialization fails rather than expanding DTD content.
                    textReader.DtdProcessing = DtdProcessing.Prohibit;
                    this.parameterEntity = (parameters)serializer.Deserialize(textReader);
                }

                // Follows integrationSite, then its Identity member, then that member's Id
                // sub-member. A missing step yields null through the null-conditional chain and is
                // reported below. SingleOrDefault throws if any level has two entries with the
                // same name.
                Member integrationId = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSite")?.Member.SingleOrDefault(member => member.Name == "Identity")?.SubMember.SingleOrDefault(subMember => subMember.Name == "Id");
                if (integrationId == null || string.IsNullOrEmpty(integrationId.Value))
                {
                    genericErrorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IntegrationSite_ValidationError), this.Node.Identity.Name);
                    errorList.Add(genericErrorMsg);
                }

                Parameter sharePointListCategory = parameterEntity.param.SingleOrDefault(param => param.Name == "sharepointList");
                // The list Id is a direct member of the parameter, one level shallower than the
                // site Id path above.
                Member integrationCategory = sharePointListCategory?.Member.SingleOrDefault(param => param.Name == "Id");
                if (integrationCategory == null || string.IsNullOrEmpty(integrationCategory.Value))
                {
                    // This error uses the TargetEventCategory error code.
                    genericErrorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.TargetEventCategory_ValidationError), this.Node.Identity.Name);
                    errorList.Add(genericErrorMsg);
                }

                genericErrorMsg = ValidateDocumentNameOrUniqueIdentifier(genericErrorMsg);
            }
        }

        /// <summary>
        /// Document name or Unique identifier validation.
        /// </summary>
        private string ValidateDocumentNameOrUniqueIdentifier(string errorText)
        {
            var itemName = parameterEntity.param.SingleOrDefault(param => param.Name == "itemName");
            var mappedGuid = parameterEntity.param.SingleOrDefault(param => param.Name == "mappedGuid");
            // A name counts only if it is non-blank after trimming. For example, "  " trims to ""
            // and falls through to the mapped GUID check.
            if (itemName?.Value == null || string.IsNullOrEmpty(itemName.Value.Trim()))
            {
                // An error is added only when both the name and the GUID are blank, because either
                // one is enough to find the item.
                if (mappedGuid?.Value == null || string.IsNullOrEmpty(mappedGuid.Value.Trim()))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SharePointDeleteItemNodeRequiredNameOrID), this.Node.Identity.Name);
                    errorList.Add(errorText);
                }
            }

            // Returns the incoming text unchanged when no error was added.
            return errorText;
        }
    }
}
