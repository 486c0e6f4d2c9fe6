/*
 * Groups a language code with the list of localised strings for that language and converts the
 * pair to and from the core-model LocalisationStrings. The constructor and the OnDeserializing
 * callback each create the inner list, so a new instance and one read from a message both reach
 * the conversions with a list in place. The conversions then leave the per-element work to that
 * list.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LocalisationStrings")]
    public class LocalisationStrings : ICoreModelConvertible<DalsaTix.Core.Model.Server.LocalisationStrings>
    {
        /// <summary>
        /// Starts with an empty list so the conversions have a collection to work on. The
        /// serializer does not run constructors, so OnDeserializing does the same for a
        /// received message.
        /// </summary>
        public LocalisationStrings()
        {
            this.LocalisedStrings = new LocalisedStringCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.LocalisedStrings = new LocalisedStringCollection();
        }

        [DataMember(IsRequired = false, Name = "Language", Order = 1)]
        public string Language { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
        [DataMember(IsRequired = false, Name = "LocalisedStrings", Order = 2)]
        public LocalisedStringCollection LocalisedStrings { get; set; }

        public DalsaTix.Core.Model.Server.LocalisationStrings ConvertToCoreModel()
        {
            // Language is set directly; the strings go through the SDK list's
            // ConvertCollectionToCoreModel, which is given the collection the new core object
            // already holds rather than a new one.
            var asrsLocalisationStrings = new DalsaTix.Core.Model.Server.LocalisationStrings();
            asrsLocalisationStrings.Language = this.Language;
            this.LocalisedStrings.ConvertCollectionToCoreModel(asrsLocalisationStrings.LocalisedStrings);
            return asrsLocalisationStrings;
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LocalisationStrings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Language = coreModelObject.Language;
            // Converts into the list this object already holds instead of assigning a new one;
            // that list exists because the constructor or OnDeserializing made it.
            this.LocalisedStrings.ConvertFromCoreModel(coreModelObject.LocalisedStrings);
        }
    }
}
