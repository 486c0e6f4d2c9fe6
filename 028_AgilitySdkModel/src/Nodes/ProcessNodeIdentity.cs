using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// Identifies a node within a specific version of a process. Both conversions copy the same
    /// four members one to one, so a round trip returns the same values.
    /// </summary>
    [DataContract(Name = "ProcessNodeIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ProcessNodeIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.ProcessNodeIdentity>
    {
        /// <summary>
        /// Members start at their defaults, which are null strings and a zero Version and NodeId.
        /// </summary>
        public ProcessNodeIdentity()
        {
        }

        #region Properties

        /// <summary>
        /// The ID of the Process that this node belongs to.
        /// </summary>
        [DataMember(Name = "ProcessId",
                    Order = 1,
                    IsRequired = false)]
        public string ProcessId
        {
            get;
            set;
        }

        /// <summary>
        /// The version of the Process that this node belongs to.
        /// </summary>
        [DataMember(Name = "Version",
                    Order = 2,
                    IsRequired = false)]
        public double Version
        {
            get;
            set;
        }

        /// <summary>
        /// The NodeId of the node.
        /// </summary>
        [DataMember(Name = "NodeId",
                    Order = 3,
                    IsRequired = false)]
        public short NodeId
        {
            get;
            set;
        }

        /// <summary>
        /// The NodeName of the node.
        /// </summary>
        [DataMember(Name = "NodeName",
                    Order = 4,
                    IsRequired = false)]
        public string NodeName
        {
            get;
            set;
        }

        #endregion Properties

        #region IExtensibleDataObject Members

        /// <summary>
        /// Data Extension Object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion IExtensibleDataObject Members

        #region Public Methods

        /// <summary>
        /// This method converts the Data Contract Object to the Agility Sever Core Model object for this class.
        /// </summary>
        /// <returns>Returns the coreModelObject as a ProcessNodeIdentity as a Core Model Object.</returns>
        public DalsaTix.Core.Model.Nodes.ProcessNodeIdentity ConvertToCoreModel()
        {
            // Nothing is validated here, so a null ProcessId or NodeName and a zero NodeId or
            // Version pass straight to the core object.
            var coreModelObject = new DalsaTix.Core.Model.Nodes.ProcessNodeIdentity
            {
                ProcessId = ProcessId,
                Version = Version,
                NodeId = NodeId,
                NodeName = NodeName
            };

            return coreModelObject;
        }

        /// <summary>
        /// This method converts the server core model object for this class to the Data Contract Object.
        /// </summary>
        /// <param name="coreModelObject">A ProcessNodeIdentity as a Core Model opbject to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.ProcessNodeIdentity coreModelObject)
        {
            //Validate passed Argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // Every field is overwritten, nulls included. A null argument is rejected by the
            // validator above before anything changes.
            ProcessId = coreModelObject.ProcessId;
            Version = coreModelObject.Version;
            NodeId = coreModelObject.NodeId;
            NodeName = coreModelObject.NodeName;
        }

        #endregion Public Methods
    }
}
