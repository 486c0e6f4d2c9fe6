using Agility.Common.Validation;
using DalsaTix.Core.Model.Client;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
  /// <summary>
  /// Three deployment flags with a direct one-to-one mapping in each direction.
  /// </summary>
  [DataContract(
    Name = "EnvironmentProperties",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class EnvironmentProperties
    : ICoreModelConvertible<DalsaTix.Core.Model.Client.EnvironmentProperties>

  {
    /// <summary>
    /// Creates an instance of the EnvironmentProperties class.
    /// </summary>
    public EnvironmentProperties()
    {
    }

    /// <summary>
    /// Gets or sets whether the current environment is a multitenant deployment.
    /// </summary>
    /// 
    [DataMember(Name = "IsMultitenantDeployment", Order = 1, IsRequired = false)]
    public bool IsMultitenantDeployment { get; set; }

    /// <summary>
    /// Gets or sets whether the current environment is running on Microsoft Azure.
    /// </summary>
    /// 
    [DataMember(Name = "IsAzure", Order = 2, IsRequired = false)]
    public bool IsAzure { get; set; }

    /// <summary>
    /// Gets or sets whether the current environment is an Integration Server.
    /// </summary>
    /// 
    [DataMember(Name = "IsIntegrationServer", Order = 3, IsRequired = false)]
    public bool IsIntegrationServer { get; set; }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns>The Core Platform version of this object.</returns>
    /// 
    public DalsaTix.Core.Model.Client.EnvironmentProperties ConvertToCoreModel()
    {
      // Copies all three flags. Any new flag must be added here and in ConvertFromCoreModel.
      DalsaTix.Core.Model.Client.EnvironmentProperties coreObject = new DalsaTix.Core.Model.Client.EnvironmentProperties
      {
        IsMultitenantDeployment = this.IsMultitenantDeployment,
        IsAzure = this.IsAzure,
        IsIntegrationServer = this.IsIntegrationServer
      };

      return coreObject;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.EnvironmentProperties coreModelObject)
    {
      // Throws on null before any flag changes, so the instance is never partly updated.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.IsMultitenantDeployment = coreModelObject.IsMultitenantDeployment;
      this.IsAzure = coreModelObject.IsAzure;
      this.IsIntegrationServer = coreModelObject.IsIntegrationServer;
    }
  }
}
