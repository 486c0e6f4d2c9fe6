/*
 * Checks the parameter-mapping XML of a SharePoint add-item activity. For each required setting it
 * finds missing, it appends a formatted error naming the node to the caller's list. Validate runs
 * the base checks and deserializes the XML into a parameters object. It then accepts two layouts:
 * one where an "addItemInput" parameter holds everything as nested members, and a flat one made of
 * separate top-level parameters. Validate checks the site Id and event category Id itself, then
 * calls IsSourceDocumentRequired and IsMetaDataRequired, which rely on the errorList and
 * parameterEntity fields that Validate assigns first.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Validations
{
    public class SharePointAddItemNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Holds the list passed to Validate so the private helpers add their errors to the same
        /// list; it is null until Validate has run.
        /// </summary>
        ArrayList errorList;

        /// <summary>
        /// Deserialized mapping from the latest Validate call, read by both helper methods; it is
        /// not assigned when the XML is empty or whitespace.
        /// </summary>
        parameters parameterEntity;
        public SharePointAddItemNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        #region ICustomNodeValidator Members
        /// <summary>
        /// Validates the fields of the SharePoint add item activity.
        /// </summary>
        /// <param name="errorsList"></param>
        /// <param name="secureServerVariables"></param>
        /// <param name="caseVariables"></param>
        /// <param name="processVariables"></param>
        /// <param name="paramsMappingXML"></param>
        /// <param name="inputVariables"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables,
            VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            // Runs the shared checks of the base validator with the same arguments before the
            // SharePoint-specific ones.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            errorList = errorsList;
            string errorText = String.Empty;
            // Find the SharePoint Site Id.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                // Cleared before parsing so the helpers never see the mapping from an earlier call
                // if this deserialization throws.
                parameterEntity = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
                // The reader has no external resolver and prohibits DTDs, so a DOCTYPE in the
                // mapping makes Deserialize throw.
                using (StringReader reader = new StringReader(paramsMappingXML))
                { XmlTextReader xmlReader = new XmlTextReader(reader); xmlReader.XmlResolver = null; xmlReader.DtdProcessing = DtdProcessing.Prohibit; parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader); }
                // SingleOrDefault returns null when no parameter matches and throws
                // InvalidOperationException when more than one does, so a duplicated name ends
                // validation with an exception rather than an error entry.
                Parameter addItemInputParameter = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "addItemInput"; });
                // Without addItemInput, the site identity comes from the flat path integrationSite
                // > Identity, matched case-sensitively; otherwise it comes from the member
                // integrationSiteIdentity, matched ignoring case. Example:
                // "INTEGRATIONSITEIDENTITY" is found in the nested layout, but a parameter named
                // "IntegrationSite" is not found in the flat one.
                var integrationSiteMember = (addItemInputParameter == null) 
                    ? parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "integrationSite"; })?.Member.SingleOrDefault((Member member) => { return member.Name == "Identity"; })
                    : addItemInputParameter.Member.SingleOrDefault((Member member) => { return member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase); }); 
                
                // Any missing level leaves integrationSiteId null through the ?. chain, which is
                // reported the same way as an empty Id; an Id of only spaces passes.
                Member integrationSiteId = integrationSiteMember?.SubMember.SingleOrDefault((Member subMember) => { return subMember.Name == "Id"; });
                if (integrationSiteId == null || string.IsNullOrEmpty(integrationSiteId.Value))
                {
                    // The template is filled with the node's identity name using the invariant
                    // culture, so the message does not vary with machine locale.
                    errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHARE_POINT_ADD_ITEM_SITE_ID_REQUIRED), this.Node.Identity.Name);
                    errorsList.Add(errorText);
                }

                // Check for the source event category.
                Member sourceEventCategoryTypeInput = null;
                // Receives the category's Type member, whose value IsSourceDocumentRequired parses
                // as the event type number.
                Member OCRResultsIncluded = null;
                if (addItemInputParameter == null)
                {
                    // Flat layout: the category Id and Type are direct members of the
                    // integrationEventCategory parameter.
                    Parameter addItemParameter = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "integrationEventCategory"; });
                    sourceEventCategoryTypeInput = addItemParameter.Member.SingleOrDefault((Member param) => { return param.Name == "Id"; });
                    OCRResultsIncluded = addItemParameter.Member.SingleOrDefault((Member param) => { return param.Name == "Type"; });
                }
                else
                {
                    // Nested layout: the category is a SourceEventCategory member, matched
                    // ignoring case, whose sub-members carry Id and Type.
                    Member sourceEventCategory = addItemInputParameter.Member.SingleOrDefault((Member member) => { return member.Name.Equals("SourceEventCategory", StringComparison.OrdinalIgnoreCase); });
                    sourceEventCategoryTypeInput = sourceEventCategory.SubMember.SingleOrDefault((Member param) => { return param.Name == "Id"; });
                    OCRResultsIncluded = sourceEventCategory.SubMember.SingleOrDefault((Member param) => { return param.Name == "Type"; });
                }
                
                // Validation continues after this error so every missing setting is reported in
                // one pass.
                if (sourceEventCategoryTypeInput == null || string.IsNullOrEmpty(sourceEventCategoryTypeInput.Value))
                {
                    errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_ADD_ITEM_EVENT_CATEGORY_TYPE_REQUIRED), this.Node.Identity.Name);
                    errorList.Add(errorText);
                }
                // Both helpers run regardless of earlier errors, each adding its own message to
                // errorList.
                IsSourceDocumentRequired(addItemInputParameter, OCRResultsIncluded);
                IsMetaDataRequired(addItemInputParameter);
            }
        }

        /// <summary>
        /// Adds at most one error when a metadata entry named "true" has a Value sub-member with
        /// neither text nor sub-members. Entries come from the flat integrationDataCollection
        /// parameter or from the nested Metadata member; with no Metadata member, nothing is
        /// checked.
        /// </summary>
        private void IsMetaDataRequired(Parameter addItemInputParameter)
        {
            string errorText = string.Empty;
            MemberCollection metaDataInputCollection = null;
            if (addItemInputParameter == null)
            { metaDataInputCollection = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "integrationDataCollection"; }).Member; }
            else
            {
                Member metadata = addItemInputParameter.Member.SingleOrDefault((Member member) => { return member.Name.Equals("Metadata", StringComparison.OrdinalIgnoreCase); });
                if (metadata != null)
                {
                    metaDataInputCollection = metadata.SubMember;
                }
            }
            // ForEach cannot break, so this flag makes later entries skip after the first error.
            // Example: three flagged entries that are all empty still produce one message.
            bool exitLoop = false;
            if (metaDataInputCollection != null)
            {
                metaDataInputCollection.ForEach(delegate (Member x)
                {
                    // Only entries whose name is exactly "true" are inspected; others are ignored.
                    if (!exitLoop && x.Name == "true")
                    {
                        var metaDataValueMemeber = x.SubMember.SingleOrDefault((Member param) => { return param.Name == "Value"; });
                        // A Value that has sub-members counts as filled even when its own text is
                        // empty.
                        if (string.IsNullOrEmpty(metaDataValueMemeber.Value) && metaDataValueMemeber.SubMember.Count == 0)
                        {
                            errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_ADD_ITEM_META_DATA_COLLECTION_REQUIRED), this.Node.Identity.Name);
                            errorList.Add(errorText);
                            exitLoop = true;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Requires a source document path or document id when the event type is one of four
        /// AppFlow types. The second argument is the category's Type member, not its Id. The
        /// document is read from the flat sourceDocument parameter or from the nested
        /// sourceDocument member.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private void IsSourceDocumentRequired(Parameter addItemInputParameter, Member sourceEventCategoryTypeInput)
        {
            string errorText = String.Empty;
            Member sourceDocumentPath = null;
            Member sourceDocumentIdInput = null;
            if (addItemInputParameter == null)
            {
                Parameter sourceDocument = parameterEntity.param.SingleOrDefault((Parameter param) => { return param.Name == "sourceDocument"; });
                // The ?. operators leave both members null when sourceDocument is absent, which
                // counts as neither value being given.
                sourceDocumentPath = sourceDocument?.Member.SingleOrDefault((Member param) => { return param.Name == "Path"; });
                sourceDocumentIdInput = sourceDocument?.Member.SingleOrDefault((Member param) => { return param.Name == "DocumentId"; });
            }
            else
            {
                Member sourceDocument = addItemInputParameter.Member.SingleOrDefault((Member member) => { return member.Name.Equals("sourceDocument", StringComparison.OrdinalIgnoreCase); });
                // In the nested layout, names are matched ignoring case; in the flat layout they
                // must match exactly.
                sourceDocumentPath = sourceDocument?.SubMember.SingleOrDefault((Member param) => { return param.Name.Equals("Path", StringComparison.OrdinalIgnoreCase); });
                sourceDocumentIdInput = sourceDocument?.SubMember.SingleOrDefault((Member param) => { return param.Name.Equals("DocumentId", StringComparison.OrdinalIgnoreCase); });
            }
            // -1 is kept when Type is null, empty or whitespace, so only a parsed number can
            // select one of the cases below.
            int eventType = -1;
            if ((sourceEventCategoryTypeInput.Value != null) && !String.IsNullOrEmpty(sourceEventCategoryTypeInput.Value.Trim()))
            {
                // Int16.Parse throws FormatException for non-numeric text and OverflowException
                // outside -32768 to 32767; leading and trailing whitespace is accepted.
                eventType = Int16.Parse(sourceEventCategoryTypeInput.Value, CultureInfo.InvariantCulture);
            }
            switch (eventType)
            {
                case (int)AppFlowEventTypes.LearnAppFlow:
                case (int)AppFlowEventTypes.ValidateAppFlow:
                case (int)AppFlowEventTypes.ClassifyAppFlow:
                case (int)AppFlowEventTypes.ExtractAppFlow:
                    // Source Document must be specified for the above mentioned events.
                    if ((sourceDocumentPath?.Value == null || String.IsNullOrEmpty(sourceDocumentPath.Value.Trim())) && 
                        (sourceDocumentIdInput?.Value == null || String.IsNullOrEmpty(sourceDocumentIdInput.Value.Trim())))
                    {
                        // Reached only when both the path and the document id are null, empty or
                        // whitespace. Either one alone satisfies the rule: a blank Path with
                        // DocumentId "42" gives no error.
                        errorText = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERROR_SHAREPOINT_ADD_ITEM_SOURCE_DOCUMENT_PATH_OR_ID_REQUIRED), this.Node.Identity.Name);
                        errorList.Add(errorText);
                    }
                    // Any other event type leaves the switch without checking the source document.
                    break;
            }
        }
    }
        #endregion
    }
