/*
 * Turns job history records into display items for the requested language, each with a one-line
 * label and a pipe-separated detail string. Convert builds every item inside a culture switch for
 * that language, fills the item's fields from the record, and then derives the label and detail
 * from the item's own fields.
 */
using System.Collections.Generic;
using System.Globalization;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils.Globalization;

namespace Galtarix.DORDALIX.Services.Implementation.WebCommon.Helpers
{
    public class JobHistoryLogHelper
    {
        public static IList<JobHistoryLogItem> Convert(IList<JobHistory> logs, string language)
        {
            var result = new List<JobHistoryLogItem>();
            // The using block disposes the culture switch only after the loop, so it spans every
            // item and still ends if one conversion throws.
            using (DordalixThreadCultureSwitch.PushCulture(language))
            {
                foreach (var log in logs)
                {
                    // ID is the item's zero-based position in the output, so the third record gets
                    // 2. Dates fall back to Created or Updated when the nullable field is unset.
                    // LocalDate uses a fixed invariant pattern whatever the language. A
                    // destination ID is passed only for DestinationPostProcessing entries,
                    // otherwise null.
                    var item = new JobHistoryLogItem
                    {
                        ID = result.Count,
                        JobID = log.JobUniqueID,
                        JobName = log.JobName,
                        PageCount = log.PageCount,
                        Source = log.Source,
                        SourceType = log.SourceType.GetResourceString(),
                        Status = log.Status.GetResourceString(),
                        StatusDescription = log.Status.GetResourceString(),
                        Type = ((JobHistoryType)log.Type).ToString("F"),
                        User = log.UserID,
                        Date = log.DateCreated ?? log.Created,
                        DateUpdated = log.DateSubmitted ?? log.Updated,
                        LocalDate =
                            (log.DateCreated ?? log.Created).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                        Description = log.Description,
                        DestinationName =
                            ClientButtonConverter.GetLocalizedDestinationName(log.Type ==
                                                                              JobHistoryType.DestinationPostProcessing
                                                                                  ? log.DestinationID
                                                                                  : null, log.DestinationName),
                        DeviceID = log.DeviceID,
                        DeviceName = log.DeviceName,
                        DeviceModel = log.DeviceModel
                    };

                    // The label and detail are set after the initializer because both read fields
                    // that the initializer has just set.
                    item.LogItemLabel = item.LocalDate + " | " + item.Source + " | " + item.Status;
                    item.LogItemDetail = CreateFormattedSubLogMessage(item);

                    result.Add(item);
                }
            }

            return result;
        }

        private static string CreateFormattedSubLogMessage(JobHistoryLogItem logItem)
        {
            // Each segment ends with its own separator, so the message always ends with a trailing
            // " | ".
            string message = FormatItem(ThinClientResources.LABEL_SCAN_HISTORY_DATE, logItem.LocalDate) +
                             FormatItem(ThinClientResources.LABEL_SCAN_HISTORY_SHORTCUT, logItem.DestinationName) +
                             FormatItem(ThinClientResources.LABEL_SCAN_HISTORY_PAGES, logItem.PageCount) +
                             FormatItem(ThinClientResources.LABEL_SCAN_HISTORY_STATUS, logItem.Status) +
                             FormatItem(ThinClientResources.LABEL_SCAN_HISTORY_DEVICENAME, logItem.DeviceName);
            return message;
        }

        /// <summary>
        /// A value of 3 gives "Label: 3 | ", and a null value leaves an empty slot after the colon.
        /// </summary>
        private static string FormatItem(string localizedString, object value)
        {
            return string.Format("{0}: {1} | ", localizedString, value);
        }
    }
}
