namespace Agility.Sdk.Model.Resources
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "ResourceAvailability", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAvailability : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceAvailability>
    {
        /// <summary>
        /// The identity is created and both time periods start at zero, because
        /// ConvertFromCoreModel fills them without null checks.
        /// </summary>
        public ResourceAvailability()
        {
            this.ResourceIdentity = new ResourceIdentity();
            this.IndividualWorkLoad = new TimePeriod(0);
            this.TimeAvailable = new TimePeriod(0);
        }

        /// <summary>
        /// Gets or sets ResourceIdentity (ResourceIdentity) - It can be individual or group resource based on indication from ResourceType method.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the total inventory of work loaded on the given Resource. 
        /// An individual resource will not have any workload because all work is loaded on to group queues.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:Compound words should be cased correctly", Justification = "need method name as is")]
        [DataMember(Name = "IndividualWorkLoad", Order = 2, IsRequired = false)]
        public TimePeriod IndividualWorkLoad { get; set; }

        /// <summary>
        /// Gets or sets number of activities in the total inventory this resource is waiting to work on.
        /// </summary>
        [DataMember(Name = "IndividualActivityCount", Order = 3, IsRequired = false)]
        public int IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the available time that can be consumed for completing the ongoing activities. 
        /// By using this figure for time available, any activities that do not meet the above defined criteria 
        /// can be flagged as firm deadline breaches.
        /// </summary>
        [DataMember(Name = "TimeAvailable", Order = 4, IsRequired = false)]
        public TimePeriod TimeAvailable { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceAvailability ConvertToCoreModel()
        {
            var availability = new DalsaTix.Core.Model.Resources.ResourceAvailability();

            // A null ResourceIdentity is allowed and leaves the core ResourceIdentity unassigned.
            if (this.ResourceIdentity != null)
            {
                availability.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }

            // IndividualWorkLoad and TimeAvailable are converted unconditionally and must not be
            // null.
            availability.IndividualWorkLoad = this.IndividualWorkLoad.ConvertToCoreModel();

            // The count is copied as is; no check ties it to IndividualWorkLoad.
            availability.IndividualActivityCount = this.IndividualActivityCount;
            availability.TimeAvailable = this.TimeAvailable.ConvertToCoreModel();
            return availability;
        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceAvailability coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core identity leaves this one unchanged rather than clearing it. A non-null
            // one requires this ResourceIdentity to be non-null.
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            // Both periods are filled in place, so each must be non-null here.
            this.IndividualWorkLoad.ConvertFromCoreModel(coreModelObject.IndividualWorkLoad);
            this.IndividualActivityCount = coreModelObject.IndividualActivityCount;
            this.TimeAvailable.ConvertFromCoreModel(coreModelObject.TimeAvailable);
        }
    }
}
