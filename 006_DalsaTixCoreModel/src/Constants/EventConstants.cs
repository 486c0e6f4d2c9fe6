/*
 * Event constants: a system event code for closing a case, a default event source name and two
 * edit-result keys.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class EventConstants
    {
        // System event constants
        public const string CloseCaseEvent = "EXP0034";
        public const string DefaultEventSource = "TaldeRo";

        public const string FieldEditOperationResults = "taData.fieldEditOperationResult";
        public const string BatchEditOperationResults = "taData.batchEditOperationResult";
    }
}
