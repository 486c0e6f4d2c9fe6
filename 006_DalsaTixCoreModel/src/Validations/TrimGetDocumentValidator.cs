/*
 * Checks, after the shared base checks, that a node's parameter mapping supplies an integration
 * site id and location, a document title or record number, and a checkout location. The mapping
 * XML is deserialized into a parameters object. Every parameter and member name is matched
 * ignoring case with FirstOrDefault, so among duplicates the first wins. Values are tested with
 * IsNullOrEmpty without trimming, so a whitespace-only value counts as supplied. Each failed check
 * appends one formatted message naming the node to the caller's list.
 */
namespace DalsaTix.Core.Model.Validations
{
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
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Class is used to validate the current node.
    /// </summary>
    public class TrimGetDocumentValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrimGetDocumentValidator"/> class.
        /// </summary>
        /// <param name="node">Node to be validated.</param>
        /// <param name="process">Process.</param>
        public TrimGetDocumentValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <summary>
        /// Verifies that the parameters passed to the node after mapping at runtime are valid.
        /// </summary>
        /// <param name="errorsList">The list of validation errors returned from the check.</param>
        /// <param name="secureServerVariables">Process secure server variables.</param>
        /// <param name="caseVariables">Case variables.</param>
        /// <param name="processVariables">Process variables used in mapping.</param>
        /// <param name="paramsMappingXML">Parameter mapping XML.</param>
        /// <param name="inputVariables">Variables as an input.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            string paramsMappingXML,
            VariableCollection inputVariables)
        {
            // errorsList is required because every check, including the base ones, reports by
            // adding to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            // strError holds each formatted message just before it is added and is overwritten by
            // the next one.
            string strError = string.Empty;

            // Base validation
            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                paramsMappingXML,
                inputVariables);

            // A null, empty or whitespace-only mapping skips every check below, leaving only
            // base-validation errors.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parametersNameValue = null;
                var serializer = new XmlSerializer(typeof(parameters));

                using (var reader = new StringReader(paramsMappingXML))
                {
                    var xreader = new XmlTextReader(reader);
                    // Prohibiting DTDs makes a mapping that contains a DOCTYPE fail to deserialize
                    // instead of having its declarations processed.
                    xreader.DtdProcessing = DtdProcessing.Prohibit;
                    parametersNameValue = (parameters)serializer.Deserialize(xreader);
                }

                // Validate the Integration Id
                var integrationIdMember = parametersNameValue.param.FirstOrDefault(param => param.Name.Equals("integrationSiteIdentity", System.StringComparison.OrdinalIgnoreCase))
                    ?.Member.FirstOrDefault(member => member.Name.Equals("Id", System.StringComparison.OrdinalIgnoreCase));
                // The null-conditional yields null when no "integrationSiteIdentity" parameter
                // exists. A missing parameter and a missing or empty Id member therefore give the
                // same error.
                if (integrationIdMember == null || string.IsNullOrEmpty(integrationIdMember.Value))
                {
                    strError = string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.TrimGetDocument_NullIntegrationId),
                        Node.Identity.Name);
                    errorsList.Add(strError);
                }

                // Validate the Location
                var locationMember = parametersNameValue.param.FirstOrDefault(param => param.Name.Equals("integrationSiteIdentity", System.StringComparison.OrdinalIgnoreCase))
                    ?.Member.FirstOrDefault(member => member.Name.Equals("Location", System.StringComparison.OrdinalIgnoreCase));
                // The location is a second member of the same parameter, looked up independently.
                // A mapping lacking that parameter gets both the id error and the location error.
                if (locationMember == null || string.IsNullOrEmpty(locationMember.Value))
                {
                    strError = string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.TrimGetDocument_NullTargetLocation),
                        Node.Identity.Name);
                    errorsList.Add(strError);
                }

                // We must have either document title or record number
                var documentParam = parametersNameValue.param.FirstOrDefault(param => param.Name.Equals("documentTitle", System.StringComparison.OrdinalIgnoreCase));
                var recordNumberParam = parametersNameValue.param.FirstOrDefault(param => param.Name.Equals("recordNumber", System.StringComparison.OrdinalIgnoreCase));

                // Title and record number are alternatives, and the null-conditionals treat an
                // absent parameter as empty. The error needs both to be blank, so documentTitle ""
                // with recordNumber "7" passes.
                if (string.IsNullOrEmpty(documentParam?.Value) && string.IsNullOrEmpty(recordNumberParam?.Value))
                {
                    strError = string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.TrimGetDocument_NullDocTitleAndRecordNumber),
                        Node.Identity.Name);
                    errorsList.Add(strError);
                }

                // Validate the Checkout Location
                var checkoutMember = parametersNameValue.param.FirstOrDefault(param => param.Name.Equals("checkoutLocation", System.StringComparison.OrdinalIgnoreCase));
                // The checkout location is read from a top-level parameter's own value, not from a
                // member, and a missing parameter counts as empty.
                if (checkoutMember == null  || string.IsNullOrEmpty(checkoutMember.Value))
                {
                    strError = string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.TrimGetDocument_NullCheckoutLocation),
                        Node.Identity.Name);
                    errorsList.Add(strError);
                }
            }
        }
    }
}
