using Galtarix.CEBPM.ThinClient.DocumentServices;
using FieldStatusUpdateAction = DalsaTix.Core.Model.Capture.FieldStatusUpdateAction;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// One field status change: the field, what to set, and the value (for Confirm) or the error
    /// message (for SetInvalid).
    /// </summary>
    public class FieldStatusData
    {
        public FieldIdentity FieldId { get; set; }

        public FieldStatusUpdateAction UpdateType { get; set; }

        public object FieldValue { get; set; }

        public string ErrorMessage { get; set; }
    }
}
