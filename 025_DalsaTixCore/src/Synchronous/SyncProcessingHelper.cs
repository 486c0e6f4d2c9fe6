/*
 * Enforces a time limit on synchronous processing: InitializeTimeout turns the configured maximum
 * duration into a UTC deadline when work starts. Each IsTimedOut overload is then called at later
 * checkpoints with that deadline. Once the deadline has passed, it throws a user exception naming
 * the node or form action; otherwise it returns without effect.
 */
using System;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using ErrorCodeCustom = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using Agility.Common.Validation;

namespace DalsaTix.Core.Synchronous
{
    /// <summary>
    /// Provides helper functions to enforce that synchronous processing ends before the configured timeout occurs.
    /// </summary>
    public static class SyncProcessingHelper
    {
        public static DateTime InitializeTimeout()
        {
            return DateTime.UtcNow.AddSeconds(ApplicationSettings.MaxSyncProcessingDurationInSeconds);
        }

        /// <summary>
        /// The node is validated before the time check, so a null node fails even when the deadline
        /// has not passed.
        /// </summary>
        public static void IsTimedOut(DateTime syncProcessingTimeoutTime, Node node)
        {
            ArgumentValidator.ValidateForNotNull("node", node);

            if (IsSyncProcessingTimedOut(syncProcessingTimeoutTime))
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCodeCustom.NodeTreeProcessingTimedOut,
                    null,
                    node.Identity.Name,
                    EnumDescriptor.GetDescription(node.NodeType),
                    node.Identity.Id);
            }
        }

        public static void IsTimedOut(DateTime syncProcessingTimeoutTime, string formActionDetails)
        {
            ArgumentValidator.ValidateForNotNull("formActionDetails", formActionDetails);

            if (IsSyncProcessingTimedOut(syncProcessingTimeoutTime))
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCodeCustom.FormProcessingTimedOut, null, formActionDetails);
            }
        }

        private static bool IsSyncProcessingTimedOut(DateTime timeoutTime)
        {
            // DateTime.MinValue serves as a no-deadline value, and a non-positive setting disables
            // the limit; the setting is read at check time, not when the deadline was created.
            if (timeoutTime == DateTime.MinValue || ApplicationSettings.MaxSyncProcessingDurationInSeconds <= 0)
            {
                return false;
            }

            // The comparison is strict, so a check at exactly the deadline still passes.
            return DateTime.UtcNow > timeoutTime;
        }
    }
}
