/*
 * Carries the inputs for creating a new job as a serializable contract and maps them to and from
 * the matching core model object. The constructor and the deserialization hook both create the
 * process identity, job initialization and two field collections, so the conversion methods can
 * call into them without null checks. Scalar ids and the case reference are copied directly, the
 * nested objects convert themselves, and the field collections are filled in place.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
  [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class DordalixScanCreateNewJobInputs : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobInputs>
  {
    /// <summary>
    /// Creates every nested member so a freshly built instance converts without null references;
    /// setting any of these four to null makes both conversion methods throw when they dereference
    /// it.
    /// </summary>
    public DordalixScanCreateNewJobInputs()
    {
      this.ProcessIdentity = new Processes.ProcessIdentity();
      this.JobInitialization = new Jobs.JobInitialization();
      this.DocumentFields = new RuntimeFieldCollection();
      this.FolderFields = new RuntimeFieldCollection();
    }

    /// <summary>
    /// DataContractSerializer does not run the constructor, so this hook recreates the nested
    /// members before reading; any of them absent from the message keeps its empty default instead
    /// of being null.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      this.ProcessIdentity = new Processes.ProcessIdentity();
      this.JobInitialization = new Jobs.JobInitialization();
      this.DocumentFields = new RuntimeFieldCollection();
      this.FolderFields = new RuntimeFieldCollection();
    }

    /// <summary>
    /// Data member order starts at 3 here and fixes the element sequence on the wire, so
    /// renumbering changes the contract.
    /// </summary>
    [DataMember(IsRequired = false, Name = "FolderTypeId", Order = 3)]
    public string FolderTypeId { get; set; }

    [DataMember(IsRequired = false, Name = "DocumentTypeId", Order = 4)]
    public string DocumentTypeId { get; set; }

    [DataMember(IsRequired = false, Name = "ClassificationGroupId", Order = 5)]
    public string ClassificationGroupId { get; set; }

    [DataMember(IsRequired = false, Name = "CaseReference", Order = 6)] 
    public string CaseReference { get; set; }

    /// <summary>
    /// Held as a short on the contract and cast to the core ProcessType enum during conversion; the
    /// cast does not check that the number matches a defined member.
    /// </summary>
    [DataMember(IsRequired = false, Name = "ProcessType", Order = 7)]
    public short ProcessType { get; set; }

    [DataMember(IsRequired = false, Name = "ProcessIdentity", Order = 8)]
    public Processes.ProcessIdentity ProcessIdentity { get; set; }

    [DataMember(IsRequired = false, Name = "JobInitialization", Order = 9)]
    public Jobs.JobInitialization JobInitialization { get; set; }

    [DataMember(IsRequired = false, Name = "DocumentFields", Order = 10)]
    public RuntimeFieldCollection DocumentFields { get; set; }

    [DataMember(IsRequired = false, Name = "FolderFields", Order = 11)]
    public RuntimeFieldCollection FolderFields { get; set; }

    #region ICoreModelConvertible<DordalixScanCreateNewJobInputs> Members

    /// <summary>
    /// Keeps elements unknown to this contract so they survive a deserialize-then-serialize round
    /// trip.
    /// </summary>
    public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// JobInitialization becomes the core ProcessInitialization, and the field collections are
    /// copied into the collections the new core object already exposes rather than being assigned.
    /// </summary>
    public DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobInputs ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobInputs returnValue = new DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobInputs()
      {
        CaseReference = this.CaseReference,
        ClassificationGroupId = this.ClassificationGroupId,
        DocumentTypeId = this.DocumentTypeId,
        FolderTypeId = this.FolderTypeId,
        ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel(),
        ProcessInitialization = this.JobInitialization.ConvertToCoreModel(),
        ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType
      };
      this.DocumentFields.ConvertCollectionToCoreModel(returnValue.DocumentFields);
      this.FolderFields.ConvertCollectionToCoreModel(returnValue.FolderFields);
      return returnValue;
    }

    /// <summary>
    /// Rejects a null source, then overwrites the scalars and converts the nested objects and
    /// collections into the instances this object already holds.
    /// </summary>
    public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DordalixScanCreateNewJobInputs coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      this.CaseReference = coreModelObject.CaseReference;
      this.ClassificationGroupId = coreModelObject.ClassificationGroupId;
      this.DocumentTypeId = coreModelObject.DocumentTypeId;
      this.FolderTypeId = coreModelObject.FolderTypeId;
      this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
      this.JobInitialization.ConvertFromCoreModel(coreModelObject.ProcessInitialization);
      this.ProcessType = (short)coreModelObject.ProcessType;
      this.DocumentFields.ConvertFromCoreModel(coreModelObject.DocumentFields);
      this.FolderFields.ConvertFromCoreModel(coreModelObject.FolderFields);
    }
    #endregion
  }
}
