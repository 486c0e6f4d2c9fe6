/*
 * Converts a custom-service form action between the SDK and core models. It copies identity,
 * method, description, the ExcludeFromVariablesDeployedForm flag and languages, and has no members
 * of its own beyond those of FormAction.
 */
namespace Agility.Sdk.Model.Forms.Events;

using System.Collections.Generic;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using CoreModels = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Forms.Events;

[DataContract(Name = "CustomServiceAction", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class CustomServiceAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<CoreModels.Forms.Events.FormAction>
{
    public CustomServiceAction() : base()
    {
    }

    public override CoreModels.Forms.Events.FormAction ConvertToCoreModel()
    {
        // Identity and Method are converted without null checks, so both must be set before
        // calling.
        var core = new CoreModels.Forms.Events.CustomServiceAction();
        ((CoreModels.Forms.Events.FormAction)core).Identity = this.Identity.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Method = this.Method.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Description = this.Description;
        ((CoreModels.Forms.Events.FormAction)core).ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

        // The core Languages collection appears only when the first language is added, so an empty
        // SDK list leaves the core value as it was constructed.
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

    /// <summary>
    /// Reads only the core FormAction base members, so it accepts any core action type. Method,
    /// Identity and Languages are filled in place and must already exist.
    /// </summary>
    public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        this.Method.ConvertFromCoreModel(coreModelObject.Method);
        this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
        this.Description = coreModelObject.Description;
        this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;
        this.Languages.ConvertFromCoreModel(coreModelObject.Languages);
    }
}
