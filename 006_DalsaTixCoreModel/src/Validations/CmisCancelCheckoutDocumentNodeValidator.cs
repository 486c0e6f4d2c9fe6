/*
 * Checks the parameter mapping of a cancel-checkout activity node and adds one formatted message
 * to the caller's error list for each missing setting. Validate first runs the base validator.
 * Only when the mapping XML is not blank does it deserialize the XML into a parameters object with
 * DTDs prohibited and set the node's method name. It then checks three settings independently: the
 * Id member of siteIdentity, the Id member of List, and the value of documentId. A mapping missing
 * all three therefore yields three messages.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.DotNet;
using System.Xml.Serialization;
using System.Linq;

namespace DalsaTix.Core.Model.Validations
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "Required")]
    public class CmisCancelCheckoutDocumentNodeValidator : CustomNodeValidator
    {
        #region Fields

        /// <summary>
        /// Refers to the caller's own list, so messages added through this field appear in that
        /// list.
        /// </summary>
        private ArrayList errorList;
        /// <summary>
        /// Set only on the non-blank path. After a call with a blank mapping it still holds the
        /// mapping from the previous call.
        /// </summary>
        private parameters parameterEntity;

        #endregion

        public CmisCancelCheckoutDocumentNodeValidator(DotNetActivity node, ProcessSummary process)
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
            // Rejects a null list before the base validator or any check below can use it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                paramsMappingXML,
                inputVariables);

            this.errorList = errorsList;
            var errorText = string.Empty;

            // A blank or whitespace-only mapping skips every check below, so only the base
            // validator's messages can appear.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                this.parameterEntity = null;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader xmlReader = new XmlTextReader(stringReader);
                    // With Prohibit, the reader throws an XmlException if the mapping contains a
                    // DTD, so no entity declarations are processed.
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    this.parameterEntity = (parameters)xmlSerializer.Deserialize(xmlReader);
                }

                // Assigned before the checks, so the node gets this method name even when some
                // settings are reported missing.
                this.Node.MethodName = "CancelCheckout2";
                // SingleOrDefault throws if two siteIdentity parameters or two Id members exist.
                // The ?. yields null when siteIdentity is absent, and the next check reports that
                // the same way as an empty Id.
                var siteId = this.parameterEntity.param.SingleOrDefault(param => param.Name == "siteIdentity")?.Member.SingleOrDefault(member => member.Name == "Id");
                if (siteId == null || string.IsNullOrEmpty(siteId.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_MissingField_CheckInDocument_Cmis), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }

                var listIdentity = this.parameterEntity.param.SingleOrDefault(param => param.Name == "List");
                var listId = listIdentity?.Member.SingleOrDefault(param => param.Name == "Id");
                // One message covers three cases: no List parameter, no Id member under it, or an
                // Id with an empty value.
                if (listIdentity == null || listId == null || string.IsNullOrEmpty(listId.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.NodeValidator_Missing_List_To_CheckIn_Document_Cmis), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }

                // Unlike the site and the list, the document id is read from the parameter's own
                // Value rather than from a member.
                var documentIdValue = this.parameterEntity.param.SingleOrDefault(param => param.Name == "documentId");

                // IsNullOrEmpty does not trim, so a whitespace-only document id passes this check.
                if (documentIdValue == null || string.IsNullOrEmpty(documentIdValue.Value))
                {
                    errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CheckInDocumentNodeValidator_Missing_DocumentPath), this.Node.Identity.Name);
                    this.errorList.Add(errorText);
                }
            }
        }
    }
}
