/*
 * Adds to provider settings the process and custom service identities that an AI agent provider
 * refers to, and converts them to and from the core model. ConvertToCoreModel creates a core agent
 * settings object, passes it through the base class's ConvertToCoreModel(coreObject) overload,
 * then copies each identity that is set. ConvertFromCoreModel validates the argument and runs the
 * base conversion. It then casts the argument to the core agent type to read the identities.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Integration.GenerativeAI;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIAgentProviderSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIAgentProviderSettings : AIProviderSettings
    {
        [DataMember(Name = "Process", Order = 0, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        [DataMember(Name = "CustomService", Order = 1, IsRequired = false)]
        public CustomServiceIdentity CustomService { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1806:DoNotIgnoreMethodResults",
            MessageId = "DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings",
            Justification = "This is as designed")]
        public override DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings ConvertToCoreModel()
        {
            // Created as the agent subtype so that the cast after the base overload succeeds; that
            // overload returns the object it is given.
            DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreObject = new DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings();

            DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings coreObject1 = new DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings();
            // The base overload returns coreObject unchanged, so coreObject1 ends up referencing
            // the agent instance created above.
            coreObject1 = (DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings)this.ConvertToCoreModel(coreObject);

            // Null identities are skipped, leaving the core properties as the new object has them.
            if( this.Process != null )
            {
                coreObject1.Process = this.Process.ConvertToCoreModel();
            }

            if( this.CustomService != null )
            {
                coreObject1.CustomService = this.CustomService.ConvertToCoreModel();
            }

            return coreObject1;
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProviderSettings coreModelObject)
        {
            // Throws on a null argument before any work, so the base call and the cast below never
            // see null.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Runs the shared base conversion first, which in AIProviderSettings only checks the
            // argument again.
            base.ConvertFromCoreModel(coreModelObject);

            // down cast from base type to CL type to get at the properties
            DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings clProviderSettings = coreModelObject as DalsaTix.Core.Model.Integration.GenerativeAI.AIAgentProviderSettings;

            // The argument must be a core agent settings object, because for any other settings
            // type the as-cast above gives null.
            if( clProviderSettings.Process != null )
            {
                this.Process = new ProcessIdentity();
                this.Process.ConvertFromCoreModel(clProviderSettings.Process);
            }

            if( clProviderSettings.CustomService != null )
            {
                // Each identity is rebuilt as a new object from the core side; a null core
                // identity leaves the SDK property unchanged.
                this.CustomService = new CustomServiceIdentity();
                this.CustomService.ConvertFromCoreModel(clProviderSettings.CustomService);
            }
        }
    }
}
