/*
 * Builds the ordered attachment list for a message import from a ViewMessageResponse, resolves the
 * archive folder path for the import outcome, lists attachment names for notifications and fetches
 * the message as EML attachments. PrepareAttachmentList merges combined content, filtered and
 * regrouped selected content, and image views, with importContent deciding what is dropped,
 * reversed or put first. ResolveArchivePath picks archive settings from the shared containsError
 * and rejectMessage flags, then passes the folder template to ResolveFields. ResolveFields uses
 * the host name and date helpers to fill placeholders and stores the outcome in
 * resolvedArchivePath. GetEmlForMessage either reuses the given image views or asks the service
 * for a new EML view, reading binary references through ProcessBinaryReference.
 */
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.MessageConnector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalsaTix.Core.MessageConnector
{
    /// <summary>
    /// MessageConnectorImporter
    /// </summary>
    public partial class MessageConnectorImporter
    {
        /// <summary>
        /// Prepares the attachment list.
        /// </summary>
        /// <param name="response">response pamater</param>
        /// <param name="importContent">import Content.</param>
        /// <param name="isIncludeMessageAsEML">include Message As EML</param>
        /// <param name="isIncludeMessageAsMSG">include Message As MSG</param>
        /// <returns>attchemnt lsit.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Need code as is")]
        private List<RecMessageAttachmentType> PrepareAttachmentList(ViewMessageResponse response, short importContent, bool isIncludeMessageAsEML, bool isIncludeMessageAsMSG)
        {
            // Combined content goes in first, so it leads the list unless importContent is 0 and
            // image views are inserted ahead of it.
            var ret = new List<RecMessageAttachmentType>();
            if (response.CombinedContent != null)
            {
                // The combined item is changed in place and keeps the application stored in
                // concatenatedPDFForImport.
                response.CombinedContent.Application = this.concatenatedPDFForImport;
                ret.Add(response.CombinedContent);
            }

            if (response.SelectedContent != null)
            {
                var selectedContent = new List<RecMessageAttachmentType>();
                var atteachmentItems = new List<RecMessageAttachmentType>();
                IEnumerable<RecMessageAttachmentType> attachmentList = new List<RecMessageAttachmentType>();
                // Items whose ConvertTo is exactly "NULL" are never imported and are left out
                // before any other step.
                selectedContent.AddRange(response.SelectedContent.Where(s => s.ConvertTo != "NULL"));
                // With combined content, or importContent 2 or 4, a text body held as
                // "content.txt" with TextContent set is dropped.
                if (response.CombinedContent != null || importContent == 4 || importContent == 2)
                {
                    // Walks from the end so RemoveAt only shifts items that were already checked.
                    for (int index = selectedContent.Count() - 1; index >= 0; index--)
                    {
                        if (selectedContent.ElementAt(index).BinaryFileName == "content.txt" && selectedContent.ElementAt(index).TextContent != null)
                        {
                            selectedContent.RemoveAt(index);
                        }
                    }
                }

                if (selectedContent != null)
                {
                    // Collapses neighbours with equal ContentDisposition and HierarchicalPosition,
                    // keeping the later one. The check only looks at pairs: for three equal items
                    // A, B, C, index 0 matches 1 and adds B, the loop then jumps to index 2, which
                    // is last, and adds C, giving B, C.
                    for (int i = 0; i < selectedContent.Count(); i++)
                    {
                        if (i != selectedContent.Count() - 1 && selectedContent.ElementAt(i).ContentDisposition == selectedContent.ElementAt(i + 1).ContentDisposition &&
                            selectedContent.ElementAt(i).HierarchicalPosition == selectedContent.ElementAt(i + 1).HierarchicalPosition)
                        {
                            // The pre-increment skips the item just taken, so the next pass starts
                            // after the pair.
                            atteachmentItems.Add(selectedContent.ElementAt(++i));
                        }
                        else
                        {
                            atteachmentItems.Add(selectedContent.ElementAt(i));
                        }
                    }
                }

                // The projection is lazy and changes the shared item objects each time the query
                // is read. Its changes give the same result when repeated, so reading attList more
                // than once yields the same items.
                attachmentList = atteachmentItems.Select(item =>
                    {
                        // A position with no underscore gets a "0_" prefix, so "3" becomes "0_3"
                        // and takes part in the same grouping as nested positions.
                        if (item.HierarchicalPosition != null && item.HierarchicalPosition.IndexOf("_", StringComparison.Ordinal) == -1)
                        {
                            item.HierarchicalPosition = string.Format(System.Globalization.CultureInfo.InvariantCulture, "0_{0}", item.HierarchicalPosition);
                        }

                        // Any disposition other than "attachment" in any letter case, including
                        // null or empty, becomes "inline".
                        if (string.IsNullOrEmpty(item.ContentDisposition) || string.Compare(item.ContentDisposition, "attachment", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            item.ContentDisposition = "inline";
                        }

                        return item;
                    });

                if (attachmentList != null)
                {
                    // Groups items by their parent position: underscores are removed and the last
                    // character dropped, so "0_1_2" gives key "01" and "0_3" gives key "0". Items
                    // with a null position share a null key. Groups keep the order in which their
                    // keys first occur.
                    var attList = from item in attachmentList
                                  group item by
                                     item.HierarchicalPosition != null ? item.HierarchicalPosition.Replace("_", string.Empty).Substring(0, item.HierarchicalPosition.Replace("_", string.Empty).Length - 1) : null into grp
                                  select new { grp } into result
                                  select result.grp.OrderByDescending(item => item.ContentDisposition) into orderedItems
                                  from item in orderedItems
                                  select item;
                    if (attList != null && attList.ToList().Count > 0)
                    {
                        // For importContent 1 the whole grouped sequence is added in reverse
                        // order, after the combined content.
                        if (importContent == 1)
                        {
                            ret.AddRange(attList.Reverse());
                        }
                        else
                        {
                            ret.AddRange(attList);
                        }
                    }
                }
            }

            // Image views are added after the selected content. Attached messages (rfc822 or
            // Outlook) are left out here and handled by the steps below.
            if (response.ImageView != null)
            {
                var imageView = response.ImageView
                    .Where(t => t.Attachment != null && t.Attachment.ContentType != "message/rfc822" && t.Attachment.ContentType != "application/vnd.ms-outlook")
                    .Select(item => item.Attachment);
                // With importContent 0 the image views come first, ahead of the combined content
                // too.
                if (importContent == 0)
                {
                    ret.InsertRange(0, imageView);
                }
                else
                {
                    ret.AddRange(imageView);
                }

                // Only the first EML view is added, and only when EML inclusion is requested.
                var emlView = response.ImageView
                    .Where(t => t.Attachment != null && (isIncludeMessageAsEML && t.Attachment.ContentType == "message/rfc822"))
                    .Select(item => item.Attachment);
                if (emlView.ToList().Count > 0)
                {
                    ret.Add(emlView.First());
                }

                // Unlike EML, every MSG view is added when MSG inclusion is requested.
                var msgView = response.ImageView
                    .Where(t => t.Attachment != null && (isIncludeMessageAsMSG && t.Attachment.ContentType == "application/vnd.ms-outlook"))
                    .Select(item => item.Attachment);
                ret.AddRange(msgView);
            }

            return ret;
        }

        /// <summary>
        /// Resolve the path for the archive
        /// </summary>
        /// <param name="destinationMappings">destinationMappings parama.</param>
        /// <param name="messageID">message ID param.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ignore")]
        private void ResolveArchivePath(ImportDestinationMappings destinationMappings, string messageID)
        {
            // Errors are logged and not rethrown, and resolvedArchivePath then keeps its earlier
            // value.
            try
            {
                ArchivingSettings archivingSettings = new ArchivingSettings();
                string archiveFolder = string.Empty;

                // No error selects the OK archive. An error with rejectMessage set selects the
                // failed archive. Any other error selects the partial archive.
                if (!containsError)
                {
                    archivingSettings = destinationMappings.ImportOKArchive;
                }
                else if (rejectMessage)
                {
                    archivingSettings = destinationMappings.ImportFailedArchive;
                }
                else
                {
                    archivingSettings = destinationMappings.ImportPartialArchive;
                }

                // When there is no settings object, no folder or no message ID, nothing is
                // resolved and resolvedArchivePath is left as it was.
                if (archivingSettings == null || string.IsNullOrEmpty(archivingSettings.ArchiveFolder) || string.IsNullOrEmpty(messageID))
                {
                    return;
                }

                archiveFolder = archivingSettings.ArchiveFolder;
                // A trailing backslash makes sure the prefix is joined as a child of the folder,
                // so "D:\Archive" plus "{Hostname}_{Message-ID}" gives
                // "D:\Archive\{Hostname}_{Message-ID}" before placeholders are filled.
                if (!archiveFolder.EndsWith("\\", StringComparison.CurrentCulture))
                {
                    archiveFolder += "\\";
                }

                // Path.Combine throws on a null SubFolderAndFilePrefix. The catch below logs that
                // exception.
                archiveFolder = Path.Combine(archiveFolder, archivingSettings.SubFolderAndFilePrefix);
                ResolveFields(messageID, archiveFolder, destinationMappings);

                TraceMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Resolved archive path ...{0}", this.resolvedArchivePath), LogCategory.Error);
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage(ex.Message, LogCategory.Error);
            }
        }

        /// <summary>
        ///  Gets the host name.
        /// </summary>
        /// <returns>name.</returns>
        private string GetHostName()
        {
            // Comes from GlobalSettings and fills the {Hostname} placeholder.
            return GlobalSettings.MachineName;
        }

        /// <summary>
        /// Gets the import short date.
        /// </summary>
        /// <returns>date.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Substring(System.Int32,System.Int32)", Justification = "Reviewed.")]
        private string GetImportShortDate()
        {
            int index = 0;
            // The round-trip "o" format is fixed as yyyy-MM-ddTHH:mm:ss.fffffff plus any offset.
            // The culture passed in does not change its shape.
            string allDate = DateTime.Now.ToString("o", System.Globalization.CultureInfo.CurrentCulture);
            index = allDate.IndexOf("T", StringComparison.CurrentCulture);
            // Keeps the text before the 'T', giving yyyy-MM-dd.
            return allDate.Substring(0, index);
        }

        /// <summary>
        /// Gets the import long date.
        /// </summary>
        /// <returns>date.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Substring(System.Int32,System.Int32)", Justification = "Reviewed.")]
        private string GetImportLongDate()
        {
            int index = 0;
            string allDate = DateTime.Now.ToString("o", System.Globalization.CultureInfo.CurrentCulture);
            index = allDate.IndexOf(".", StringComparison.CurrentCulture);
            // Keeps the text up to the fraction and swaps colons for hyphens, giving
            // yyyy-MM-ddTHH-mm-ss. Colons are not allowed in Windows file names.
            return allDate.Substring(0, index).Replace(':', '-');
        }

        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <returns>time.</returns>
        private string GetTimeStamp()
        {
            // Uses the 24-hour clock with no separators, for the {Timestamp(YYYYMMDDhhmmss)}
            // placeholder.
            return System.DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Resolve fields
        /// </summary>
        /// <param name="messageID">Message ID param.</param>
        /// <param name="archiveFolder">Archive Folder param.</param>
        /// <param name="destinationMappings">destination Mappings param.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ignore")]
        private void ResolveFields(string messageID, string archiveFolder, ImportDestinationMappings destinationMappings)
        {
            // A failure here, such as CreateJobProcess being null, is logged, and
            // resolvedArchivePath is not updated.
            try
            {
                // Keys are the exact placeholder texts as they appear in the folder template.
                // Contains and Replace match them case-sensitively.
                var fields = new Dictionary<string, string>();
                fields.Add("{Hostname}", this.GetHostName());
                // Some keys map to placeholder text, not to a value. Each key is applied once in a
                // single pass, so text put in by a replacement is only replaced again if its key
                // comes later.
                fields.Add("{Process-ID}", "{Process-Id}");
                fields.Add("{Import-Date-Short(YYYY-MM-DD)}", this.GetImportShortDate());
                fields.Add("{Import-Date-Long(YYYY-MM-DDThh-mm-ss)}", this.GetImportLongDate());
                fields.Add("{Processmapname}", destinationMappings.CreateJobProcess.Name);
                fields.Add("{Processinstance-ID}", destinationMappings.CreateJobProcess.Id);
                // The status placeholders become their own words in capitals, with the braces
                // removed.
                fields.Add("{OK}", "OK");
                fields.Add("{PARTIAL}", "PARTIAL");
                fields.Add("{REJECT}", "REJECT");
                fields.Add("{Timestamp(YYYYMMDDhhmmss)}", this.GetTimeStamp());
                fields.Add("{Message-ID}", messageID);
                fields.Add("{MCHostname}", "{Hostname}");
                // Each key replaces every one of its occurrences in the template.
                foreach (string key in fields.Keys)
                {
                    string result = string.Empty;
                    // A null value, such as a process with no name, makes its placeholder
                    // disappear.
                    if (fields[key] != null)
                    {
                        result = fields[key];
                    }

                    if (archiveFolder.Contains(key))
                    {
                        archiveFolder = archiveFolder.Replace(key, result);
                    }
                }

                // Stores the filled path in shared state for the code that archives the message.
                this.resolvedArchivePath = archiveFolder;
                TraceMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Resolved archive fields path ...{0}", this.resolvedArchivePath), LogCategory.Error);
            }
            catch (System.Exception ex)
            {
                Logger.LogMessage(ex.Message, LogCategory.Error);
            }
        }

        /// <summary>
        /// Find the attachments to add to the connmect notification message
        /// </summary>
        /// <param name="response">ViewMessageResponse</param>
        /// <param name="messageImport">message Import.</param>
        /// <returns>attachmet list.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private string ResolveMessageAttachmentList(ViewMessageResponse response, MessageImportInterior messageImport)
        {
            // Without selected content there is nothing to list, and an empty string is returned.
            if (response.SelectedContent == null)
            {
                return string.Empty;
            }

            string responseText = string.Empty;
            foreach (RecMessageAttachmentType rec in response.SelectedContent)
            {
                // The match is case-sensitive, so only the exact value "attachment" counts here.
                if (rec.ContentDisposition == "attachment")
                {
                    // The long file name is used when present, otherwise the binary file name.
                    string fileName = rec.LongFileName ?? rec.BinaryFileName;
                    // "message.eml" is listed only when EML inclusion is set or when reject
                    // notifications include the complete email. All other names pass this check.
                    if (fileName != "message.eml" || (fileName == "message.eml" && (messageImport.ImportDestinationMappings.EmailImportDestinationMappings.IncludeMessageAsEMLFile || (messageImport.ImportDestinationMappings.ErrorHandlingSettings != null && messageImport.ImportDestinationMappings.ErrorHandlingSettings.RejectNotificationIncludeCompleteEmail))))
                    {
                        if (rec.ConvertTo != "NULL")
                        {
                            // Names are joined with semicolons, for example "a.pdf;" then
                            // "a.pdf;b.doc;".
                            responseText += fileName + ";";
                        }
                    }
                }
            }

            if (responseText.Length > 0)
            {
                // Removes the trailing separator, so the example above returns "a.pdf;b.doc".
                return responseText.Substring(0, responseText.Length - 1);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the email
        /// </summary>
        /// <param name="service">service param.</param>
        /// <param name="response">response valus.</param>
        /// <param name="messageConnectorPassword">message Connector Password.</param>
        /// <param name="emailNotificationImportSettings">email Notification Import Settings.</param>
        /// <param name="isDirectMode">isDirectMode value.</param>
        /// <returns>attachment collection.</returns>
        private EmailAttachmentCollection GetEmlForMessage(tsl1Service service, ViewMessageResponse response, string messageConnectorPassword, EmailNotificationImportSettings emailNotificationImportSettings, bool isDirectMode)
        {
            ViewMessageResponse tlsViewMessageResponse = new ViewMessageResponse();
            ImageViewResponseType[] imageView = new ImageViewResponseType[1];
            // In direct mode no service call is made, and one of the image views already in the
            // response is reused.
            if (isDirectMode)
            {
                if (response.ImageView != null)
                {
                    // When the message is attached as EML with attachments excluded, the second
                    // image view is taken, so the response must then hold at least two. Otherwise
                    // the first one is taken.
                    if (emailNotificationImportSettings.PossibilityToAttachOriginalMessageAsEML && emailNotificationImportSettings.PossibilityToIncludeExcludeAttachments)
                    {
                        imageView.SetValue(response.ImageView[1], 0);
                    }
                    else
                    {
                        imageView.SetValue(response.ImageView[0], 0);
                    }

                    tlsViewMessageResponse.ImageView = imageView;
                }
            }
            else
            {
                // Outside direct mode, a single EML view is requested, with or without attachments
                // following the same two settings.
                var imageViews = new List<ImageViewType>();
                ImageViewType imageViewType = new ImageViewType();
                if (emailNotificationImportSettings.PossibilityToAttachOriginalMessageAsEML && emailNotificationImportSettings.PossibilityToIncludeExcludeAttachments)
                {
                    imageViewType.Format = ImageViewTypeFormat.EML_EXCLUDE_ATTACHMENTS;
                }
                else
                {
                    imageViewType.Format = ImageViewTypeFormat.EML;
                }

                // Allows the service to return a reference, not inline content. The loop below
                // handles both cases.
                imageViewType.AcceptBinaryReference = 1;
                imageViews.Add(imageViewType);
                ViewMessage viewMessage = new ViewMessage();
                viewMessage.ImageView = imageViews.ToArray();
                // The correlation from the original response identifies which message the service
                // should render.
                viewMessage.Correlation = response.MessageEntry.Correlation;
                if (!string.IsNullOrEmpty(messageConnectorPassword))
                {
                    // Credentials come from a licence element, built with the connector password
                    // when one is given.
                    service.credentials = GaltarixLicensing.GetLicenseElement("ViewMessage", "process", messageConnectorPassword);
                }
                else
                {
                    service.credentials = GaltarixLicensing.GetLicenseElement("ViewMessage");
                }

                tlsViewMessageResponse = service.ViewMessage(viewMessage);
            }

            // Returns null when no views came back, including in direct mode when the response had
            // no image views.
            if (tlsViewMessageResponse.ImageView != null && tlsViewMessageResponse.ImageView.Length != 0)
            {
                var emailAttachments = new EmailAttachmentCollection();
                foreach (ImageViewResponseType imgViewResponse in tlsViewMessageResponse.ImageView)
                {
                    // Only message/rfc822 views become attachments. A view with a null Attachment
                    // would throw here.
                    if (imgViewResponse.Attachment.ContentType == "message/rfc822")
                    {
                        var emailAttachment = new EmailAttachment();
                        emailAttachment.MimeType = GetMimeType(imgViewResponse.Attachment.BinaryFileName);
                        // Inline content is used directly. Otherwise the reference is read through
                        // the service with the same password, and with neither the attachment is
                        // added without content.
                        if (imgViewResponse.Attachment.BinaryContent != null)
                        {
                            emailAttachment.Attachment = imgViewResponse.Attachment.BinaryContent;
                        }
                        else if (imgViewResponse.Attachment.BinaryReference != null)
                        {
                            emailAttachment.Attachment = this.ProcessBinaryReference(service, messageConnectorPassword, emailAttachment.MimeType, imgViewResponse.Attachment.BinaryReference);
                        }

                        emailAttachments.Add(emailAttachment);
                    }
                }

                // Traces the collection object before returning it, using the Error log category.
                TraceMessage(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Email attachment collection :{0}", emailAttachments), LogCategory.Error);
                return emailAttachments;
            }

            return null;
        }
    }
}
