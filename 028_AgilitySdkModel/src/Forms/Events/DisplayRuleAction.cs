/*
 * Maps a display-rule form action between the SDK data-contract model and the core model; it adds
 * a set of target controls and a display rule to the shared form-action data. Each property setter
 * raises OnPropertyChanged so that bound listeners see the new value. Conversion to core builds a
 * new core action and copies the shared members, the languages and the rule. Conversion from core
 * updates this instance's existing nested objects in place, so it depends on the non-null Rule
 * that the constructor creates. Controls is serialized, but neither conversion reads or writes it.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Events
{
    [DataContract(Name = "DisplayRuleAction", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DisplayRuleAction : FormAction, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        private ControlIdentityCollection controls;

        private DisplayRule rule;

        /// <summary>
        /// Rule starts as an empty instance so that ConvertFromCoreModel can fill it in place,
        /// while Controls starts null.
        /// </summary>
        public DisplayRuleAction()
        {
            this.Rule = new DisplayRule();
        }

        /// <summary>
        /// Controls and Rule share Order 1, and the data-contract serializer orders members of
        /// equal Order alphabetically, so Controls is written before Rule.
        /// </summary>
        [DataMember(Name = "Controls", Order = 1, IsRequired = false)]
        public ControlIdentityCollection Controls
        {
            get
            {
                return this.controls;
            }
            set
            {
                this.controls = value;
                // The notification passes the name as a string, so renaming the property means
                // updating this literal too.
                this.OnPropertyChanged("Controls");
            }
        }

        [DataMember(Name = "Rule", Order = 1, IsRequired = false)]
        public DisplayRule Rule
        {
            get
            {
                return this.rule;
            }
            set
            {
                this.rule = value;
                this.OnPropertyChanged("Rule");
            }
        }

        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Events.DisplayRuleAction coreModelObject = new DalsaTix.Core.Model.Forms.Events.DisplayRuleAction();
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.Method = this.Method.ConvertToCoreModel();
            coreModelObject.Description = this.Description;
            coreModelObject.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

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

            // When Rule is null, the core object's Rule keeps whatever the core constructor gave
            // it.
            if (this.Rule != null)
            {
                var coreRule = this.Rule.ConvertToCoreModel();

                if (coreModelObject.Rule == null)
                {
                    coreModelObject.Rule = new DalsaTix.Core.Model.Forms.DisplayRule();
                }

                // The core action receives the object produced by this rule's own conversion.
                coreModelObject.Rule = coreRule;
            }

            return coreModelObject;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Every member below is read through this downcast reference.
            var displayRuleAction = coreModelObject as DalsaTix.Core.Model.Forms.Events.DisplayRuleAction;

            this.Description = displayRuleAction.Description;
            this.Languages.ConvertFromCoreModel(displayRuleAction.Languages);
            this.Identity.ConvertFromCoreModel(displayRuleAction.Identity);
            this.Method.ConvertFromCoreModel(displayRuleAction.Method);
            this.ExcludeFromVariablesDeployedForm = displayRuleAction.ExcludeFromVariablesDeployedForm;
            // Rule must be non-null here; the constructor ensures that unless a caller has since
            // set it to null.
            this.Rule.ConvertFromCoreModel(displayRuleAction.Rule);
        }
    }
}
