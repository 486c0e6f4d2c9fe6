namespace Agility.Sdk.Model.Processes.Debug
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;

    using CoreProcessesDebug = DalsaTix.Core.Model.Processes.Debug;
    using SDKConstants = Constants;

    /// <summary>
    /// Represents the debug info of a node
    /// </summary>
    [DataContract(Name = "NodeDebugInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(GenerativeAINodeDebugInfo))]
    [KnownType(typeof(RestfulServiceNodeDebugInfo))]
    [System.Xml.Serialization.XmlInclude(typeof(GenerativeAINodeDebugInfo))]
    [System.Xml.Serialization.XmlInclude(typeof(RestfulServiceNodeDebugInfo))]
    public class NodeDebugInfo : IExtensibleDataObject, ICoreModelConvertible<CoreProcessesDebug.NodeDebugInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NodeDebugInfo"/> class.
        /// </summary>
        public NodeDebugInfo()
        {
            // Created up front because the conversions below call JobNodeIdentity without a null
            // check; setting it to null makes them throw.
            this.JobNodeIdentity = new JobNodeIdentity();
        }

        /// <summary>
        /// Gets or sets the job node identity
        /// </summary>
        [DataMember(Name = "JobNodeIdentity", Order = 0, IsRequired = false)]
        public JobNodeIdentity JobNodeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <param name="coreNodeDebugInfo">The core model debug informaton object</param>
        public virtual void ConvertToCoreModel(CoreProcessesDebug.NodeDebugInfo coreNodeDebugInfo)
        {
            // Fills an object made by the caller, letting derived types pass their own core
            // subtype and have the shared members set here.
            ArgumentValidator.ValidateForNotNull("coreNodeDebugInfo", coreNodeDebugInfo);
            coreNodeDebugInfo.JobNodeIdentity = JobNodeIdentity.ConvertToCoreModel();
        }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public virtual CoreProcessesDebug.NodeDebugInfo ConvertToCoreModel()
        {
            // Derived types override this overload, so the base core type is produced only for a
            // plain NodeDebugInfo.
            CoreProcessesDebug.NodeDebugInfo coreNodeDebugInfo = new CoreProcessesDebug.NodeDebugInfo();
            this.ConvertToCoreModel(coreNodeDebugInfo);

            return coreNodeDebugInfo;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public virtual void ConvertFromCoreModel(CoreProcessesDebug.NodeDebugInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills the existing identity rather than replacing it, so the constructor's instance
            // must still be present.
            this.JobNodeIdentity.ConvertFromCoreModel(coreModelObject.JobNodeIdentity);
        }
    }
}
