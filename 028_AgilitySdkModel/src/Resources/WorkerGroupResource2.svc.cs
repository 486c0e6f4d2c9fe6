/*
 * Maps a worker group resource between the SDK contract and the core model. It adds a work
 * allocation rule to the base Resource members. ConvertToCoreModel overrides the base method, so
 * any Resource-typed call produces a core WorkerGroupResource, returned typed as Resource.
 * ConvertFromCoreModel casts its argument to WorkerGroupResource. It fills Identity, Category,
 * Supervisor and ExtensionFields in place, and creates LastModifiedUser and WorkAllocationRule
 * when needed.
 */
using DalsaTix.Core.Model.Audit;
namespace Agility.Sdk.Model.Resources
{
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using Categories;
  using WorkAllocation;
  using Interfaces.CoreModelConversion;

  [DataContract(Name = "WorkerGroupResource2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class WorkerGroupResource2 : Resource, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
  {
    /// <summary>
    /// This type declares no constructor, so WorkAllocationRule starts null. It is then created
    /// only by ConvertFromCoreModel.
    /// </summary>
    [System.Runtime.Serialization.DataMemberAttribute(Name = "WorkAllocationRule", Order = 1, IsRequired = false)]
    public WorkAllocationRuleIdentity WorkAllocationRule { get; set; }

    public override DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
    {
      var coreWorkerGroupResource = new DalsaTix.Core.Model.Resources.WorkerGroupResource();
      // Identity is converted without a null check, so it must be set before conversion.
      coreWorkerGroupResource.Identity = this.Identity.ConvertToCoreModel();
      // This type has no member for UpdateGroupMembers, so a converted group always carries false
      // here.
      coreWorkerGroupResource.UpdateGroupMembers = false;
      if (this.Category != null)
      {
        coreWorkerGroupResource.Category = this.Category.ConvertToCoreModel();
      }
      coreWorkerGroupResource.SecurityLevel = this.SecurityLevel;
      coreWorkerGroupResource.SkillLevelMax = this.SkillLevelMax;
      coreWorkerGroupResource.SkillLevelMin = this.SkillLevelMin;
      if (this.Supervisor != null)
      {
        coreWorkerGroupResource.Supervisor = this.Supervisor.ConvertToCoreModel();
      }
      coreWorkerGroupResource.EmailAddress = this.EmailAddress;
      coreWorkerGroupResource.LastModifiedDate = this.LastModifiedDate;
      coreWorkerGroupResource.NTName = this.NTName;
      if (this.LastModifiedUser != null)
      {
        coreWorkerGroupResource.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
      }
      if (this.WorkAllocationRule != null)
      {
        coreWorkerGroupResource.WorkAllocationRule = this.WorkAllocationRule.ConvertToCoreModel();
      }
      // The converted extension fields are appended one by one to the core object's collection, so
      // that collection must exist after the core constructor runs.
      if (this.ExtensionFields != null)
      {
        var extensionFields = this.ExtensionFields.ConvertToCoreModel();
        foreach (var ext in extensionFields)
        {
          coreWorkerGroupResource.ExtensionFields.Add(ext);
        }

      }
      return coreWorkerGroupResource;
    }

    public override void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // The argument must be a core WorkerGroupResource. Any other Resource subtype throws
      // InvalidCastException here, before any member is copied.
      var coreData = (DalsaTix.Core.Model.Resources.WorkerGroupResource)coreModelObject;

      // Identity, Category and Supervisor are filled in place without a null check on this side,
      // so they must be non-null on this object.
      this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
      this.Category.ConvertFromCoreModel(coreModelObject.Category);
      this.SecurityLevel = coreModelObject.SecurityLevel;
      this.SkillLevelMax = coreModelObject.SkillLevelMax;
      this.SkillLevelMin = coreModelObject.SkillLevelMin;
      this.EmailAddress = coreModelObject.EmailAddress;
      this.Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
      this.LastModifiedDate = coreModelObject.LastModifiedDate;
      this.NTName = coreModelObject.NTName;
      // LastModifiedUser is created on demand. When the core object has none, the current value
      // here is kept.
      if (coreModelObject.LastModifiedUser != null)
      {
        if (this.LastModifiedUser == null)
        {
          this.LastModifiedUser = new Resources.ResourceIdentity();
        }
        this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
      }
     
      // WorkAllocationRule is created here when the core object has one and this object does not.
      if (coreData.WorkAllocationRule != null && this.WorkAllocationRule == null)
      {
        this.WorkAllocationRule = new WorkAllocationRuleIdentity();
      }
      if (this.WorkAllocationRule != null)
      {
        this.WorkAllocationRule.ConvertFromCoreModel(coreData.WorkAllocationRule);
      }
     
      
      // Extension fields are filled in place last, so this object's ExtensionFields must be
      // non-null at that point.
      this.ExtensionFields.ConvertFromCoreModel(coreModelObject.ExtensionFields);
    }
  }
}
