namespace Agility.Sdk.Model.Processes.Debug
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.Integration.GenerativeAI;

    using CoreProcessesDebug = DalsaTix.Core.Model.Processes.Debug;
    using SDKConstants = Constants;

    /// <summary>
    /// Represents the debug info of a GenerativeAI node
    /// </summary>
    [DataContract(Name = "GenerativeAINodeDebugInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GenerativeAINodeDebugInfo : NodeDebugInfo, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenerativeAINodeDebugInfo"/> class.
        /// </summary>
        public GenerativeAINodeDebugInfo() : base()
        {
            this.GenerativeAIDebugInfo = new GenerativeAIDebugInfo();
        }

        /// <summary>
        /// Gets or sets the GenerativeAI debug information
        /// </summary>
        [DataMember(Name = "GenerativeAIDebugInfo", Order = 0, IsRequired = false)]
        public GenerativeAIDebugInfo GenerativeAIDebugInfo { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public override CoreProcessesDebug.NodeDebugInfo ConvertToCoreModel()
        {
            // Builds the core subtype so the base overload can set the shared members on it before
            // the AI details are added.
            CoreProcessesDebug.GenerativeAINodeDebugInfo coreModelObject = new CoreProcessesDebug.GenerativeAINodeDebugInfo();

            base.ConvertToCoreModel(coreModelObject);

            // Not null-checked; clearing GenerativeAIDebugInfo makes this throw.
            coreModelObject.GenerativeAIDebugInfo = this.GenerativeAIDebugInfo.ConvertToCoreModel();

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public override void ConvertFromCoreModel(CoreProcessesDebug.NodeDebugInfo coreModelObject)
        {
            // A core object of another NodeDebugInfo type gives null here; the base call then
            // fails its null validation.
            var stageExecutionInfoValue = coreModelObject as CoreProcessesDebug.GenerativeAINodeDebugInfo;

            base.ConvertFromCoreModel(stageExecutionInfoValue);

            // Fills the instance from the constructor rather than replacing it.
            this.GenerativeAIDebugInfo.ConvertFromCoreModel(stageExecutionInfoValue.GenerativeAIDebugInfo);
        }
    }
}
