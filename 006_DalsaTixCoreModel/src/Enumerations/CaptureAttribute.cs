using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The capture object whose system field a variable stands for; its upper-cased name prefixes
    /// the field id (e.g. DOCUMENT_ + the parent id field).
    /// </summary>
    [DataContract]
    public enum CaptureAttribute
    {
        /// <summary>
        /// Document
        /// </summary>
        [EnumMember]
        Document
    }
}
