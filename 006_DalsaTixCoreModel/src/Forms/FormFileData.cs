/*
 * Serializable form file content made up of the form's script text, its capture control layout and
 * a lock flag, with FormJS kept non-null.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;
    using Capture;
    using System.Security.Cryptography;
    using DalsaTix.Common.Xml;

    [DataContract]
    public class FormFileData
    {
        public FormFileData()
        {
            FormJS = string.Empty;
        }

        [DataMember]
        public string FormJS { get; set; }

        /// <summary>
        /// Deserialization does not run the constructor, so a missing or null FormJS element would
        /// leave null; this hook restores the empty-string default.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (FormJS == null)
            {
                FormJS = string.Empty;
            }
        }

        [DataMember]
        public CaptureControlLayout CaptureControlLayout { get; set; }
        
        [DataMember]
        public bool LockedLayout { get; set; }
    }
}
