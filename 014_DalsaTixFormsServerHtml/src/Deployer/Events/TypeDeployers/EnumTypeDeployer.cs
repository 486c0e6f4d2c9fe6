namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Enumerated types are deployed like simple types; every override only re-checks arguments and
    /// then calls the base.
    /// </summary>
    public class EnumTypeDeployer : SimpleTypeDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumTypeDeployer"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public EnumTypeDeployer(Form form)
            : base(form)
        {
        }

        /// <summary>
        /// Deploys the C# code for the parameter of an enumerated data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="parameter">The parameter to process.</param>
        /// <param name="parameterIndex">The parameter index.</param>
        /// <returns>The parameter index incremented if necessary so that other members can be numbered using the result.</returns>
        public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter, int parameterIndex)
        {
            // The same checks run in the base; repeating them reports the fault from this class
            // first.
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            // Index numbering follows the base rules, including skipping client-sourced inputs.
            return base.DeployServerSideCode(codeGenerator, formEvent, parameter, parameterIndex);
        }

        /// <summary>
        /// Deploys the C# code for the member of an enumerated data type for a form action.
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

            // The returned index advances only when the base emits code.
            return base.DeployServerSideCode(codeGenerator, formEvent, member, parameterIndex);
        }

        /// <summary>
        /// Deploys the JavaScript code for the parameter of an enumerated data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="parameter">The parameter to process.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Parameter parameter)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            // Client script is identical to the simple-type output, selection mode included.
            base.DeployClientSideCode(codeGenerator, formEvent, parameter);
        }

        /// <summary>
        /// Deploys the JavaScript code for the member of an enumerated data type for a form action.
        /// </summary>
        /// <param name="codeGenerator">The code generator instance used for deployment of the code.</param>
        /// <param name="formEvent">The form action being processed.</param>
        /// <param name="member">The .NET member to be processed.</param>
        public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator, FormAction formEvent, Member member)
        {
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            ArgumentValidator.ValidateForNotNull("member", member);

            base.DeployClientSideCode(codeGenerator, formEvent, member);
        }
    }
}
