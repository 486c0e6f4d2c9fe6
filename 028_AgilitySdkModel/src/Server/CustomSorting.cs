namespace Agility.Sdk.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents custom sorting object
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "CustomSorting")]
    public class CustomSorting : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.CustomSorting>
    {
        /// <summary>
        /// Gets or sets a value indicating whether [enable work queue custom sorting].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [enable work queue custom sorting]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "EnableWorkQueueCustomSorting", IsRequired = false, Order = 1)]
        public bool EnableWorkQueueCustomSorting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable workload custom sorting].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [enable workload custom sorting]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "EnableWorkloadCustomSorting", IsRequired = false, Order = 2)]
        public bool EnableWorkloadCustomSorting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable job list custom sorting].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [enable job list custom sorting]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "EnableJobListCustomSorting", IsRequired = false, Order = 3)]
        public bool EnableJobListCustomSorting { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        /// <returns>A reference to an object that stores any extra data that may be added.</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The converted core model object.
        /// </returns>
        public DalsaTix.Core.Model.Server.CustomSorting ConvertToCoreModel()
        {
            // Each flag is copied directly. A flag missing from an incoming message deserializes
            // as false, so the core model receives that sorting as disabled rather than
            // unspecified.
            return new DalsaTix.Core.Model.Server.CustomSorting()
                       {
                            EnableWorkQueueCustomSorting = this.EnableWorkQueueCustomSorting,
                            EnableWorkloadCustomSorting = this.EnableWorkloadCustomSorting,
                            EnableJobListCustomSorting = this.EnableJobListCustomSorting
                       };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="T:System.ArgumentNullException">If argument is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.CustomSorting coreModelObject)
        {
            // Throws before any assignment, so a null argument leaves all three flags as they
            // were. Any flag added to the contract needs a line here and in ConvertToCoreModel, or
            // a round trip resets it to false.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.EnableWorkQueueCustomSorting = coreModelObject.EnableWorkQueueCustomSorting;
            this.EnableWorkloadCustomSorting = coreModelObject.EnableWorkloadCustomSorting;
            this.EnableJobListCustomSorting = coreModelObject.EnableJobListCustomSorting;
        }
    }
}
