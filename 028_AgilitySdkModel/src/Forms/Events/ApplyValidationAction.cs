/*
 * Converts a validation-applying form action between the SDK and core models. Only the shared
 * FormAction members are carried: identity, description and languages.
 */
namespace Agility.Sdk.Model.Forms.Events;

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModels = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms.Events;

[DataContract(Name = "ApplyValidationAction", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class ApplyValidationAction : FormAction, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModels.Forms.Events.FormAction>
{
    public ApplyValidationAction() : base()
    {
    }

    public override CoreModels.Forms.Events.FormAction ConvertToCoreModel()
    {
        // The concrete core ApplyValidationAction is created so that the result keeps its type
        // when returned as a core FormAction.
        var core = new CoreModels.Forms.Events.ApplyValidationAction();
        ((CoreModels.Forms.Events.FormAction)core).Identity = this.Identity.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Description = this.Description;

        // The core Languages collection is created only when the first language is added. A null
        // or empty SDK Languages therefore leaves the core action's Languages at the value the
        // core constructor gave it.
        if (Languages != null)
        {
            var eventLanguagesAssociatedWithAction = Languages.ConvertToCoreModel();
            foreach (var eventLanguage in eventLanguagesAssociatedWithAction)
            {
                if (((CoreModels.Forms.Events.FormAction)core).Languages == null)
                {
                    ((CoreModels.Forms.Events.FormAction)core).Languages = new CoreCollections.Forms.Events.EventLanguageCollection();
                }

                ((CoreModels.Forms.Events.FormAction)core).Languages.Add(eventLanguage);
            }
        }

        return core;
    }

    public override void ConvertFromCoreModel(CoreModels.Forms.Events.FormAction coreModelObject)
    {

        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        // Identity and Languages are filled in place, so both must already exist on this instance.
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
        this.Description = coreModelObject.Description;
        this.Languages.ConvertFromCoreModel(coreModelObject.Languages);
    }
}
