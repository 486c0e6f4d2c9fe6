/*
 * Carries the options for a resource tree query: nested resource, role and subordinate filters, a
 * process, an optional supervisor and category, a managerial level, and a set of show flags.
 * ConvertToCoreModel copies the level and flags into a new core filter and converts each nested
 * object that is not null. ConvertFromCoreModel copies the level and flags back, then fills the
 * nested objects. The four objects the constructor creates are filled in place. Supervisor and
 * Category, which the constructor leaves null, are created on demand first.
 */
using DalsaTix.Core.Model.Audit;
namespace Agility.Sdk.Model.Resources
{
  using System.Runtime.Serialization;

  using Agility.Sdk.Model.Categories;
  using Agility.Sdk.Model.Processes;
  using Agility.Sdk.Model.Roles;

  using SdkModel = DalsaTix.Core.Model.Resources.ResourceTreeFilter;
  using Interfaces.CoreModelConversion;

  [DataContract(Name = "ResourceTreeFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class ResourceTreeFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceTreeFilter>
  {
    /// <summary>
    /// Supervisor and Category are not created here. They stay null until set or until
    /// ConvertFromCoreModel receives them from a core filter.
    /// </summary>
    public ResourceTreeFilter()
    {
      this.ResourceFilter = new ResourceFilter();
      this.RoleFilter = new RoleFilter();
      this.ProcessIdentity = new ProcessIdentity();
      this.SubordinateFilter = new SubordinateFilter();
    }

    ////Parameters

    [DataMember(Name = "ResourceFilter", Order = 1, IsRequired = false)]
    public ResourceFilter ResourceFilter { get; set; }

    [DataMember(Name = "RoleFilter", Order = 2, IsRequired = false)]
    public RoleFilter RoleFilter { get; set; }

    [DataMember(Name = "SubordinateFilter", Order = 3, IsRequired = false)]
    public SubordinateFilter SubordinateFilter { get; set; }

    /// <summary>
    /// The show flags are plain bools, so a message that omits one yields false after
    /// deserialization.
    /// </summary>
    [DataMember(Name = "ShowExternalResources", Order = 4, IsRequired = false)]
    public bool ShowExternalResources { get; set; }

    [DataMember(Name = "ShowGroupResources", Order = 5, IsRequired = false)]
    public bool ShowGroupResources { get; set; }

    [DataMember(Name = "ShowCategories", Order = 6, IsRequired = false)]
    public bool ShowCategories { get; set; }

    [DataMember(Name = "ShowRoles", Order = 7, IsRequired = false)]
    public bool ShowRoles { get; set; }

    [DataMember(Name = "ProcessIdentity", Order = 8, IsRequired = false)]
    public ProcessIdentity ProcessIdentity { get; set; }

    [DataMember(Name = "ShowSubordinatesOnly", Order = 9, IsRequired = false)]
    public bool ShowSubordinatesOnly { get; set; }

    [DataMember(Name = "ShowSupervisorsOnly", Order = 10, IsRequired = false)]
    public bool ShowSupervisorsOnly { get; set; }

    [DataMember(Name = "ShowResources", Order = 11, IsRequired = false)]
    public bool ShowResources { get; set; }

    /// <summary>
    /// Copied unchanged in both directions. A message without this element gives 0.
    /// </summary>
    [DataMember(Name = "ManagerialLevel", Order = 12, IsRequired = false)]
    public short ManagerialLevel { get; set; }

    /// <summary>
    /// A null Supervisor means no supervisor is set. Both conversion methods skip it in that case.
    /// </summary>
    [DataMember(Name = "Supervisor", Order = 13, IsRequired = false)]
    public ResourceIdentity Supervisor { get; set; }

    [DataMember(Name = "Category", Order = 14, IsRequired = false)]
    public CategoryIdentity Category { get; set; }

    [DataMember(Name = "ShowGroupSupervisorsOnly", Order = 15, IsRequired = false)]
    public bool ShowGroupSupervisorsOnly { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// The scalar fields are copied first and need no checks. Each nested object is converted only
    /// when it is non-null, so a null one leaves the core filter's member as the core constructor
    /// set it.
    /// </summary>
    public DalsaTix.Core.Model.Resources.ResourceTreeFilter ConvertToCoreModel()
    {
      var coreData = new DalsaTix.Core.Model.Resources.ResourceTreeFilter();
      coreData.ManagerialLevel = this.ManagerialLevel;
      coreData.ShowCategories = this.ShowCategories;
      coreData.ShowExternalResources = this.ShowExternalResources;
      coreData.ShowGroupResources = this.ShowGroupResources;
      coreData.ShowResources = this.ShowResources;
      coreData.ShowRoles = this.ShowRoles;
      coreData.ShowSubordinatesOnly = this.ShowSubordinatesOnly;
      coreData.ShowSupervisorsOnly = this.ShowSupervisorsOnly;
      coreData.ShowGroupSupervisorsOnly = this.ShowGroupSupervisorsOnly;
      // An example: a filter with Supervisor null and Category set gives a core filter whose
      // Category is converted and whose Supervisor is never assigned.
      if (this.Supervisor != null)
      {
        coreData.Supervisor = this.Supervisor.ConvertToCoreModel();
      }
      if (this.SubordinateFilter != null)
      {
        coreData.SubordinateFilter = this.SubordinateFilter.ConvertToCoreModel();
      }

      if (this.RoleFilter != null)
      {
        coreData.RoleFilter = this.RoleFilter.ConvertToCoreModel();
      }
      if (this.ResourceFilter != null)
      {
        coreData.ResourceFilter = this.ResourceFilter.ConvertToCoreModel();
      }
      if (this.ProcessIdentity != null)
      {
        coreData.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
      }
      if (this.Category != null)
      {
        coreData.Category = this.Category.ConvertToCoreModel();
      }
      return coreData;

    }

    /// <summary>
    /// The level and all nine flags are always overwritten from the core filter. A nested member is
    /// touched only when the core filter has it.
    /// </summary>
    public void ConvertFromCoreModel(SdkModel coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.ManagerialLevel = coreModelObject.ManagerialLevel;
      this.ShowCategories = coreModelObject.ShowCategories;
      this.ShowExternalResources = coreModelObject.ShowExternalResources;
      this.ShowGroupResources = coreModelObject.ShowGroupResources;
      this.ShowResources = coreModelObject.ShowResources;
      this.ShowRoles = coreModelObject.ShowRoles;
      this.ShowSubordinatesOnly = coreModelObject.ShowSubordinatesOnly;
      this.ShowSupervisorsOnly = coreModelObject.ShowSupervisorsOnly;
      this.ShowGroupSupervisorsOnly = coreModelObject.ShowGroupSupervisorsOnly;
      // Supervisor needs this guard because the constructor does not create it. Without the guard,
      // a freshly constructed filter would throw when the core filter carries a supervisor.
      if (coreModelObject.Supervisor != null)
      {
        if (this.Supervisor == null)
        {
          this.Supervisor = new ResourceIdentity();
        }
        this.Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
      }
      // These four members are filled in place without a null check on this side, so they must
      // still hold the instances the constructor created.
      if (coreModelObject.SubordinateFilter != null)
      {
        this.SubordinateFilter.ConvertFromCoreModel(coreModelObject.SubordinateFilter);
      }
      if (coreModelObject.RoleFilter != null)
      {
        this.RoleFilter.ConvertFromCoreModel(coreModelObject.RoleFilter);
      }
      if (coreModelObject.ResourceFilter != null)
      {
        this.ResourceFilter.ConvertFromCoreModel(coreModelObject.ResourceFilter);
      }
      if (coreModelObject.ProcessIdentity != null)
      {
        this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
      }
      // Handled like Supervisor: a CategoryIdentity is created when the core filter has a category
      // and this object has none yet.
      if (coreModelObject.Category != null)
      {
        if (this.Category == null)
        {
          this.Category = new CategoryIdentity();
        }
        this.Category.ConvertFromCoreModel(coreModelObject.Category);
      }
    }
  }
}
