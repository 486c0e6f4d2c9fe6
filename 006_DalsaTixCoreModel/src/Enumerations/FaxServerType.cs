/*
 * Fax server types with explicit values 0 to 7, one number per member.
 */
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum FaxServerType
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TCOSS", Justification = "ok")]
        [EnumMember]
        TCOSS = 0, 
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "BISCOM", Justification = "ok")]
        [EnumMember]
        BISCOM = 1, 
        [EnumMember]
        RightFax = 2,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "REST", Justification = "ok")]
        [EnumMember]
        RightFaxRest = 3,
        /// <summary>
        /// CapiFaxQueue through NetBiosFaxQueue continue the numbering at 4 to 7 and, unlike the
        /// members above, have no EnumMember attribute.
        /// </summary>
        CapiFaxQueue = 4,
        FTFaxServer = 5,
        FaxServer = 6,
        NetBiosFaxQueue = 7,
    }
}
