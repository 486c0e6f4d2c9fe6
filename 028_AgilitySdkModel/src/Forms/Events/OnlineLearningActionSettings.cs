/*
 * Holds the online-learning options of a capture-client action: a numeric mode and an optional
 * document reference. It converts them to and from the core settings type.
 */
namespace Agility.Sdk.Model.Forms.Events;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Forms.Controls;

[DataContract(Name = "OnlineLearningActionSettings", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class OnlineLearningActionSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.OnlineLearningActionSettings> 
{
    public OnlineLearningActionSettings()
    {
    }

    /// <summary>
    /// The mode is stored as a short and cast to and from the core OnlineLearningModeType enum
    /// during conversion.
    /// </summary>
    [DataMember(Name = "OnlineLearningModeType", IsRequired = false, EmitDefaultValue = true, Order = 0)]
    public short OnlineLearningModeType { get; set; }

    /// <summary>
    /// EmitDefaultValue = true writes the member even when it is null, so the serialized form
    /// always has both fields.
    /// </summary>
    [DataMember(Name = "DocumentId",  IsRequired = false, EmitDefaultValue = true, Order = 1)]
    public MappedItem DocumentId { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    public DalsaTix.Core.Model.Forms.Events.OnlineLearningActionSettings ConvertToCoreModel()
    {
        var core = new DalsaTix.Core.Model.Forms.Events.OnlineLearningActionSettings();

        // A null DocumentId leaves the core DocumentId unset.
        if (this.DocumentId != null)
        {
            core.DocumentId = this.DocumentId.ConvertToCoreModel();
        }
        
        core.OnlineLearningModeType = (OnlineLearningModeType)this.OnlineLearningModeType;

        return core;
    }

    public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.OnlineLearningActionSettings coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        // When the core object has no DocumentId, the existing value is kept rather than cleared.
        if (coreModelObject.DocumentId != null)
        {
            this.DocumentId = new MappedItem();
            this.DocumentId.ConvertFromCoreModel(coreModelObject.DocumentId);
        }

        this.OnlineLearningModeType = (short)coreModelObject.OnlineLearningModeType;
    }
}
