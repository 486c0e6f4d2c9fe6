namespace Agility.Sdk.Model.Jobs
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using SDKConstants = Constants;

    /// <summary>
    /// Represents a custom date and time.
    /// </summary>
    [DataContract(Name = "CustomDateTime", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomDateTime : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.CustomDateTime>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDateTime"/> class.
        /// </summary>
        public CustomDateTime() 
        {
            
        }

        /// <summary>
        /// Gets or sets date for custom date and time
        /// </summary>
        [DataMember(Name = "Date", Order = 1, IsRequired = false)]
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets hours for custom date and time
        /// </summary>
        [DataMember(Name = "Hours", Order = 2, IsRequired = false)]
        public short Hours { get; set; }

        /// <summary>
        /// Gets or sets Minutes for custom date and time
        /// </summary>
        [DataMember(Name = "Minutes", Order = 3, IsRequired = false)]
        public short Minutes { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public DalsaTix.Core.Model.Jobs.CustomDateTime ConvertToCoreModel()
        {
            // All three members are value types and copied as they are; nothing here checks that
            // Hours and Minutes form a valid time.
            DalsaTix.Core.Model.Jobs.CustomDateTime customDateTime = new DalsaTix.Core.Model.Jobs.CustomDateTime();

            // Date, Hours and Minutes are kept separate, so the date part is not combined with the
            // hours and minutes here.
            customDateTime.Date =this.Date;
            customDateTime.Hours=this.Hours;
            customDateTime.Minutes = this.Minutes;

            return customDateTime;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.CustomDateTime coreModelObject)
        {
            // Values copy straight back, so a round trip keeps them unchanged, including
            // out-of-range hours or minutes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Date=coreModelObject.Date;
            this.Hours= coreModelObject.Hours;
            this.Minutes = coreModelObject.Minutes;
        }
    }
}
