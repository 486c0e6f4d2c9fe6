/*
 * Describes a container of runtime fields, with its ids, name, type XML, validity and review flags
 * and an error description, as a serializable contract that converts to and from the core
 * container model. Nothing creates the Fields collection in advance, so both directions check it
 * for null before delegating to the collection's own conversion. The remaining data members are
 * copied one to one.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class RuntimeFieldContainer : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeFieldContainer>
  {
    /// <summary>
    /// Leaves Fields null; it also stays null after deserialization when the message has no Fields
    /// element.
    /// </summary>
    public RuntimeFieldContainer() { }
    #region Properties

    /// <summary>
    /// Order begins at 0 in this contract, placing ErrorDescription first on the wire.
    /// </summary>
    [DataMember(IsRequired = false, Name = "ErrorDescription", Order = 0)]
    public string ErrorDescription { get; set; }

    [DataMember(IsRequired = false, Name = "Id", Order = 1)] 
    public string Id { get; set; }

    [DataMember(IsRequired = false, Name = "Name", Order = 2)] 
    public string Name { get; set; }

    [DataMember(IsRequired = false, Name = "ParentId", Order = 3)] 
    public string ParentId { get; set; }

    [DataMember(IsRequired = false, Name = "ReviewForceValid", Order = 4)] 
    public bool ReviewForceValid { get; set; }

    [DataMember(IsRequired = false, Name = "ReviewValid", Order = 5)] 
    public bool ReviewValid { get; set; }

    [DataMember(IsRequired = false, Name = "TypeXml", Order = 6)] 
    public string TypeXml { get; set; }

    [DataMember(IsRequired = false, Name = "Valid", Order = 7)] 
    public bool Valid { get; set; }

    [DataMember(IsRequired = false, Name = "Verified", Order = 8)] 
    public bool Verified { get; set; }

    [DataMember(IsRequired = false, Name = "Fields", Order = 9)]
    public RuntimeFieldDataCollection Fields { get; set; }

    #endregion Properties

    #region ICoreModelConvertible<RuntimeFieldContainer> Members

    /// <summary>
    /// Retains elements this contract does not know so they are written back out when the object is
    /// serialized again.
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    public DalsaTix.Core.Model.Capture.RuntimeFieldContainer ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Capture.RuntimeFieldContainer returnValue = new DalsaTix.Core.Model.Capture.RuntimeFieldContainer();
      returnValue.ErrorDescription = this.ErrorDescription;
      // Skipped when Fields is null, so the core container's Fields is left as it was created.
      if (this.Fields != null)
      {
        this.Fields.ConvertCollectionToCoreModel(returnValue.Fields);
      }
      returnValue.Id = this.Id;
      returnValue.Name = this.Name;
      returnValue.ParentId = this.ParentId;
      returnValue.ReviewForceValid = this.ReviewForceValid;
      returnValue.ReviewValid = this.ReviewValid;
      returnValue.TypeXml = this.TypeXml;
      returnValue.Valid = this.Valid;
      returnValue.Verified = this.Verified;
      return returnValue;
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeFieldContainer coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.ErrorDescription = coreModelObject.ErrorDescription;

      // Any non-null core collection, even an empty one, replaces Fields with a new collection; a
      // null one leaves the current Fields, possibly from an earlier conversion, in place.
      if (coreModelObject.Fields != null)
      {
        this.Fields = new RuntimeFieldDataCollection();
        this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
      }

      this.Id = coreModelObject.Id;
      this.Name = coreModelObject.Name;
      this.ParentId = coreModelObject.ParentId;
      this.ReviewForceValid = coreModelObject.ReviewForceValid;
      this.ReviewValid = coreModelObject.ReviewValid;
      this.TypeXml = coreModelObject.TypeXml;
      this.Valid = coreModelObject.Valid;
      this.Verified = coreModelObject.Verified;
    }
    #endregion ICoreModelConvertible<RuntimeFieldContainer>Members

  }
}
