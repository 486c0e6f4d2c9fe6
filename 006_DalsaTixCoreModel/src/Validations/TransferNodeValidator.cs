/*
 * Checks, after the shared base checks, that a transfer node's parameter mapping supplies a linked
 * server, a target folder or document, and a documents-received process. Depending on the job
 * type, it also requires a case job identity. The mapping XML is deserialized into a parameters
 * object, and every check looks up top-level parameters by exact name with FirstOrDefault, so with
 * duplicate names the first one wins. Each failed check appends one message to the caller's list.
 * Messages come from ErrorStrings for the server and folder checks and from Strings for the
 * process and case-job checks.
 */
namespace DalsaTix.Core.Model.Validations
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Class is used to validate the transfer Node.
    /// </summary>
    public class TransferNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferNodeValidator"/> class.
        /// </summary>
        /// <param name="node">Node to validate.</param>
        /// <param name="process">Process.</param>
        public TransferNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <summary>
        ///  Verifies that the parameters passed to the node after mapping at runtime are valid.
        /// </summary>
        /// <param name="errorsList">The list of validation errors returned from the check.</param>
        /// <param name="secureServerVariables">Process secure server variables.</param>
        /// <param name="caseVariables">Case variables.</param>
        /// <param name="processVariables">Process variables used in mapping.</param>
        /// <param name="paramsMappingXML">Parameter mapping XML.</param>
        /// <param name="inputVariables">Variables as an input.</param>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "This is required")]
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

                // Validate the linked server identity
                var targetServerParam = parametersNameValue.param.FirstOrDefault(param => param.Name == "linkedServerIdentity");

                // Only the first member's value is tested, whatever its name. The conditions are
                // ordered so the Count test runs before Member[0] is indexed.
                if (targetServerParam == null || targetServerParam.Member == null || targetServerParam.Member.Count == 0 || string.IsNullOrEmpty(targetServerParam.Member[0].Value))
                {
                    var strNullValues = ErrorStrings.GetErrorString(
                        ErrorCode.TargetServerNull,
                        Node.Identity.Name);
                    errorsList.Add(strNullValues);
                }

                // Fetch the folderId and documentId to validate. documentId is for Records and folderId is for record folder and scheduled drawer.
                var targetFolderIdParam = parametersNameValue.param.FirstOrDefault(param => param.Name == "folderId");
                var targetDocumentIdParam = parametersNameValue.param.FirstOrDefault(param => param.Name == "documentId");

                // The null-conditionals treat an absent parameter like an empty value, and the
                // error needs both to be blank. For example, folderId "" with documentId "15"
                // passes.
                if (string.IsNullOrEmpty(targetFolderIdParam?.Value) && string.IsNullOrEmpty(targetDocumentIdParam?.Value))
                {
                    var strNullValues = ErrorStrings.GetErrorString(
                        ErrorCode.TargetFolderNull,
                        Node.Identity.Name);
                    errorsList.Add(strNullValues);
                }

                // Validate the documentsReceivedProcess
                var documentsReceivedProcessParam = parametersNameValue.param.FirstOrDefault(param => param.Name == "documentsReceivedProcess");

                // The same first-member rule as the linked server check applies to the process the
                // documents are received into.
                if (documentsReceivedProcessParam == null || documentsReceivedProcessParam.Member == null || documentsReceivedProcessParam.Member.Count == 0 || string.IsNullOrEmpty(documentsReceivedProcessParam.Member[0].Value))
                {
                    errorsList.Add(Strings.GetString(StringName.TransferDocumentReceivedProcessName, Node.Identity.Name));
                }

                // Determining the job creation type
                bool isEmptyCaseJobIdentity = false;
                var caseJobIdentityParam = parametersNameValue.param.FirstOrDefault(param => param.Name == "caseJobIdentity");
                // This emptiness is not an error by itself; it only matters for the two job types
                // tested below.
                if (caseJobIdentityParam == null || caseJobIdentityParam.Member == null || caseJobIdentityParam.Member.Count == 0 || string.IsNullOrEmpty(caseJobIdentityParam.Member[0].Value))
                {
                    isEmptyCaseJobIdentity = true;
                }

                // The "jobType" value is parsed as a 16-bit integer with the invariant culture and
                // cast to CreateJobType. For example, "3" becomes the enum value 3, and the cast
                // also accepts numbers that name no member.
                var createJobType = (CreateJobType)Convert.ToInt16(
                    parametersNameValue.param.FirstOrDefault(param => param.Name == "jobType").Value,
                    CultureInfo.InvariantCulture);

                // Creating a new case and creating a job in a case each need a case job identity,
                // while any other job type accepts it empty. The two conditions exclude each
                // other, so at most one of these messages is added.
                if (createJobType == CreateJobType.CreateNewCase && isEmptyCaseJobIdentity)
                {
                    errorsList.Add(Strings.GetString(StringName.TransferCaseJobIdentityEmptyOnCreation, Node.Identity.Name));
                }

                if (createJobType == CreateJobType.CreateJobInCase && isEmptyCaseJobIdentity)
                {
                    errorsList.Add(Strings.GetString(StringName.TransferCaseJobIdentityEmptyOnOpen, Node.Identity.Name));
                }
            }
        }
    }
}
