namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.CompletedActivitiesFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CompletedActivitiesFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CompletedActivitiesFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CompletedActivitiesFilter>
    {
        /// <summary>
        /// Gets or sets the database connection type.
        /// </summary>
        [DataMember(Name = "DatabaseConnectionType", Order = 1, IsRequired = false)]
        public int DatabaseConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        [DataMember(Name = "Date", Order = 2, IsRequired = false)]
        public System.DateTime? Date { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.CompletedActivitiesFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.CompletedActivitiesFilter();
            coreModelObject.DatabaseConnectionType = (DalsaTix.Core.Model.Enumerations.DatabaseConnectionType)this.DatabaseConnectionType;
            coreModelObject.Date = this.Date;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CompletedActivitiesFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DatabaseConnectionType = (int)coreModelObject.DatabaseConnectionType;
            this.Date = coreModelObject.Date;
        }
    }
}
