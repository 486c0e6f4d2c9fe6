using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.SharePoint
{
  /// <summary>
  /// Represent a SharePoint retention label.
  /// </summary>
  [DataContract(Name = "RetentionLabel", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class RetentionLabel : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RetentionLabel>
  {
    /// <summary>
    /// Gets or sets the id.
    /// </summary>
    /// <value>
    /// The retention label's id.
    /// </value>
    [DataMember(Name = "Id", Order = 0, IsRequired = false)]
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The retention label's name.
    /// </value>
    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>
    /// The retention label's description.
    /// </value>
    [DataMember(Name = "Description", Order = 2, IsRequired = false)]
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the extension data.
    /// </summary>
    /// <value>The extension data.</value>
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Converts the current SDK model to its respective Core model.
    /// </summary>
    /// <returns>The Core Model which represents the current SDK model.</returns>
    public DalsaTix.Core.Model.Integration.RetentionLabel ConvertToCoreModel()
    {
      // A flat copy of three strings; nulls pass through unchanged.
      return new DalsaTix.Core.Model.Integration.RetentionLabel
        {
          Id = Id,
          Name = Name,
          Description = Description
        };
    }

    /// <summary>
    /// Converts the specified Core model to the respective SDK model.
    /// </summary>
    /// <param name="coreModelObject">The core model object.</param>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RetentionLabel coreModelObject)
    {
      // A null source is rejected before any field is read.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      Id = coreModelObject.Id;
      Name = coreModelObject.Name;
      Description = coreModelObject.Description;
    }
  }
}
