/*
 * Serializable list-view form of a package, with the same identity, category, modification,
 * access, lock and type fields as the full package record plus SourceControlStatus, but without
 * the Data payload. Initialize creates the identity, the category, the last-modified resource and
 * the access collection on construction and again before deserialization.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.SpaPackages
{
  [DataContract]
  public class SpaPackageSummary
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
    public string Comments { get; set; }

    [DataMember]
    public ResourceAccessCollection ResourceAccessTokens { get; set; }

    [DataMember]
    public PermissionType PermissionType { get; set; }

    [DataMember]
    public ResourceIdentity LockedBy { get; set; }

    [DataMember]
    public SourceControlItemStatus SourceControlStatus { get; set; }

    [DataMember]
    public SpaPackageType SpaPackageType { get; set; }

    public SpaPackageSummary()
    {
      Initialize();
    }

    /// <summary>
    /// Unlike the full record, Comments stays null here, and PermissionType keeps the enum's
    /// default value rather than FullControl.
    /// </summary>
    private void Initialize()
    {
      SpaPackageIdentity = new SpaPackageIdentity();
      CategoryIdentity = new CategoryIdentity();
      LastModifiedResource = new ResourceIdentity();
      ResourceAccessTokens = new ResourceAccessCollection();
    }

    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
