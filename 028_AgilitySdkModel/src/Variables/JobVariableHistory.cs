/*
 * Carries one recorded change of a job variable across the service contract (its type, its value
 * before and after, when it was set, and the job and node it belongs to) and copies all of it to
 * and from the core JobVariableHistory. The constructor creates the three identity objects because
 * both conversions call into them directly rather than creating them. JobVariableHistoryCollection
 * provides the same conversion for lists through BaseCollection.
 */
using System;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Nodes;

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// Represents a History of Variable Data
    /// </summary> 
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
    Name = "JobVariableHistory")]
    public class JobVariableHistory : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.JobVariableHistory>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobVariableHistory()
        {
            // ConvertFromCoreModel fills these three objects in place and ConvertToCoreModel calls
            // their conversions, so they are expected to be non-null. The DataContractSerializer
            // does not run this constructor, so an incoming message that lacks one of these
            // members leaves it null.
            this.VariableIdentity = new VariableIdentity();
            this.JobIdentity = new JobIdentity();
            this.NodeIdentity = new NodeIdentity();
        }

        /// <summary>
        /// Gets or sets the variable identity.
        /// </summary>
        [DataMember(Name = "VariableId", Order = 0, IsRequired = false)]
        public VariableIdentity VariableIdentity
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the variable type.
        /// </summary>
        [DataMember(Name = "VariableType", Order = 1, IsRequired = false)]
        public Int16 VariableType
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the variable Value Before.
        /// </summary>
        [DataMember(Name = "VariableValueBefore", Order = 2, IsRequired = false)]
        public Object VariableValueBefore
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the variable Value After.
        /// </summary>
        [DataMember(Name = "VariableValueAfter", Order = 3, IsRequired = false)]
        public Object VariableValueAfter
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the Set Time variable.
        /// </summary>
        [DataMember(Name = "SetTime", Order = 4, IsRequired = false)]
        public DateTime SetTime
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the Set Date Time.
        /// </summary>
        [DataMember(Name = "SetTimeSeconds", Order = 5, IsRequired = false)]
        public Int16 SetTimeSeconds
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the job identity.
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 6, IsRequired = false)]
        public Jobs.JobIdentity JobIdentity
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the node identity.
        /// </summary>
        [DataMember(Name = "NodeIdentity", Order = 7, IsRequired = false)]
        public Nodes.NodeIdentity NodeIdentity
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the embedded process count.
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount", Order = 8, IsRequired = false)]
        public Int16 EmbeddedProcessCount
        {
            get;
            set;
        }

        /// <summary>
        /// ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Holds received members that this contract does not define, so that through
            // IExtensibleDataObject they are written back out when the object is serialized again.
            get;
            set;
        }

        /// <summary>
        /// Builds a new core record from the current field values. All three identity properties
        /// are dereferenced, so none may be null when this is called.
        /// </summary>
        public DalsaTix.Core.Model.Variables.JobVariableHistory ConvertToCoreModel()
        {
            // Scalar fields are copied across unchanged, with VariableType passed as a raw Int16.
            // The before and after values are assigned as references, so the core object shares
            // the same instances.
            return new DalsaTix.Core.Model.Variables.JobVariableHistory()
            {
                VariableIdentity = this.VariableIdentity.ConvertToCoreModel(),
                VariableType = this.VariableType,
                VariableValueBefore = this.VariableValueBefore,
                VariableValueAfter = this.VariableValueAfter,
                SetTime = this.SetTime,
                SetTimeSeconds = this.SetTimeSeconds,
                JobIdentity = this.JobIdentity.ConvertToCoreModel(),
                NodeIdentity = this.NodeIdentity.ConvertToCoreModel(),
                EmbeddedProcessCount = this.EmbeddedProcessCount
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.JobVariableHistory coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // VariableIdentity is converted without a null check, unlike the job and node
            // identities below.
            this.VariableIdentity.ConvertFromCoreModel(coreModelObject.VariableIdentity);
            this.VariableType = coreModelObject.VariableType;
            // The before and after values keep their runtime types, and no conversion is applied
            // to either.
            this.VariableValueBefore = coreModelObject.VariableValueBefore;
            this.VariableValueAfter = coreModelObject.VariableValueAfter;
            this.SetTime = coreModelObject.SetTime;
            this.SetTimeSeconds = coreModelObject.SetTimeSeconds;
            // A null job or node identity on the core side leaves the SDK identity as it was. On a
            // fresh object that is the empty one from the constructor; on a reused object it is
            // the earlier value.
            if (coreModelObject.JobIdentity != null)
            {
                this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }
            if (coreModelObject.NodeIdentity != null)
            {
                this.NodeIdentity.ConvertFromCoreModel(coreModelObject.NodeIdentity);
            }
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
        }
    }


    /// <summary>
	/// defines a JobVariableHistory Collection implementation
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JobVariableHistoryCollection")]
    public class JobVariableHistoryCollection : BaseCollection<JobVariableHistory, DalsaTix.Core.Model.Variables.JobVariableHistory> { }
}
