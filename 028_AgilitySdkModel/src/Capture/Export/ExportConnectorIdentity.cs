/*
 * Identifies an export connector by id, names and last modification time, and converts it to and
 * from the core model type by copying all four values.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    [DataContract(Name = "ExportConnectorIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportConnectorIdentity : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity>
    {
        /// <summary>
        /// Id and DisplayName share Order 1, so the wire order is DisplayName, Id, Name,
        /// LastModifiedDate. None of these members is required.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id
        {
            get;
            set;
        }

        [DataMember(Name = "DisplayName", Order = 1, IsRequired = false)]
        public string DisplayName
        {
            get;
            set;
        }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// This is a value type, so an absent element leaves DateTime.MinValue rather than null,
        /// and that value is copied to the core object as it is.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public DateTime LastModifiedDate
        {
            get;
            set;
        }

        public DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity
            {
                Id = Id,
                Name = Name,
                DisplayName = DisplayName,
                LastModifiedDate = LastModifiedDate
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.ExportConnectorIdentity coreModelObject)
        {
            // The argument is validated before any value is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            DisplayName = coreModelObject.DisplayName;
            LastModifiedDate = coreModelObject.LastModifiedDate;
        }
    }
}
