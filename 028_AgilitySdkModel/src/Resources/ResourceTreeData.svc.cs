/*
 * Carries the result of a resource tree query across the service boundary: root and sub category
 * summaries, the working category, roles, group, external and plain resource summaries, and
 * subordinates. The constructor gives every member an empty instance, which ConvertFromCoreModel
 * needs because it fills those instances in place rather than replacing them. ConvertToCoreModel
 * goes the other way: it builds a new core object and copies the converted elements of each
 * non-empty collection into the matching core collection one by one. Both directions skip a member
 * that is null on the source side.
 */
using DalsaTix.Core.Model.Audit;

namespace Agility.Sdk.Model.Resources
{
    using Core = DalsaTix.Core;
  using System.Runtime.Serialization;

  using Agility.Sdk.Model.Categories;
  using DalsaTix.Core.Model.Resources;
  using Interfaces.CoreModelConversion;

  /// <summary>
  /// The contract name and namespace form the wire identity of this type, so changing either breaks
  /// clients built against the current contract.
  /// </summary>
  [DataContract(Name = "ResourceTreeData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ResourceTreeData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceTreeData>
  {
    /// <summary>
    /// DataContractSerializer does not run this constructor when it deserializes, so members
    /// missing from an incoming message stay null; the null checks in ConvertToCoreModel cover that
    /// case.
    /// </summary>
    public ResourceTreeData()
    {
      this.WorkingCategory = new Categories.CategoryIdentity();
      this.Resources = new ResourceSummaryCollection();
      this.Roles = new Roles.RoleCollection();
      this.RootLevelCategories = new CategorySummaryCollection();
      this.Subcategories = new CategorySummaryCollection();
      this.GroupResources = new ResourceSummaryCollection();
      this.ExternalResources = new ResourceSummaryCollection();
      this.Subordinates = new SubordinateCollection();
    }

    //This is the return set. Categories first
    [DataMember(Name = "RootLevelCategories", Order = 1, IsRequired = false)]
    public CategorySummaryCollection RootLevelCategories { get; set; }

    /// <summary>
    /// Order fixes each element's position in the serialized message, and IsRequired false lets a
    /// message leave the element out.
    /// </summary>
    [DataMember(Name = "WorkingCategory", Order = 2, IsRequired = false)]
    public CategoryIdentity WorkingCategory { get; set; }

    [DataMember(Name = "Subcategories", Order = 3, IsRequired = false)]
    public CategorySummaryCollection Subcategories { get; set; }

    [DataMember(Name = "GroupResources", Order = 4, IsRequired = false)]
    public ResourceSummaryCollection GroupResources { get; set; }

    [DataMember(Name = "ExternalResources", Order = 5, IsRequired = false)]
    public ResourceSummaryCollection ExternalResources { get; set; }

    [DataMember(Name = "Roles", Order = 6, IsRequired = false)]
    public Roles.RoleCollection Roles { get; set; }

    //Resources
    [DataMember(Name = "Resources", Order = 7, IsRequired = false)]
    public ResourceSummaryCollection Resources { get; set; }

    [DataMember(Name = "Subordinates", Order = 8, IsRequired = false)]
    public SubordinateCollection Subordinates { get; set; }

    /// <summary>
    /// Holds elements that this contract does not know, so that data from a newer contract version
    /// survives a deserialize and serialize round trip.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Every collection is converted as a whole and then its elements are added to the core
    /// object's collection, so the core collections must already exist after the core constructor
    /// runs.
    /// </summary>
    public DalsaTix.Core.Model.Resources.ResourceTreeData ConvertToCoreModel()
    {
      var coreData = new DalsaTix.Core.Model.Resources.ResourceTreeData();

      //Convert the current working category 
      if (this.WorkingCategory != null)
      {
        coreData.WorkingCategory = this.WorkingCategory.ConvertToCoreModel();
      }

      // A null or empty source collection adds nothing, and the core collection keeps whatever its
      // constructor put in it.
      if (this.Subcategories != null && this.Subcategories.Count > 0)
      {
        var partsWs = this.Subcategories.ConvertToCoreModel();
        foreach (var categoryWs in partsWs)
        {
          coreData.Subcategories.Add(categoryWs);
        }
      }

      if (this.RootLevelCategories != null && this.RootLevelCategories.Count > 0)
      {
        var partsWs = this.RootLevelCategories.ConvertToCoreModel();
        foreach (var categoryWs in partsWs)
        {
          coreData.RootLevelCategories.Add(categoryWs);
        }
      }

      //Convert the roles
      if (this.Roles != null && this.Roles.Count > 0)
      {
        var partsWs = this.Roles.ConvertToCoreModel();
        // The typed foreach casts each converted element to a core Role, so an element of another
        // type throws InvalidCastException partway through the copy.
        foreach (DalsaTix.Core.Model.Roles.Role someRole in partsWs)
        {
          coreData.Roles.Add(someRole);
        }
      }

      if (this.Resources != null && this.Resources.Count > 0)
      {
        //Convert the resources
        var partsWs = this.Resources.ConvertToCoreModel();
        foreach (DalsaTix.Core.Model.Resources.ResourceSummary someResource in partsWs)
        {
          coreData.Resources.Add(someResource);
        }
      }

      if (GroupResources != null && GroupResources.Count > 0)
      {
        //Convert the resources
        var partsWs = GroupResources.ConvertToCoreModel();
        foreach (DalsaTix.Core.Model.Resources.ResourceSummary someResource in partsWs)
        {
          coreData.GroupResources.Add(someResource);
        }//foreach resource
      }

      if (ExternalResources != null && ExternalResources.Count > 0)
      {
        //Convert the resources
        var partsWs = ExternalResources.ConvertToCoreModel();
        foreach (DalsaTix.Core.Model.Resources.ResourceSummary someResource in partsWs)
        {
          coreData.ExternalResources.Add(someResource);
        }//foreach resource
      }

      // Subordinates are handled last, but each block is independent of the others, so their order
      // does not change the result.
      if (this.Subordinates != null && this.Subordinates.Count > 0)
      {
        var partsWs = this.Subordinates.ConvertToCoreModel();
        foreach (DalsaTix.Core.Model.Resources.Subordinate part1 in partsWs)
        {
          coreData.Subordinates.Add(part1);
        }
      }

      return coreData;
    }

    /// <summary>
    /// Each member of this object is filled in place, so all of them must be non-null, as the
    /// constructor leaves them. A member that is null on the core object leaves the matching member
    /// here unchanged.
    /// </summary>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceTreeData coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // Only WorkingCategory is a single object rather than a collection. It is still converted
      // into the existing instance, not a new one.
      if (coreModelObject.WorkingCategory != null)
      {
        this.WorkingCategory.ConvertFromCoreModel(coreModelObject.WorkingCategory);
      }

      if (coreModelObject.Subcategories != null)
      {
        this.Subcategories.ConvertFromCoreModel(coreModelObject.Subcategories);
      }

      if (coreModelObject.RootLevelCategories != null)
      {
        this.RootLevelCategories.ConvertFromCoreModel(coreModelObject.RootLevelCategories);
      }

      if (coreModelObject.Roles != null)
      {
        this.Roles.ConvertFromCoreModel(coreModelObject.Roles);
      }

      if (coreModelObject.Resources != null)
      {
        this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
      }

      if (coreModelObject.GroupResources != null)
      {
        this.GroupResources.ConvertFromCoreModel(coreModelObject.GroupResources);
      }

      if (coreModelObject.ExternalResources != null)
      {
        this.ExternalResources.ConvertFromCoreModel(coreModelObject.ExternalResources);
      }

      if (coreModelObject.Subordinates != null)
      {
        this.Subordinates.ConvertFromCoreModel(coreModelObject.Subordinates);
      }
    }
  }
}
