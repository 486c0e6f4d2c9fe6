/*
 * Serializable description of a capture control on a form: its control type, the identity of its
 * capture layout, and whether that layout is locked.
 */
namespace DalsaTix.Core.Model.Forms
{    
    using Capture;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    [DataContract]
    public class FormCaptureData
    {
        public FormCaptureData()
        {
        }        

        /// <summary>
        /// Explicit names and orders fix the serialized element names and their sequence, and
        /// IsRequired false lets any element be absent, which leaves the default value.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 0, IsRequired = false)]
        public FormControlType ControlType { get; set; }        

        [DataMember(Name = "CaptureControlLayoutIdentity", Order = 1, IsRequired = false)]
        public CaptureControlLayoutIdentity CaptureControlLayoutIdentity { get; set; }

        [DataMember(Name = "LockedLayout", Order = 2, IsRequired = false)]
        public bool LockedLayout { get; set; }
    }
}
