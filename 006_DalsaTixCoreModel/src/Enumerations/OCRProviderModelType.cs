/*
 * Data-contract enum choosing OCR output alone (0) or OCR with layout (1).
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OCRProviderModelType
    {
        [EnumMember]
        OCROnly,
        [EnumMember]
        OCRAndLayout
    }
}
