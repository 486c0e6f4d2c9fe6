/*
 * Checks a ready-for-review node's parameter mapping XML for a job identity and for checklist
 * variables, adding one error for each that is missing. These checks run after the shared base
 * checks. The XML is deserialized into the parameters type, and parameters are looked up by name,
 * ignoring case. Blank XML adds no node-specific error here, so only the base checks apply in that
 * case.
 */
namespace DalsaTix.Core.Model.Validations
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// This Class contains validations for Ready For Review Node.
    /// </summary>
    public class ReadyForReviewNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadyForReviewNodeValidator" /> class.
        /// </summary>
        /// <param name="node">The Node</param>
        /// <param name="process">The process</param>
        public ReadyForReviewNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <summary>
        /// Validates the Ready For Review node
        /// </summary>
        /// <param name="errorsList">The error list.</param>
        /// <param name="secureServerVariables">Secure Server Vairables</param>
        /// <param name="caseVariables">Case Variables</param>
        /// <param name="processVariables">Process Variables</param>
        /// <param name="paramsMappingXML">paramXml</param>
        /// <param name="inputVariables">inputVariables</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

            // Null, empty or whitespace-only XML skips both checks without adding an error.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameters = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));

                using (StringReader sr = new StringReader(paramsMappingXML))
                {
                    XmlTextReader xReader = new XmlTextReader(sr);
                    // With DTDs prohibited, a DOCTYPE causes a read exception instead of being
                    // processed.
                    xReader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)serializer.Deserialize(xReader);
                }

                Parameter jobIdentity = parameters.param.Find(i => i.Name.Equals("jobIdentity", StringComparison.OrdinalIgnoreCase));
                // Only the first member of jobIdentity is examined. A missing parameter, a
                // parameter with no members, or an empty first value all give the same error.
                if (jobIdentity == null || jobIdentity.Member.Count == 0 || string.IsNullOrEmpty(jobIdentity.Member[0].Value))
                {
                    string message = ErrorStrings.GetErrorString(ErrorCode.ReadyForReviewNodeJobIdentityEmpty, this.Node.Identity.Name);
                    errorsList.Add(message);
                }

                Parameter checklistVariables = parameters.param.Find(i => i.Name.Equals("checklistVariables", StringComparison.OrdinalIgnoreCase));
                // checklistVariables needs at least one member; the member values themselves are
                // not inspected.
                if (checklistVariables == null || checklistVariables.Member.Count == 0)
                {
                    string message = ErrorStrings.GetErrorString(ErrorCode.ReadyForReviewNodeJobCheckListVariableEmpty, this.Node.Identity.Name);
                    errorsList.Add(message);
                }
            }
        }
    }
}
