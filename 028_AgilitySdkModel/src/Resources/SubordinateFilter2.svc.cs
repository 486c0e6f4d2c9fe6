/*
 * Extends the subordinate filter with a managerial level and a category, together with flags that
 * switch each of them on. The conversion methods are declared with new, so they hide the base
 * methods. A call through a SubordinateFilter-typed reference runs the base version. A call
 * through this type or through the re-implemented ICoreModelConvertible interface runs these
 * versions. Both directions copy the base flags directly alongside the new members.
 */
using Agility.Sdk.Model.Server;
using DalsaTix.Core.Model.Audit;
using DomainModelConvertible = DalsaTix.Core.Model;
using DomainModel = DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Resources
{
  /// <summary>
  /// These attributes let XmlSerializer and DataContractSerializer handle a ResourceFilter where
  /// this contract's declared types allow it.
  /// </summary>
  [XmlInclude(typeof(ResourceFilter))]
  [KnownType(typeof(ResourceFilter))]
  [DataContract(Name = "SubordinateFilter2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SubordinateFilter2 : SubordinateFilter, IExtensibleDataObject, ICoreModelConvertible<DomainModel.SubordinateFilter>
  {
    public SubordinateFilter2()
    {
    }

    /// <summary>
    /// The Order values here count only within this class. DataContractSerializer writes the base
    /// class members before these.
    /// </summary>
    [DataMember(Name = "UseManagerialLevel", Order = 1, IsRequired = false)]
    public bool UseManagerialLevel { get; set; }

    [DataMember(Name = "ManagerialLevel", Order = 2, IsRequired = false)]
    public short ManagerialLevel { get; set; }

    [DataMember(Name = "UseCategory", Order = 3, IsRequired = false)]
    public bool UseCategory { get; set; }

    /// <summary>
    /// The empty constructor does not create this member, so it stays null until it is set or
    /// filled from a core filter.
    /// </summary>
    [DataMember(Name = "CategoryIdentity", Order = 4, IsRequired = false)]
    public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

    /// <summary>
    /// Builds the core filter from the inherited flags plus the new members. The category is
    /// converted only when present, so a null CategoryIdentity leaves the core filter's category
    /// unset.
    /// </summary>
    public new  DomainModel.SubordinateFilter ConvertToCoreModel()
    {
      var convertedObject = new DomainModel.SubordinateFilter();
      convertedObject.IncludeUser = this.IncludeUser;
      convertedObject.GetIndirectSubordinates = this.GetIndirectSubordinates;
      convertedObject.UseGroupSubordinates = this.UseGroupSubordinates;
      convertedObject.UseManualWorkAllocationExclusion = this.UseManualWorkAllocationExclusion;
      convertedObject.ManagerialLevel = this.ManagerialLevel;
      convertedObject.UseCategory = this.UseCategory;
      convertedObject.UseManagerialLevel = this.UseManagerialLevel;
      if (this.CategoryIdentity != null)
      {
        convertedObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
      }
      return convertedObject;
    }

    /// <summary>
    /// The inherited flags are assigned here directly rather than through the base method, so any
    /// base-level logic in that method does not run. For example, a core filter with UseCategory
    /// true and a category gives this object a new CategoryIdentity filled from it.
    /// </summary>
    public new  void ConvertFromCoreModel(DomainModel.SubordinateFilter coreModelObject)
    {
      Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      this.IncludeUser = coreModelObject.IncludeUser;
      this.GetIndirectSubordinates = coreModelObject.GetIndirectSubordinates;
      this.UseGroupSubordinates = coreModelObject.UseGroupSubordinates;
      this.UseManualWorkAllocationExclusion = coreModelObject.UseManualWorkAllocationExclusion;
      this.UseManagerialLevel = coreModelObject.UseManagerialLevel;
      this.UseCategory = coreModelObject.UseCategory;
      this.ManagerialLevel = coreModelObject.ManagerialLevel;
      // CategoryIdentity is created here when it is null and the core model has a category.
      if (this.CategoryIdentity == null && coreModelObject.CategoryIdentity != null)
      {
        this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
      }
      if (this.CategoryIdentity != null)
      {
        this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
      }
   
    }
  }
}
