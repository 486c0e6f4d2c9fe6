/*
 * Gives destinations their shared behaviour: marking field errors, finding the split-login
 * password field and expanding macros in field values. Barcodes come from a job's transaction: the
 * pages of all its documents are merged in Ordinal order, e-document pages are left out, and each
 * image page's blob is decoded with ZXing. PerformPageLevelBarcodes then offers these as
 * {Barcode:1}, {Barcode:2} and so on, with {Barcode} the first. ExpandFieldMacros builds macros
 * from the given settings, the session user and the current date and time. Both paths end in the
 * same Expand, which rewrites field values in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galtarix.Common.DataStorage;
using Galtarix.Common.Destinations;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.Security;
using ZXing;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// What the destinations share: macros in field values ({CurrentUserID}, {CurrentUserName},
    /// {Date}, {Time} and the other settings given, and {Barcode} / {Barcode:n} for the barcodes
    /// read from the pages of the job), field error messages and the split login field.
    /// </summary>
    public abstract class DestinationBase : IDestination2
    {
        /// <summary>
        /// The field by which a destination asks for the user's password apart from the login.
        /// </summary>
        public const string AllowSplitLoginPasswordFieldName = "Internal:AllowSplitLoginPasswordField";

        public abstract bool AllowCustomExportSettings { get; }
        public abstract bool AllowEVRSExportSettings { get; }
        public abstract bool ValidateOnSubmission { get; }
        public abstract bool WasScript { get; }
        public abstract string connectError { get; }
        public abstract bool Connect(string userName, string password, ICollection<DestinationField> configurationFields, ICollection<DestinationField> runtimeFields);
        public abstract void Disconnect();
        public abstract ICollection<DestinationField> GetConnectionFields(ICollection<DestinationField> fields, DestinationField currentField);
        public abstract ICollection<DestinationField> GetRuntimeFields(ICollection<DestinationField> fields, DestinationField currentField);
        public abstract ICollection<DestinationField> DoValidateOnSubmission(ICollection<DestinationField> fields);

        public virtual void Dispose()
        {
            // Disposal goes through the subclass's Disconnect, so a using block around a
            // destination closes its connection.
            Disconnect();
        }

        public static DestinationField GetAllowSplitLoginPasswordField(IEnumerable<DestinationField> fields)
        {
            // Null fields give null. The name must match exactly (ordinal, case-sensitive), and
            // only the first match is returned.
            return fields == null ? null : fields.FirstOrDefault(f => f.Name == AllowSplitLoginPasswordFieldName);
        }

        public static void SetErrorMessage(DestinationField field, string message)
        {
            // A field with no value gets an empty one, so the error has somewhere to be recorded.
            // The field itself must not be null.
            if (field.Value == null)
            {
                field.Value = new DestinationFieldValue();
            }
            field.Value.IsValid = false;
            field.Value.ValidationErrorMessage = message;
        }

        /// <summary>
        /// The barcodes of the pages of a job, page by page.
        /// </summary>
        public List<string> GetPageLevelBarcodes(string transactionID, ICollection<DestinationField> fields)
        {
            var transaction = DAOClassFactory.DefaultClassFactory.GetTransactionDAO().GetTransactionByUniqueID(transactionID);
            // A missing transaction, or one without documents, gives no pages and so an empty
            // barcode list. Documents with null Pages are skipped. Pages from every document are
            // ordered by Ordinal across the whole job, not within each document.
            var pages = transaction == null || transaction.Documents == null
                ? new List<Document.Page>()
                : transaction.Documents.Where(d => d.Pages != null).SelectMany(d => d.Pages).OrderBy(p => p.Ordinal).ToList();
            return ReadBarcodes(pages);
        }

        /// <summary>
        /// The barcodes of the image pages, page by page.
        /// </summary>
        protected static List<string> ReadBarcodes(IEnumerable<Document.Page> pages)
        {
            var blobStore = BlobStoreFactory.CreateBlobStore();
            var barcodes = new List<string>();
            var reader = new BarcodeReader();
            // E-document pages are not decoded as images, so they add no barcode.
            foreach (var page in pages.Where(p => !Document.PageCreator.IsPageEDoc(p)))
            {
                // The processed image is read when there is one, otherwise the original file. The
                // blob handle and the bitmap are both released after each page.
                using (var handle = blobStore.ReadBlob(string.IsNullOrEmpty(page.ProcessedFile) ? page.OriginalFile : page.ProcessedFile))
                using (var image = new Bitmap(handle.Stream))
                {
                    // At most one barcode is kept per page, and a page where nothing is found adds
                    // no entry. Positions therefore count only pages that have a barcode: barcodes
                    // on pages 1 and 3 become entries 0 and 1.
                    var result = reader.Decode(image);
                    if (result != null)
                    {
                        barcodes.Add(result.Text);
                    }
                }
            }
            return barcodes;
        }

        /// <summary>
        /// Puts the barcodes into the fields that ask for them.
        /// </summary>
        public void PerformPageLevelBarcodes(ICollection<DestinationField> fields, List<string> barcodes)
        {
            var macros = new Dictionary<string, string>();
            // Numbering starts at 1: barcodes ["A", "B"] give Barcode:1 = "A" and Barcode:2 = "B".
            for (int i = 0; i < barcodes.Count; i++)
            {
                macros["Barcode:" + (i + 1)] = barcodes[i];
            }
            if (barcodes.Count > 0)
            {
                // {Barcode} is set only when at least one barcode was read, so with none the
                // placeholder stays in the text.
                macros["Barcode"] = barcodes[0];
            }
            Expand(fields, macros);
        }

        /// <summary>
        /// Expands the macros of the field values: the settings given, the user of the session and
        /// the date and time (in the time zone of the TimeZoneSettingKey setting unless
        /// IgnoreDateTimeMacroSettingKey is true).
        /// </summary>
        public void ExpandFieldMacros(ICollection<DestinationField> fields, DordalixSession session, Dictionary<string, string> macroSettings)
        {
            // The settings are copied so the caller's dictionary is left unchanged, and null means
            // no settings. The copy uses the default comparer, so macro keys are case-sensitive.
            var macros = new Dictionary<string, string>(macroSettings ?? new Dictionary<string, string>());
            if (session != null)
            {
                // A setting already named CurrentUserID or CurrentUserName wins over the session's
                // value.
                if (!macros.ContainsKey("CurrentUserID")) macros["CurrentUserID"] = session.CurrentUserID;
                if (!macros.ContainsKey("CurrentUserName")) macros["CurrentUserName"] = session.CurrentUserName;
            }
            string ignore;
            // Date and Time are left out only when IgnoreDateTimeMacroSettingKey is "true" in any
            // case. Any other value, or none at all, adds them and overwrites any Date or Time
            // setting given.
            if (!macros.TryGetValue("IgnoreDateTimeMacroSettingKey", out ignore) || !string.Equals(ignore, "true", StringComparison.OrdinalIgnoreCase))
            {
                var now = DateTime.UtcNow;
                string zone;
                if (macros.TryGetValue("TimeZoneSettingKey", out zone) && !string.IsNullOrEmpty(zone))
                {
                    try
                    {
                        // A zone ID that FindSystemTimeZoneById doesn't know falls back to the
                        // server's local time. Other exceptions from the lookup are not caught
                        // here.
                        now = TimeZoneInfo.ConvertTimeFromUtc(now, TimeZoneInfo.FindSystemTimeZoneById(zone));
                    }
                    catch (TimeZoneNotFoundException)
                    {
                        now = now.ToLocalTime();
                    }
                }
                else
                {
                    now = now.ToLocalTime();
                }
                // Date is a four-digit year, month and day joined by '-'. Time uses a 24-hour
                // clock, so 2 pm gives an hour of 14.
                macros["Date"] = now.ToString("yyyy-MM-dd");
                macros["Time"] = now.ToString("HH:mm:ss");
            }
            Expand(fields, macros);
        }

        private static void Expand(IEnumerable<DestinationField> fields, Dictionary<string, string> macros)
        {
            foreach (var field in fields ?? Enumerable.Empty<DestinationField>())
            {
                // Both the current value and the default value are rewritten in place, and null or
                // empty values are skipped.
                foreach (var value in new[] { field.Value, field.DefaultValue }.Where(v => v != null && !string.IsNullOrEmpty(v.Value)))
                {
                    // Macros with a null value are skipped, so their placeholders remain in the
                    // text. Replacements run in dictionary order, so a macro value that itself
                    // holds a placeholder may or may not be expanded by a later macro.
                    foreach (var macro in macros.Where(m => m.Value != null))
                    {
                        // Replace is ordinal and case-sensitive, so "{date}" is not replaced by
                        // the Date macro.
                        value.Value = value.Value.Replace("{" + macro.Key + "}", macro.Value);
                    }
                }
            }
        }
    }
}
