/*
 * Full serializable package record holding identity, category, modification info, access tokens,
 * lock holder, type and the Data payload of included items. Initialize gives every reference
 * member except Description and LockedBy a fresh value and sets PermissionType to FullControl. It
 * runs from the constructor and again before deserialization, so members absent from a payload
 * keep those defaults.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.SpaPackages
{
  [DataContract]
  public class SpaPackage
  {
    [DataMember]
    public SpaPackageIdentity SpaPackageIdentity { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public CategoryIdentity CategoryIdentity { get; set; }

    [DataMember]
    public DateTime LastModifiedDateTime { get; set; }

    [DataMember]
    public ResourceIdentity LastModifiedResource { get; set; }

    [DataMember]
    public SpaPackageData Data { get; set; }

    [DataMember]
    public string Comments { get; set; }

    [DataMember]
    public ResourceAccessCollection ResourceAccessTokens { get; set; }

    [DataMember]
    public PermissionType PermissionType { get; set; }

    [DataMember]
    public ResourceIdentity LockedBy { get; set; }

    [DataMember]
    public SpaPackageType SpaPackageType { get; set; }

    public SpaPackage()
    {
      Initialize();
    }

    private void Initialize()
    {
      SpaPackageIdentity = new SpaPackageIdentity();
      CategoryIdentity = new CategoryIdentity();
      LastModifiedResource = new ResourceIdentity();
      Data = new SpaPackageData();
      // Comments starts as an empty string, while Description stays null.
      Comments = string.Empty;
      ResourceAccessTokens = new ResourceAccessCollection();
      // FullControl remains only when the payload carries no PermissionType; a serialized value
      // replaces it.
      PermissionType = PermissionType.FullControl;
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
