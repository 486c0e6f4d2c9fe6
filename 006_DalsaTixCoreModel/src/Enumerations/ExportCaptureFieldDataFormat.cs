/*
 * Field data export formats with explicit values 0 to 5, plus three aliases at the end.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
     [DataContract]
    public enum ExportCaptureFieldDataFormat
    {
        [EnumMember]
        CSV = 0,
        [EnumMember]
        JSONMerged = 1,
        [EnumMember]
        JSONSeparate = 2,
        [EnumMember]
        None = 3,
        /// <summary>
        /// Json (4) and JSON (an alias of JSONMerged, 1) differ only in case but are different
        /// values. JSONWide and JSONWithCoordinates both equal JSONSeparate (2).
        /// </summary>
        [EnumMember]
        Json = 4,
        [EnumMember]
        Xml = 5,
        [EnumMember]
        JSON = JSONMerged,
        [EnumMember]
        JSONWide = JSONSeparate,
        [EnumMember]
        JSONWithCoordinates = JSONSeparate,
    }
}
