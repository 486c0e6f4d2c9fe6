/*
 * Holds a quick app's identity (Id, Name and a numeric Version) as a serializable contract, copied
 * field by field to and from the core QuickAppIdentity with no nested objects to convert.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


using Agility.Common;
using Agility.Common.Validation;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace
    Agility.Sdk.Model.QuickApps
{
    [DataContract(
        Name = "QuickAppIdentity",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppIdentity>
    {
        public QuickAppIdentity()
        {
        }


        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Defaults to 0 when it is never set or is absent from a message.
        /// </summary>
        [DataMember(Name = "Version", Order = 2, IsRequired = false)]
        public double Version { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Id and Name are copied as they are, including null.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.QuickApps.QuickAppIdentity()
            {
                Id = Id,
                Name = Name,
                Version = Version
            };
        }

        /// <summary>
        /// Overwrites all three fields from the core object once the argument has been validated.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
        }
    }
}
