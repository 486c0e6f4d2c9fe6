using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary> Specifies custom Azure blob storage settings. </summary>
  [DataContract(Name = "AzureBlobStorageSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class AzureBlobStorageSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.AzureBlobStorageSettings>
  {
    /// <summary> Gets or sets the account connection string. </summary>
    /// <value> The account connection string. </value>
    [DataMember(Name = "AccountConnectionString", Order = 1, IsRequired = false)]
    public string AccountConnectionString { get; set; }

    /// <summary> Gets or sets the name of the container. </summary>
    /// <value> The name of the container. </value>
    [DataMember(Name = "ContainerName", Order = 2, IsRequired = false)]
    public string ContainerName { get; set; }

    #region IExtensibleDataObject Members

    /// <inhertidoc />
    public ExtensionDataObject ExtensionData { get; set; }


    #endregion

    #region ICoreModelConvertible Members

    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.AzureBlobStorageSettings ConvertToCoreModel()
    {
      // Both values pass through unchanged, including null. Nothing here checks that the
      // connection string or container name is well formed.
      return new DalsaTix.Core.Model.Capture.AzureBlobStorageSettings { AccountConnectionString = AccountConnectionString, ContainerName = ContainerName };
    }

    /// <inhertidoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.AzureBlobStorageSettings coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      if (coreModelObject != null)
      {
        // Both fields are always overwritten, so a null in the core object clears any value
        // already held here.
        AccountConnectionString = coreModelObject.AccountConnectionString;
        ContainerName = coreModelObject.ContainerName;
      }
    }

    #endregion
  }
}
