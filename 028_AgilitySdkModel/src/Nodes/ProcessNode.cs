using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Targets;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Nodes
{
    /// <summary>
    /// This class holds the object for the request after taking a process base node's parameters.
    /// It is used to populate what is set to the server, and is used to return a completed
    /// response to the calling application.
    /// </summary>
    [DataContract(Name = "ProcessNode", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ProcessNode : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.ActivityNode>
    {
        #region Class Variables

        /// <summary>
        /// Variable to hold the expected cost for a node.
        /// </summary>
        double expectedCost;

        /// <summary>
        /// Variable to hold the target duration for a node.
        /// </summary>
        Duration targetDuration;

        /// <summary>
        /// Variable to hold the usable resources of a node.
        /// </summary>
        ResourceIdentityCollection usableResources;

        #endregion


        /// <summary>
        /// The Constructor for the detail class.
        /// </summary>
        public ProcessNode()
            : base()
        {
            // TargetDuration is created here because ConvertFromCoreModel fills it in place and
            // ConvertToCoreModel calls into it, so both need it to be non-null.
            // DataContractSerializer does not run this constructor, so an instance read from a
            // message keeps only what the message carried.
            this.ExpectedCost = default(double);
            this.TargetDuration = new Duration();
            // The three node-name links start empty rather than null, so a node built in code and
            // then converted passes empty strings to the core model.
            this.DependantNodeName = string.Empty;
            this.PreviousNodeName = string.Empty;
            this.NextNodeName = string.Empty;
        }

        #region INotifyPropertyChanged


        /// <summary>
        /// Event to handle property changes.
        /// </summary>
        [field: System.NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Data Extension Object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Holds elements the serializer did not recognise, so they are written back out when
            // the object is serialized again.
            get;
            set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is the name of a node.
        /// </summary>
        [DataMember(Name = "Name",
                    Order = 1,
                    IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Description is the description of a node.
        /// </summary>
        [DataMember(Name = "Description",
                    Order = 2,
                    IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// The Target Duration used for a node.
        /// </summary>
        [DataMember(Name = "TargetDuration",
                    Order = 3,
                    IsRequired = false)]
        public Duration TargetDuration
        {
            get
            {
                return targetDuration;
            }
            set
            {
                targetDuration = value;
            }
        }

        /// <summary>
        /// This is the expected cost of the node.
        /// </summary>
        [DataMember(Name = "ExpectedCost",
                    Order = 4,
                    IsRequired = false)]
        public double ExpectedCost
        {
            get
            {
                return expectedCost;
            }
            set
            {
                expectedCost = value;
            }
        }

        /// <summary>
        /// This is the file that the node is associated with.
        /// </summary>
        [DataMember(Name = "AssociateFile",
                    Order = 5,
                    IsRequired = false)]
        public string AssociateFile
        {
            get;
            set;
        }

        /// <summary>
        /// Usable Resources for a node.
        /// </summary>
        [DataMember(Name = "UsableResources",
                    Order = 6,
                    IsRequired = false)]
        public ResourceIdentityCollection UsableResources
        {
            get
            {
                return usableResources;
            }
            set
            {
                usableResources = value;
            }
        }

        /// <summary>
        /// Name of a previous node related to this one.
        /// </summary>
        [DataMember(Name = "PreviousNodeName",
                    Order = 8,
                    IsRequired = false)]
        public string PreviousNodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Name of a node that comes next to this one.
        /// </summary>
        [DataMember(Name = "NextNodeName",
                    Order = 9,
                    IsRequired = false)]
        public string NextNodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Name of a node that this one is dependant on.
        /// </summary>
        [DataMember(Name = "DependantNodeName",
                    Order = 7,
                    IsRequired = false)]
        protected string DependantNodeName
        {
            // This is serialized at Order 7, between UsableResources and PreviousNodeName, even
            // though it is declared last. DataMember also applies to non-public members, so this
            // protected property still travels in the message.
            get;
            set;
        }

        #endregion 

        #region Public Methods

        /// <summary>
        /// This method converts the Data Contract Object to the Agility Sever Core Model object for this class.
        /// This is essentially a Node Type of Activity.
        /// </summary>
        /// <returns>Returns an Activity Node as a Core Model Object.</returns>
        public DalsaTix.Core.Model.Nodes.ActivityNode ConvertToCoreModel()
        {
            //
            // Create an Activity Node.
            //
            DalsaTix.Core.Model.Nodes.ActivityNode activityNode = new DalsaTix.Core.Model.Nodes.ActivityNode();

            // A fresh identity is built and only its Name is set, so no other identity data
            // crosses this conversion.
            activityNode.Identity = new DalsaTix.Core.Model.Nodes.NodeIdentity();

            activityNode.Identity.Name = this.Name;

            activityNode.NodeDescription = this.Description;
            activityNode.TargetDuration = (this.TargetDuration ?? new Duration()).ConvertToCoreModel();
            activityNode.ExpectedCost = this.ExpectedCost;
            activityNode.AssociatedFile = this.AssociateFile;

            // When usableResources is null, the core node's UsableResources is left untouched. An
            // empty collection still assigns an empty list.
            BaseCollection<string> usableResourcesList = new BaseCollection<string>();

            // Retrieve the Resource Usage Type.
            if (this.usableResources != null)
            {
                foreach (ResourceIdentity usableResource in this.usableResources)
                {
                    var resI = usableResource.ConvertToCoreModel();
                    // Only names reach the core list. An entry with an Id is first asked to
                    // populate its name, while an entry without one contributes its Name as it
                    // stands, null included. Duplicates are kept.
                    if(!string.IsNullOrEmpty(usableResource.Id))
                    {
                        resI.PopulateResourceNameIfNotSpecified(true);
                    }
                    usableResourcesList.Add(resI.Name);
                }
                activityNode.UsableResources = usableResourcesList;
            }

            activityNode.DependantNodeName = this.DependantNodeName;
            activityNode.PreviousNodeName = this.PreviousNodeName;
            activityNode.NextNodeName = this.NextNodeName;

            return activityNode;
        }

        /// <summary>
        /// This method converts the server core model object for this class to the Data Contract Object.
        /// This is essentially a Node Type of Activity.
        /// </summary>
        /// <param name="coreModelObject">A Activity Node as a Core Model opbject to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.ActivityNode coreModelObject)
        {
            //Validate passed Argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Base
            if (coreModelObject.Identity != null && coreModelObject.Identity.Name != null)
            {
                // Name is only overwritten when the core identity supplies one. The fields below
                // are copied even when they are null.
                this.Name = coreModelObject.Identity.Name;
            }
            this.Description = coreModelObject.NodeDescription;
            // This updates the existing Duration in place, so TargetDuration must be non-null
            // here.
            this.TargetDuration.ConvertFromCoreModel(coreModelObject.TargetDuration);

            // Activity Node
            this.ExpectedCost = coreModelObject.ExpectedCost;
            this.AssociateFile = coreModelObject.AssociatedFile;

            if (coreModelObject.UsableResources != null)
            {
                // Entries are appended to any existing collection rather than replacing it, so
                // converting twice into the same object repeats every resource. A null core list
                // leaves the current collection as it is.
                if (this.UsableResources == null)
                {
                    this.UsableResources = new ResourceIdentityCollection();
                }

                // Retrieve Names.
                foreach (string usableResource in coreModelObject.UsableResources)
                {
                    // Each resource carries only its Name back, and its Id stays unset.
                    ResourceIdentity resourceInfo = new ResourceIdentity();
                    resourceInfo.Name = usableResource;
                    this.UsableResources.Add(resourceInfo);
                }
            }

            this.DependantNodeName = coreModelObject.DependantNodeName;
            this.PreviousNodeName = coreModelObject.PreviousNodeName;
            this.NextNodeName = coreModelObject.NextNodeName;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// This Method handles calling the property changed event handler.
        /// </summary>
        /// <param name="propertyName">The Name of the Property that has been changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means that a handler removed on another thread between
            // the check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                changed(this, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// This class holds the object for the request after taking a process process node's information.
    /// It is used to populate what is set to the server, and is used to return a completed
    /// response to the calling application.
    /// </summary>
    [DataContract(Name = "NodeType", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class NodeType : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.NodeType>
    {
        /// <summary>
        /// The Constructor for the detail class.
        /// </summary>
        public NodeType()
            : base()
        {

        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Data Extension Object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method converts the Data Contract Object to the Agility Sever Core Model object for this class
        /// </summary>
        /// <returns>Returns a NodeType as a Core Model Object.</returns>
        public DalsaTix.Core.Model.Enumerations.NodeType ConvertToCoreModel()
        {
            // Create an Agility Core Model object.
            return (DalsaTix.Core.Model.Enumerations.NodeType)this.Value;
        }

        /// <summary>
        /// This method converts the server core model object for this class to the Data Contract Object.
        /// </summary>
        /// <param name="coreModelObject">A NodeType as a Core Model opbject to convert.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.NodeType coreModelObject)
        {
            // The core enum value is narrowed to short, and FormattedAsText comes from its
            // description.
            this.Value = (short)coreModelObject;
            this.FormattedAsText = coreModelObject.GetDescription();
        }

        /// <summary>
        /// This method converts the server core model object for this class to the Data Contract Object.
        /// </summary>
        /// <param name="coreModelObject">A NodeType as a Core Model opbject to convert.</param>
        /// <param name="nodeName">The name of the node type.</param>
        public void ConvertFromCoreModel(short coreModelObject, string nodeName)
        {
            this.Value = coreModelObject;

            // If embedded process return the taskname, for other node types return NodeType
            if (coreModelObject >= 10001)
            {
                this.FormattedAsText = nodeName;
            }
            else
            {
                this.FormattedAsText = EnumDescriptor.GetDescription((DalsaTix.Core.Model.Enumerations.NodeType)coreModelObject);
            }
        }

        /// <summary>
        /// This method converts the NodeTypeInfo as a Core Model Object to NodeType
        /// Data Contract Object
        /// </summary>
        /// <param name="coreModelObject">A NodeTypeInfo as a Core Model opbject to convert.</param>
        public void ConvertFromNodeTypeInfo(DalsaTix.Core.Model.Server.NodeTypeInfo coreModelObject)
        {
            // A null argument leaves the object unchanged and throws nothing, unlike the other
            // conversions, which validate their argument.
            if (coreModelObject != null)
            {
                this.Value = coreModelObject.Value;
                this.FormattedAsText = coreModelObject.FormattedAsText;
            }
        }

        #endregion

    }
}
