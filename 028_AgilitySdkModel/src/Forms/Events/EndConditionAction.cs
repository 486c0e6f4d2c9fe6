/*
 * Converts an end-condition form action between the SDK data contract and its core-model
 * counterpart, in both directions. ConvertToCoreModel builds a new core object from the shared
 * action fields, then copies languages and firing conditions one item at a time.
 * ConvertFromCoreModel overwrites this instance from a core object and rebuilds the firing
 * conditions as new SDK Condition objects.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "EndConditionAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EndConditionAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        /// <summary>
        /// Identity and Method are converted without a null check, so both must be set before
        /// calling. Each call returns a new core EndConditionAction, typed as the base FormAction.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.EndConditionAction endConditionActionCoreModel = new DalsaTix.Core.Model.Forms.Events.EndConditionAction();
            endConditionActionCoreModel.Identity = this.Identity.ConvertToCoreModel();
            endConditionActionCoreModel.Method = this.Method.ConvertToCoreModel();
            endConditionActionCoreModel.Description = this.Description;
            endConditionActionCoreModel.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            if (this.Languages != null)
            {
                // The cast requires the converted collection to derive from List<EventLanguage>;
                // any other type throws InvalidCastException.
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage model in (List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)this.Languages.ConvertToCoreModel())
                {
                    // The target collection is created only when the first item arrives. An empty
                    // SDK collection therefore leaves core Languages as the new core object had
                    // it, instead of assigning an empty collection.
                    if (endConditionActionCoreModel.Languages == null)
                    {
                        endConditionActionCoreModel.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    ((List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)endConditionActionCoreModel.Languages).Add(model);
                }
            }

            // This works like the language loop: with two SDK conditions, the ConditionCollection
            // is created once and both converted items are appended.
            if (FiringCondition != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Condition model in (List<DalsaTix.Core.Model.Forms.Condition>)this.FiringCondition.ConvertToCoreModel())
                {
                    if (endConditionActionCoreModel.FiringCondition == null)
                    {
                        endConditionActionCoreModel.FiringCondition = new DalsaTix.Core.Model.Forms.ConditionCollection();
                    }
                    ((List<DalsaTix.Core.Model.Forms.Condition>)endConditionActionCoreModel.FiringCondition).Add(model);
                }
            }

            return endConditionActionCoreModel;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {            
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast yields null for any other core FormAction subtype, and the next lines
            // dereference it, so callers must pass a core EndConditionAction.
            DalsaTix.Core.Model.Forms.Events.EndConditionAction endCondtion = coreModelObject as DalsaTix.Core.Model.Forms.Events.EndConditionAction;
            this.Languages.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Events.EventLanguage>)endCondtion.Languages);
            this.Description = endCondtion.Description;
            this.Identity.ConvertFromCoreModel(endCondtion.Identity);
            this.Method.ConvertFromCoreModel(endCondtion.Method);
            this.ExcludeFromVariablesDeployedForm = endCondtion.ExcludeFromVariablesDeployedForm;
            // Replacing the collection discards any conditions already held. The result is a
            // non-null list that mirrors the core object and is empty when the core side has no
            // conditions.
            this.FiringCondition = new ConditionCollection();

            if (endCondtion.FiringCondition != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Condition condition in (List<DalsaTix.Core.Model.Forms.Condition>)endCondtion.FiringCondition)
                {
                    Condition conditionModel = new Condition();
                    conditionModel.ConvertFromCoreModel(condition);
                    this.FiringCondition.Add(conditionModel);                
                }
            }         
        }
    }
}
