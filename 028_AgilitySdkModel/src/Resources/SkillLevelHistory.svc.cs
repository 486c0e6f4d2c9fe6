/*
 * Represents one skill level audit entry: the resource, who modified it, the process, when it
 * changed, and a comment, with a collection contract for lists of entries. Converting to the core
 * model builds a new core entry and converts each non-null nested identity. Converting from it
 * creates a fresh SDK identity for each nested object the core entry carries, so earlier values in
 * this object are not merged.
 */
using DalsaTix.Core.Model.Audit;
namespace Agility.Sdk.Model.Resources
{
	using System;
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Sdk.Model.Processes;

	using Core = DalsaTix.Core;

  /// <summary>
  /// Only the collection contract name and namespace are declared here. Element handling is
  /// whatever BaseCollection provides for the SDK and core entry types.
  /// </summary>
  [CollectionDataContract(Name = "SkillLevelHistoryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SkillLevelHistoryCollection : BaseCollection<SkillLevelHistory, DalsaTix.Core.Model.Audit.SkillLevelHistory>
  {  
    
  }

  /// <summary>
  /// The members below use DataMember without Name or Order, so each element takes the property
  /// name and the serializer orders the elements alphabetically.
  /// </summary>
  [DataContract(Name = "SkillLevelHistory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class SkillLevelHistory : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Audit.SkillLevelHistory>
  {
    
    /// <summary>
    /// The constructor creates the three identities, but deserialization does not run it, so they
    /// can be null after a message arrives.
    /// </summary>
    public SkillLevelHistory()
	  {
      this.Identity = new ResourceIdentity();
      this.LastModifiedBy = new ResourceIdentity();
      this.Process = new ProcessIdentity();

    }

    [DataMember()]
    public ResourceIdentity Identity { get; set; }

    [DataMember()]
    public ResourceIdentity LastModifiedBy { get; set; }

    [DataMember()]
    public ProcessIdentity Process { get; set; }

    /// <summary>
    /// A message that omits DateModified leaves it at DateTime.MinValue. The value is copied
    /// unchanged in both directions.
    /// </summary>
    [DataMember()]
    public DateTime DateModified { get; set; }
    
    [DataMember()]
    public string Comment { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }
  
    /// <summary>
    /// The nested identities are converted only when non-null, so a null one leaves the core
    /// entry's member as its constructor set it. Comment and DateModified are always copied.
    /// </summary>
    public DalsaTix.Core.Model.Audit.SkillLevelHistory ConvertToCoreModel()
    {
      var convertedObject = new DalsaTix.Core.Model.Audit.SkillLevelHistory();

      //Nested Complex Objects
      if (this.Identity != null)
      {
        convertedObject.Identity = new DalsaTix.Core.Model.Resources.ResourceIdentity();
        convertedObject.Identity = this.Identity.ConvertToCoreModel();
      }
      if (this.LastModifiedBy != null)
      {
        convertedObject.LastModifiedBy = new DalsaTix.Core.Model.Resources.ResourceIdentity();
        convertedObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
      }
      if (this.Process != null)
      {
        convertedObject.Process = new DalsaTix.Core.Model.Processes.ProcessIdentity();
        convertedObject.Process = this.Process.ConvertToCoreModel();
      }

      //Simple Data Types
      convertedObject.DateModified = this.DateModified;
      convertedObject.Comment = this.Comment;

      return convertedObject;
    }

    /// <summary>
    /// Each nested identity present on the core entry replaces the current one with a new instance.
    /// One that is null on the core entry keeps this object's current value.
    /// </summary>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Audit.SkillLevelHistory coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
      
			//Nested Complex Objects
      if (coreModelObject.Identity != null)
      {
        this.Identity = new ResourceIdentity();
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
      }
      if (coreModelObject.LastModifiedBy != null)
      {
        this.LastModifiedBy = new ResourceIdentity();
        this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
      }
      if (coreModelObject.Process != null)
      {
        this.Process = new ProcessIdentity();
        this.Process.ConvertFromCoreModel(coreModelObject.Process);
      }
      this.DateModified = coreModelObject.DateModified;
      this.Comment = coreModelObject.Comment;
		}
  }
}
