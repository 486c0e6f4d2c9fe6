namespace Agility.Sdk.Model.Processes.Debug
{
    using System.Runtime.Serialization;

    using Agility.Sdk.Model.References.WebServices;

    using CoreProcessesDebug = DalsaTix.Core.Model.Processes.Debug;
    using SDKConstants = Constants;

    /// <summary>
    /// Represents the debug info of a RestfulService node
    /// </summary>
    [DataContract(Name = "RestfulServiceNodeDebugInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RestfulServiceNodeDebugInfo : NodeDebugInfo, IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestfulServiceNodeDebugInfo"/> class.
        /// </summary>
        public RestfulServiceNodeDebugInfo() : base()
        {
            this.RestfulServiceDebugInfo = new RestfulServiceDebugInfo();
        }

        /// <summary>
        /// Gets or sets the RestfulService debug information
        /// </summary>
        [DataMember(Name = "RestfulServiceDebugInfo", Order = 0, IsRequired = false)]
        public RestfulServiceDebugInfo RestfulServiceDebugInfo { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public override CoreProcessesDebug.NodeDebugInfo ConvertToCoreModel()
        {
            // Builds the core subtype so the base overload sets the shared node identity before
            // the service details are added.
            CoreProcessesDebug.RestfulServiceNodeDebugInfo coreModelObject = new CoreProcessesDebug.RestfulServiceNodeDebugInfo();

            base.ConvertToCoreModel(coreModelObject);

            // Not null-checked; setting RestfulServiceDebugInfo to null makes this throw.
            coreModelObject.RestfulServiceDebugInfo = this.RestfulServiceDebugInfo.ConvertToCoreModel();

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public override void ConvertFromCoreModel(CoreProcessesDebug.NodeDebugInfo coreModelObject)
        {
            // A core object of another NodeDebugInfo type gives null here, which the base call
            // rejects.
            var stageExecutionInfoValue = coreModelObject as CoreProcessesDebug.RestfulServiceNodeDebugInfo;

            base.ConvertFromCoreModel(stageExecutionInfoValue);

            // Fills the existing instance created by the constructor.
            this.RestfulServiceDebugInfo.ConvertFromCoreModel(stageExecutionInfoValue.RestfulServiceDebugInfo);
        }
    }
}
