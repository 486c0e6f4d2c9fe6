/*
 * Data-contract pair holding a full capture control layout and a flag that says whether the layout
 * is locked.
 */
namespace DalsaTix.Core.Model.Forms
{
    using Capture;
    using System.Runtime.Serialization;

    [DataContract]
    public class FormCaptureLayoutData
    {
        public FormCaptureLayoutData()
        {
        }

        [DataMember]
        public CaptureControlLayout CaptureControlLayout { get; set; }

        [DataMember]
        public bool LockedLayout { get; set; }
    }
}
