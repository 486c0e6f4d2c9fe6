/*
 * Defines a protected nested enum that CaptureFormBuilder and its subclasses use to tag form
 * fields with a single change status.
 */
namespace DalsaTix.Core.Forms
{
    public partial class CaptureFormBuilder : FormBuilder
    {
        protected enum RegenerationFieldStatus
        {
            None = 0,
            Removed = 1,
            Added = 2,
            Renamed = 3,
            TypeChanged = 4,
            /// <summary>
            /// Values are sequential rather than bit flags (Renamed | TypeChanged is 7), so this
            /// combined case needs its own member.
            /// </summary>
            RenamedAndTypeChanged = 5
        }
    }
}
