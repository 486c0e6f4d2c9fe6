/*
 * Describes one import source as a data contract: its identity, active flag, settings, type code,
 * destination mappings, modification stamp, and switches for preparing incoming documents. The
 * constructor creates an identity, a destination mapping and a connection identity, so those
 * references start non-null, while Settings and LastModifiedResource start null. Equality and
 * hashing rest only on Identity.Id, so two sources with the same Id count as one entry in
 * collections whatever their other members hold.
 */
namespace DalsaTix.Core.Model.Capture.Import
{
    using DalsaTix.Core.Model.Resources;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    [DataContract]
    public class ImportSource
    {
        public ImportSource()
        {
            this.Initialize();
        }

        [DataMember]
        public ImportSourceIdentity Identity { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public ImportSourceSettings Settings { get; set; }

        [DataMember]
        public short ImportSourceType { get; set; }

        [DataMember]
        public ImportDestinationMappings DestinationMapping { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        [DataMember]
        public string ArchivePath { get; set; }

        [DataMember]
        public bool NormalizeToPdfA { get; set; }

        [DataMember]
        public bool NormalizeIncomingDocs { get; set; }

        [DataMember]
        public string SkipPrepForExtensions { get; set; }

        [DataMember]
        public string SkipFilesLessThan { get; set; }

        [DataMember]
        public bool ConcatenatePdfs { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Code analysys dictionary does not recognise 'Alc'")]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [DataMember]
        public bool UseAlcForXfa { get; set; }

        [DataMember]
        public bool ApplyVrs { get; set; }

        [DataMember]
        public ImportConnectionIdentity ImportConnectionIdentity { get; set; }

        /// <summary>
        /// String == compares ordinally, so Id "Src1" equals "Src1" but not "src1". When both
        /// Identity references are null, null is compared with null and the result is true. Any
        /// argument that is not an ImportSource yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ImportSource otherIS = obj as ImportSource;

            if (otherIS != null)
            {
                return this.Identity?.Id == otherIS.Identity?.Id;
            }

            return false;
        }

        /// <summary>
        /// Returns 0 when Identity or its Id is null, which matches Equals treating those cases as
        /// equal. Because the hash follows Identity.Id, an instance keeps its place in a hash set
        /// or dictionary only while that Id stays unchanged.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Identity?.Id?.GetHashCode() ?? 0;
        }

        private void Initialize()
        {
            this.Identity = new ImportSourceIdentity();
            this.DestinationMapping = new ImportDestinationMappings();
            this.ImportConnectionIdentity = new ImportConnectionIdentity();
        }
    }
}
