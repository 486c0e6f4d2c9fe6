using System;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Server
{
    /// <summary>
    /// Serialized under the contract name LocalisationIdentity2, which does not match the core type
    /// name. Without IExtensibleDataObject, members this contract does not know are dropped when
    /// read.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataContract(Name = "LocalisationIdentity2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LocalisationIdentity2 : Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.LocalisationIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember(Name = "Id", IsRequired = false, Order = 1)]
        public string Id
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [DataMember(Name = "Version", IsRequired = false, Order = 2)]
        public double Version
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        /// <value>
        /// The language.
        /// </value>
        [DataMember(Name = "Language", IsRequired = false, Order = 3)]
        public string Language
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the type of the owner.
        /// </summary>
        /// <value>
        /// The type of the owner.
        /// </value>
        [DataMember(Name = "OwnerType", IsRequired = false, Order = 4)]
        public short OwnerType
        {
            get;
            set;
        }
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// Returns a converted core model.
        /// </returns>
        public DalsaTix.Core.Model.Server.LocalisationIdentity ConvertToCoreModel()
        {
            // Straight copy; OwnerType is cast to the OwnerType enum without a range check, so
            // unknown values pass through.
            return new DalsaTix.Core.Model.Server.LocalisationIdentity
            {
                Id = this.Id,
                Language = this.Language,
                Version = this.Version,
                OwnerType = (OwnerType)this.OwnerType
            };

        }
        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LocalisationIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // All four values are replaced, nulls included; nothing from the previous state
            // survives.
            this.Id = coreModelObject.Id;
            this.Language = coreModelObject.Language;
            this.Version = coreModelObject.Version;
            this.OwnerType = (short)coreModelObject.OwnerType;
        }
    }
}
