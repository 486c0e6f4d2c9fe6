namespace DalsaTix.Core.Model.Validations
{
    using System.Collections;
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
    /// Class is used to validate the supporting info node.
    /// </summary>
    public class SupportingInfoNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportingInfoNodeValidator"/> class.
        /// </summary>
        /// <param name="node">The node to validate.</param>
        /// <param name="process">The process.</param>
        public SupportingInfoNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <summary>
        /// Verifies that the parameters passed to the node after mapping at runtime are valid.
        /// </summary>
        /// <param name="errorsList">The list of validation errors to return from the check.</param>
        /// <param name="secureServerVariables">Process secure server variables.</param>
        /// <param name="caseVariables">Case variables.</param>
        /// <param name="processVariables">Process variables used in mapping.</param>
        /// <param name="paramsMappingXML">Parameter mapping XML.</param>
        /// <param name="inputVariables">Variables as an input.</param>
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            string paramsMappingXML,
            VariableCollection inputVariables)
        {
            // Checked before base validation, so a null list is rejected before anything is
            // appended to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            // Base validation
            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                paramsMappingXML,
                inputVariables);

            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                bool isValid = true;
                parameters parametersNameValue = null;
                var serializer = new XmlSerializer(typeof(parameters));

                using (var reader = new StringReader(paramsMappingXML))
                {
                    var xreader = new XmlTextReader(reader);
                    xreader.DtdProcessing = DtdProcessing.Prohibit;
                    parametersNameValue = (parameters)serializer.Deserialize(xreader);
                }

                // If several "jobIdentity" parameters exist, FirstOrDefault means only the first
                // is checked.
                var jobidentity =
                   parametersNameValue.param.FirstOrDefault(param => param.Name == "jobIdentity");
                // A parameter with no members counts as unset, the same as one whose "Id" member
                // is empty.
                if (jobidentity != null && jobidentity.Member != null && jobidentity.Member.Count > 0)
                {
                    // To check whether the member id is populated or not
                    var idMember = jobidentity.Member.Find(i => i.Name == "Id");
                    if (idMember == null || string.IsNullOrEmpty(idMember.Field))
                    {
                        isValid = false;
                    }
                }
                else
                {
                    isValid = false;
                }

                // One combined message covers both the no-members case and the empty-Id case. The
                // node name is passed straight to GetErrorString rather than formatted afterwards.
                if (!isValid)
                {
                    var strNullValuesError = ErrorStrings.GetErrorString(
                        ErrorCode.SupportingInfoInvalidFields,
                        Node.Identity.Name);
                    errorsList.Add(strNullValuesError);
                }
            }
        }
    }
}
