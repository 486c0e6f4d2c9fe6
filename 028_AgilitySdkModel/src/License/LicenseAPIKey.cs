/*
 * Carries an API key's identifier, name and value across the data-contract boundary and maps them
 * onto the matching core licensing type. ConvertToCoreModel builds a new core object from the
 * three strings, and ConvertFromCoreModel overwrites them from an existing one after a not-null
 * check. The two methods share no state beyond these three properties and can be called in either
 * order.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.License
{
  /// <summary>
  /// SDK class to handle API Keys.
  /// </summary>
  [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk")]
  public class LicenseAPIKey : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseAPIKey>
  {
    #region Ctor
    /// <summary>
    /// Ctor
    /// </summary>
    public LicenseAPIKey()
    {
    }
    #endregion

    #region Properties

    /// <summary>
    /// Orders 0 to 2 put Id, Name and Value on the wire in that sequence. Because IsRequired is
    /// false, a message missing an element still deserializes and leaves that property null.
    /// </summary>
    [DataMember(Name = "Id", Order = 0, IsRequired = false)]
    public string Id { get; set; }

    [DataMember(Name = "Name", Order = 1, IsRequired = false)]
    public string Name { get; set; }

    [DataMember(Name = "Value", Order = 2, IsRequired = false)]
    public string Value { get; set; }

    #endregion

    #region ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseAPIKey> Members

    /// <summary>
    /// 
    ///   ExtensionDataObject, create uml
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// Only the three named properties reach the core object; ExtensionData, which holds members
    /// the serializer didn't recognise, stays on this instance.
    /// </summary>
    public virtual DalsaTix.Core.Model.Licensing.LicenseAPIKey ConvertToCoreModel()
    {
      return new DalsaTix.Core.Model.Licensing.LicenseAPIKey()
             {
               Id = Id,
               Name = Name,
               Value = Value
             };
    }

    public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseAPIKey coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      Id = coreModelObject.Id;
      Name = coreModelObject.Name;
      Value = coreModelObject.Value;
    }

    #endregion
  }
}
