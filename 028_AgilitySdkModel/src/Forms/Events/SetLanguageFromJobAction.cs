/*
 * Converts a set-language-from-job form action, which has only the shared action fields, between
 * the SDK data contract and the core model. ConvertToCoreModel builds a new core
 * SetLanguageFromJobAction and copies languages one item at a time. ConvertFromCoreModel fills
 * this instance from any core FormAction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "SetLanguageFromJobAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SetLanguageFromJobAction : FormAction, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        /// <summary>
        /// Identity and Method are dereferenced directly, so both must be non-null before
        /// conversion.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.SetLanguageFromJobAction setLanguageFromJobActionCoreModel;

            setLanguageFromJobActionCoreModel = new DalsaTix.Core.Model.Forms.Events.SetLanguageFromJobAction();
            setLanguageFromJobActionCoreModel.Identity = this.Identity.ConvertToCoreModel();
            setLanguageFromJobActionCoreModel.Method = this.Method.ConvertToCoreModel();
            setLanguageFromJobActionCoreModel.Description = this.Description;
            setLanguageFromJobActionCoreModel.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            if (this.Languages != null)
            {
                // The cast requires the converted result to derive from List<EventLanguage>; any
                // other type throws InvalidCastException.
                foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage model in (List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)this.Languages.ConvertToCoreModel())
                {
                    // Core Languages is created lazily on the first item, so an empty SDK list
                    // leaves the core value as the new object had it.
                    if (setLanguageFromJobActionCoreModel.Languages == null)
                    {
                        setLanguageFromJobActionCoreModel.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }
                    ((List<DalsaTix.Core.Model.Forms.Events.EventLanguage>)setLanguageFromJobActionCoreModel.Languages).Add(model);
                }
            }
            return setLanguageFromJobActionCoreModel;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            // All values are read through the base core FormAction type, so no subtype cast is
            // made and any core action is accepted.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Method.ConvertFromCoreModel(coreModelObject.Method);
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Description = coreModelObject.Description;
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;
            // The core Languages is cast to BaseCollection<EventLanguage> and handed to the
            // existing SDK collection, which must therefore be non-null.
            this.Languages.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Events.EventLanguage>)coreModelObject.Languages);                   
        }
    }
}
