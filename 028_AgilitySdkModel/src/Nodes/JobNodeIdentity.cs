using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// Identifies a node within a running job rather than within a process definition. NodeId and
    /// EmbeddedProcessCount are short, so their values are limited to -32768 through 32767.
    /// </summary>
    [DataContract(Name = "JobNodeIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobNodeIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.JobNodeIdentity>
    {
        #region Class Variables

        /// <summary>
        /// Var to hold the data contract extension object.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves NodeId and EmbeddedProcessCount at zero and JobId and NodeName null.
        /// </summary>
        public JobNodeIdentity()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// The ID of the node.
        /// </summary>
        [DataMember(Name = "NodeId",
                    Order = 1,
                    IsRequired = false)]
        public short NodeId
        {
            get;
            set;
        }

        /// <summary>
        /// The number of embedded processes used in the process model.
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount",
                    Order = 2,
                    IsRequired = false)]
        public short EmbeddedProcessCount
        {
            get;
            set;
        }

        /// <summary>
        /// The ID of the job.
        /// </summary>
        [DataMember(Name = "JobId",
                    Order = 3,
                    IsRequired = false)]
        public string JobId
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the node.
        /// </summary>
        [DataMember(Name = "NodeName",
                    Order = 4,
                    IsRequired = false)]
        public string NodeName
        {
            get;
            set;
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Data Extension Object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                // This is the backing store for unrecognised elements, kept so that a message
                // serialized again retains data this contract does not declare.
                return extensionDataObjectvalue;
            }

            set
            {
                extensionDataObjectvalue = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method converts the Data Contract Object to the Agility Sever Core Model object for this class.
        /// </summary>
        /// <returns>Returns the coreModelObject as a JobNodeIdentity as a Core Model Object.</returns>
        public DalsaTix.Core.Model.Nodes.JobNodeIdentity ConvertToCoreModel()
        {
            // Copies all four members without checks, so a null JobId or NodeName and zero counts
            // go through unchanged.
            var coreModelObject = new DalsaTix.Core.Model.Nodes.JobNodeIdentity
            {
                NodeId = NodeId,
                EmbeddedProcessCount = EmbeddedProcessCount,
                JobId = JobId,
                NodeName = NodeName
            };

            return coreModelObject;
        }

        /// <summary>
        /// This method converts the server core model object for this class to the Data Contract Object.
        /// </summary>
        /// <param name="coreModelObject">A JobNodeIdentity as a Core Model opbject to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.JobNodeIdentity coreModelObject)
        {
            //Validate passed Argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Overwrites all four members from the core object, nulls included. Nothing is touched
            // if the validator rejects a null argument.
            this.NodeId = coreModelObject.NodeId;
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.JobId = coreModelObject.JobId;
            this.NodeName = coreModelObject.NodeName;
        }

        #endregion
    }
}
