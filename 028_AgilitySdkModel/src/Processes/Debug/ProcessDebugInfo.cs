namespace Agility.Sdk.Model.Processes.Debug
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreProcessesDebug = DalsaTix.Core.Model.Processes.Debug;
    using SDKConstants = Constants;

    /// <summary>
    /// Represents debug info of process.
    /// </summary>
    [DataContract(Name = "ProcessDebugInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessDebugInfo : IExtensibleDataObject, ICoreModelConvertible<CoreProcessesDebug.ProcessDebugInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessDebugInfo"/> class.
        /// </summary>
        public ProcessDebugInfo()
        {
            // Starts empty so both conversions can use the collection without a null check;
            // assigning null makes them throw.
            this.NodesDebugInfo = new NodeDebugInfoCollection();
        }

        /// <summary>
        /// Gets or sets the node Debug informations
        /// </summary>
        [DataMember(Name = "NodesDebugInfo", Order = 0, IsRequired = false)]
        public NodeDebugInfoCollection NodesDebugInfo { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public CoreProcessesDebug.ProcessDebugInfo ConvertToCoreModel()
        {
            CoreProcessesDebug.ProcessDebugInfo coreModelObject = new CoreProcessesDebug.ProcessDebugInfo();

            // Items are added to the collection the core constructor provides; that collection
            // must not be null.
            this.NodesDebugInfo.ConvertCollectionToCoreModel(coreModelObject.NodesDebugInfo);

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(CoreProcessesDebug.ProcessDebugInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing collection in place, so items already held here are kept
            // alongside the new ones.
            this.NodesDebugInfo.ConvertFromCoreModel(coreModelObject.NodesDebugInfo);
        }
    }
}
