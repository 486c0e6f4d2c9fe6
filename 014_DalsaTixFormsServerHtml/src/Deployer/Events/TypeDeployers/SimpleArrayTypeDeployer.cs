namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;

    /// <summary>
    /// Deploys arrays of simple values, built either from a list of sub-members or from a whole
    /// table column or list store.
    /// </summary>
    public class SimpleArrayTypeDeployer : TypeDeployer
    {
        private const string CLRInputName = "CLRCompInputs[0, {0}] = \"{1}\";";
        private const string CLRInputControlValue = "serverEventExecutor.GetInputValue(\"{0}\", \"{1}\", inputData, {2})";
        /// <summary>
        /// Doubled braces turn into literal braces, giving an object array initializer around the
        /// joined member values.
        /// </summary>
        private const string CLRInputValueArrayParameter = "CLRCompInputs[2, {0}] = new System.Object[] {{ {1} }};";
        private const string CLRInputValueTableData = "CLRCompInputs[2, {0}] = serverEventExecutor.GetColumnData(\"{1}\", \"{2}\", inputData, {3});";
        /// <summary>
        /// Gives each array element a unique client input name: the parent name, the element
        /// position, then the member's own name.
        /// </summary>
        private const string InputNameTemplate = "{0}Member{1}{2}";

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleArrayTypeDeployer"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public SimpleArrayTypeDeployer(Form form)
            : base(form)
        {
        }

        /// <summary>
        /// Deploys the C# code for the parameter of a simple array data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="parameter">The parameter to process.</param>
        /// <param name="parameterIndex">The parameter index.</param>
        /// <returns>The parameter index incremented if necessary so that other members can be numbered using the result.</returns>
        public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter, int parameterIndex)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            return ProcessSimpleArrayMembers(codeGenerator, parameter.Member, parameter.Name, parameter.Field, parameter.DataType, parameterIndex, parameter.Selection);
        }

        /// <summary>
        /// Deploys the C# code for the member of a simple array data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="member">The .NET member to be processed.</param>
        /// <param name="parameterIndex">The parameter index.</param>
        /// <returns>The parameter index incremented if necessary so that other members can be numbered using the result.</returns>
        public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Member member, int parameterIndex)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("member", member);

            return ProcessSimpleArrayMembers(codeGenerator, member.SubMember, member.Name, member.Field, member.MemberType, parameterIndex, member.Selection);
        }

        /// <summary>
        /// Deploys the JavaScript code for the parameter of a simple array data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="parameter">The parameter to process.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            ProcessClientSideSimpleArrayMembers(
                codeGenerator, parameter.Member, parameter.Name, formEvent, parameter.Field, parameter.ParamSource, parameter.Selection, parameter.DataType);
        }

        /// <summary>
        /// Deploys the JavaScript code for the member of a simple array data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="member">The .NET member to be processed.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Member member)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("member", member);

            ProcessClientSideSimpleArrayMembers(
                codeGenerator, member.SubMember, member.Name, formEvent, member.Field, member.MemberSource, member.Selection, member.MemberType);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "I want the case to be lower!")]
        private void ProcessClientSideSimpleArrayMembers(JavaScriptCodeGenerator codeGenerator, MemberCollection parameterMembers, string inputName, FormAction formEvent, string field, ParameterSource source, bool selectedItemsOnly, string dataType)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("inputName", inputName);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            if (parameterMembers == null || parameterMembers.Count == 0)
            {
                ArgumentValidator.ValidateForNotNull("field", field);
            }

            // Sub-members take priority; the field mapping is used only when there are none.
            if (parameterMembers != null && parameterMembers.Count > 0)
            {
                int memberIndex = 0;

                foreach (Member member in parameterMembers)
                {
                    TypeDeployer deployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, Form);
                    // Renames the member in the model itself, so deploying the same member twice
                    // stacks the prefix.
                    member.Name = string.Format(CultureInfo.InvariantCulture, InputNameTemplate, inputName, memberIndex.ToString(CultureInfo.InvariantCulture), member.Name);
                    // The deployer comes from the member's own type; the factory returns null for
                    // unrecognised types, and this call then fails.
                    deployer.DeployClientSideCode(codeGenerator, formEvent, member);

                    memberIndex++;
                }
            }
            else if (source == ParameterSource.Server && !string.IsNullOrEmpty(field))
            {
                string parameterSource = GetParameterSourceIndicator(source);
                string selectionMode = GetColumnMappingSelectionModeClientSide(selectedItemsOnly);

                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputDeclare,
                        inputName,
                        field,
                        parameterSource,
                        dataType), IndentLevel.Three);

                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputSetSelectionMode,
                        inputName,
                        selectionMode), IndentLevel.Three);

                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputAdd,
                        GeneralConstants.ReplaceCharacters(formEvent.Identity.Name),
                        inputName), IndentLevel.Three);
            }
        }

        private int ProcessSimpleArrayMembers(CSharpCodeGenerator codeGenerator, MemberCollection parameterMembers, string parameterName, string field, string fieldType, int parameterIndex, bool selectedItemsOnly)
        {
            string code;
            // A sub-member array uses one CLRCompInputs column for the whole array, named after
            // the parameter, not the field.
            if (parameterMembers != null && parameterMembers.Count > 0)
            {
                code = string.Format(CultureInfo.InvariantCulture, CLRInputName, parameterIndex, parameterName);
                codeGenerator.AddCodeStatement(code, IndentLevel.Five);

                int length = 0;
                var s = new StringBuilder();

                foreach (var member in parameterMembers)
                {
                    // Members with a null field are left out of the array.
                    if (member.Field != null)
                    {
                        string selectionMode = GetSimpleControlSelectionModeServerSide(member.Field);
                        var arrayInputValue = string.Format(CultureInfo.InvariantCulture, CLRInputControlValue, member.Field, member.MemberType, selectionMode);
                        s.Append(arrayInputValue);

                        // The separator test uses the total member count, so a skipped trailing
                        // member leaves a trailing comma; for example, 3 members with the last one
                        // null give "a, b, ".
                        if (length < parameterMembers.Count - 1)
                        {
                            s.Append(", ");
                        }

                        length++;
                    }
                }

                code = string.Format(CultureInfo.InvariantCulture, CLRInputValueArrayParameter, parameterIndex, s);
                codeGenerator.AddCodeStatement(code, IndentLevel.Five);

                // The whole array advances the index by one, however many elements it has.
                parameterIndex++;
            }
            else if (IsMappedToTableColumn(field) || IsMappedToListStoreItem(field))
            {
                code = string.Format(CultureInfo.InvariantCulture, CLRInputName, parameterIndex, field);
                codeGenerator.AddCodeStatement(code, IndentLevel.Five);

                string selectionMode = GetColumnMappingSelectionModeServerSide(selectedItemsOnly);

                var row = string.Format(CultureInfo.InvariantCulture, CLRInputValueTableData, parameterIndex, field, fieldType, selectionMode);
                codeGenerator.AddCodeStatement(row, IndentLevel.Five);

                parameterIndex++;
            }

            // Returned unchanged when there are no sub-members and no table or list mapping.
            return parameterIndex;
        }
    }
}
