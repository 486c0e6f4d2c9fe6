/*
 * Checks the parameter mapping of a get-document activity node and adds one formatted message to
 * the caller's list for each missing setting. Validate runs the base validator and stores the
 * process's integration-server flag. For a non-blank mapping, it deserializes the XML with DTDs
 * prohibited, sets the node's method name, and checks the site and list Id members.
 * CheckMandatoryDocumentDetails then uses the same deserialized parameters and the stored flag to
 * require a document name or id and, depending on the deployment, a save path. It depends on
 * Validate setting parameterEntity, errorList and isIntegrationServerMode before it is called.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml.Serialization;
using System.Linq;

namespace DalsaTix.Core.Model.Validations
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Required")]
    public class CmisGetDocumentNodeValidator : CustomNodeValidator
    {
        #region Fields

        /// <summary>
        /// The caller's list, stored so that CheckMandatoryDocumentDetails can add to it without
        /// taking it as a parameter.
        /// </summary>
        private ArrayList errorList;
        private parameters parameterEntity;
        /// <summary>
        /// Copied from the node's process on every Validate call. CheckMandatoryDocumentDetails
        /// reads it when deciding whether a missing save path is an error.
        /// </summary>
        private bool isIntegrationServerMode;
        #endregion

        public CmisGetDocumentNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            string paramsMappingXML,
            VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                paramsMappingXML,
                inputVariables);
            // Read before the blank-mapping test, so the flag is refreshed even when no checks
            // run.
            isIntegrationServerMode = this.Node.Process.IsIntegrationServerMode;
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
                    // With Prohibit, a mapping that contains a DTD makes the reader throw an
                    // XmlException instead of processing the DTD.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    this.parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
                }

                // Assigned before any check, so the method name is set even when settings are
                // reported missing.
                this.Node.MethodName = "GetDocument2";
                // The ?. yields null when there is no siteIdentity parameter, which is reported
                // like an empty Id. SingleOrDefault throws if a name appears twice.
                var siteId = this.parameterEntity.param.SingleOrDefault(param => param.Name == "siteIdentity")?.Member.SingleOrDefault(member => member.Name == "Id");
                if (siteId == null || string.IsNullOrEmpty(siteId.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_CheckInDocument_Cmis), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }

                var listIdentity = this.parameterEntity.param.SingleOrDefault(param => param.Name == "List");
                var listId = listIdentity?.Member.SingleOrDefault(param => param.Name == "Id");
                // A missing List parameter, a missing Id member and an empty Id value all produce
                // the same single message.
                if (listIdentity == null || listId == null || string.IsNullOrEmpty(listId.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_Missing_List_To_CheckIn_Document_Cmis), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }

                // Runs after the site and list checks, so its messages follow theirs in the list.
                // It reads the parameterEntity deserialized above.
                errorText = this.CheckMandatoryDocumentDetails(errorText);
            }
        }

        /// <summary>
        /// Requires either a document name or a document id. It also requires a save path unless
        /// the deployment is multitenant and not in integration-server mode. Returns the last
        /// message it formatted, or the incoming text if it added none.
        /// </summary>
        private string CheckMandatoryDocumentDetails(string errorText)
        {
            var filePathValue = this.parameterEntity.param.SingleOrDefault(param => param.Name == "documentSavePath");
            var documentNameValue = this.parameterEntity.param.SingleOrDefault(param => param.Name == "DocumentName");
            var documentIdValue = this.parameterEntity.param.SingleOrDefault(param => param.Name == "documentId");

            // Name and id are alternatives. For example, DocumentName "  " with documentId "42"
            // passes: the trimmed name is empty, but the id is present. One message is added only
            // when both are absent, null or whitespace.
            if (documentNameValue?.Value == null || string.IsNullOrEmpty(documentNameValue.Value.Trim()))
            {
                if (documentIdValue?.Value == null || string.IsNullOrEmpty(documentIdValue.Value.Trim()))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_GetDocument_Cmis), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }
            }

            // An absent documentSavePath parameter counts as missing, because the ?. passes null
            // to IsNullOrWhiteSpace.
            if (string.IsNullOrWhiteSpace(filePathValue?.Value))
            {
                // The path may be omitted only in a multitenant deployment outside
                // integration-server mode. A multitenant deployment in integration mode, or any
                // non-multitenant deployment, still gets the message.
                if (!DalsaTix.Common.Configuration.ApplicationSettings.IsMultitenantDeployment || isIntegrationServerMode)
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_Missing_DocumentSavePath_CheckInDocument), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }
            }

            return errorText;
        }
    }
}
