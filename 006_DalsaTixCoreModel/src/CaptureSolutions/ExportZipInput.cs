using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Represents input for export zip of a capture solution</summary>
    [DataContract]
    public class ExportZipInput
    {
        /// <summary>Default constructor</summary>
        public ExportZipInput()
        {
            Initialize();
        }

        #region public

        /// <summary>Get or sets folder Id</summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>Get or sets field format</summary>
        [DataMember]
        public ExportCaptureFieldDataFormat ExportFieldDataFormat { get; set; }

        /// <summary>Job id of the capture job related with the document on whic the action is being performed</summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>Specifies whether or not to export pages and source file</summary>
        [DataMember]
        public bool ExportPagesAndSourceFile { get; set; }

        /// <summary>Get or sets  Capture Job Documnet Id if any</summary>
        [DataMember]
        public string DocumentId { get; set; }

        #endregion public

        #region private

        /// <summary>
        /// ExportPagesAndSourceFile is not set here and keeps the bool default, false.
        /// </summary>
        private void Initialize()
        {
            FolderId = string.Empty;
            // CSV is the format used when a caller sends none.
            ExportFieldDataFormat = ExportCaptureFieldDataFormat.CSV;
            JobId = string.Empty;
            DocumentId = string.Empty;
        }

        /// <summary>
        /// Defaults are restored before reading, so omitted ids arrive as empty strings rather than
        /// null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
