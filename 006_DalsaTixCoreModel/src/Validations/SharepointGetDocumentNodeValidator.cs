/*
 * Checks the parameter mapping of a get-document activity node and accepts two mapping layouts. In
 * the newer layout, settings are members of a single getDocumentInput parameter; in the older
 * layout, they are separate top-level parameters. Validate runs the base validator, deserializes a
 * non-blank mapping with DTDs prohibited, picks the site and list Id according to the layout, and
 * reports each one that is missing. CheckMandatoryDocumentDetails repeats the layout choice on the
 * stored parameterEntity. It checks the document name or mapped GUID and the save path, plus, in
 * the newer layout, a return value when the document is stored as a capture document.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Validations
{
    public class SharepointGetDocumentNodeValidator : CustomNodeValidator
    {
        #region Fields

        /// <summary>
        /// The caller's list, stored so that CheckMandatoryDocumentDetails can add to it.
        /// </summary>
        private ArrayList errorList;
        /// <summary>
        /// The deserialized mapping. Validate sets it, and CheckMandatoryDocumentDetails reads it
        /// again to choose the layout.
        /// </summary>
        private parameters parameterEntity;

        #endregion

        public SharepointGetDocumentNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            string paramsMappingXML,
            VariableCollection inputVariables)
        {
            // Rejects a null list before the base validator or any check below uses it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                paramsMappingXML,
                inputVariables);

            // Both this field and the errorsList parameter refer to the same list, and messages
            // below go through either one.
            this.errorList = errorsList;
            var errorText = string.Empty;

            //// Deserialize parameterMappingXML to parameters class object

            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                this.parameterEntity = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader xmlReader = new XmlTextReader(stringReader);
                    // With Prohibit, a DTD in the mapping makes the reader throw an XmlException.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    this.parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
                }

                ////validate site connection info
                Parameter getDocumentInput = this.parameterEntity.param.Find(x => x.Name == "getDocumentInput");

                // Both start as null, so a missing level anywhere in either layout reaches the
                // same missing-value checks below. The presence of a getDocumentInput parameter
                // alone selects the newer layout.
                Member siteId = null;
                Member listId = null;

                if (getDocumentInput != null)
                {
                    // Newer layout paths are getDocumentInput, Site, Identity, Id for the site and
                    // getDocumentInput, List, Id for the list. Each ?. turns an absent level into
                    // null.
                    siteId = getDocumentInput.Member.SingleOrDefault(x => x.Name == "Site")?.SubMember?.SingleOrDefault(member => member.Name == "Identity")?.SubMember?.SingleOrDefault(subMember => subMember.Name == "Id");
                    listId = getDocumentInput.Member.SingleOrDefault(x => x.Name == "List")?.SubMember?.SingleOrDefault(param => param.Name == "Id");
                }
                else
                {
                    // To ensure Backward compatibility for previous designed list methods
                    siteId = this.parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSite")?.Member.SingleOrDefault(member => member.Name == "Identity")?.SubMember.SingleOrDefault(subMember => subMember.Name == "Id");
                    // In the older layout, the site Id sits under integrationSite and its Identity
                    // member, and the list Id sits directly under a top-level List parameter.
                    listId = this.parameterEntity.param.SingleOrDefault(param => param.Name == "List")?.Member.SingleOrDefault(param => param.Name == "Id");
                }

                // Site and list are reported separately, so a mapping lacking both gets two
                // messages.
                if (siteId == null || string.IsNullOrEmpty(siteId.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_ToGetDocument), this.Node.Identity.Name);
                    errorsList.Add(errorText);
                }

                if (listId == null || string.IsNullOrEmpty(listId.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_Missing_List_To_CheckIn_Document), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }

                // Reads parameterEntity rather than receiving the looked-up parameter, so it must
                // run after the deserialization above.
                errorText = this.CheckMandatoryDocumentDetails(errorText);
            }
        }

        /// <summary>
        /// Applies the document rules for whichever layout the mapping uses. Returns the last
        /// message it formatted, or the incoming text if it added none.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private string CheckMandatoryDocumentDetails(string errorText)
        {
            // Uses the same lookup as Validate, so both methods choose the same layout.
            Parameter getDocumentInput = this.parameterEntity.param.Find(x => x.Name == "getDocumentInput");

            if (getDocumentInput != null)
            {
                Member documentSavePath = getDocumentInput.Member.SingleOrDefault(member => member.Name == "DocumentSavePath");
                Member documentName = getDocumentInput.Member.SingleOrDefault(member => member.Name == "DocumentName");
                Member sourceGuid = getDocumentInput.Member.SingleOrDefault(member => member.Name == "MappedGuid");
                Member isCaptureDocument = getDocumentInput.Member.SingleOrDefault(member => member.Name == "StoreAsCaptureDocument");

                // DocumentName and MappedGuid are alternatives. For example, an empty DocumentName
                // with MappedGuid set passes; one message is added only when both are absent, null
                // or whitespace.
                if (documentName == null || documentName.Value == null || string.IsNullOrEmpty(documentName.Value.Trim()))
                {
                    if (sourceGuid == null || sourceGuid.Value == null || string.IsNullOrEmpty(sourceGuid.Value.Trim()))
                    {
                        errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_ToGetDocument3), this.Node.Identity.Name);
                        this.errorList.Add(errorText);
                    }
                }

                // In this layout the save path is required unless the deployment is multitenant,
                // and integration-server mode plays no part.
                if (documentSavePath.Value == null || string.IsNullOrEmpty(documentSavePath.Value.Trim()))
                {
                    if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                    {
                        errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_Missing_DocumentSavePath_CheckInDocument), this.Node.Identity.Name);
                        this.errorList.Add(errorText);
                    }
                }

                // Convert.ToBoolean accepts "true" or "false" in any letter case and treats a null
                // value as false. Any other text throws a FormatException.
                if (isCaptureDocument != null && Convert.ToBoolean(isCaptureDocument.Value, CultureInfo.InvariantCulture))
                {
                    // A capture document also needs a top-level parameter named "Return Value",
                    // with a space, whose Value is not empty.
                    var returnValue = this.parameterEntity.param.Find(x => x.Name == "Return Value");

                    if (returnValue == null || string.IsNullOrEmpty(returnValue.Value))
                    {
                        errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_ToGetDocument4), this.Node.Identity.Name);
                        this.errorList.Add(errorText);
                    }
                }
            }
            else
            {
                // To support old designed activities
                Parameter documentSavePath = this.parameterEntity.param.SingleOrDefault(member => member.Name == "documentSavePath");
                Parameter documentName = this.parameterEntity.param.SingleOrDefault(member => member.Name == "DocumentName");
                // The older layout names the GUID parameter mappedGuid, whereas the newer layout
                // uses a member named MappedGuid.
                Parameter sourceGuid = this.parameterEntity.param.SingleOrDefault(member => member.Name == "mappedGuid");
                // Same rule as the newer layout: a blank name passes only if the GUID is present
                // after trimming.
                if (documentName == null || documentName.Value == null || string.IsNullOrEmpty(documentName.Value.Trim()))
                {
                    if (sourceGuid == null || sourceGuid.Value == null || string.IsNullOrEmpty(sourceGuid.Value.Trim()))
                    {
                        errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_ToGetDocument3), this.Node.Identity.Name);
                        this.errorList.Add(errorText);
                    }
                }

                // Same multitenant rule as the newer layout. The older layout has no
                // capture-document check.
                if (documentSavePath.Value == null || string.IsNullOrEmpty(documentSavePath.Value.Trim()))
                {
                    if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment)
                    {
                        errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_Missing_DocumentSavePath_CheckInDocument), this.Node.Identity.Name);
                        this.errorList.Add(errorText);
                    }
                }
            }

            // The caller discards this value, so the checks take effect only through the messages
            // added to the list.
            return errorText;
        }
    }
}
