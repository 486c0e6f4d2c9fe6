using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;


namespace DalsaTix.FormsServer.Html.Deployer.Events.TypeDeployers
{
  /// <summary>
  /// Generates code for a class-typed parameter or member by handing each of its members to the
  /// deployer for that member's type. It emits no statements of its own.
  /// </summary>
  public class ClassTypeDeployer : TypeDeployer
  {
    /// <summary>
    /// Constructs a new instance of ClassTypeDeployer.
    /// </summary>
    public ClassTypeDeployer(Form form)
      :
      base(form)
    { }

    #region TypeDeployer Class Overrides

    /// <summary>
    /// Generates the server side code that calls the method associated with the passed in <see cref="Parameter" />.
    /// </summary>
    /// <param name="codeGenerator">The <see cref="CSharpCodeGenerator" /> to generate the code with.</param>
    /// <param name="formEvent">The <see cref="FormAction" /> to generate the code for.</param>
    /// <param name="parameter">The <see cref="Parameter" /> containing the information needed to generate the code with.</param>
    /// <param name="parameterIndex">The index to use when generating the object instance name and value.</param>
    public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator,
                                             FormAction formEvent,
                                             Parameter parameter,
                                             int parameterIndex)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("parameter", parameter);

      if ((parameter.Member != null) && (parameter.Member.Count > 0))
      {
        // retrieve sub-member and process
        foreach (Member member in parameter.Member)
        {
          TypeDeployer deployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, this.Form);
          parameterIndex = deployer.DeployServerSideCode(codeGenerator, formEvent, member, parameterIndex);
        }
      }
      return parameterIndex;
    }


    /// <summary>
    /// Generates the server side code that calls the method associated with the passed in <see cref="Member" />.
    /// </summary>
    /// <param name="codeGenerator">The <see cref="CSharpCodeGenerator" /> to generate the code with.</param>
    /// <param name="formEvent">The <see cref="FormAction" /> to generate the code for.</param>
    /// <param name="member">The <see cref="Member" /> containing the information needed to generate the code with.</param>
    /// <param name="parameterIndex">The index to use when generating the object instance name and value.</param>
    public override int DeployServerSideCode(CSharpCodeGenerator codeGenerator,
                                             FormAction formEvent,
                                             Member member,
                                             int parameterIndex)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("member", member);

      if ((member.SubMember != null) && (member.SubMember.Count > 0))
      {
        // retrieve sub-member and process
        foreach (Member subMember in member.SubMember)
        {
          TypeDeployer deployer = TypeDeployerFactory.CreateTypeDeployer(subMember.MemberType, subMember.MemberSource, this.Form);
          parameterIndex = deployer.DeployServerSideCode(codeGenerator, formEvent, subMember, parameterIndex);
        }
      }
      return parameterIndex;
    }


    //********* Client Side Code *********

    /// <summary>
    /// Generates the client side code that calls the method associated with the passed in <see cref="Parameter" />.
    /// </summary>
    /// <param name="codeGenerator">The <see cref="JavaScriptCodeGenerator" /> to generate the code with.</param>
    /// <param name="formEvent">The <see cref="FormAction" /> to generate the code for.</param>
    /// <param name="parameter">The <see cref="Parameter" /> containing the information needed to generate the code with.</param>
    public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator,
                                              FormAction formEvent,
                                              Parameter parameter)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
      ArgumentValidator.ValidateForNotNull("parameter", parameter);

      if ((parameter.Member != null) && (parameter.Member.Count > 0))
      {
        // retrieve sub-members and process
        foreach (Member member in parameter.Member)
        {
          TypeDeployer classTypeDeployer = TypeDeployerFactory.CreateTypeDeployer(member.MemberType, member.MemberSource, this.Form);
          classTypeDeployer.DeployClientSideCode(codeGenerator, formEvent, member);
        }
      }
    }

    /// <summary>
    /// Generates the client side code that calls the method associated with the passed in <see cref="Member" />.
    /// </summary>
    /// <param name="codeGenerator">The <see cref="JavaScriptCodeGenerator" /> to generate the code with.</param>
    /// <param name="formEvent">The <see cref="FormAction" /> to generate the code for.</param>
    /// <param name="member">The <see cref="Member" /> containing the information needed to generate the code with.</param>
    public override void DeployClientSideCode(JavaScriptCodeGenerator codeGenerator,
                                              FormAction formEvent,
                                              Member member)
    {
      ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
      ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
      ArgumentValidator.ValidateForNotNull("member", member);

      if ((member.SubMember != null) && (member.SubMember.Count > 0))
      {
        // retrieve sub-members and process
        foreach (Member subMember in member.SubMember)
        {
          TypeDeployer classTypeDeployer = TypeDeployerFactory.CreateTypeDeployer(subMember.MemberType, subMember.MemberSource, this.Form);
          classTypeDeployer.DeployClientSideCode(codeGenerator, formEvent, subMember);
        }
      }
    }
    #endregion
  }
}
