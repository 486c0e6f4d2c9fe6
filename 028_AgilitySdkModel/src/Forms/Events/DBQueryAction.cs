/*
 * Maps a database-query form action between the SDK data-contract model and the DalsaTix core
 * model, in both directions. ConvertToCoreModel builds a new core object, copies identity, method,
 * description and the exclusion flag, then copies languages and firing conditions item by item.
 * ConvertFromCoreModel goes the other way and fills this existing instance, handing nested parts
 * to their own ConvertFromCoreModel methods. The class declares no fields of its own, so all of
 * its state lives in the FormAction base.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "DBQueryAction", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DBQueryAction : FormAction, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        public DBQueryAction() : base() { }

        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.DBQueryAction coreModelObject = new DalsaTix.Core.Model.Forms.Events.DBQueryAction();
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.Method = this.Method.ConvertToCoreModel();
            coreModelObject.Description = this.Description;
            coreModelObject.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

            // The core Languages collection is created only once the first converted item arrives,
            // so an empty SDK collection leaves core Languages as the core constructor set it.
            if (this.Languages != null)
            {
                foreach (var coreEvent in this.Languages.ConvertToCoreModel())
                {
                    if (coreModelObject.Languages == null)
                    {
                        coreModelObject.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
                    }

                    coreModelObject.Languages.Add(coreEvent);
                }
            }

            if (this.FiringCondition != null)
            {
                // Conditions are appended into the core object's existing FiringCondition
                // collection rather than assigning a new one.
                foreach (var coreCondition in this.FiringCondition.ConvertToCoreModel())
                {
                    coreModelObject.FiringCondition.Add(coreCondition);
                }
            }

            return coreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Languages and Identity are read through this downcast reference, while the remaining
            // members come through the base-typed parameter.
            var dbQueryAction = coreModelObject as DalsaTix.Core.Model.Forms.Events.DBQueryAction;

            this.Languages.ConvertFromCoreModel(dbQueryAction.Languages);
            this.Identity.ConvertFromCoreModel(dbQueryAction.Identity);
            this.Description = coreModelObject.Description;
            this.ExcludeFromVariablesDeployedForm = coreModelObject.ExcludeFromVariablesDeployedForm;

            // Firing conditions are updated in place only when this instance already holds a
            // collection; otherwise the core conditions are not copied.
            if (this.FiringCondition != null)
            {
                this.FiringCondition.ConvertFromCoreModel(coreModelObject.FiringCondition);
            }

            this.Method.ConvertFromCoreModel(coreModelObject.Method);
        }
    }
}
