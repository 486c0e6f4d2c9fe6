/*
 * Holds one localised text, an Id and its Value, and maps it field for field to and from the
 * core-model LocalisedString.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisedString")]
    public class LocalisedString : ICoreModelConvertible<DalsaTix.Core.Model.Server.LocalisedString>
    {
        /// <summary>
        /// Both members are optional, and Id is written before Value because of their Order values.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Id", Order = 1)]
        public string Id { get; set; }

        [DataMember(IsRequired = false, Name = "Value", Order = 2)]
        public string Value { get; set; }

        /// <summary>
        /// No constructor sets the members, so an unset Id or Value, or one missing from a message,
        /// reaches the core object as null.
        /// </summary>
        public DalsaTix.Core.Model.Server.LocalisedString ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.LocalisedString
            {
                Id = this.Id,
                Value = this.Value,
            };
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LocalisedString coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Value = coreModelObject.Value;
        }
    }
}
