/*
 * Models a job-owner activity node as a data contract and converts it to and from the core node
 * model. Both constructors set the node type and color group and create an empty OwnerResource.
 * The conversion back from the core model fills that OwnerResource in place rather than replacing
 * it. Conversion to the core model builds a node through the core factory, lets the inherited node
 * overload map the shared node data, and then attaches the converted owner resource.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities

{
        [DataContract(Name = "JobOwnerActivity",
                       Namespace = "http://www.galtarix.com/agility/services/sdk")]
        public class JobOwnerActivity : Nodes.ActivityNode, ICoreModelConvertible<CoreModel.Nodes.Node>
        {
            #region private members

            private ActivityResource ownerResource;
            #endregion

            public JobOwnerActivity()
                : base()
            {
                // Created here because both conversions call into OwnerResource directly. The data
                // contract serializer runs no constructor, so a deserialized instance has it only
                // if the member was sent.
                this.OwnerResource = new ActivityResource();

                this.NodeType = (Int16)CoreModel.Enumerations.NodeType.JobOwnerActivity;
                this.NodeColorGroup = (int)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
            }

            public JobOwnerActivity(Processes.ProcessSummary process)
                : base(process)
            {
                this.OwnerResource = new ActivityResource();

                this.NodeType = (Int16)CoreModel.Enumerations.NodeType.JobOwnerActivity;
                this.NodeColorGroup = (int)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
            }

            [DataMember(Name = "OwnerResource", Order = 1, IsRequired = false)]
            public ActivityResource OwnerResource
            {
                get
                {
                    return ownerResource;
                }
                set
                {
                    ownerResource = value;
                    OnPropertyChanged("OwnerResource");
                }
            }

            /// <summary>
            /// Maps the properties.
            /// </summary>
            /// <param name="nodeToMap">The node to map.</param>
            public void MapProperties(Agility.Sdk.Model.Nodes.Node nodeToMap)
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
                // Only the inherited node data is copied; the OwnerResource of nodeToMap is not
                // taken over.
                base.MapProperties(nodeToMap);
            }

            #region ICoreModelConvertible<Node> Members

            public override CoreModel.Nodes.Node ConvertToCoreModel()
            {
                CoreModel.Nodes.Node node = CoreModel.Factories.NodeFactory.CreateNode((CoreModel.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);

                CoreModel.Activities.JobOwnerActivity activitynode = new CoreModel.Activities.JobOwnerActivity(this.Process.ConvertToCoreModel());

                // The explicit cast throws InvalidCastException unless the object returned by the
                // node overload is a core JobOwnerActivity.
                activitynode = (CoreModel.Activities.JobOwnerActivity)this.ConvertToCoreModel(node);
                activitynode.OwnerResource = this.OwnerResource.ConvertToCoreModel();

                return activitynode;
            }

            public override void ConvertFromCoreModel(CoreModel.Nodes.Node coreModelObject)
            {
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
                // The as-cast gives null for any other core node type, and the OwnerResource read
                // below then throws, so callers must pass a core JobOwnerActivity.
                CoreModel.Activities.JobOwnerActivity jobowneractivity = coreModelObject as CoreModel.Activities.JobOwnerActivity;

                base.ConvertFromCoreModel(coreModelObject);
                this.OwnerResource.ConvertFromCoreModel(jobowneractivity.OwnerResource);
                   
            }

            #endregion
        }
    }
