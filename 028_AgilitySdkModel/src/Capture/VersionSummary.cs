/*
 * Summarizes one version: who last modified it, when, a numeric version and comments. The
 * constructor creates an empty LastModifiedBy so that both conversions can call into it.
 * ConvertToCoreModel converts that nested identity while building a new core object.
 * ConvertFromCoreModel fills the existing nested instance rather than replacing it.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
  [DataContract(Name = "VersionSummary", Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class VersionSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.VersionSummary>
  {
    #region ICoreModelConvertible<VersionSummary> Members

    public DalsaTix.Core.Model.Capture.VersionSummary ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Capture.VersionSummary
      {
        LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel(),
        LastModifiedDate = this.LastModifiedDate,
        Version = this.Version,
        Comments = this.Comments
      };
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.VersionSummary coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // This fills the existing LastModifiedBy in place rather than assigning a new one, so any
      // reference a caller holds to it sees the new values; a null LastModifiedBy makes this line
      // throw.
      this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
      this.LastModifiedDate = coreModelObject.LastModifiedDate;
      this.Version = coreModelObject.Version;
      this.Comments = coreModelObject.Comments;
    }

    #endregion

    public VersionSummary()
    {
      // The constructor does not run when DataContractSerializer creates the object, so a message
      // without LastModifiedBy leaves it null.
      this.LastModifiedBy = new Resources.ResourceIdentity();
    }

    [DataMember(Name = "LastModifiedBy", Order = 1, IsRequired = false)]
    public Resources.ResourceIdentity LastModifiedBy { get; set; }

    [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]
    public DateTime LastModifiedDate { get; set; }

    [DataMember(Name = "Version", Order = 3, IsRequired = false)]
    public double Version { get; set; }

    [DataMember(Name = "Comments", Order = 4, IsRequired = false)]
    public string Comments { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
  }
}
