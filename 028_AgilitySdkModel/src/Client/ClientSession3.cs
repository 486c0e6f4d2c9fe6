using Agility.Common.Validation;
using DalsaTix.Core.Model.Client;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Client
{
  /// <summary>
  /// Extends ClientSession2 with membership and session security flags. KnownType lets a
  /// ClientSession2 instance appear where this contract is expected.
  /// </summary>
  [XmlInclude(typeof(ClientSession2))]
  [KnownType(typeof(ClientSession2))]
  [DataContract(
    Name = "ClientSession3",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ClientSession3
    : ClientSession2
    , ICoreModelConvertible<DalsaTix.Core.Model.Client.ClientSession>
  {
    /// <summary>
    /// The base constructor creates all inherited members that conversion needs.
    /// </summary>
    public ClientSession3()
      : base()
    {
    }

    /// <summary>
    /// The UserNameRequired member is the MembershipProvider requires username
    /// </summary>
    /// 
    [DataMember(Name = "UserNameRequired", Order = 1, IsRequired = false)]
    public bool UserNameRequired { get; set; }

    /// <summary>
    /// The NameRequired member is the MembershipProvider requires full name
    /// </summary>
    /// 
    [DataMember(Name = "NameRequired", Order = 2, IsRequired = false)]
    public bool NameRequired { get; set; }

    /// <summary>
    /// The EmailAddressRequired member is the MembershipProvider requires email address
    /// </summary>
    /// 
    [DataMember(Name = "EmailAddressRequired", Order = 3, IsRequired = false)]
    public bool EmailAddressRequired { get; set; }

    /// <summary>
    /// The RecoveryMode member is the MembershipProvider is in recovery mode.
    /// </summary>
    /// 
    [DataMember(Name = "RecoveryMode", Order = 4, IsRequired = false)]
    public bool RecoveryMode { get; set; }

    /// <summary>
    /// The SecureSession member flag to Validate the session to ensure TLS.
    /// </summary>
    /// 
    [DataMember(Name = "SecureSession", Order = 5, IsRequired = false)]
    public bool SecureSession { get; set; }

    /// <summary>
    /// The SessionIdStoredAsCookie member indicates whether the session Id is stored as cookie.
    /// </summary>
    /// 
    [DataMember(Name = "SessionIdStoredAsCookie", Order = 6, IsRequired = false)]
    public bool SessionIdStoredAsCookie { get; set; }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns></returns>
    /// 
    public new DalsaTix.Core.Model.Client.ClientSession ConvertToCoreModel()
    {
      // The base returns a blank core session, so only the six flags below are set on it.
      DalsaTix.Core.Model.Client.ClientSession coreObject = base.ConvertToCoreModel();

      // ConvertToCoreModel is declared with new, not override. A call through a ClientSession2
      // reference gets the base version and skips these flags.
      coreObject.UserNameRequired = this.UserNameRequired;
      coreObject.NameRequired = this.NameRequired;
      coreObject.EmailAddressRequired = this.EmailAddressRequired;
      coreObject.RecoveryMode = this.RecoveryMode;
      coreObject.SecureSession = this.SecureSession;
      coreObject.SessionIdStoredAsCookie = this.SessionIdStoredAsCookie;

      return coreObject;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public new void ConvertFromCoreModel(DalsaTix.Core.Model.Client.ClientSession coreModelObject)
    {
      // Checked here as well so the null error comes before any base work.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // The base members are filled first, then the six flags are copied on top.
      base.ConvertFromCoreModel(coreModelObject);

      this.UserNameRequired = coreModelObject.UserNameRequired;
      this.NameRequired = coreModelObject.NameRequired;
      this.EmailAddressRequired = coreModelObject.EmailAddressRequired;
      this.RecoveryMode = coreModelObject.RecoveryMode;
      this.SecureSession = coreModelObject.SecureSession;
      this.SessionIdStoredAsCookie = coreModelObject.SessionIdStoredAsCookie;
    }
  }
}
