/*
 * Lists the output formats a processed document can be produced in, as a data-contract enum whose
 * members are serialized by name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// Used to specify the type of output format
    /// </summary>
    [DataContract]
    public enum ProcessDocumentOutputFormat
    {
        /// <summary>
        /// None is -1, so default(ProcessDocumentOutputFormat) is RTF (0), not None; set None
        /// explicitly when no format is wanted.
        /// </summary>
        [EnumMember]
        None = -1,

        /// <summary>
        /// CA1709 is suppressed here and on HTML so the all-capital names can stay as they are.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RTF", Justification = "Predefined Names or values")]
        [EnumMember]
        RTF = 0,

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "HTML", Justification = "Predefined Names or values")]
        [EnumMember]
        HTML = 1,

        [EnumMember]
        XML = 2
    }
}
