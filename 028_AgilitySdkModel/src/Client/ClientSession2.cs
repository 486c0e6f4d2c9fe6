using DalsaTix.Core.Model.Client;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Users;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
  /// <summary>
  /// Session sent to the 2-tier client. Members are created here because ConvertFromCoreModel fills
  /// them in place.
  /// </summary>
  [DataContract(
    Name = "ClientSession2",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ClientSession2
    : ICoreModelConvertible<DalsaTix.Core.Model.Client.ClientSession>
  {
    public ClientSession2()
    {
      // Resource is not created here. It stays null unless the core session has one.
      Session = new Session2();
      UserSettings = new UserSettings();
      Modules = new ModuleInfoCollection();
      Personas = new PersonaInfoCollection();
      Categories = new CategorySummaryCollection();
      IsAzure = false;
      Server = new ServerIdentity();
    }

    /// <summary>
    /// The session member is the currently active session
    /// </summary>
    /// 
    [DataMember(Name = "Session", Order = 1, IsRequired = false)]
    public Session2 Session { get; set; }

    /// <summary>
    /// The UserSettings member is the 2-tier UserSettings
    /// </summary>
    /// 
    [DataMember(Name = "UserSettings", Order = 2, IsRequired = false)]
    public UserSettings UserSettings { get; set; }

    /// <summary>
    /// The Personalities member is the persona for current user
    /// </summary>
    /// 
    [DataMember(Name = "Personas", Order = 3, IsRequired = false)]
    public PersonaInfoCollection Personas { get; set; }

    /// <summary>
    /// The Modules member is the current active plugination.
    /// </summary>
    /// 
    [DataMember(Name = "Modules", Order = 4, IsRequired = false)]
    public ModuleInfoCollection Modules { get; set; }

    /// <summary>
    /// This member identifies a matching Resource object for the current user if the current user is a member of the resource tree of plugination.
    /// </summary>
    /// <returns></returns>
    /// 
    [DataMember(Name = "Resource", Order = 5, IsRequired = false)]
    public Agility.Sdk.Model.Resources.WorkerResource Resource { get; set; }

    /// <summary>
    /// Categories is the application category for which FastStart is invoked.
    /// </summary>
    /// <returns></returns>
    /// 
    [DataMember(Name = "Categories", Order = 6, IsRequired = false)]
    public CategorySummaryCollection Categories { get; set; }

    /// <summary>
    /// Returns True if running on Azure, otherwise returns False.
    /// </summary>
    /// 
    [DataMember(Name = "IsAzure", Order = 7, IsRequired = false)]
    public bool IsAzure { get; set; }

    /// <summary>
    /// The ServerIdentity that the WCF application is Connected with.
    /// </summary>
    /// 
    [DataMember(Name = "Server", Order = 8, IsRequired = false)]
    public ServerIdentity Server { get; set; }

    /// <summary>
    /// The 2-tier UI needs to know if this server is an Integration server.
    /// </summary>
    /// 
    [DataMember(Name = "IsIntegrationServer", Order = 9, IsRequired = false)]
    public bool IsIntegrationServer { get; set; }

    /// <summary>
    /// The 2-tier UI needs to know if this a multitenant deployment.
    /// </summary>
    /// 
    [DataMember(Name = "IsMultitenantDeployment", Order = 10, IsRequired = false)]
    public bool IsMultitenantDeployment { get; set; }

    /// <summary>
    /// The 2-tier UI needs to know if this deployment is licensed.
    /// </summary>
    /// 
    [DataMember(Name = "IsLicenseNotActivated", Order = 11, IsRequired = false)]
    public bool IsLicenseNotActivated { get; set; }

    /// <summary>
    /// The System member is system session Id
    /// </summary>
    /// 
    [DataMember(Name = "SystemSessionId", Order = 12, IsRequired = false)]
    public string SystemSessionId { get; set; }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns></returns>
    /// 
    public DalsaTix.Core.Model.Client.ClientSession ConvertToCoreModel()
    {
      // Only a blank core session is returned. No member of this object is copied, and
      // ClientSession3 builds on that result.
      DalsaTix.Core.Model.Client.ClientSession coreObject = new DalsaTix.Core.Model.Client.ClientSession();

      return coreObject;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.ClientSession coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // Each collection and object is filled in place. Replacing any of them with null first makes
      // this throw.
      Modules.ConvertFromCoreModel(coreModelObject.Modules);
      Personas.ConvertFromCoreModel(coreModelObject.Personas);
      Session.ConvertFromCoreModel(coreModelObject.Session);
      this.UserSettings.ConvertFromCoreModel(coreModelObject.UserSettings);

      // Resource is created only when the core has one. Otherwise any earlier value is kept.
      if (coreModelObject.Resource != null)
      {
        Resource = new Resources.WorkerResource();
        Resource.ConvertFromCoreModel(coreModelObject.Resource);
      }

      Categories.ConvertFromCoreModel(coreModelObject.Categories);
      IsAzure = coreModelObject.IsAzure;
      Server.ConvertFromCoreModel(coreModelObject.Server);
      IsIntegrationServer = coreModelObject.IsIntegrationServer;
      IsMultitenantDeployment = coreModelObject.IsMultitenantDeployment;
      IsLicenseNotActivated = coreModelObject.IsLicenseNotActivated;
      SystemSessionId = coreModelObject.SystemSessionId;

    }
  }
}
