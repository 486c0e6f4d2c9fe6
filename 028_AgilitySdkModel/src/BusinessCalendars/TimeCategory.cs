namespace Agility.Sdk.Model.BusinessCalendars
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.BusinessCalendars.TimeCategory"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TimeCategory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TimeCategory : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessCalendars.TimeCategory>
    {
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public short Category { get; set; }

        /// <summary>
        /// Gets or sets the debit or credit.
        /// </summary>
        [DataMember(Name = "DebitOrCredit", Order = 2, IsRequired = false)]
        public short DebitOrCredit { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 3, IsRequired = false)]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 5, IsRequired = false)]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 6, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.BusinessCalendars.TimeCategory ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.BusinessCalendars.TimeCategory();
            coreModelObject.Category = this.Category;
            coreModelObject.DebitOrCredit = this.DebitOrCredit;
            coreModelObject.Id = this.Id;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.LastModifiedUser = this.LastModifiedUser;
            coreModelObject.Name = this.Name;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessCalendars.TimeCategory coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Category = coreModelObject.Category;
            this.DebitOrCredit = coreModelObject.DebitOrCredit;
            this.Id = coreModelObject.Id;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.LastModifiedUser = coreModelObject.LastModifiedUser;
            this.Name = coreModelObject.Name;
        }
    }
}
