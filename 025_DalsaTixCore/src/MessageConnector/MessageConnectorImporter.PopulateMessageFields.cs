/*
 * Builds the per-field values of an imported message from a ViewMessageResponse. Each Populate
 * method reads one field from MessageEntry or MessageHeader, often trying a primary source and
 * then a fallback, and returns it as an object. Most of them send the chosen value to TraceMessage
 * and use string.Empty when nothing is found. Header recipients are joined into comma-separated
 * number lists. PopulateMessageMetadataXml calls most of these methods and turns their text into
 * one XML document with a declaration line. A few values come from instance fields rather than the
 * response (resolvedArchivePath, rejectMessage, lastErrorDescription, messageAttachmentList), and
 * those fields are read at call time.
 */
#pragma warning disable RCS1036 // Remove unnecessary blank line.
namespace DalsaTix.Core.MessageConnector
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using DalsaTix.Core.Worker.ConnectorService;

    public partial class MessageConnectorImporter
    {
        /// <summary>
        /// Returns the name of the message entry's recipient, or string.Empty when there is no
        /// recipient. Name is returned as held, with no empty fallback of its own.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        private object PopulateFaxUser(ViewMessageResponse response)
        {
            // Starts as string.Empty so that a missing recipient still leaves a value to trace and
            // return.
            object faxUser = string.Empty;

            // populate "From User" Value
            if (response.MessageEntry.Recipient != null)
            {
                faxUser = response.MessageEntry.Recipient.Name;
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Fax user -> {0}", faxUser));
            return faxUser;
        }

        /// <summary>
        /// Chooses the extension in two steps. It uses the routing's OriginalRecipientList when
        /// that is non-empty, otherwise the Number of the recipient's first address. For example,
        /// an empty OriginalRecipientList and recipient addresses 201 and 202 give 201. With
        /// neither source present the result stays string.Empty.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        private object PopulateFaxExtension(ViewMessageResponse response)
        {
            object fromExtension = string.Empty;

            // populate "From Extension" Value. If the original recipient list is empty fill this in from the recipient value
            if ((response.MessageEntry != null) && (response.MessageEntry.Routing != null) && (!string.IsNullOrEmpty(response.MessageEntry.Routing.OriginalRecipientList)))
            {
                fromExtension = response.MessageEntry.Routing.OriginalRecipientList;
            }
            else if ((response.MessageEntry.Recipient != null) && (response.MessageEntry.Recipient.Address != null) && (response.MessageEntry.Recipient.Address.Length != 0))
            {
                // Only the first address is used; any further addresses on the recipient are
                // ignored.
                fromExtension = response.MessageEntry.Recipient.Address[0].Number;
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "From extension -> {0}", fromExtension));
            return fromExtension;
        }

        /// <summary>
        /// Takes the originator's first address number when the originator has at least one
        /// address, otherwise the routing's OriginatorString. The ?? keeps the result a string when
        /// OriginatorString is null, unlike PopulateOriginatorNumber, which returns it as held.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateFrom(ViewMessageResponse response)
        {
            object from = string.Empty;

            // populate "From" Value
            if ((response.MessageEntry != null)
                && (response.MessageEntry.Originator != null)
                && (response.MessageEntry.Originator.Address != null)
                && (response.MessageEntry.Originator.Address.Length != 0))
            {
                from = response.MessageEntry.Originator.Address[0].Number;
            }
            else if (response.MessageEntry.Routing != null)
            {
                from = response.MessageEntry.Routing.OriginatorString ?? string.Empty;
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "From  -> {0}", from));
            return from;
        }

        /// <summary>
        /// Joins the first address number of every TO recipient in the header into a
        /// comma-separated list in header order, skipping numbers already in the list. Recipients
        /// with no address array, an empty array or another type add nothing. Example: TO 100, CC
        /// 200, TO 300, TO 100 gives "100,300".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private object PopulateTo(ViewMessageResponse response)
        {
            object to = string.Empty;

            if ((response.MessageHeader != null) && (response.MessageHeader.Recipient != null))
            {
                // first lets the opening number go in without a leading comma; each later number
                // is prefixed by one.
                bool first = true;

                // Only TO recipients count here; CC and BCC numbers are gathered by PopulateCC and
                // PopulateBcc.
                foreach (var recipient in response.MessageHeader.Recipient)
                {
                    if ((recipient.Address != null) && (recipient.Address.Length != 0) && (recipient.Type == RecipientTypeType.TO))
                    {
                        if (first)
                        {
                            to = recipient.Address[0].Number;
                            first = false;
                        }
                        else
                        {
                            // The duplicate test compares whole numbers in the joined text. With to
                            // = "1234", a later "23" is still added.
                            if (!to.ToString().Split(',').Contains(recipient.Address[0].Number))
                            {
                                // to is an object holding a string, so + concatenates text here
                                // and the result is again a string.
                                to = to + "," + recipient.Address[0].Number;
                            }
                        }
                    }
                }
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "To  -> {0}", to));
            return to;
        }

        /// <summary>
        /// Builds the CC list the same way as PopulateTo but with no duplicate test. Two CC
        /// recipients both numbered 555 give "555,555", and header order is kept.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateCC(ViewMessageResponse response)
        {
            object cc = string.Empty;

            if ((response.MessageHeader != null) && (response.MessageHeader.Recipient != null))
            {
                bool first = true;

                foreach (var recipient in response.MessageHeader.Recipient)
                {
                    if ((recipient.Address != null) && (recipient.Address.Length != 0) && (recipient.Type == RecipientTypeType.CC))
                    {
                        if (first)
                        {
                            cc = recipient.Address[0].Number;
                            first = false;
                        }
                        else
                        {
                            cc = cc + "," + recipient.Address[0].Number;
                        }
                    }
                }
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "CC  -> {0}", cc));
            return cc;
        }

        /// <summary>
        /// Delegates to GetBody and turns a null result into string.Empty. The trace is written
        /// before that substitution, so it shows the value exactly as GetBody returned it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateBody(ViewMessageResponse response)
        {
            object body = string.Empty;
            body = GetBody(response);

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Body  -> {0}", body));
            return body != null ? body : string.Empty;
        }

        /// <summary>
        /// Returns General.Subject as held, with no empty fallback. PopulateMessageMetadataXml
        /// applies ?? string.Empty to this result before calling ToString.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateSubject(ViewMessageResponse response)
        {
            object subject = string.Empty;

            if ((response.MessageEntry != null) && (response.MessageEntry.General != null))
            {
                subject = response.MessageEntry.General.Subject;
            }
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Subject  -> {0}", subject));
            return subject;
        }

        /// <summary>
        /// Picks the service that belongs to the address chosen by PopulateImportSourceAddress,
        /// since both methods test Routing.RecipientString first. When that string is non-empty the
        /// routing's RecipientService is returned. Otherwise the Service of the recipient's first
        /// address is returned, and with neither source the result is string.Empty.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private object PopulateImportSourceType(ViewMessageResponse response)
        {
            object sourceType = string.Empty;

            if ((response.MessageEntry != null) && (response.MessageEntry.Routing != null) && (!string.IsNullOrEmpty(response.MessageEntry.Routing.RecipientString)))
            {
                sourceType = response.MessageEntry.Routing.RecipientService;
            }
            else if ((response.MessageEntry.Recipient != null) && (response.MessageEntry.Recipient.Address != null) && (response.MessageEntry.Recipient.Address.Length != 0))
            {
                sourceType = response.MessageEntry.Recipient.Address[0].Service;
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Import source type  -> {0}", sourceType));
            return sourceType;
        }

        /// <summary>
        /// Returns Routing.RecipientString when non-empty, otherwise the Number of the recipient's
        /// first address, otherwise string.Empty. Keep the test in step with
        /// PopulateImportSourceType so that an address and its service type always come from the
        /// same source.
        /// </summary>
        private object PopulateImportSourceAddress(ViewMessageResponse response)
        {
            object sourceAddress = string.Empty;

            if ((response.MessageEntry != null) && (response.MessageEntry.Routing != null) && (!string.IsNullOrEmpty(response.MessageEntry.Routing.RecipientString)))
            {
                sourceAddress = response.MessageEntry.Routing.RecipientString;
            }
            else if ((response.MessageEntry.Recipient != null) && (response.MessageEntry.Recipient.Address != null) && (response.MessageEntry.Recipient.Address.Length != 0))
            {
                sourceAddress = response.MessageEntry.Recipient.Address[0].Number;
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Import source address  -> {0}", sourceAddress));
            return sourceAddress;
        }

        /// <summary>
        /// SendTimeSpecified is the companion flag of the optional SendTime. When it is false,
        /// SendTime holds no real value, so the field stays string.Empty rather than formatting a
        /// default time.
        /// </summary>
        private object PopulateTimePosted(ViewMessageResponse response)
        {
            object timePosted = string.Empty;
            if ((response.MessageHeader != null) && (response.MessageHeader.Options != null) && (response.MessageHeader.Options.SendTimeSpecified))
            {
                timePosted = this.FormatDateAndTime(response.MessageHeader.Options.SendTime);
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Time posted  -> {0}", timePosted));
            return timePosted;
        }

        /// <summary>
        /// Formats Reception.TimeStart through FormatDateAndTime, while the trace shows the
        /// unformatted value. Expects MessageEntry and Reception to be present.
        /// </summary>
        private object PopulateTimeCreated(ViewMessageResponse response)
        {
            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Time created -> {0}", response.MessageEntry.Reception.TimeStart));
            return FormatDateAndTime(response.MessageEntry.Reception.TimeStart);
        }

        /// <summary>
        /// Expects MessageEntry.General to be present and returns its MessageID unchanged.
        /// </summary>
        private object PopulateMessageID(ViewMessageResponse response)
        {
            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Message ID -> {0}", response.MessageEntry.General.MessageID));
            return response.MessageEntry.General.MessageID;
        }

        /// <summary>
        /// Returns the recipient's Correlation2 when every link from response to Correlation2 is
        /// non-null, else string.Empty. The trace is written only when a value is found.
        /// </summary>
        private object PopulateExternalMessageID(ViewMessageResponse response)
        {
            if (response != null)
            {
                if (response.MessageEntry?.Recipient?.Correlation2 != null)
                {
                    // add trace messages on the value returned
                    TraceMessage(string.Format(CultureInfo.InvariantCulture, "External Message ID -> {0}", response.MessageEntry.Recipient.Correlation2));
                    return response.MessageEntry.Recipient.Correlation2;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads the instance field resolvedArchivePath rather than the response, so the result
        /// depends on what was resolved before this call. A null or empty path returns string.Empty
        /// without a trace.
        /// </summary>
        private object PopulateArchivePath()
        {
            if (string.IsNullOrEmpty(this.resolvedArchivePath))
            {
                return string.Empty;
            }

            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Archive Path -> {0}", this.resolvedArchivePath));
            return this.resolvedArchivePath;
        }

        /// <summary>
        /// A non-zero ErrorLevel formats the reception error as "category/code text", with null or
        /// empty parts shown as nothing. For example, Category "LINE", Code "17" and Text "No
        /// answer" give "LINE/17 No answer". The rejection text is appended afterwards whatever the
        /// level.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed for us")]
        private object PopulateErrorInfo(ViewMessageResponse response)
        {
            object errorInformation = string.Empty;
            if ((response.MessageEntry != null) && (response.MessageEntry.Reception != null) && (response.MessageEntry.Reception.ErrorLevel != 0))
            {
                errorInformation = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}/{1} {2}",
                    string.IsNullOrEmpty(response.MessageEntry.Reception.ErrorCategory) ? string.Empty : response.MessageEntry.Reception.ErrorCategory,
                    string.IsNullOrEmpty(response.MessageEntry.Reception.ErrorCode) ? string.Empty : response.MessageEntry.Reception.ErrorCode,
                    string.IsNullOrEmpty(response.MessageEntry.Reception.ErrorText) ? string.Empty : response.MessageEntry.Reception.ErrorText);
            }

            // If a rejection has occurred then add the error message to the return
            if (this.rejectMessage)
            {
                // When ErrorLevel is 0, errorInformation is still string.Empty here, so the result
                // starts with a space followed by lastErrorDescription.
                errorInformation = errorInformation + " " + this.lastErrorDescription;
            }

            // add trace messages on the value returned
            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Error info -> {0}", errorInformation));
            return errorInformation;
        }

        /// <summary>
        /// Returns the ErrorLevel value itself as an object, or string.Empty when MessageEntry or
        /// Reception is missing. Callers can therefore receive either the level or text, and
        /// PopulateMessageMetadataXml turns both into text with ToString.
        /// </summary>
        private object PopulateErrorLevel(ViewMessageResponse response)
        {
            object pageValue = string.Empty;

            if ((response.MessageEntry != null) && (response.MessageEntry.Reception != null))
            {
                pageValue = response.MessageEntry.Reception.ErrorLevel;
            }

            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Error level -> {0}", pageValue));
            return pageValue;
        }

        /// <summary>
        /// Returns General.Pages as its own type when General is present, otherwise string.Empty.
        /// </summary>
        private object PopulatePages(ViewMessageResponse response)
        {
            object pages = string.Empty;
            if ((response.MessageEntry != null) && (response.MessageEntry.General != null))
            {
                pages = response.MessageEntry.General.Pages;
            }

            TraceMessage(string.Format(CultureInfo.InvariantCulture, "Pages -> {0}", pages));
            return pages;
        }

        /// <summary>
        /// Expects MessageEntry.Delivery to be present. A null or empty Type gives string.Empty,
        /// and no trace is written.
        /// </summary>
        private object PopulateMessageDeliveryType(ViewMessageResponse response)
        {
            if (!string.IsNullOrEmpty(response.MessageEntry.Delivery.Type))
            {
                return response.MessageEntry.Delivery.Type;
            }

            return string.Empty;
        }

        /// <summary>
        /// Prefers the header option priority when PrioritySpecified is true and falls back to the
        /// delivery priority. Both are formatted with the current culture, unlike the invariant
        /// formatting used by the traces. With neither source the result is string.Empty.
        /// </summary>
        private object PopulateMessageDeliveryPriority(ViewMessageResponse response)
        {
            // Comparing with true turns the nullable result of the ?. chain into false when any
            // link is null, so a missing header simply moves on to the delivery priority.
            if (response?.MessageHeader?.Options?.PrioritySpecified == true)
            {
                return response.MessageHeader.Options.Priority.ToString(CultureInfo.CurrentCulture);
            }

            if (response?.MessageEntry?.Delivery != null)
            {
                return response.MessageEntry.Delivery.Priority.ToString(CultureInfo.CurrentCulture);
            }

            return string.Empty;
        }

        /// <summary>
        /// Expects MessageEntry.Delivery to be present and returns SuspectedDuplication as text
        /// from its parameterless ToString.
        /// </summary>
        private object PopulateSuspectedDuplication(ViewMessageResponse response)
        {
            return response.MessageEntry.Delivery.SuspectedDuplication.ToString();
        }

        /// <summary>
        /// Correlation is a byte array, turned into Base64 text so that it can be stored as a
        /// string; for example, bytes 1, 2, 3 give "AQID". A null array gives string.Empty.
        /// </summary>
        private object PopulateMessageCorrelation(ViewMessageResponse response)
        {
            if (response.MessageEntry.Correlation != null)
            {
                return Convert.ToBase64String(response.MessageEntry.Correlation);
            }

            return string.Empty;
        }

        /// <summary>
        /// Formats Reception.TimeEnd through FormatDateAndTime; the inner braces only form a block.
        /// Expects MessageEntry and Reception to be present.
        /// </summary>
        private object PopulateMessageReceptionTimeReceived(ViewMessageResponse response)
        {
            {
                return FormatDateAndTime(response.MessageEntry.Reception.TimeEnd);
            }
        }

        /// <summary>
        /// Returns Reception.CallerId unchanged and unformatted, and writes no trace.
        /// </summary>
        private object PopulateMessageReceptionCallerId(ViewMessageResponse response)
        {
            return response.MessageEntry.Reception.CallerId;
        }

        /// <summary>
        /// Mirrors PopulateOriginatorNumber, so the number and service describe the same source. It
        /// returns the Service of the originator's first address when there is one, else the
        /// routing's OriginatorService, else string.Empty.
        /// </summary>
        private object PopulateMessageOriginatorService(ViewMessageResponse response)
        {
            if (response.MessageEntry.Originator != null && response.MessageEntry.Originator.Address != null && response.MessageEntry.Originator.Address.Length != 0)
            {
                return response.MessageEntry.Originator.Address[0].Service;
            }
            else if (response.MessageEntry.Routing != null)
            {
                return response.MessageEntry.Routing.OriginatorService;
            }

            return string.Empty;
        }

        /// <summary>
        /// Same source order as PopulateFrom, but OriginatorString is returned without a null
        /// fallback. PopulateMessageMetadataXml applies ?? string.Empty to this result before
        /// ToString.
        /// </summary>
        private object PopulateOriginatorNumber(ViewMessageResponse response)
        {
            if (response.MessageEntry.Originator != null && response.MessageEntry.Originator.Address != null && response.MessageEntry.Originator.Address.Length != 0)
            {
                return response.MessageEntry.Originator.Address[0].Number;
            }
            else if (response.MessageEntry.Routing != null)
            {
                return response.MessageEntry.Routing.OriginatorString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the originator's Name as held, or string.Empty when there is no originator.
        /// </summary>
        private object PopulateMessageOriginatorName(ViewMessageResponse response)
        {
            if (response.MessageEntry.Originator != null)
            {
                return response.MessageEntry.Originator.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// An empty recipient name counts as missing, so the routing's RecipientString is used in
        /// its place. For example, Name "" and RecipientString "300" give "300".
        /// </summary>
        private object PopulateRecipientName(ViewMessageResponse response)
        {
            if ((response.MessageEntry.Recipient != null) && (!string.IsNullOrEmpty(response.MessageEntry.Recipient.Name)))
            {
                return response.MessageEntry.Recipient.Name;
            }
            else if (response.MessageEntry.Routing != null)
            {
                return response.MessageEntry.Routing.RecipientString;
            }

            return string.Empty;
        }

        /// <summary>
        /// Expects Routing to be present. Returns OriginalRecipientList when it is non-empty, else
        /// RecipientString as held.
        /// </summary>
        private object PopulateOriginalRecipients(ViewMessageResponse response)
        {
            if (!string.IsNullOrEmpty(response.MessageEntry.Routing.OriginalRecipientList))
            {
                return response.MessageEntry.Routing.OriginalRecipientList;
            }
            else
            {
                return response.MessageEntry.Routing.RecipientString;
            }
        }

        /// <summary>
        /// Sorts every header recipient into TO, CC or BCC text but returns only the BCC text. Each
        /// recipient adds all of its address numbers, or its Name when it has no address array. Any
        /// type other than CC or BCC goes with TO. Example: TO 100, CC 200, BCC with addresses 100
        /// and 300, then BCC 300 gives "300".
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private object PopulateBcc(ViewMessageResponse response)
        {
            // All three builders are needed even though only bcc is returned, because the BCC
            // duplicate test reads the TO and CC text gathered so far.
            StringBuilder tos = new StringBuilder();
            StringBuilder cc = new StringBuilder();
            StringBuilder bcc = new StringBuilder();

            if ((response?.MessageHeader?.Recipient) != null)
            {
                foreach (var recipient in response.MessageHeader.Recipient)
                {
                    // The TO builder is the default target; the two checks below redirect CC and
                    // BCC recipients to their own builders.
                    var builder = tos;

                    if (recipient.Type == RecipientTypeType.CC)
                    {
                        builder = cc;
                    }

                    if (recipient.Type == RecipientTypeType.BCC)
                    {
                        builder = bcc;
                    }

                    if (recipient.Address != null)
                    {
                        // Unlike PopulateTo and PopulateCC, every address of the recipient is
                        // added here, not only the first.
                        foreach (var recipient2 in recipient.Address)
                        {
                            if (recipient.Type == RecipientTypeType.BCC)
                            {
                                // A BCC number is kept only if the same number is not already in
                                // the TO, CC or earlier BCC text. Recipients are handled in header
                                // order, so a TO or CC that comes after the BCC entry is not yet
                                // in the text and cannot cause a skip.
                                if (!tos.ToString().Split(',').Contains(recipient2.Number)
                                    && !cc.ToString().Split(',').Contains(recipient2.Number)
                                    && !bcc.ToString().Split(',').Contains(recipient2.Number))
                                {
                                    this.AppendString2Builder(builder, recipient2.Number, ",");
                                }
                            }
                            else
                            {
                                this.AppendString2Builder(builder, recipient2.Number, ",");
                            }
                        }
                    }
                    else
                    {
                        // A recipient without an address array adds its Name instead, with no
                        // duplicate test even when it is a BCC.
                        this.AppendString2Builder(builder, recipient.Name, ",");
                    }
                }
            }

            TraceMessage(string.Format(CultureInfo.InvariantCulture, "BCC -> {0}", bcc.ToString()));
            return bcc.ToString();
        }

        /// <summary>
        /// Calls each field method once per element, except PopulateErrorInfo, which is called for
        /// both ErrorInformation and MessageImportingError. That call gives the same text twice and
        /// traces twice. Every value is turned into text with ToString before it becomes an
        /// element.
        /// </summary>
        private object PopulateMessageMetadataXml(ViewMessageResponse response)
        {
            /*
             * This is to create a "MessageMetaDataXML" XML containing all these columns:
             *      ArchiveFolder
             *      Bcc
             *      CC
             *      ErrorInformation
             *      ErrorLevel
             *      FileName
             *      FilePath
             *      ImportSourceAddress
             *      ImportSourceReceipients
             *      ImportSourceType
             *      InputSourceType
             *      MessageAttachmentList
             *      MessageCorrelation
             *      MessageDeliveryPriority
             *      MessageDeliveryType
             *      MessageID
             *      MessageImportingError
             *      MessageOriginatorName
             *      MessageOriginatorNumber
             *      MessageOriginatorService
             *      MessageOwnerReference
             *      MessageReceptionTimeCreated
             *      MessageReceptionTimeRecieved
             *      MessageRecipientName
             *      MessageRecipientService
             *      MessageRoutingNumber
             *      MessageSuspectedDuplication
             *      Subject
             *      To
             */

            Dictionary<string, string> kvp = new Dictionary<string, string>
            {
                { "ArchiveFolder", this.PopulateArchivePath().ToString() },
                { "Bcc", this.PopulateBcc(response).ToString() },
                { "CC", this.PopulateCC(response).ToString() },
                { "ErrorInformation", this.PopulateErrorInfo(response).ToString() },
                { "ErrorLevel", this.PopulateErrorLevel(response).ToString() },
                { "FileName", this.PopulateFilename(response).ToString() },
                { "FilePath", this.PopulateFilepath(response).ToString() },
                { "ImportSourceAddress", this.PopulateImportSourceAddress(response).ToString() },
                { "ImportSourceReceipients", this.PopulateOriginalRecipients(response).ToString() },
                { "ImportSourceType", this.PopulateImportSourceType(response).ToString() },
                { "InputSourceType", this.PopulateMessageInputSourceType(response).ToString() },
                { "MessageAttachmentList", this.messageAttachmentList.ToString() },
                { "MessageCorrelation", this.PopulateMessageCorrelation(response).ToString() },
                { "MessageDeliveryPriority", this.PopulateMessageDeliveryPriority(response).ToString() },
                { "MessageDeliveryType", this.PopulateMessageDeliveryType(response).ToString() },
                { "MessageID", this.PopulateMessageID(response).ToString() },
                { "MessageImportingError", this.PopulateErrorInfo(response).ToString() },
                { "MessageOriginatorName", this.PopulateMessageOriginatorName(response).ToString() },
                { "MessageOriginatorNumber", (this.PopulateOriginatorNumber(response) ?? string.Empty).ToString() },
                { "MessageOriginatorService", this.PopulateMessageOriginatorService(response).ToString() },
                { "MessageOwnerReference", this.PopulateMessageOwnerReference(response).ToString() },
                { "MessageReceptionTimeCreated", this.PopulateTimeCreated(response).ToString() },
                { "MessageReceptionTimeRecieved", this.PopulateMessageReceptionTimeReceived(response).ToString() },
                { "MessageRecipientName", this.PopulateRecipientName(response).ToString() },
                { "MessageRecipientService", this.PopulateMessageRecipientService(response).ToString() },
                { "MessageRoutingNumber", this.PopulateRoutingNumber(response).ToString() },
                { "MessageSuspectedDuplication", this.PopulateSuspectedDuplication(response).ToString() },
                { "Subject", (this.PopulateSubject(response) ?? string.Empty).ToString() },
                { "To", this.PopulateTo(response).ToString() }
            };
            // XDocument.ToString leaves out the declaration, so it is written out separately
            // below. With only a version given, it reads as an xml declaration with version 1.0.
            // XElement escapes characters such as < and & in the values.
            XDocument xdoc = new XDocument(
                new XDeclaration("1.0", null, null),
                new XElement(
                    "MessageMetaDataXML",
                    from kv in kvp select new XElement(kv.Key, kv.Value)));
            // Returns the declaration line, a newline and the indented element tree as one string.
            return xdoc.Declaration.ToString() + Environment.NewLine + xdoc.ToString();
        }

        /// <summary>
        /// Hands the whole response, typed as ViewMessageResponse, to DumpMessage with false as its
        /// third argument, and returns whatever that produces.
        /// </summary>
        private object PopulateMessageResponseXml(ViewMessageResponse response)
        {
            return this.DumpMessage(typeof(ViewMessageResponse), response, false);
        }

        /// <summary>
        /// Puts the delimiter in front of value only when the builder already holds text. Appending
        /// "a", "b" and "c" with "," gives "a,b,c", with no leading or trailing comma.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private void AppendString2Builder(StringBuilder builder, string value, string delimiter)
        {
            if (builder.Length != 0)
            {
                builder.Append(delimiter);
            }

            builder.Append(value);
        }

        /// <summary>
        /// Returns Routing.Extensions.ImportFolder when Routing, Extensions and ImportFolder are
        /// all present, else string.Empty. Expects MessageEntry itself to be present.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private object PopulateImportFolderName(ViewMessageResponse response)
        {
            if ((response.MessageEntry.Routing != null) && (response.MessageEntry.Routing.Extensions != null) && (response.MessageEntry.Routing.Extensions.ImportFolder != null))
            {
                return response.MessageEntry.Routing.Extensions.ImportFolder;
            }
            else
            {
                return string.Empty;
            }
        }

        private object PopulateMessageOwnerReference(ViewMessageResponse response)
        {
            return response.MessageEntry.General.OwnerReference;
        }

        private object PopulateRoutingNumber(ViewMessageResponse response)
        {
            if (!string.IsNullOrEmpty(response.MessageEntry.Routing.RecipientString))
            {
                return response.MessageEntry.Routing.RecipientString;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Collects the BinaryFileName of each selected attachment whose ConvertTo equals "NULL"
        /// exactly, ordered by HierarchicalPosition through the SortedDictionary, and joins the
        /// names with semicolons. Two such attachments sharing a HierarchicalPosition make Add
        /// throw ArgumentException.
        /// </summary>
        private object PopulateMessageRemovedAttachmentList(ViewMessageResponse response)
        {
            SortedDictionary<string, string> tmpDict = new SortedDictionary<string, string>();
            string rawAttLst = string.Empty;

            // The foreach casts each element of SelectedContent to RecMessageAttachmentType as it
            // enumerates.
            foreach (RecMessageAttachmentType att in response.SelectedContent)
            {
                if (att.ConvertTo == "NULL")
                {
                    tmpDict.Add(att.HierarchicalPosition, att.BinaryFileName);
                }
            }

            foreach (KeyValuePair<string, string> kvp in tmpDict)
            {
                rawAttLst = rawAttLst + kvp.Value + ";";
            }

            if (rawAttLst.Length > 0)
            {
                // Drops the semicolon left after the last name. For example, position "2" with
                // b.bin and position "1" with a.bin give "a.bin;b.bin;" and then "a.bin;b.bin".
                // With no match the text stays empty and this step is skipped.
                rawAttLst = rawAttLst.Substring(0, rawAttLst.Length - 1);
            }

            return rawAttLst;
        }

        /// <summary>
        /// Returns General.FileName when General exists and the name is non-empty, otherwise
        /// string.Empty.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private object PopulateGeneralFileName(ViewMessageResponse response)
        {
            if ((response.MessageEntry.General != null) && (!string.IsNullOrEmpty(response.MessageEntry.General.FileName)))
            {
                return response.MessageEntry.General.FileName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the Service of the recipient's first address when one exists, otherwise
        /// Routing.RecipientService as held, otherwise string.Empty.
        /// </summary>
        private object PopulateMessageRecipientService(ViewMessageResponse response)
        {
            if ((response.MessageEntry.Recipient != null) && (response.MessageEntry.Recipient.Address != null) && response.MessageEntry.Recipient.Address.Length != 0)
            {
                return response.MessageEntry.Recipient.Address[0].Service;
            }
            else if (response.MessageEntry.Routing != null)
            {
                return response.MessageEntry.Routing.RecipientService;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the recipient's Correlation1 when MessageEntry, Recipient and Correlation1 are
        /// all present, else string.Empty. This is the value stored under InputSourceType in the
        /// metadata XML.
        /// </summary>
        private object PopulateMessageInputSourceType(ViewMessageResponse response)
        {
            if ((response.MessageEntry != null) && (response.MessageEntry.Recipient != null) && (response.MessageEntry.Recipient.Correlation1 != null))
            {
                return response.MessageEntry.Recipient.Correlation1;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gives the same value as PopulateImportFolderName, with an extra null check on
        /// MessageEntry so that a missing entry returns string.Empty.
        /// </summary>
        private object PopulateMessageRoutingImportFolder(ViewMessageResponse response)
        {
            if ((response.MessageEntry != null) && (response.MessageEntry.Routing != null) && (response.MessageEntry.Routing.Extensions != null) && (response.MessageEntry.Routing.Extensions.ImportFolder != null))
            {
                return response.MessageEntry.Routing.Extensions.ImportFolder;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
