namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceOnLoan"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ResourceOnLoan", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceOnLoan : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceOnLoan>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        [DataMember(Name = "Server", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Server.ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets the on loan to group.
        /// </summary>
        [DataMember(Name = "OnLoanToGroup", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity OnLoanToGroup { get; set; }

        /// <summary>
        /// Gets or sets the on loan date.
        /// </summary>
        [DataMember(Name = "OnLoanDate", Order = 4, IsRequired = false)]
        public System.DateTime? OnLoanDate { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        [DataMember(Name = "EmailAddress", Order = 5, IsRequired = false)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the total duration in minutes.
        /// </summary>
        [DataMember(Name = "TotalDurationInMinutes", Order = 6, IsRequired = false)]
        public long TotalDurationInMinutes { get; set; }

        /// <summary>
        /// Gets or sets the duration hours.
        /// </summary>
        [DataMember(Name = "DurationHours", Order = 7, IsRequired = false)]
        public short DurationHours { get; set; }

        /// <summary>
        /// Gets or sets the duration mins.
        /// </summary>
        [DataMember(Name = "DurationMins", Order = 8, IsRequired = false)]
        public short DurationMins { get; set; }

        /// <summary>
        /// Gets or sets the day of week.
        /// </summary>
        [DataMember(Name = "DayOfWeek", Order = 9, IsRequired = false)]
        public short DayOfWeek { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Resources.ResourceOnLoan ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.ResourceOnLoan();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Server != null)
            {
                coreModelObject.Server = this.Server.ConvertToCoreModel();
            }
            if (this.OnLoanToGroup != null)
            {
                coreModelObject.OnLoanToGroup = this.OnLoanToGroup.ConvertToCoreModel();
            }
            coreModelObject.OnLoanDate = this.OnLoanDate;
            coreModelObject.EmailAddress = this.EmailAddress;
            coreModelObject.TotalDurationInMinutes = this.TotalDurationInMinutes;
            coreModelObject.DurationHours = this.DurationHours;
            coreModelObject.DurationMins = this.DurationMins;
            coreModelObject.DayOfWeek = this.DayOfWeek;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceOnLoan coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Server != null)
            {
                this.Server = new Agility.Sdk.Model.Server.ServerIdentity();
                this.Server.ConvertFromCoreModel(coreModelObject.Server);
            }
            if (coreModelObject.OnLoanToGroup != null)
            {
                this.OnLoanToGroup = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.OnLoanToGroup.ConvertFromCoreModel(coreModelObject.OnLoanToGroup);
            }
            this.OnLoanDate = coreModelObject.OnLoanDate;
            this.EmailAddress = coreModelObject.EmailAddress;
            this.TotalDurationInMinutes = coreModelObject.TotalDurationInMinutes;
            this.DurationHours = coreModelObject.DurationHours;
            this.DurationMins = coreModelObject.DurationMins;
            this.DayOfWeek = coreModelObject.DayOfWeek;
        }
    }
}
