/*
 * Records, as text extensions on documents and pages, which workflow nodes have already processed
 * them, and removes that record when an item is rejected. TagDocument is the main entry. For each
 * page it updates volume licensing, consumes the IPDone marker set by SetIpDoneFlag, and adds the
 * node to the page history only when that marker was present; then it adds the node to the
 * document history. The IsActivityIncluded methods read those histories back. Documents and pages
 * use different extension keys, and the history text is parsed and written through
 * ExecutionTrackingData.
 */
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Licensing;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.Execution
{
    public static class ExecutionTracking
    {
        private static readonly Logger Logger = Logger.GetCurrentAssemblyLogger();
        /// <summary>
        /// Only presence matters: TagDocument tests the value for non-empty, not for its content.
        /// </summary>
        private const string IpDoneExtensionName = "IPDone";
        private const string ExecutionTrackingExtendedKey = "Galtarix.TaldeRo.ExecutionTrackingData";
        private const string TokenExecutionTrackingExtendedKey = "Galtarix.TaldeRo.IPExecutionTrackingData";

        /// <summary>
        /// Missing or empty history text means not included, so an untagged document is reported as
        /// not yet processed by any node.
        /// </summary>
        public static bool IsActivityIncluded(this IDocument document, NodeIdentity nodeIdentity)
        {
            var executionTracking = document.GetTextExtension(ExecutionTrackingExtendedKey);
            if (string.IsNullOrEmpty(executionTracking)) return false;
            ExecutionTrackingData data = new ExecutionTrackingData(executionTracking);
            return data.IsActivityIncluded(nodeIdentity);
        }

        public static bool IsActivityIncluded(this IPage page, NodeIdentity nodeIdentity)
        {
            var executionTracking = page.GetTextExtension(TokenExecutionTrackingExtendedKey);
            if (string.IsNullOrEmpty(executionTracking)) return false;
            ExecutionTrackingData data = new ExecutionTrackingData(executionTracking);
            return data.IsActivityIncluded(nodeIdentity);
        }

        public static void SetIpDoneFlag(this IPage page)
        {
            page.SetTextExtension(IpDoneExtensionName, "yes");
        }

        /// <summary>
        /// Read-modify-write of the page history; ExecutionTrackingData is built from whatever text
        /// is there, including none for a page tagged for the first time.
        /// </summary>
        private static void IncludeActivityInHistory(this IPage page, NodeIdentity nodeIdentity)
        {
            var executionTracking = page.GetTextExtension(TokenExecutionTrackingExtendedKey);
            ExecutionTrackingData data = new ExecutionTrackingData(executionTracking);
            data.IncludeActivityInHistory(nodeIdentity);
            page.SetTextExtension(TokenExecutionTrackingExtendedKey, data.SerializeToText());
        }

        private static ExecutionTrackingData GetExecutionTrackingData(this IDocument document)
        {
            var executionTracking = document.GetTextExtension(ExecutionTrackingExtendedKey);
            var data = new ExecutionTrackingData(executionTracking);
            return data;
        }

        private static void SetExecutionTrackingData(this IDocument document,
                                                     ExecutionTrackingData executionTrackingData)
        {
            document.SetTextExtension(ExecutionTrackingExtendedKey,
                                      executionTrackingData.SerializeToText());
        }

        /// <summary>
        /// The presence check means the delete runs only when the extension exists.
        /// </summary>
        private static void DeleteExecutionTrackingData(this IDocument document)
        {
            if (document.GetTextExtension(ExecutionTrackingExtendedKey) != null)
            {
                document.DeleteExtension(ExecutionTrackingExtendedKey);
            }
        }

        /// <summary>
        /// Marks the page as rejected by failure and drops its history, so a later
        /// IsActivityIncluded on this page returns false.
        /// </summary>
        public static void Reject(this IPage page, string reason)
        {
            page.Rejected = true;
            page.RejectionReason = reason;
            page.RejectedByFailure = true;
            page.DeleteExecutionTrackingData();
        }

        private static void DeleteExecutionTrackingData(this IPage page)
        {
            if (page.GetTextExtension(TokenExecutionTrackingExtendedKey) != null)
            {
                page.DeleteExtension(TokenExecutionTrackingExtendedKey);
            }
        }

        public static void Reject(this IDocument document, string rejectionReason)
        {
            document.Rejected = true;
            document.RejectionReason = rejectionReason;
            document.RejectedByFailure = true;
            document.DeleteExecutionTrackingData();
        }

        public static void TagDocument(this IDocument document, IVolumeLicensingSupport volumeLicensingSupport,
                                       NodeIdentity nodeIdentity)
        {
            using (var logScope = Logger.StartNewActivity("TagDocument({0})", document.Id))
            {
                foreach (var page in document.Pages)
                {
                    // Licensing is counted for every page, rejected or not, before any tracking
                    // change.
                    if (volumeLicensingSupport != null)
                    {
                        volumeLicensingSupport.CountAndUpdatePageLicensing(page);
                    }

                    // The marker is removed from every page that has it, so it counts only for the
                    // first TagDocument call after SetIpDoneFlag.
                    var isIpDone = !string.IsNullOrEmpty(page.GetTextExtension(IpDoneExtensionName));
                    if (isIpDone)
                    {
                        page.DeleteExtension(IpDoneExtensionName);
                    }

                    // A rejected page loses its history even if it was marked done. The generic
                    // node identity, compared by reference, is never written into a page or
                    // document history.
                    if (page.Rejected)
                    {
                        page.DeleteExecutionTrackingData();
                    }
                    else if (isIpDone && !ReferenceEquals(nodeIdentity, GenericTask.GenericNodeIdentity))
                    {
                        page.IncludeActivityInHistory(nodeIdentity);
                    }
                }

                // A rejected document loses its history and is not tagged, but its pages were
                // already handled in the loop above.
                if (document.Rejected)
                {
                    document.DeleteExecutionTrackingData();
                    return;
                }

                if (ReferenceEquals(nodeIdentity, GenericTask.GenericNodeIdentity))
                {
                    return;
                }

                // The existing history is read, the node is added, and the result is serialized
                // back over the same extension key.
                var data = document.GetExecutionTrackingData();
                data.IncludeActivityInHistory(nodeIdentity);
                document.SetExecutionTrackingData(data);
                Logger.LogVerbose("Tagging document {0} with execution tracking data.", document.Id);
                Logger.LogVerbose("NodeIdentity = {0} - {1} - {2}", nodeIdentity.JobId, nodeIdentity.NodeId,
                                  nodeIdentity.EmbeddedProcessCount);
            }
        }
    }
}
