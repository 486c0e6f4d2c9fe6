namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.SystemTaskSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SystemTaskSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SystemTaskSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.SystemTaskSettings>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Server.WorkerTaskIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the interval period.
        /// </summary>
        [DataMember(Name = "IntervalPeriod", Order = 2, IsRequired = false)]
        public System.TimeSpan IntervalPeriod { get; set; }

        /// <summary>
        /// Gets or sets the start date time.
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 3, IsRequired = false)]
        public System.DateTime? StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the active.
        /// </summary>
        [DataMember(Name = "Active", Order = 4, IsRequired = false)]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the due date time.
        /// </summary>
        [DataMember(Name = "DueDateTime", Order = 5, IsRequired = false)]
        public System.DateTime DueDateTime { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.SystemTaskSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.SystemTaskSettings();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.IntervalPeriod = this.IntervalPeriod;
            coreModelObject.StartDateTime = this.StartDateTime;
            coreModelObject.Active = this.Active;
            coreModelObject.DueDateTime = this.DueDateTime;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.SystemTaskSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Server.WorkerTaskIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.IntervalPeriod = coreModelObject.IntervalPeriod;
            this.StartDateTime = coreModelObject.StartDateTime;
            this.Active = coreModelObject.Active;
            this.DueDateTime = coreModelObject.DueDateTime;
        }
    }
}
