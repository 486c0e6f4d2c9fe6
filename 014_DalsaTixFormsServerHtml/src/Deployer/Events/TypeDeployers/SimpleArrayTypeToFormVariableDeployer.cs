namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using System.Globalization;

    /// <summary>
    /// Deals with deploying simple array types.
    /// </summary>
    public class SimpleArrayTypeToFormVariableDeployer : TypeDeployer
    {
        #region Constants

        /// <summary>
        /// Template for setting a named value
        /// </summary>
        private const string CLRInputName = @"CLRCompInputs[0, {0}] = ""{1}"";";

        /// <summary>
        /// Template for setting a table array value.
        /// </summary>
        private const string CLRInputValueTableData = @"CLRCompInputs[2, {0}] = serverEventExecutor.GetColumnData(""{1}"", ""{2}"", inputData, {3});";

        #endregion Constants

        public SimpleArrayTypeToFormVariableDeployer(Form form)
            : base(form)
        {
        }

        /// <summary>
        /// Deploys the server side for the basic event type.
        /// </summary>
        /// <param name="codeGenerator">Pass in the <see cref="CSharpCodeGenerator"/>.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/>.</param>
        /// <param name="parameter">Pass in the <see cref="Parameter"/> to use when deploying the event.</param>
        /// <param name="parameterIndex">The index of the parameter.</param>
        /// <returns>Returns the index of the next parameter</returns>
        public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter, int parameterIndex)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            // Parameters and members share one code path. They differ only in which properties
            // supply the field, type and selection.
            return ProcessSimpleArrayMembers(codeGenerator, parameter.Field, parameter.DataType, parameterIndex, parameter.Selection);
        }

        public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Member member, int parameterIndex)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("member", member);

            return ProcessSimpleArrayMembers(codeGenerator, member.Field, member.MemberType, parameterIndex, member.Selection);
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="codeGenerator">Pass in the <see cref="JavaScriptCodeGenerator"/>.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/>.</param>
        /// <param name="parameter">The parameter to deploy.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            ProcessClientSideSimpleArrayMembers(codeGenerator, parameter.Name, formEvent, parameter.Field, parameter.ParamSource, parameter.DataType);
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="codeGenerator">Pass in the <see cref="JavaScriptCodeGenerator"/>.</param>
        /// <param name="formEvent">Pass in the <see cref="FormAction"/>.</param>
        /// <param name="member">The member to deploy.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Member member)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("member", member);

            ProcessClientSideSimpleArrayMembers(codeGenerator, member.Name, formEvent, member.Field, member.MemberSource, member.MemberType);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want the case to be lower!")]
        private void ProcessClientSideSimpleArrayMembers(JavaScriptCodeGenerator codeGenerator, string inputName, FormAction formEvent, string field, ParameterSource source, string dataType)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("inputName", inputName);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            if (source == ParameterSource.FormVariable)
            {
                ArgumentValidator.ValidateForNotNull("field", field);
            }

            // Client-side inputs are declared only for form-variable sources with a field set.
            // Every other source emits nothing here.
            if (source == ParameterSource.FormVariable && !string.IsNullOrEmpty(field))
            {
                string parameterSourceIndicator = GetParameterSourceIndicator(source);

                // The client side always requests all rows. Selected-only filtering is applied
                // only in the server-side code.
                string selectionMode = GetColumnMappingSelectionModeClientSide(false);

                // Declaring the parameter and assigning to the EventInput has to be in the first level after the function has been defined.
                // This is to avoid the race condition where a parameter is mapped to a uploader but the uploader has not finished uploading.
                codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, TypeDeployerConstants.EventInputDeclare, inputName, field, parameterSourceIndicator, dataType), IndentLevel.Three);
                codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, TypeDeployerConstants.EventInputSetSelectionMode, inputName, selectionMode), IndentLevel.Three);
                codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, TypeDeployerConstants.EventInputAdd, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name), inputName), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Each call consumes exactly one column of CLRCompInputs and returns the next index. Index
        /// 3 writes [0,3] and [2,3], then returns 4.
        /// </summary>
        private int ProcessSimpleArrayMembers(CSharpCodeGenerator codeGenerator, string field, string fieldType, int parameterIndex, bool selectedItemsOnly)
        {
            // CLRCompInputs[0 parameterIndex] = "";
            string inputNameLine = string.Format(CultureInfo.InvariantCulture, CLRInputName, parameterIndex, field);
            // assign input name into CLRCompInputs[0 parameterIndex])
            codeGenerator.AddCodeStatement(inputNameLine, IndentLevel.Five);

            //based on the data selection of rows 

            string selectionMode = GetColumnMappingSelectionModeServerSide(selectedItemsOnly);

            // CLRCompInputs[2 parameterIndex] = serverEventExecutor.GetColumnData("parameter.Field", "parameter.DataType(Table or TableCaptureColumn)", inputData);
            string inputValueLine = string.Format(CultureInfo.InvariantCulture, CLRInputValueTableData, parameterIndex, field, fieldType, selectionMode);
            // assign value into CLRCompInputs[2 , parameterIndex])
            codeGenerator.AddCodeStatement(inputValueLine, IndentLevel.Five);

            // Increment the parameter.
            ++parameterIndex;
            return parameterIndex;
        }
    }
}
