/*
 * Validates the parameter mapping XML of an update-complex-variable activity node and adds
 * formatted error strings to the caller's list. After the shared base checks, it deserializes the
 * XML and finds the single updateComplexVariableAction parameter. It reads that parameter's Action
 * member to choose the operation, defaulting to AddRow. A complex value is required in every case,
 * column data only for AddRow, and an output-variable parameter only for GetRows. Empty or
 * whitespace XML yields only the parameters-empty error.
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
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// The class is used to validate the UpinsertComplexVariableActivity node.
    /// </summary>
    public class ComplexVariableNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexVariableNodeValidator" /> class.
        /// </summary>
        /// <param name="node">A process node (not null).</param>
        /// <param name="process">Agility Process and Job data.</param>
        public ComplexVariableNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process) { }

        /// <summary>
        /// The validate method.
        /// </summary>
        /// <param name="errorsList">A collection that will be populated with error strings.</param>
        /// <param name="secureServerVariables">secure server variables.</param>
        /// <param name="caseVariables">case variables.</param>
        /// <param name="processVariables">process variables.</param>
        /// <param name="paramsMappingXML">param Xml</param>
        /// <param name="inputVariables">input variables</param>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Ok")]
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

            // Each check reuses this variable; the node name is inserted with string.Format into
            // the template returned by GetErrorString.
            string errorMessage = string.Empty;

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

                // SingleOrDefault returns null when nothing matches and throws if two parameters
                // share the name; the names are compared case-sensitively.
                Parameter updateAction = parameters.param.SingleOrDefault(param => param.Name == "updateComplexVariableAction");
                Member actionMember = updateAction.Member.SingleOrDefault(member => member.Name == "Action");
                // AddRow is the fallback when no Action member exists, which makes column data
                // mandatory for such nodes.
                UpdateComplexVariableActionType type = UpdateComplexVariableActionType.AddRow;
                if (actionMember != null)
                {
                    // Action holds the enum's numeric value as text. Convert.ToInt16 throws
                    // FormatException for non-numeric text and OverflowException outside the Int16
                    // range. A number with no matching enum member is still cast without error.
                    type = (UpdateComplexVariableActionType)Convert.ToInt16(actionMember.Value, CultureInfo.InvariantCulture);
                }

                Member complexValue = updateAction.Member.SingleOrDefault(member => member.Name == "ComplexVariableValue");

                // Either Mapped value or ConstantValue
                if (complexValue == null || string.IsNullOrEmpty(complexValue.Value))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.UpdateComplexVariableNodeValueEmpty), this.Node.Identity.Name);
                    errorsList.Add(errorMessage);
                }

                Member columnData = updateAction.Member.SingleOrDefault(member => member.Name == "ColumnData");
                // A missing ColumnData member and one with no sub-members are treated alike, but
                // either is an error only when the action is AddRow.
                if (columnData == null || columnData.SubMember.Count == 0)
                {
                    if (type == UpdateComplexVariableActionType.AddRow)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.UpdateComplexVariableNodeColumnDataEmpty), this.Node.Identity.Name);
                        errorsList.Add(errorMessage);
                    }
                }

                // Check for OutputVariable
                if (type == UpdateComplexVariableActionType.GetRows)
                {
                    // The output parameter is found by its data type rather than its name, and
                    // SingleOrDefault throws if more than one parameter has that type.
                    Parameter outputVar = parameters.param.SingleOrDefault(param => param.DataType == "Agility.Sdk.Model.Variables.ComplexVariableActionOutput");

                    // A null or empty member list means no output variable was mapped.
                    if (outputVar == null || outputVar.Member == null || outputVar.Member.Count == 0)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.UpdateComplexVariableNodeOutputVariableEmpty), this.Node.Identity.Name);
                        errorsList.Add(errorMessage);
                    }
                }
            }
            else
            {
                // Reached for null, empty or whitespace XML; no other node-specific check runs in
                // that case.
                errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.UpdateComplexVariableNodeParametersEmpty), this.Node.Identity.Name);
                errorsList.Add(errorMessage);
            }
        }
    }
}
