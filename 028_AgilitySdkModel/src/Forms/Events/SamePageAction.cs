/*
 * Converts a same-page form action between its SDK form and the core model form, in both
 * directions. Going to core, it copies the shared action fields and languages. It then rewrites
 * every parameter whose Subfield holds an expression rule as JSON. Going back, it copies the
 * fields into the existing members and rewrites those rule strings the other way, so each side
 * only ever holds JSON in its own rule shape.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Agility.Common.Validation;
    using Rules;
    using DotNet;
    using Variables;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// A named collection of action functionality to be executed as a sequential set of actions.
    /// </summary>
    [DataContract(Name = "SamePageAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SamePageAction : FormAction, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SamePageAction"/> class.
        /// </summary>
        public SamePageAction()
            : base()
        {
        }        

        /// <summary>
        /// Performs a conversion to the CoreModel object type.
        /// </summary>
        /// <returns>A CoreModel representation of this object.</returns>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
             // The core object is built as the core SamePageAction subclass and returned through
             // its FormAction base type.
             DalsaTix.Core.Model.Forms.Events.SamePageAction coreObject = new DalsaTix.Core.Model.Forms.Events.SamePageAction();

			// Base Class Properties
			coreObject.Identity = this.Identity.ConvertToCoreModel();
			coreObject.Method = this.Method.ConvertToCoreModel();
			coreObject.Description = this.Description;
			coreObject.ExcludeFromVariablesDeployedForm = this.ExcludeFromVariablesDeployedForm;

			// Languages are added one by one, and the core collection is created only when it is
			// still null and at least one language arrives.
			if (this.Languages != null)
			{
				foreach (DalsaTix.Core.Model.Forms.Events.EventLanguage eventLanguage in this.Languages.ConvertToCoreModel())
				{
					if (coreObject.Languages == null)
					{
						coreObject.Languages = new DalsaTix.Core.Model.Forms.Events.EventLanguageCollection();
					}

					coreObject.Languages.Add(eventLanguage);
				}
			}
            // Method conversion from SDK to core.
            if (coreObject.Method != null && coreObject.Method.Parameters != null)
            {
                // Parameters with SubfieldSource "Expression" carry a rule serialized as JSON in
                // Subfield. It is read as an SDK Rule, converted, and written back as a core Rule.
                // All other parameters pass through unchanged.
                foreach (var paramObj in coreObject.Method.Parameters)
                {
                    if (paramObj.SubfieldSource == "Expression")
                    {
                        Rule methodLevelSdkRule = JsonConvert.DeserializeObject<Rule>(paramObj.Subfield);
                        DalsaTix.Core.Model.Rules.Rule methodLevelCoreRule = new DalsaTix.Core.Model.Rules.Rule();
                        // If the JSON deserializes to null, Subfield keeps its original text.
                        if (methodLevelSdkRule != null)
                        {
                            methodLevelCoreRule = methodLevelSdkRule.ConvertToCoreModel();
                            paramObj.Subfield = JsonConvert.SerializeObject(methodLevelCoreRule);
                        }

                    }
                }
            }
            return coreObject;
        }

        /// <summary>
        /// Converts the given CoreModel object to this class type.
        /// </summary>
        /// <param name="coreModelObject">The CoreModel object to convert to this class type.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The fields read below are those of the core SamePageAction subclass, so the input is
            // expected to be of that type.
            DalsaTix.Core.Model.Forms.Events.SamePageAction coreObject = coreModelObject as DalsaTix.Core.Model.Forms.Events.SamePageAction;

            // Base Class Properties
            this.Identity.ConvertFromCoreModel(coreObject.Identity);
            // Method is converted into the existing SDK member, and Identity and Languages are
            // likewise filled in place.
            this.Method.ConvertFromCoreModel(coreObject.Method);
            this.Description = coreObject.Description;

            this.ExcludeFromVariablesDeployedForm = coreObject.ExcludeFromVariablesDeployedForm;
            this.Languages.ConvertFromCoreModel(coreObject.Languages);
            // Method conversion from Core to SDK.
            if (this.Method != null && this.Method.Parameters != null)
            {
                // This runs after Method has been converted, so each expression Subfield still
                // holds core rule JSON at this point. That JSON is rewritten as SDK rule JSON,
                // mirroring the step in ConvertToCoreModel.
                foreach (Agility.Sdk.Model.DotNet.Parameter paramObj in this.Method.Parameters)
                {
                    if (paramObj.SubfieldSource == "Expression")
                    {
                        DalsaTix.Core.Model.Rules.Rule methodLevelCoreRule = JsonConvert.DeserializeObject<DalsaTix.Core.Model.Rules.Rule>(paramObj.Subfield);
                        Rule methodLevelSdkRule = new Rule();
                        if (methodLevelCoreRule != null)
                        {
                            methodLevelSdkRule.ConvertFromCoreModel(methodLevelCoreRule);
                            paramObj.Subfield = JsonConvert.SerializeObject(methodLevelSdkRule);
                        }
                    }
                }
            }
        }
    }
}
