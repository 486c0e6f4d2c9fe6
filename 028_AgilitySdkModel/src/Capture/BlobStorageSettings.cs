using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
  /// <summary> Specifies the blob storage settings used at the system level to override the basic configuration settings. </summary>
  [DataContract(Name = "BlobStorageSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class BlobStorageSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.BlobStorageSettings>
  {
    #region Constructors
    /// <summary>
    /// The three nested settings objects start non-null because ConvertFromCoreModel fills them in
    /// place and never creates new ones. The file group also starts as an empty string rather than
    /// null.
    /// </summary>
    public BlobStorageSettings()
    {
      AmazonSettings = new AmazonBlobStorageSettings();
      AzureSettings = new AzureBlobStorageSettings();
      FileStreamStorageSettings = new SqlServerFileStreamSettings();
      TrainingSetsFileGroup = string.Empty;
    }
    #endregion

    #region Public Properties


    /// <summary> Gets or sets the id. </summary>
    /// <value> The id. </value>
    [DataMember(Name = "Id", Order = 1, IsRequired = false)]
    public string Id { get; set; }

    /// <summary> Gets or sets the type of the storage. </summary>
    /// <value> The type of the storage. </value>
    [DataMember(Name = "StorageType", Order = 2, IsRequired = false)]
    public short StorageType { get; set; }

    /// <summary> Gets or sets the azure settings. </summary>
    /// <value> The azure settings. </value>
    [DataMember(Name = "AzureSettings", Order = 3, IsRequired = false)]
    public AzureBlobStorageSettings AzureSettings { get; set; }

    /// <summary> Gets or sets the Amazon settings. </summary>
    /// <value> The Amazon settings. </value>
    [DataMember(Name = "AmazonSettings", Order = 4, IsRequired = false)]
    public AmazonBlobStorageSettings AmazonSettings { get; set; }

    /// <summary> Gets or sets the file stream storage settings for Agility repository. </summary>
    /// <value> The file stream storage settings. </value>
    [DataMember(Name = "FileStreamStorageSettings", Order = 5, IsRequired = false)]
    public SqlServerFileStreamSettings FileStreamStorageSettings { get; set; }

    /// <summary> Gets or sets the file group value for Agility repository. </summary>
    /// <value> The name of the file group where we save the file stream. </value>
    [DataMember(Name = "TrainingSetsFileStreamStorageSettings", Order = 6, IsRequired = false)]
    public string TrainingSetsFileGroup { get; set; }
    #endregion

    #region IExtensibleDataObject Members

    /// <inhertidoc />
    public ExtensionDataObject ExtensionData { get; set; }

    #endregion

    #region ICoreModelConvertible Members

    /// <inhertidoc />
    public DalsaTix.Core.Model.Capture.BlobStorageSettings ConvertToCoreModel()
    {
      // StorageType is cast from short to BlobStorageType without a range check, so an undefined
      // number reaches the core object unchanged. Each nested settings object is converted by
      // calling into it; a nested object that is null converts to null.
      return new DalsaTix.Core.Model.Capture.BlobStorageSettings()
      {
        Id = Id,
        StorageType = (DalsaTix.Core.Model.Enumerations.BlobStorageType) StorageType,
        AzureSettings = AzureSettings?.ConvertToCoreModel(),
        AmazonSettings = AmazonSettings?.ConvertToCoreModel(),
        FileStreamStorageSettings = FileStreamStorageSettings?.ConvertToCoreModel(),
        TrainingSetsFileGroup = TrainingSetsFileGroup
      };
    }

    /// <inheritdoc />
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.BlobStorageSettings coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

      if (coreModelObject != null)
      {
        Id = coreModelObject.Id;
        // The enum is narrowed to short for the wire, so its values must stay within short range
        // to come back intact.
        StorageType = (short)coreModelObject.StorageType;
        
        // A null nested object on the core side leaves the current settings here untouched rather
        // than clearing them.
        if (coreModelObject.AzureSettings != null)
        {
          AzureSettings.ConvertFromCoreModel(coreModelObject.AzureSettings);
        }

        if (coreModelObject.AmazonSettings != null)
        {
          AmazonSettings.ConvertFromCoreModel(coreModelObject.AmazonSettings);
        }

        if (coreModelObject.FileStreamStorageSettings != null)
        {
          FileStreamStorageSettings.ConvertFromCoreModel(coreModelObject.FileStreamStorageSettings);
        }

        // On the wire this member is named "TrainingSetsFileStreamStorageSettings", not after the
        // property. Changing that Name changes the contract seen by existing clients.
        TrainingSetsFileGroup = coreModelObject.TrainingSetsFileGroup;
      }
    }

    #endregion
  }
}
