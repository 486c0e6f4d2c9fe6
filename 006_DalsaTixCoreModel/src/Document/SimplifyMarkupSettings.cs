/*
 * Carries a set of independent on/off options for simplifying document markup, each false unless
 * set. The DataContract attributes let DataContractSerializer write and read the class, and only
 * members marked DataMember take part, so a new option needs that attribute to travel with the
 * rest.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Document
{
    [DataContract]
    public class SimplifyMarkupSettings
    {
        /// <summary>
        /// No Name is given on these attributes, so serialized element names follow the property
        /// names, and renaming a property changes the serialized form.
        /// </summary>
        [DataMember]
        public bool RemoveContentControls { get; set; }

        [DataMember]
        public bool RemoveSmartTags { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Rsid",
            Justification = "porting as it is")]
        [DataMember]
        public bool RemoveRsidInfo { get; set; }

        [DataMember]
        public bool RemoveComments { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "FootNotes",
            Justification = "porting as it is")]
        [DataMember]
        public bool RemoveEndAndFootNotes { get; set; }

        [DataMember]
        public bool ReplaceTabsWithSpaces { get; set; }

        [DataMember]
        public bool RemoveFieldCodes { get; set; }

        [DataMember]
        public bool RemovePermissions { get; set; }

        [DataMember]
        public bool RemoveProof { get; set; }

        [DataMember]
        public bool RemoveSoftHyphens { get; set; }

        [DataMember]
        public bool RemoveLastRenderedPageBreak { get; set; }
    }
}
