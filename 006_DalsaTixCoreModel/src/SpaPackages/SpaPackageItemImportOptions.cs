using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    [DataContract]
    public class SpaPackageItemImportOptions<TIdentityClass>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SpaPackageItemImportOptions()
        {
            Initialize();
        }

        /// <summary>
        /// The identifying data for this instance.
        /// </summary>
        /// <example>
        /// For a table, includes the unique table name.
        /// </example>
        [DataMember]
        public TIdentityClass Identity { get; set; }

        /// <summary>
        /// Does import operation indicate over writing?
        /// </summary>
        /// <remarks>
        /// If Overwriting is true and a conflict occurs (cannot alter a table, collection, role etc), the import operation will return an error.
        /// </remarks>
        [DataMember]
        public bool OverwriteExisting { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
