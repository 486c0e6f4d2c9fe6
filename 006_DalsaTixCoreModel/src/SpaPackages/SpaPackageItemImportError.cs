using DalsaTix.Core.Model.Processes;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the error that occurred during import of an item associated with a SpaPackage.
    /// </summary>
    [DataContract]
    public class SpaPackageItemImportError<TIdentityClass>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SpaPackageItemImportError()
        {
            Initialize();
        }

        /// <summary>
        /// The unique identifying information related to the Spa Package Item whose import failed.
        /// </summary>     
        [DataMember]
        public TIdentityClass Identity { get; set; }

        /// <summary>
        /// Is there already an existing item i.e. duplicate is true?
        /// </summary>
        [DataMember]
        public bool Duplicate { get; set; }

        /// <summary>
        /// Provides more detailed information about import warnings. 
        /// Corresponds to the warnings parameter in an import
        /// operation.
        /// </summary>
        /// <example>
        /// Can indicate the missing table or column names as part of a warning. In cases where this information
        /// is not available (e.g. the import logic conducts "all or nothing" behavior and therefore doesn't collect
        /// specific warnings), will be null.
        /// </example>
        [DataMember]
        public ImportWarningsInfo Warning { get; set; }

        /// <summary>
        /// Provides more detailed information about import errors (e.g. the actual SQL errors when performing
        /// schema updates). Corresponds to the messages parameter in an import
        /// operation.
        /// </summary>
        /// <example>Can indicate the missing table name or column name as part of the error</example>
        [DataMember]
        public ImportErrorsInfo Error { get; set; }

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
