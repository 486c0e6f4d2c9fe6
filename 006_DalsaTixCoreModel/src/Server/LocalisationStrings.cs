/*
 * Describes a set of localised strings for one language and owner, with a numeric version, as a
 * data contract.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Server
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
    [DataContract]
    public class LocalisationStrings
    {
        public LocalisationStrings()
        {
            Initialize();
        }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string OwnerId { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "Valid Data")]
        public LocalisedStringCollection LocalisedStrings { get; set; }
        
        /// <summary>
        /// Creates the string collection so LocalisedStrings is not null after construction or when
        /// a payload omits it; Language and OwnerId stay null and Version stays 0 unless set.
        /// </summary>
        private void Initialize()
        {
            this.LocalisedStrings = new LocalisedStringCollection();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
