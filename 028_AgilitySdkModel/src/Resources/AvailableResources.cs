/*
 * Carries on-loan and team resource availability across the web service boundary and maps it to
 * and from the core model's AvailableResources. The constructor starts both collections empty.
 * ConvertToCoreModel copies each non-empty collection item by item into a new core object.
 * ConvertFromCoreModel hands each non-null core collection to the matching SDK collection's own
 * conversion.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Resources
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// this class is used in Web Service request and response
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "AvailableResources")]
    public class AvailableResources : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.AvailableResources>
    {
        /// <summary>
        /// Constructor AvailableResources
        /// </summary>
        /// <returns>void</returns>
        public AvailableResources()
        {
            // Both collections start empty so callers can add to them at once. DataContract
            // deserialization skips this constructor, so the conversions below still check for
            // null.
            this.AvailableTeamResources = new ResourceAvailabilityCollection();
            this.OnLoanResources = new OnLoanResourceAvailabilityCollection();
        }

        /// <summary>
        /// Collection of the On-Loan Resource Availability Information
        /// </summary>
        [DataMember(Name = "OnLoanResources", Order = 1, IsRequired = false)]
        public OnLoanResourceAvailabilityCollection OnLoanResources
        {
            get;
            set;
        }

        /// <summary>
        /// Collection of the Resource Availability Information
        /// </summary>
        [DataMember(Name = "AvailableTeamResources", Order = 2, IsRequired = false)]
        public ResourceAvailabilityCollection AvailableTeamResources
        {
            get;
            set;
        }

        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Core Object Mapping - To Convert SDK's Available Resources into Core's Available Resources
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Resources.AvailableResources</returns>
        public DalsaTix.Core.Model.Resources.AvailableResources ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.AvailableResources availableResources = new DalsaTix.Core.Model.Resources.AvailableResources();
            // A null or empty SDK collection is skipped, so the core object keeps whatever
            // OnLoanResources it was built with.
            if (this.OnLoanResources != null && this.OnLoanResources.Count > 0)
            {
                // The whole SDK collection is converted once, and then each core item is added one
                // by one into the new object's own collection.
                foreach (DalsaTix.Core.Model.Resources.OnLoanResourceAvailability onLoanResourceAvailability in this.OnLoanResources.ConvertToCoreModel())
                {
                    availableResources.OnLoanResources.Add(onLoanResourceAvailability);
                }
            }
            // Team resources follow the same rule. For example, two SDK entries give two core
            // entries, while zero entries add nothing.
            if (this.AvailableTeamResources != null && this.AvailableTeamResources.Count > 0)
            {
                foreach (DalsaTix.Core.Model.Resources.ResourceAvailability resourceAvailability in this.AvailableTeamResources.ConvertToCoreModel())
                {
                    availableResources.AvailableTeamResources.Add(resourceAvailability);
                }
            }
            return availableResources;
        }

        /// <summary>
        /// Core Object Mapping - To Convert Core's Available Resources into SDK's Available Resources
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Resources.AvailableResources</param>
        /// <returns>void</returns>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.AvailableResources coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core collection leaves the SDK collection as it was instead of clearing it.
            if (coreModelObject.OnLoanResources != null)
            {
                // The property has a public setter and deserialization bypasses the constructor,
                // so it may be null here and is recreated before conversion.
                if (this.OnLoanResources == null)
                {
                    this.OnLoanResources = new OnLoanResourceAvailabilityCollection();
                }
                this.OnLoanResources.ConvertFromCoreModel(coreModelObject.OnLoanResources);
            }
            // Team resources follow the same null handling, independently of the on-loan branch.
            if (coreModelObject.AvailableTeamResources != null)
            {
                if (this.AvailableTeamResources == null)
                {
                    this.AvailableTeamResources = new ResourceAvailabilityCollection();
                }
                this.AvailableTeamResources.ConvertFromCoreModel(coreModelObject.AvailableTeamResources);
            }
        }
    }
}
