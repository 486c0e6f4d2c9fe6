/*
 * Checks that a SharePoint move-item node's mapping gives a site, a source and a target category,
 * an item name or identifier, and values for required metadata fields. It accepts two shapes of
 * mapping XML. In one, a single "moveItemInput" parameter nests everything as members and
 * sub-members. In the other, each input is its own top-level parameter. Every check picks its
 * lookup path by whether moveItemInput exists. The same parameter is passed on to the metadata
 * helper, which relies on the parameterEntity and errorList fields that Validate sets first. Each
 * failed check appends one message, formatted with the node name, to the caller's list.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Common.ErrorHandling;
using System.Xml.Serialization;
using System.Globalization;
using System.Collections;

namespace DalsaTix.Core.Model.Validations
{
    /// <summary>
    /// Node validation for Process Studio inspection
    /// </summary>
    public class SharePointMoveItemNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Holds the caller's list from the latest Validate call; IsMetaDataRequired appends to it.
        /// </summary>
        ArrayList errorList;
        /// <summary>
        /// The deserialized mapping, set by Validate before IsMetaDataRequired reads it.
        /// </summary>
        parameters parameterEntity;

        public SharePointMoveItemNodeValidator(DotNetActivity node, ProcessSummary process) :
            base(node, process)
        {
        }

        /// <summary>
        /// Validate the inputs related sharepoint node
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables,
                    VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // Rejects a null list before the base validator or any parsing runs.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            errorList = errorsList;
            string genericErrorMsg = string.Empty;

            // Null, empty or whitespace-only XML skips all move-item checks; only the base
            // validator's errors remain.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                this.parameterEntity = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader textReader = new XmlTextReader(stringReader);
                    // Prohibit makes the reader throw on a DOCTYPE rather than process it.
                    textReader.DtdProcessing = DtdProcessing.Prohibit;
                    this.parameterEntity = (parameters)serializer.Deserialize(textReader);
                }

                // Whether this parameter is present decides the layout for every lookup that
                // follows. Null selects the flat layout of separate top-level parameters.
                Parameter moveItemInputParameter = parameterEntity.param.SingleOrDefault(param => param.Name == "moveItemInput");
                Member integrationIdentityMetadata = null;
                if (moveItemInputParameter == null)
                {
                    // In the flat layout, the site identity is the Identity member of
                    // integrationSite.
                    integrationIdentityMetadata = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSite")?.Member?
                        .SingleOrDefault(member => member.Name == "Identity");
                }
                else
                {
                    // In the nested layout, the member name is matched case-insensitively, so
                    // "IntegrationSiteIdentity" and "integrationsiteidentity" both match. The
                    // other nested lookups compare names exactly.
                    integrationIdentityMetadata = moveItemInputParameter.Member.SingleOrDefault(member => member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase));
                }

                // Both layouts end at an Id sub-member. Any missing step in the path gives null,
                // which is reported as a missing site.
                Member integrationId = integrationIdentityMetadata?.SubMember?.SingleOrDefault(subMember => subMember.Name == "Id");
                if (integrationId == null || string.IsNullOrEmpty(integrationId.Value))
                {
                    genericErrorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IntegrationSite_ValidationError), this.Node.Identity.Name);
                    errorList.Add(genericErrorMsg);
                }

                Member integrationCategory = null;
                if (moveItemInputParameter == null)
                {
                    // In the flat layout, the category Id is a direct member of
                    // integrationEventCategory. In the nested layout, it sits one level deeper, as
                    // a sub-member of SourceEventCategory.
                    integrationCategory = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationEventCategory")?.Member?.SingleOrDefault(param => param.Name == "Id");
                }
                else
                {
                    integrationCategory = moveItemInputParameter.Member.SingleOrDefault(param => param.Name == "SourceEventCategory")?.SubMember.SingleOrDefault(param => param.Name == "Id");
                }

                if (integrationCategory == null || string.IsNullOrEmpty(integrationCategory.Value))
                {
                    genericErrorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SourceEventCategory_ValidationError), this.Node.Identity.Name);
                    errorList.Add(genericErrorMsg);
                }


                string itemName = string.Empty;
                string mappedGuid = string.Empty;
                if (moveItemInputParameter == null)
                {
                    itemName = parameterEntity.param.SingleOrDefault(param => param.Name == "itemName")?.Value;
                    mappedGuid = parameterEntity.param.SingleOrDefault(param => param.Name == "mappedGuid")?.Value;
                }
                else
                {
                    // In the nested layout, DocumentName and UniqueIdentifier stand in for the
                    // flat itemName and mappedGuid parameters.
                    itemName = moveItemInputParameter.Member.SingleOrDefault(param => param.Name == "DocumentName")?.Value;
                    mappedGuid = moveItemInputParameter.Member.SingleOrDefault(param => param.Name == "UniqueIdentifier")?.Value;
                }

                // Both values are trimmed before testing, so whitespace counts as missing. An
                // error is raised only when neither is present. For example, a name of "  " with a
                // GUID of "abc" passes.
                if (string.IsNullOrEmpty(itemName?.Trim()) && string.IsNullOrEmpty(mappedGuid?.Trim()))
                {
                    genericErrorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ItemNameOrUniqueIdentifier_ValidationError), this.Node.Identity.Name);
                    errorList.Add(genericErrorMsg);
                }

                Member targetItemIntegrationCategory = null;
                if (moveItemInputParameter == null)
                {
                    // Same two-level choice as the source category, using the target names
                    // instead.
                    targetItemIntegrationCategory = parameterEntity.param.SingleOrDefault(param => param.Name == "targetIntegrationEventCategory")?.Member?.SingleOrDefault(param => param.Name == "Id");
                }
                else
                {
                    targetItemIntegrationCategory = moveItemInputParameter.Member.SingleOrDefault(param => param.Name == "TargetEventCategory")?.SubMember.SingleOrDefault(param => param.Name == "Id");
                }

                if (targetItemIntegrationCategory == null || string.IsNullOrEmpty(targetItemIntegrationCategory.Value))
                {
                    genericErrorMsg = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.TargetEventCategory_ValidationError), this.Node.Identity.Name);
                    errorList.Add(genericErrorMsg);
                }

                // Runs last and may add at most one more error.
                IsMetaDataRequired(moveItemInputParameter);
            }
        }

        /// <summary>
        /// Meta data required validation.
        /// </summary>
        private void IsMetaDataRequired(Parameter moveItemInputParameter)
        {
            string errorText = string.Empty;

            // Stays null when the flat layout has no fields parameter, or when the nested layout
            // has no Metadata member; then there is nothing to check.
            MemberCollection memberCollection = null;
            if (moveItemInputParameter == null)
            {
                memberCollection = parameterEntity.param.SingleOrDefault(param => param.Name == "fields")?.Member;
            }
            else 
            {
                // The Metadata member name is matched case-insensitively, like the site identity
                // member.
                Member metadataMember = moveItemInputParameter.Member.SingleOrDefault(member => member.Name.Equals("Metadata", StringComparison.OrdinalIgnoreCase));
                if (metadataMember != null)
                {
                    memberCollection = metadataMember.SubMember;
                }
            }

            // The flag stops error reporting after the first required field with an empty value.
            // ForEach still visits the remaining entries, but they are skipped.
            bool exitLoop = false;
            if (memberCollection != null)
            {
                memberCollection.ForEach(x =>
                {
                    // Only entries whose Name is the literal "true" are treated as required
                    // fields.
                    if ((!exitLoop) && (x.Name == "true"))
                    {
                        Member fieldValue = x.SubMember.SingleOrDefault(param => param.Name == "Value");
                        // A null or empty Value counts as missing.
                        if (string.IsNullOrEmpty(fieldValue.Value))
                        {
                            errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.SharePointMoveItemNodeRequiredField), this.Node.Identity.Name);
                            errorList.Add(errorText);
                            exitLoop = true;
                        }
                    }
                });
            }
        }
    }
}
