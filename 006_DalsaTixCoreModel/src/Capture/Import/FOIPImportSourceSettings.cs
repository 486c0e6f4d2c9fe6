/*
 * Data contract for the settings of an active import source, adding one serialized Extension
 * string to the members inherited from ActiveImportSourceSettings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "FOIP", Justification = "Ok")]
    [DataContract]
    public class FOIPImportSourceSettings : ActiveImportSourceSettings
    {
        [DataMember]
        public string Extension { get; set; }
    }
}
