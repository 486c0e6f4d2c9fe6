/*
 * Carries a cloud-extraction document type between this data contract and the core model in both
 * directions. ConvertToCoreModel builds a new core object, while ConvertFromCoreModel first
 * rejects a null source and then overwrites this instance in place. Both conversions turn a
 * missing field list into an empty one, so Fields is never null on the receiving side.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudExtract
{
  /// <summary>
  /// A document type that cloud extraction offers, with the fields it extracts.
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  [DataContract(
     Name = "DocumentTypeInfo",
     Namespace = "http://www.galtarix.com/agility/services/sdk"
   )]
  public class DocumentTypeInfo
    : IExtensibleDataObject
      , ICoreModelConvertible<DalsaTix.Core.Model.CloudExtract.DocumentTypeInfo>
  {
    /// <summary>
    /// Orders here start at 0, so Name is written first; the orders fix the sequence of elements in
    /// the contract.
    /// </summary>
    [DataMember(Name = "Name", Order = 0, IsRequired = false)]
    public string Name { get; set; }

    [DataMember(Name = "Description", Order = 1, IsRequired = false)]
    public string Description { get; set; }

    [DataMember(Name = "Fields", Order = 2, IsRequired = false)]
    public FieldCollection Fields { get; set; }

    [DataMember(Name = "IsPremiumType", Order = 3, IsRequired = false)]
    public bool IsPremiumType { get; set; }

    [DataMember(Name = "IsFree", Order = 4, IsRequired = false)]
    public bool IsFree { get; set; }

    /// <summary>
    /// Optional: a null value here stays null in the core object.
    /// </summary>
    [DataMember(Name = "LicenseIdentity", Order = 5, IsRequired = false)]
    public LicenseIdentity LicenseIdentity { get; set; }

    [DataMember(Name = "SkipOcr", Order = 6, IsRequired = false)]
    public bool SkipOcr { get; set; }

    /// <summary>
    /// Keeps members the data contract serializer read but does not know, so they are written back
    /// out unchanged.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    public DalsaTix.Core.Model.CloudExtract.DocumentTypeInfo ConvertToCoreModel()
    {
      // A null Fields becomes an empty core FieldCollection rather than null, while a null
      // LicenseIdentity stays null; every other member is copied as it is.
      return new DalsaTix.Core.Model.CloudExtract.DocumentTypeInfo
      {
        Name = Name,
        Description = Description,
        Fields = Fields?.ConvertToCoreModel<DalsaTix.Core.Model.CloudExtract.FieldCollection>() ?? new DalsaTix.Core.Model.CloudExtract.FieldCollection(),
        IsPremiumType = IsPremiumType,
        IsFree = IsFree,
        LicenseIdentity = LicenseIdentity?.ConvertToCoreModel(),
        SkipOcr = SkipOcr
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.CloudExtract.DocumentTypeInfo coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      Name = coreModelObject.Name;
      Description = coreModelObject.Description;
      // A fresh collection replaces any earlier items, so a null core list still leaves Fields
      // empty rather than null.
      Fields = new FieldCollection();
      if (coreModelObject.Fields != null)
      {
        Fields.ConvertFromCoreModel(coreModelObject.Fields);
      }
      IsPremiumType = coreModelObject.IsPremiumType;
      IsFree = coreModelObject.IsFree;
      // With no core licence, the current LicenseIdentity is kept, not cleared.
      if (coreModelObject.LicenseIdentity != null)
      {
        LicenseIdentity = new LicenseIdentity();
        LicenseIdentity.ConvertFromCoreModel(coreModelObject.LicenseIdentity);
      }
      SkipOcr = coreModelObject.SkipOcr;
    }
  }
}
