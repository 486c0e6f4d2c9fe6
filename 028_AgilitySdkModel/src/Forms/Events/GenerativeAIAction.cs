/*
 * Converts a generative-AI form action, which adds no members of its own, by passing both
 * directions to the FormAction base conversions.
 */
namespace Agility.Sdk.Model.Forms.Events;

using System.ComponentModel;
using System.Runtime.Serialization;
using CoreModels = DalsaTix.Core.Model;
using CoreCollections = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Forms.Events;

[DataContract(Name = "GenerativeAIAction", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class GenerativeAIAction : FormAction, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModels.Forms.Events.FormAction>
{
    public GenerativeAIAction() : base()
    {
    }

    public override CoreModels.Forms.Events.FormAction ConvertToCoreModel()
    {
        CoreModels.Forms.Events.GenerativeAIAction generativeAIAction = new CoreModels.Forms.Events.GenerativeAIAction();
        // The base overload receives the concrete core object and returns a core FormAction, which
        // is cast back to GenerativeAIAction here.
        generativeAIAction = (CoreModels.Forms.Events.GenerativeAIAction)(base.ConvertToCoreModel(generativeAIAction));
        return generativeAIAction;
    }

    public override void ConvertFromCoreModel(CoreModels.Forms.Events.FormAction coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        // All copying of the shared members is done by the base method.
        base.ConvertFromCoreModel(coreModelObject);
    }
}
