/*
 * Tags that classify Xpdl variables. They serialize by data contract member name, so the
 * lower-case and camel-case identifiers are kept verbatim in serialized data.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Enumerations
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    [DataContract]
    public enum XpdlVariableTagType
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "formal", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        formal,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "datafield", Justification = "Xpdl map has string in this way so can not change")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "datafield", Justification = "Xpdl map has string in this way so can not change")]
        [EnumMember]
        datafield,
        /// <summary>
        /// Members from typeDec onward mix naming styles. The serializer writes each name as
        /// spelled, so changing its case changes the stored value.
        /// </summary>
        [EnumMember]
        typeDec,
        [EnumMember]
        VariableIntrinsicVariables,
        /// <summary>
        /// The trailing comma after the last member is allowed in C# and adds no member.
        /// </summary>
        [EnumMember]
        VariableServerVariables,
    }
}
