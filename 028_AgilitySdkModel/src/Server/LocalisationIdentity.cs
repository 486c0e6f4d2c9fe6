/*
 * Carries the key of one localisation entry (Id, Version, Language, OwnerType) across the service
 * boundary and converts it to and from the core-model LocalisationIdentity. Besides the empty
 * constructor, two copy constructors build an instance from another LocalisationIdentity or from a
 * LocalisationIdentity2, copying the same four values. Every member is optional on the wire, so a
 * message that omits one leaves that property at its default: null for the strings, 0 for Version
 * and OwnerType.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisationIdentity")]
    public class LocalisationIdentity : ICoreModelConvertible<DalsaTix.Core.Model.Server.LocalisationIdentity>
    {
        public LocalisationIdentity()
        {
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Ok")]
        public LocalisationIdentity(LocalisationIdentity localisationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);

            // Strings are copied as references; string is immutable, so the copy cannot be changed
            // through the source.
            this.Id = localisationIdentity.Id;
            this.Language = localisationIdentity.Language;
            this.Version = localisationIdentity.Version;
            this.OwnerType = localisationIdentity.OwnerType;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Ok")]
        public LocalisationIdentity(LocalisationIdentity2 localisationIdentity2)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity2", localisationIdentity2);

            this.Id = localisationIdentity2.Id;
            this.Language = localisationIdentity2.Language;
            this.Version = localisationIdentity2.Version;
            this.OwnerType = localisationIdentity2.OwnerType;
        }

        [DataMember(IsRequired = false, Name = "Id", Order = 1)]
        public string Id { get; set; }

        [DataMember(IsRequired = false, Name = "Version", Order = 2)]
        public double Version { get; set; }

        [DataMember(IsRequired = false, Name = "Language", Order = 3)]
        public string Language { get; set; }

        /// <summary>
        /// Held as a short on the wire; both conversions cast it to or from the core OwnerType
        /// enum.
        /// </summary>
        [DataMember(IsRequired = false, Name = "OwnerType", Order = 4)]
        public short OwnerType { get; set; }

        public DalsaTix.Core.Model.Server.LocalisationIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.LocalisationIdentity
            {
                Id = this.Id,
                Language = this.Language,
                Version = this.Version,
                OwnerType = (DalsaTix.Core.Model.Enumerations.OwnerType)this.OwnerType
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LocalisationIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Language = coreModelObject.Language;
            this.Version = coreModelObject.Version;
            this.OwnerType = (short)coreModelObject.OwnerType;
        }
    }
}
