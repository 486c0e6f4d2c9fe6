namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ThreadPool"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ThreadPool", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ThreadPool : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ThreadPool>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ThreadPoolIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        [DataMember(Name = "Size", Order = 2, IsRequired = false)]
        public short Size { get; set; }

        /// <summary>
        /// Gets or sets the max.
        /// </summary>
        [DataMember(Name = "Max", Order = 3, IsRequired = false)]
        public int Max { get; set; }

        /// <summary>
        /// Gets or sets the min.
        /// </summary>
        [DataMember(Name = "Min", Order = 4, IsRequired = false)]
        public int Min { get; set; }

        /// <summary>
        /// Gets or sets the urgency.
        /// </summary>
        [DataMember(Name = "Urgency", Order = 5, IsRequired = false)]
        public int Urgency { get; set; }

        /// <summary>
        /// Gets or sets the thread pool type.
        /// </summary>
        [DataMember(Name = "ThreadPoolType", Order = 6, IsRequired = false)]
        public short ThreadPoolType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ThreadPool ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ThreadPool();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Size = this.Size;
            coreModelObject.Max = this.Max;
            coreModelObject.Min = this.Min;
            coreModelObject.Urgency = this.Urgency;
            coreModelObject.ThreadPoolType = this.ThreadPoolType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ThreadPool coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Processes.ThreadPoolIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Size = coreModelObject.Size;
            this.Max = coreModelObject.Max;
            this.Min = coreModelObject.Min;
            this.Urgency = coreModelObject.Urgency;
            this.ThreadPoolType = coreModelObject.ThreadPoolType;
        }
    }
}
