/*
 * Carries one calendar audit log entry across the service contract and copies it field by field to
 * and from the core model CalendarAuditLogEntry. The four data members are serialized in their
 * declared Order. ExtensionData holds members the serializer does not recognise, so they survive a
 * read and write. ConvertToCoreModel builds a new core object on each call, while
 * ConvertFromCoreModel overwrites this instance in place after validating that the source is not
 * null.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using coreResources = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    [DataContractAttribute(Name = "CalendarAuditLogEntry", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CalendarAuditLogEntry : IExtensibleDataObject, ICoreModelConvertible<coreResources.CalendarAuditLogEntry>
    {
        /// <summary>
        /// The empty constructor leaves both dates at DateTime.MinValue and both strings null until
        /// they are set or converted.
        /// </summary>
        public CalendarAuditLogEntry()
        {

        }

        /// <summary>
        /// Date the log entry was posted
        /// </summary>
        [DataMemberAttribute(Name = "Date", Order = 1, IsRequired = false)]
        public DateTime Date
        {
            get; set;
        }

        /// <summary>
        /// Name of hte resource that made the entry
        /// </summary>
        [DataMemberAttribute(Name = "ResourceName", Order = 2, IsRequired = false)]
        public string ResourceName
        {
            get; set;
        }

        [DataMemberAttribute(Name = "ModifiedDate", Order = 3, IsRequired = false)]
        public DateTime ModifiedDate
        {
            get; set;
        }

        /// <summary>
        /// Description of the log entry
        /// </summary>
        [DataMemberAttribute(Name = "Description", Order = 4, IsRequired = false)]
        public string Description
        {
            get; set;
        }

        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        /// <summary>
        /// No null checks are needed here, since the dates are value types and null strings simply
        /// stay null on the core object.
        /// </summary>
        public coreResources.CalendarAuditLogEntry ConvertToCoreModel()
        {
            return new coreResources.CalendarAuditLogEntry()
            {
                Date = this.Date,
                ResourceName = this.ResourceName,
                ModifiedDate = this.ModifiedDate,
                Description = this.Description
            };
        }

        public void ConvertFromCoreModel(coreResources.CalendarAuditLogEntry coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every field is replaced, so nothing from the instance's earlier state is kept,
            // including values the source leaves at their defaults.
            this.Date = coreModelObject.Date;
            this.ResourceName = coreModelObject.ResourceName;
            this.ModifiedDate = coreModelObject.ModifiedDate;
            this.Description = coreModelObject.Description;
        }
    }
}
