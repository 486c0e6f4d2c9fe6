/*
 * Generates the code that carries one scalar form value into a form action: C# statements that
 * fill a name slot and a value slot of CLRCompInputs for server execution, and JavaScript
 * statements that build an EventInput and add it to the action's input data. The Parameter and
 * Member overloads run the same steps, reading Field, DataType or MemberType, Selection and the
 * source from whichever object they get. Each server-side call takes one CLRCompInputs column per
 * emitted value and returns the next free index, which the caller passes to the next call. Both
 * sides emit nothing for client-sourced values or an empty Field. For fields mapped to a table
 * column or list store item, both sides pick a row selection mode from the action type and its
 * dasXml parameter.
 */
namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using System;
    using System.Globalization;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// Handles scalar values, and is the base for deployers such as EnumTypeDeployer that reuse
    /// these steps unchanged.
    /// </summary>
    public class SimpleTypeDeployer : TypeDeployer
    {
        /// <summary>
        /// {0} is the column index and {1} the field name; row 0 of CLRCompInputs holds input
        /// names.
        /// </summary>
        private const string CLRInputName = "CLRCompInputs[0, {0}] = \"{1}\";";
        /// <summary>
        /// Row 2 of the same column gets the value, read at run time by field name ({1}), .NET type
        /// name ({2}) and a SelectionMode member ({3}); row 1 is not written by this class.
        /// </summary>
        private const string CLRInputValue = "CLRCompInputs[2, {0}] = serverEventExecutor.GetInputValue(\"{1}\", \"{2}\", inputData, {3});";
        /// <summary>
        /// Name the action's method parameter must have for the data access checks below to find
        /// it; the comparison is exact and case-sensitive.
        /// </summary>
        private const string DASParam = "dasXml";
        /// <summary>
        /// Relative XPath evaluated from the XML document node, so the root element must be
        /// datamanipulationstmt for the node to be found.
        /// </summary>
        private const string DasOperationType = "datamanipulationstmt/sqloperationtype";

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleTypeDeployer"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public SimpleTypeDeployer(Form form)
            : base(form)
        {
        }

        /// <summary>
        /// Deploys the C# code for the parameter of a simple data type for a form action.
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

            // Client-sourced values get no CLRCompInputs column, so the index goes back unchanged
            // and the next value reuses it.
            if (parameter.ParamSource == ParameterSource.Client)
            {
                return parameterIndex;
            }

            // An empty or null Field also emits nothing and keeps the index, because there is no
            // form field to read the value from.
            if (!string.IsNullOrEmpty(parameter.Field))
            {
                // The name must be written before the value so that both statements for index N
                // appear together in the generated method.
                AppendCLRInputName(codeGenerator, parameter.Field, parameterIndex);
                AppendCLRInputValue(codeGenerator, formEvent, parameter.Field, parameter.DataType, parameterIndex, parameter.Selection);

                // Guards the increment below so the returned index cannot wrap to a negative
                // number.
                if (parameterIndex == int.MaxValue)
                {
                    throw new ArgumentOutOfRangeException("parameterIndex", "Input must not be greater than Int32.MaxValue");
                }

                // One column is used, so the caller's next value goes to the following index.
                parameterIndex++;
            }

            return parameterIndex;
        }

        /// <summary>
        /// Deploys the C# code for the member of a simple data type for a form action.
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

            // Same rule as the Parameter overload, applied to MemberSource.
            if (member.MemberSource == ParameterSource.Client)
            {
                return parameterIndex;
            }

            // Example: index 3, Field "Qty", MemberType "System.Int32", not mapped to a column,
            // gives CLRCompInputs[0, 3] = "Qty"; and a GetInputValue("Qty", "System.Int32",
            // inputData, SelectionMode.None) assignment to CLRCompInputs[2, 3], and the method
            // returns 4.
            if (!string.IsNullOrEmpty(member.Field))
            {
                AppendCLRInputName(codeGenerator, member.Field, parameterIndex);
                AppendCLRInputValue(codeGenerator, formEvent, member.Field, member.MemberType, parameterIndex, member.Selection);

                if (parameterIndex == int.MaxValue)
                {
                    throw new ArgumentOutOfRangeException("parameterIndex", "Input must not be greater than Int32.MaxValue");
                }

                parameterIndex++;
            }

            return parameterIndex;
        }

        /// <summary>
        /// Deploys the JavaScript code for the parameter of a simple data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="parameter">The parameter to process.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            // Client-sourced values are neither declared nor added to the action's input data.
            if (parameter.ParamSource == ParameterSource.Client)
            {
                return;
            }

            // Without a field there is no EventInput at all, so the declare, setter and add
            // statements are emitted together or not at all.
            if (!string.IsNullOrEmpty(parameter.Field))
            {
                // The indicator is placed after Forms.Constants.TYPE. in the declaration to set
                // the input type.
                string parameterSource = GetParameterSourceIndicator(parameter.ParamSource);

                // The declaration must come first: the later statements call methods on the Input
                // variable it creates, whose name is "Input" followed by the parameter name, so
                // that name must form a valid JavaScript identifier.
                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputDeclare,
                        parameter.Name,
                        parameter.Field,
                        parameterSource,
                        parameter.DataType), IndentLevel.Three);

                // Only server-sourced values get a nullability check, made at run time by
                // thisForm.dataHelper for the field.
                if (parameter.ParamSource == ParameterSource.Server)
                {
                    codeGenerator.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            TypeDeployerConstants.EventInputNullable,
                            parameter.Name,
                            parameter.Field), IndentLevel.Three);
                }

                // Unmapped fields get no setSelectionMode call, leaving the EventInput's own
                // default, while the server side uses SelectionMode.None for them.
                if (IsMappedToTableColumn(parameter.Field) || IsMappedToListStoreItem(parameter.Field))
                {
                    // These branches mirror AppendCLRInputValue step for step, so the client and
                    // server sides agree on which rows a value covers.
                    if (IsDASAction(formEvent))
                    {
                        // For a data access action, selected rows apply when the action's dasXml
                        // parameter or this parameter asks for selection; otherwise a delete action
                        // sends the active row and other actions send all rows.
                        if (DASActionSelectedRowsOnly(formEvent) || parameter.Selection)
                        {
                            codeGenerator.AddCodeStatement(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    TypeDeployerConstants.EventInputSetSelectionMode,
                                    parameter.Name,
                                    TypeDeployerConstants.SelectionModeSelected), IndentLevel.Three);
                        }
                        else if (IsDASDeleteAction(formEvent))
                        {
                            codeGenerator.AddCodeStatement(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    TypeDeployerConstants.EventInputSetSelectionMode,
                                    parameter.Name,
                                    TypeDeployerConstants.SelectionModeActive), IndentLevel.Three);
                        }
                        else
                        {
                            codeGenerator.AddCodeStatement(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    TypeDeployerConstants.EventInputSetSelectionMode,
                                    parameter.Name,
                                    TypeDeployerConstants.SelectionModeAll), IndentLevel.Three);
                        }
                    }
                    else
                    {
                        // Outside data access actions, a mapped field always sends only the active
                        // row.
                        codeGenerator.AddCodeStatement(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                TypeDeployerConstants.EventInputSetSelectionMode,
                                parameter.Name,
                                TypeDeployerConstants.SelectionModeActive), IndentLevel.Three);
                    }
                }

                // Added last, after every setter, so the registered input is fully configured; the
                // action name is passed through GeneralConstants.ReplaceCharacters before it forms
                // part of the event input data variable name.
                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputAdd,
                        GeneralConstants.ReplaceCharacters(formEvent.Identity.Name),
                        parameter.Name), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Deploys the JavaScript code for the member of a simple data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="member">The .NET member to be processed.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Member member)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("member", member);

            // Member counterpart of the Parameter overload: client-sourced members emit nothing.
            if (member.MemberSource == ParameterSource.Client)
            {
                return;
            }

            // Members built by SimpleArrayTypeDeployer arrive here with names already prefixed and
            // numbered, which keeps each generated Input variable name distinct.
            if (!string.IsNullOrEmpty(member.Field))
            {
                string memberSource = GetParameterSourceIndicator(member.MemberSource);

                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputDeclare,
                        member.Name,
                        member.Field,
                        memberSource,
                        member.MemberType), IndentLevel.Three);

                // As for parameters, only server-sourced members get the nullability statement.
                if (member.MemberSource == ParameterSource.Server)
                {
                    codeGenerator.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            TypeDeployerConstants.EventInputNullable,
                            member.Name,
                            member.Field), IndentLevel.Three);
                }

                // Unmapped member fields get no selection mode statement.
                if (IsMappedToTableColumn(member.Field) || IsMappedToListStoreItem(member.Field))
                {
                    if (IsDASAction(formEvent))
                    {
                        // As in the parameter overload, members of a delete data access action
                        // fall back to the active row instead of all rows, matching
                        // AppendCLRInputValue.
                        if (DASActionSelectedRowsOnly(formEvent) || member.Selection)
                        {
                            codeGenerator.AddCodeStatement(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    TypeDeployerConstants.EventInputSetSelectionMode,
                                    member.Name,
                                    TypeDeployerConstants.SelectionModeSelected), IndentLevel.Three);
                        }
                        else if (IsDASDeleteAction(formEvent))
                        {
                            codeGenerator.AddCodeStatement(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    TypeDeployerConstants.EventInputSetSelectionMode,
                                    member.Name,
                                    TypeDeployerConstants.SelectionModeActive), IndentLevel.Three);
                        }
                        else
                        {
                            codeGenerator.AddCodeStatement(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    TypeDeployerConstants.EventInputSetSelectionMode,
                                    member.Name,
                                    TypeDeployerConstants.SelectionModeAll), IndentLevel.Three);
                        }
                    }
                    else
                    {
                        // Non data access actions send only the active row for a mapped member
                        // field.
                        codeGenerator.AddCodeStatement(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                TypeDeployerConstants.EventInputSetSelectionMode,
                                member.Name,
                                TypeDeployerConstants.SelectionModeActive), IndentLevel.Three);
                    }
                }

                // Registers the member's input with the action after all its setters.
                codeGenerator.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        TypeDeployerConstants.EventInputAdd,
                        GeneralConstants.ReplaceCharacters(formEvent.Identity.Name),
                        member.Name), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Emits the row 0 name statement; an empty field throws from the validator rather than
        /// writing an empty name.
        /// </summary>
        private void AppendCLRInputName(CSharpCodeGenerator codeGenerator, string parameterField, int parameterIndex)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("parameterField", parameterField);

            string code = string.Format(CultureInfo.InvariantCulture, CLRInputName, parameterIndex, parameterField);
            codeGenerator.AddCodeStatement(code, IndentLevel.Five);
        }

        /// <summary>
        /// Builds the row 2 value statement and picks its SelectionMode. parameterType must be
        /// non-empty, so a server-side value with a field must also carry a data type or member
        /// type.
        /// </summary>
        private void AppendCLRInputValue(CSharpCodeGenerator codeGenerator, FormAction formEvent, string parameterField, string parameterType, int parameterIndex, bool parameterSelection)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("parameterField", parameterField);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("parameterType", parameterType);

            // Default for fields not mapped to a table column or list store item, which read a
            // single control value.
            string selectionMode = TypeDeployerConstants.SelectionModeServerEnumNone;
            // Order of checks for mapped fields: non data access gives Active; data access with
            // selection requested gives Selected; a delete operation gives Active; any other data
            // access gives All. For example, an insert action whose dasXml parameter has Selection
            // false and whose own Selection is false gets SelectionMode.All.
            if (IsMappedToTableColumn(parameterField) || IsMappedToListStoreItem(parameterField))
            {
                if (IsDASAction(formEvent))
                {
                    if (DASActionSelectedRowsOnly(formEvent) || parameterSelection)
                    {
                        selectionMode = TypeDeployerConstants.SelectionModeServerEnumSelected;
                    }
                    else if (IsDASDeleteAction(formEvent))
                    {
                        selectionMode = TypeDeployerConstants.SelectionModeServerEnumActive;
                    }
                    else
                    {
                        selectionMode = TypeDeployerConstants.SelectionModeServerEnumAll;
                    }
                }
                else
                {
                    selectionMode = TypeDeployerConstants.SelectionModeServerEnumActive;
                }
            }

            // {1} and {2} are placed inside quotes in the generated C# without escaping, so field
            // and type names must not contain quote characters.
            string code = string.Format(CultureInfo.InvariantCulture, CLRInputValue, parameterIndex, parameterField, parameterType, selectionMode);
            codeGenerator.AddCodeStatement(code, IndentLevel.Five);
        }

        /// <summary>
        /// True only when the action's identity type is FormActionType.DataAccess.
        /// </summary>
        private bool IsDASAction(FormAction formEvent)
        {
            if (formEvent.Identity.ActionType == FormActionType.DataAccess)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Scans the action's method parameters and returns true at the first one named dasXml
        /// whose Selection flag is set; an action with no dasXml parameter returns false.
        /// </summary>
        private bool DASActionSelectedRowsOnly(FormAction formEvent)
        {
            foreach (Parameter parameter in formEvent.Method.Parameters)
            {
                if (parameter.Name == DASParam && parameter.Selection)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each dasXml parameter's Value is parsed as XML and its operation type compared with
        /// DASOperationType.Delete; the first match returns true.
        /// </summary>
        private bool IsDASDeleteAction(FormAction formEvent)
        {
            foreach (Parameter parameter in formEvent.Method.Parameters)
            {
                if (parameter.Name == DASParam)
                {
                    string xmlData = parameter.Value;

                    // The parameter value is taken as the XML text of the data access statement.
                    var doc = XmlHelper.GetXmlDocument(xmlData, null);
                    var dasOpTypeNode = doc.SelectSingleNode(DasOperationType);

                    // opType stays empty when the node is missing or has no text.
                    string opType = string.Empty;
                    if (dasOpTypeNode != null && !string.IsNullOrEmpty(dasOpTypeNode.InnerText))
                    {
                        opType = dasOpTypeNode.InnerText;
                    }

                    // Both sides are compared as Int16, so the node text must be a number; an
                    // empty opType cannot be converted and Convert.ToInt16 throws FormatException
                    // instead of returning false.
                    if (Convert.ToInt16(opType, CultureInfo.InvariantCulture) == Convert.ToInt16(DASOperationType.Delete, CultureInfo.InvariantCulture))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
