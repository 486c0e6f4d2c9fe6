using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Devices
{
    /// <summary>
    /// DeviceOverridableSettings
    /// </summary>
    public class DeviceOverridableSettings
    {
        #region Public Properties

        /// <summary>
        /// IsAllowUpload
        /// </summary>
        [DataMember]
        public bool IsAllowUpload { get; set; }
        /// <summary>
        /// IsObscured
        /// </summary>
        [DataMember]
        public bool IsObscured { get; set; }
        /// <summary>
        /// IsOverridable
        /// </summary>
        [DataMember]
        public bool IsOverridable { get; set; }
        /// <summary>
        /// IsPreviewable
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Previewable",
            Justification = "OK")]
        public bool IsPreviewable { get; set; }
        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Namespace
        /// </summary>
        [DataMember]
        public string Namespace { get; set; }
        /// <summary>
        /// UploadFileExtension
        /// </summary>
        [DataMember]
        public string UploadFileExtension { get; set; }
        /// <summary>
        /// Value
        /// </summary>
        [DataMember]
        public string Value { get; set; }
        /// <summary>
        /// PasswordChanged
        /// </summary>
        [DataMember]
        public bool PasswordChanged { get; set; }

        #endregion
    }
}
