using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// A patch code found on a document page.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PatchCode
    {
        [DataMember]
        public CapturePatchCodeType Type { get; set; }
        [DataMember]
        public int PageIndex { get; set; }
        [DataMember]
        public string PageId { get; set; }

        /// <summary>
        /// Reads the patch code type from the text of a patch barcode, such as "II", "Patch IV" or
        /// "PATCH T". Any other text gives None.
        /// </summary>
        public static CapturePatchCodeType ConvertPatchCode(string value)
        {
            string code = (value ?? string.Empty).Trim().ToUpperInvariant();
            if (code.StartsWith("PATCH", StringComparison.Ordinal))
            {
                code = code.Substring("PATCH".Length).Trim();
            }

            switch (code)
            {
                case "I":
                    return CapturePatchCodeType.PatchCodeI;
                case "II":
                    return CapturePatchCodeType.PatchCodeII;
                case "III":
                    return CapturePatchCodeType.PatchCodeIII;
                case "IV":
                    return CapturePatchCodeType.PatchCodeIV;
                case "VI":
                    return CapturePatchCodeType.PatchCodeVI;
                case "T":
                    return CapturePatchCodeType.PatchCodeT;
                default:
                    return CapturePatchCodeType.None;
            }
        }
    }
}
