using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Client
{
  /// <summary>
  /// Wraps a worker resource with its groups and subordinates for the client.
  /// </summary>
  [DataContract(
    Name = "ClientWorkerResource",
    Namespace = "http://www.galtarix.com/agility/services/sdk"
  )]
  public class ClientWorkerResource
    : ICoreModelConvertible<DalsaTix.Core.Model.Client.ClientWorkerResource>
  {
    /// <summary>
    /// All three members start non-null because both conversions use them without null checks.
    /// </summary>
    public ClientWorkerResource()
    {
      WorkerResource = new WorkerResource2();
      AssociatedGroups = new ResourceIdentityCollection();
      Subordinates = new SubordinateCollection();
    }

    /// <summary>
    /// The member is the matching worker resource identity
    /// </summary>
    /// 
    [DataMember(Name = "WorkerResource", Order = 1, IsRequired = false)]
    public WorkerResource2 WorkerResource { get; set; }

    /// <summary>
    /// The member is the list of group resource identities to which this worker resource belongs
    /// </summary>
    /// 
    [DataMember(Name = "AssociatedGroups", Order = 2, IsRequired = false)]
    public ResourceIdentityCollection AssociatedGroups { get; set; }

    /// <summary>
    /// The member is the list of subordinates available to this worker resource.
    /// </summary>
    /// 
    [DataMember(Name = "Subordinates", Order = 3, IsRequired = false)]
    public SubordinateCollection Subordinates { get; set; }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns></returns>
    /// 
    public DalsaTix.Core.Model.Client.ClientWorkerResource ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Client.ClientWorkerResource coreObject = new DalsaTix.Core.Model.Client.ClientWorkerResource();
      // Throws if WorkerResource has been set to null.
      coreObject.WorkerResource = this.WorkerResource.ConvertToCoreModel();
      coreObject.AssociatedGroups = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
      // Iterating a null collection throws. Members set to null after construction break this
      // conversion.
      foreach (ResourceIdentity m in AssociatedGroups)
      {
        coreObject.AssociatedGroups.Add(m.ConvertToCoreModel());
      }
      coreObject.Subordinates = new DalsaTix.Core.Model.Resources.SubordinateCollection();
      foreach (Subordinate a in Subordinates)
      {
        coreObject.Subordinates.Add(a.ConvertToCoreModel());
      }
      return coreObject;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Client.ClientWorkerResource coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      // Fills the existing members in place. Replacing one with null before this call makes it
      // throw.
      this.WorkerResource.ConvertFromCoreModel(coreModelObject.WorkerResource);
      this.AssociatedGroups.ConvertFromCoreModel(coreModelObject.AssociatedGroups);
      this.Subordinates.ConvertFromCoreModel(coreModelObject.Subordinates);
    }
  }
}
