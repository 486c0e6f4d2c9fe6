/*
 * Converts an else-branch form action between the SDK and core models. It copies the shared
 * FormAction members, including method and the ExcludeFromVariablesDeployedForm flag, plus its
 * firing conditions. Both directions convert the conditions one at a time.
 */
namespace Agility.Sdk.Model.Forms.Events;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using CoreCollections = DalsaTix.Core.Model;
using CoreModels = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Forms.Events;

[DataContract(Name = "ElseConditionAction", Namespace= "http://www.vendor.example/agility/services/sdk")]
public class ElseConditionAction : FormAction, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreModels.Forms.Events.FormAction>
{
    public ElseConditionAction() : base()
    {
    }

    public override CoreModels.Forms.Events.FormAction ConvertToCoreModel()
    {
        var core = new CoreModels.Forms.Events.ElseConditionAction();
        ((CoreModels.Forms.Events.FormAction)core).Identity = this.Identity.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Method = this.Method.ConvertToCoreModel();
        ((CoreModels.Forms.Events.FormAction)core).Description = this.Description;
        ((CoreModels.Forms.Events.FormAction)core).ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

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

        // As with languages, the core FiringCondition collection is created only on the first
        // condition. A null or empty SDK FiringCondition therefore leaves the core value as it was
        // constructed.
        if (FiringCondition != null)
        {
            // For example, two SDK conditions produce two core Condition objects, each added in
            // turn to a single new core ConditionCollection.
            foreach (CoreModels.Forms.Condition condition in FiringCondition.ConvertToCoreModel())
            {
                if (((CoreModels.Forms.Events.FormAction)core).FiringCondition == null)
                {
                    ((CoreModels.Forms.Events.FormAction)core).FiringCondition = new CoreCollections.Forms.ConditionCollection();
                }

                ((CoreModels.Forms.Events.FormAction)core).FiringCondition.Add(condition);
            }
        }

        return core;
    }

    public override void ConvertFromCoreModel(CoreModels.Forms.Events.FormAction coreModelObject)
    {
        Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

        // Languages, Identity and Method are filled in place, so all three must already be set on
        // this instance.
        var coreModel = (coreModelObject as CoreModels.Forms.Events.ElseConditionAction);
        Languages.ConvertFromCoreModel(coreModel.Languages);
        Description = coreModel.Description;
        Identity.ConvertFromCoreModel(coreModel.Identity);
        Method.ConvertFromCoreModel(coreModel.Method);
        ExcludeFromVariablesDeployedForm = coreModel.ExcludeFromVariablesDeployedForm;

        // FiringCondition is always replaced, so earlier SDK conditions are discarded. When the
        // core action has no conditions, the result is an empty collection rather than null.
        FiringCondition = new ConditionCollection();
        if (coreModel.FiringCondition != null)
        {
            foreach (var coreModelFiringCondition in coreModel.FiringCondition)
            {
                // Each core condition gets its own new SDK Condition; nothing is reused from the
                // previous collection.
                var sdkCondition = new Condition();
                sdkCondition.ConvertFromCoreModel(coreModelFiringCondition);
                FiringCondition.Add(sdkCondition);
            }
        }
    }
}
