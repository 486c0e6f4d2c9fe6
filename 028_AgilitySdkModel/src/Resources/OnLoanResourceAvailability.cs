namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.OnLoanResourceAvailability"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "OnLoanResourceAvailability", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class OnLoanResourceAvailability : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.OnLoanResourceAvailability>
    {
        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the time available total seconds.
        /// </summary>
        [DataMember(Name = "TimeAvailableTotalSeconds", Order = 2, IsRequired = false)]
        public int TimeAvailableTotalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the individual work load total seconds.
        /// </summary>
        [DataMember(Name = "IndividualWorkLoadTotalSeconds", Order = 3, IsRequired = false)]
        public int IndividualWorkLoadTotalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the individual work load.
        /// </summary>
        [DataMember(Name = "IndividualWorkLoad", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod IndividualWorkLoad { get; set; }

        /// <summary>
        /// Gets or sets the individual activity count.
        /// </summary>
        [DataMember(Name = "IndividualActivityCount", Order = 5, IsRequired = false)]
        public int IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the total duration in minutes.
        /// </summary>
        [DataMember(Name = "TotalDurationInMinutes", Order = 6, IsRequired = false)]
        public int TotalDurationInMinutes { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        [DataMember(Name = "Duration", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod Duration { get; set; }

        /// <summary>
        /// Gets or sets the time available.
        /// </summary>
        [DataMember(Name = "TimeAvailable", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.TimePeriod TimeAvailable { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.OnLoanResourceAvailability ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.OnLoanResourceAvailability();
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.TimeAvailableTotalSeconds = this.TimeAvailableTotalSeconds;
            coreModelObject.IndividualWorkLoadTotalSeconds = this.IndividualWorkLoadTotalSeconds;
            if (this.IndividualWorkLoad != null)
            {
                coreModelObject.IndividualWorkLoad = this.IndividualWorkLoad.ConvertToCoreModel();
            }
            coreModelObject.IndividualActivityCount = this.IndividualActivityCount;
            coreModelObject.TotalDurationInMinutes = this.TotalDurationInMinutes;
            if (this.Duration != null)
            {
                coreModelObject.Duration = this.Duration.ConvertToCoreModel();
            }
            if (this.TimeAvailable != null)
            {
                coreModelObject.TimeAvailable = this.TimeAvailable.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.OnLoanResourceAvailability coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.TimeAvailableTotalSeconds = coreModelObject.TimeAvailableTotalSeconds;
            this.IndividualWorkLoadTotalSeconds = coreModelObject.IndividualWorkLoadTotalSeconds;
            if (coreModelObject.IndividualWorkLoad != null)
            {
                this.IndividualWorkLoad = new Agility.Sdk.Model.TimePeriod();
                this.IndividualWorkLoad.ConvertFromCoreModel(coreModelObject.IndividualWorkLoad);
            }
            this.IndividualActivityCount = coreModelObject.IndividualActivityCount;
            this.TotalDurationInMinutes = coreModelObject.TotalDurationInMinutes;
            if (coreModelObject.Duration != null)
            {
                this.Duration = new Agility.Sdk.Model.TimePeriod();
                this.Duration.ConvertFromCoreModel(coreModelObject.Duration);
            }
            if (coreModelObject.TimeAvailable != null)
            {
                this.TimeAvailable = new Agility.Sdk.Model.TimePeriod();
                this.TimeAvailable.ConvertFromCoreModel(coreModelObject.TimeAvailable);
            }
        }
    }
}
