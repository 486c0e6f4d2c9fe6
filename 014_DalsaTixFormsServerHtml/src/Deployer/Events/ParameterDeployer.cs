/*
 * Wraps one event parameter and sends it to the type deployer chosen for its data type, source and
 * form. That deployer writes the server-side C# code or the client-side JavaScript code for the
 * parameter. Only parameters that count as inputs are deployed. The server-side call passes a
 * running parameter index through the deployer and returns the updated value, so callers must hand
 * each parameter the index returned by the one before it.
 */
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers;

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    public class ParameterDeployer
    {
        /// <summary>
        /// These are string.Format templates for generated C# lines. For example, index 3 and name
        /// "qty" give CLRCompInputs[0, 3] = "qty";.
        /// </summary>
        private const string CLRInputName = "CLRCompInputs[0, {0}] = \"{1}\";";
        private const string CLRInputValue = "CLRCompInputs[2, {0}] = serverEventExecutor.GetInputValue(\"{1}\", \"{2}\", inputData);";
        /// <summary>
        /// The doubled braces come out as single braces after formatting. For example, index 2 with
        /// "a, b" gives CLRCompInputs[2, 2] = new System.Object[] { a, b };.
        /// </summary>
        private const string CLRInputValueArrayParameter = "CLRCompInputs[2, {0}] = new System.Object[] {{ {1} }};";
        private const string CLRInputControlValue = "serverEventExecutor.GetInputValue(\"{0}\", \"{1}\", inputData)";

        /// <summary>
        /// These are text labels for the kinds of input source.
        /// </summary>
        private const string InputSourceControl = "CONTROL";
        private const string InputSourceFormVariable = "FORM_VARIABLE";
        private const string InputSourceServerVariable = "SERVER_VARIABLE";
        private const string InputSourceInline = "INLINE";
        private const string InputSourceCustomSession = "CUSTOM_SESSION";
        private const string InputSourceClass = "CLASS";


        private Parameter parameter;

        public ParameterDeployer(Parameter parameter)
        {
            this.parameter = parameter;
        }

        /// <summary>
        /// A non-input parameter returns the index unchanged, so it takes no slot.
        /// </summary>
        public int ProcessParameterServerSide(CSharpCodeGenerator codeGenerator, FormAction formEvent, int parameterIndex, Form form)
        {
            if (IsInputParameter(this.parameter) == true)
            {
                // A new deployer is created on each call, so no deployer state is kept between the
                // server-side and client-side passes.
                TypeDeployer typeDeployer = TypeDeployerFactory.CreateTypeDeployer(this.parameter.DataType, this.parameter.ParamSource, form);
                parameterIndex = typeDeployer.DeployServerSideCode(codeGenerator, formEvent, this.parameter, parameterIndex);
            }

            return parameterIndex;
        }

        public void ProcessParameterClientSide(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Form form)
        {
            if (IsInputParameter(this.parameter) == true)
            {
                TypeDeployer typeDeployer = TypeDeployerFactory.CreateTypeDeployer(this.parameter.DataType, this.parameter.ParamSource, form);
                typeDeployer.DeployClientSideCode(codeGenerator, formEvent, this.parameter);
            }
        }

        private bool IsInputParameter(Parameter param)
        {
            // An OUT parameter counts as an input only when its type name ends in "&", which .NET
            // uses for by-reference types such as "System.Int32&". In that case a value must also
            // be sent in.
            if (param.ParamDirection == ParameterDirection.Input
                || (param.ParamDirection == ParameterDirection.OUT && param.DataType.EndsWith("&", System.StringComparison.Ordinal) == true))
            {
                return true;
            }
            return false;
        }
    }
}
