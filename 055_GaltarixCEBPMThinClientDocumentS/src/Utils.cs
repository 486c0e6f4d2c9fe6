using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Static helpers shared across document services: tree walks over folders and documents, id
    /// checks, type and date conversion, stream handling, image resizing and AES string encryption.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Keys of the client's message texts.
        /// </summary>
        public enum MsgCode
        {
            INVALID_FIELD_NAME
        }

        public static readonly IList<string> EMPTY_STRING_LIST = new List<string>().AsReadOnly();

        public static readonly string MIMETYPE_PDF = DataLayer.Api.MimeType.Pdf.ContentType;

        private static readonly Logger Logger = Logger.GetInstance();

        public const string NULL_ID = "-1";
        /// <summary>
        /// Dates are parsed with this exact pattern under the invariant culture, so changing it
        /// breaks every value already stored in it; "2024-03-05 14:07:09.120" matches, but a value
        /// without the milliseconds part does not.
        /// </summary>
        public const string TA_DATE_FORMAT = "yyyy-MM-dd HH:mm:ss.fff"; //DO NOT CHANGE

        public const string ExtensionBatchId = "Galtarix.CEBPM.TC.Ext.BatchId";

        /// <summary>
        /// True when any document in this folder, or any subfolder at any depth, is new or holds a
        /// new page, or when a subfolder itself has a new id. The folder's own id is not checked
        /// here.
        /// </summary>
        internal static bool HasNew(Folder folder)
        {
            if (folder.Documents.Any(HasNew))
                return true;
            foreach (var f in folder.Folders)
            {
                if (HasNew(f))
                    return true;
                if (Utils.IsNew(f.Id))
                    return true;
            }
            return false;
        }

        internal static bool HasNew(Document document)
        {
            // A document counts as new when its own id is new or when any one of its pages has a
            // new id.
            return IsNew(document.Id) || document.Pages.Any(page => Utils.IsNew(page.Id));
        }

        /// <summary>
        /// Verify and Unverify both map to ValidateOption.Verify, so the direction is lost here.
        /// Any action not listed maps to None.
        /// </summary>
        internal static ValidateOption ConvertToValidateOption(UpdateFieldAction action)
        {
            switch (action)
            {
                case UpdateFieldAction.Confirm:
                    return ValidateOption.Confirm;
                case UpdateFieldAction.ForceValid:
                    return ValidateOption.Force;
                case UpdateFieldAction.Verify:
                case UpdateFieldAction.Unverify:
                    return ValidateOption.Verify;
                case UpdateFieldAction.Update:
                    return ValidateOption.Update;
                default:
                    return ValidateOption.None;
            }
        }

        /// <summary>
        /// Utility method to get value of a property of an object from a property getter delegate stored in a dictionary with fieldId as its key.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="getters"></param>
        /// <param name="inspectingObj"></param>
        /// <param name="fieldId"></param>
        /// <param name="value"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool GetPropertyValueFromDict<T>(IReadOnlyDictionary<string, Func<T, object>> getters, T inspectingObj, string fieldId, out object value, out Type type)
        {
            Func<T, object> getter;
            if (getters.TryGetValue(fieldId, out getter))
            {
                value = getter(inspectingObj);
                // Type comes from the runtime value, so it is null whenever the getter returns
                // null even though the field exists; callers must tell that apart from a missing
                // field by the return value.
                type = value != null ? value.GetType() : null;
                return true;
            }
            value = null;
            type = null;
            return false;
        }

        public static bool SetPropertyValueFromDict<T>(IReadOnlyDictionary<string, Action<T, object>> setters, T inspectingObj, string fieldId, object value)
        {
            Action<T, object> setter;
            if (setters.TryGetValue(fieldId, out setter))
            {
                setter(inspectingObj, value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert the DateTime from UTC time to Local
        /// </summary>
        /// <param name="timeInUtc"></param>
        public static DateTime ConvertToLocalTime(DateTime timeInUtc)
        {
            // Local values are returned unchanged. Unspecified values are treated as UTC by
            // ConvertTimeFromUtc.
            return timeInUtc.Kind == DateTimeKind.Local ? timeInUtc : TimeZoneInfo.ConvertTimeFromUtc(timeInUtc, TimeZoneInfo.Local);
        }

        /// <summary>
        /// Convert the nullable DateTime value from UTC time to Local
        /// </summary>
        /// <param name="timeInUtc"></param>
        public static DateTime? ConvertToLocalTime(this DateTime? timeInUtc)
        {
            return timeInUtc.HasValue ? ConvertToLocalTime(timeInUtc.Value) : default(DateTime?);
        }

        internal static string GenerateRepositoryKey(string tenantId, string deploymentType, string batchId)
        {
            // Example: tenant "t1", deployment "prod", batch "b9" gives
            // "Galtarix.DataLayer.Repository.[t1-prod].b9"; with no deployment type it gives
            // "[t1].b9".
            return new StringBuilder()
                .Append("Galtarix.DataLayer.Repository.[").Append(tenantId)
                .Append(String.IsNullOrEmpty(deploymentType) ? "" : "-" + deploymentType)
                .Append("].").Append(batchId)
                .ToString();
        }

        /// <summary>
        /// Subfolders are walked before this folder's documents, so ids from deeper levels come
        /// first. Only new documents with a non-empty data layer id are added.
        /// </summary>
        internal static void GetNewDocIds(Folder folder, IList<string> newDocIds)
        {
            foreach (var subfolder in folder.Folders)
                GetNewDocIds(subfolder, newDocIds);

            foreach (var doc in folder.Documents)
            {
                if (IsNew(doc.Id) && doc.DataLayerDocument != null && !String.IsNullOrEmpty(doc.DataLayerDocument.Id))
                    newDocIds.Add(doc.DataLayerDocument.Id);
            }
        }

        /// <summary>
        /// Walks up from each merged document's parent folder until it reaches the current
        /// candidate ancestor of the target document. When a chain runs out without a match, the
        /// nearest ancestor is dropped and the same document is tried again against the next one
        /// up. The result is the folder reached for the last merged document.
        /// </summary>
        internal static string FindClosestSubfolderForMerge(IRepository repository, IDocument dlToDoc, IEnumerable<IDocumentInfo> mergedDocumentInfos)
        {
            //calculate the parent folder path of "toDoc"
            IFolder parentFolder = dlToDoc.ParentFolder;
            // Holds the target's ancestor ids, nearest first. Peek throws if every ancestor is
            // dequeued, and so does this loop when the target has no parent.
            Queue<string> folderQq = new Queue<string>();
            while (parentFolder != null)
            {
                folderQq.Enqueue(parentFolder.Id);
                parentFolder = parentFolder.ParentFolder;
            }

            //Search for the first common folder between "toDoc" parent folderid path and the "mergedDocuments" list
            string docParentId = dlToDoc.ParentFolder.Id;
            IDictionary<string, IFolderInfo> folderInfoDict = new Dictionary<string, IFolderInfo>();
            IFolderInfo folderInfo;
            foreach (var docInfo in mergedDocumentInfos)
            {

                //get each doc's folderid path in the "mergedDocuments" and
                //compare with each folderid in "toDoc" folderid path
                docParentId = null;
                while (docParentId == null)
                {
                    docParentId = docInfo.ParentFolderId;
                    if (docParentId != folderQq.Peek())
                    {
                        // Only the first lookup per parent id is cached; the lookups made further
                        // up the chain are not.
                        if (!folderInfoDict.TryGetValue(docInfo.ParentFolderId, out folderInfo))
                            folderInfo = folderInfoDict[docInfo.ParentFolderId] = repository.GetFolderInformation(docInfo.ParentFolderId);
                        docParentId = folderInfo.Id;
                        if (docParentId != folderQq.Peek())
                        {
                            while (docParentId != folderQq.Peek())
                            {
                                folderInfo = folderInfo.ParentFolderId == null ? null : repository.GetFolderInformation(folderInfo.ParentFolderId);
                                if (folderInfo == null)
                                    break;
                                docParentId = folderInfo.Id;
                            }
                            if (folderInfo == null)
                            {
                                docParentId = null;
                                folderQq.Dequeue();
                            }
                        }
                    }
                }
            }
            return docParentId;
        }

        internal static void GetFolderDocuments(IFolder folder, ICollection<IDocument> docs, bool skipReadOnly = false)
        {
            // With skipReadOnly false every document is added; with true, read-only documents are
            // skipped.
            GetFolderDocuments(folder, docs, doc => !skipReadOnly || !doc.IsReadOnly);
        }

        internal static void GetFolderDocuments(this IFolder folder, ICollection<IDocument> docs, Func<IDocument, bool> addCheckerFunc)
        {
            foreach (var subfolder in folder.Subfolders)
                GetFolderDocuments(subfolder, docs, addCheckerFunc);

            foreach (var doc in folder.Documents)
            {
                if (addCheckerFunc(doc))
                    docs.Add(doc);
            }
        }

        internal static void GetFolderDocuments(Folder folder, ICollection<Document> docs, Func<Document, bool> addCheckerFunc)
        {
            foreach (var subfolder in folder.Folders)
                GetFolderDocuments(subfolder, docs, addCheckerFunc);

            foreach (var doc in folder.Documents)
            {
                if (addCheckerFunc(doc))
                    docs.Add(doc);
            }
        }

        internal static void CheckForNull(string name, object obj)
        {
            if (obj == null)
                throw new ArgumentNullException(name);
        }

        /// <summary>
        /// Indicates if the id is a new id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsNew(this string id)
        {
            // Null, empty, NULL_ID ("-1") and the literal "DataLayer" all count as ids not yet
            // assigned. Comparison is case-sensitive, unlike IdEquals.
            return string.IsNullOrEmpty(id) || id.Equals(NULL_ID) || id.Equals("DataLayer");
        }

        /// <summary>
        /// Returns true if the two ids are the same
        /// </summary>
        /// <param name="id1"></param>
        /// <param name="id2"></param>
        /// <returns></returns>
        public static bool IdEquals(this string id1, string id2)
        {
            // Ids compare case-insensitively, so "AB1" and "ab1" are equal.
            return string.Equals(id1, id2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Utility method to check two generic lists of objects for equality. The Equals
        /// method checks each object in the list for equality. A null list equals only a null
        /// list, so the session setters still store an empty list over a null one.
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="list2"></param>
        /// <returns></returns>
        public static bool Equals<T>(ICollection<T> list1, ICollection<T> list2)
        {
            // empty list is equal to a list with a count of zero
            return
                (Object.Equals(list1, list2) ||
                ((list1 != null) && (list2 != null) && list1.SequenceEqual(list2)));
        }

        public static bool IsNullOrEmpty<T>(this ICollection<T> list)
        {
            return list == null || list.Count == 0;
        }

        public static IDictionary<string, string> FormatNameTemplates(IDictionary<string, string> templates)
        {
            if (templates == null || templates.Count <= 0)
            {
                return null;
            }
            var nameTemplates = new Dictionary<string, string>();
            foreach (var template in templates)
            {
                // The braces are removed from keys, so "{Name}" becomes "Name". Two keys that
                // differ only in braces collide, and Add then throws.
                var key = template.Key.Replace("{", "").Replace("}", "");
                nameTemplates.Add(key, template.Value);
            }
            return nameTemplates;
        }


        /// <summary>
        /// Returns the actual base folder in the list of subfolders of the given folder
        /// </summary>
        /// <param name="sessionData"></param>
        /// <param name="dlFolder"></param>
        /// <returns></returns>
        internal static IFolder FindBaseFolder(this InternalSessionData sessionData, IFolder dlFolder)
        {
            // Climbs from dlFolder through its parents up to the base folder; returns null if that
            // folder is not an ancestor. Folders with null ids are passed over.
            string baseFolderId = InternalSessionData.GetBaseFolderId(sessionData, true);
            IFolder subfolder = dlFolder;
            while (subfolder != null && (subfolder.Id == null || !IdEquals(subfolder.Id, baseFolderId)))
                subfolder = subfolder.ParentFolder;
            return subfolder;
        }

        /// <summary>
        /// A template's "[[Field]]" placeholders are replaced by the field values. Without a
        /// template a folder is named by its custom (internal) name when it has one, and otherwise
        /// a folder or document is named by its type name and its index among its siblings, as
        /// "Invoice 2".
        /// </summary>
        internal static string GetDisplayName(bool isFolder, string nameTemplate, string internalName, string typeName, int index, IList<Field> fields)
        {
            if (!String.IsNullOrEmpty(nameTemplate))
            {
                return GetDisplayText(nameTemplate, fields);
            }
            if (isFolder && !String.IsNullOrEmpty(internalName))
            {
                return internalName;
            }
            return String.IsNullOrEmpty(typeName) ? index.ToString() : typeName + " " + index;
        }

        private static string GetDisplayText(string nameTemplate, IList<Field> fields)
        {
            StringBuilder builder = new StringBuilder(nameTemplate);
            if (fields != null)
            {
                for (int i = 0, size = fields.Count; i < size; i++)
                {
                    Field field = fields[i];
                    string fieldName = field.Name;
                    //if the field name is present in the template we have to replace it with field value
                    if (!String.IsNullOrEmpty(fieldName) && builder.ToString().Contains(fieldName) && field.Type != DataLayer.Api.FieldType.Blob)
                    {
                        string fieldValue = field.Value as string;
                        //Bool data is a string of "True"/"False", the file name generation should use '1'/'0' instead of "True"/"False"
                        if (field.Type == DataLayer.Api.FieldType.Boolean)
                        {
                            // "true" in any case, or "1", maps to "1"; anything else maps to "0".
                            fieldValue = String.Equals(fieldValue, "true", StringComparison.OrdinalIgnoreCase) || fieldValue == "1" ? "1" : "0";
                        }
                        // Placeholders look like "[[Name]]"; a Boolean field "Paid" with value "1"
                        // turns "inv_[[Paid]]" into "inv_1".
                        builder.Replace(String.Format("[[{0}]]", fieldName), fieldValue);
                    }
                }
            }
            return builder.ToString();
        }

        internal static Stream ToMemoryStream(Stream stream)
        {
            MemoryStream memStream = new MemoryStream();
            stream.CopyTo(memStream);
            // Rewound so the caller reads the copied data from the start rather than from the end.
            memStream.Seek(0, SeekOrigin.Begin);
            return memStream;
        }

        /// <summary>
        /// Return a Seekable Stream.
        /// An output property is provided to indicate if this stream is newly created or is the currently supplied member.
        /// REMARK: if a new stream was created, it should probably be closed by the caller.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="isNewStream"></param>
        /// <returns></returns>
        internal static Stream ToSeekableStream(this Stream stream, out bool isNewStream)
        {
            Stream result;
            if (stream.CanSeek)
            {
                result = stream;
                // Even the caller's own stream is rewound to the start, which moves its position.
                result.Seek(0, SeekOrigin.Begin);
                isNewStream = false;
            }
            else
            {
                result = ToMemoryStream(stream);
                isNewStream = true;
            }
            return result;
        }

        /// <summary>
        /// A MemoryStream is returned as a copy of its full contents, whatever its current
        /// position. Any other stream is read from its current position to the end in 16 KB chunks.
        /// </summary>
        public static byte[] ToBytes(Stream stream, bool closeStream = false)
        {
            var memStream = stream as MemoryStream;
            if (memStream == null)
            {
                var buffer = new byte[16 * 1024];
                using (memStream = new MemoryStream())
                {
                    int bytesRead;
                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memStream.Write(buffer, 0, bytesRead);
                    }
                }
            }
            if (closeStream)
                stream.Close();
            // ToArray still works after the using block has disposed the stream.
            return memStream.ToArray();
        }

        public static string ToMimeType(this string filetype)
        {
            MimeType mimeType = MimeType.FromFileExtension(filetype);
            return mimeType.ContentType;
        }

        public static RepositoryImageFormat ToRepositoryImageFormat(string mimeType, bool throwError = false)
        {
            var expect = MimeType.FromContentType(mimeType);
            // With throwError false an unknown MIME type does not throw; the Unknown type's image
            // format is returned.
            if (expect == MimeType.Unknown)
            {
                if (throwError)
                {
                    Logger.LogError("Could not get the image format for mimetype = '" + mimeType + "'");
                    throw new DocumentServicesException(DSErrorCode.UnknownFile, "NO_REPOSITORY_IMAGE_FOR_MIME_TYPE");
                }
            }
            return expect.ImageFormat;
        }


        internal static ImageFile ResizeImage(ImageFile imageFile, int desiredWidth, int desiredHeight)
        {

            int width = desiredWidth;
            int height = desiredHeight;
            // -1 for both sizes means keep the image size, capped by the configured maximums.
            if (desiredWidth == -1 && desiredHeight == -1)
            {
                //when both desiredWidth and desiredHeight are -1,just resize it to max dimensions
                width = Math.Min(ConfigurationManager.ResizeMaxWidth, imageFile.Size.Width);
                height = Math.Min(ConfigurationManager.ResizeMaxHeight, imageFile.Size.Height);
            }
            else if (imageFile.ColorDepth == 1)
            {
                //Resizing has no effect for images that are smaller than the thumbnail
                //The smallest thumbnails used to be 600x600. Since this is bi-tonal, we have to cut it off to something reasonable.
                if (width < 600 && width < imageFile.Size.Width && height < 600 && height < imageFile.Size.Height)
                {
                    width = Math.Min(600, imageFile.Size.Width);
                    height = Math.Min(600, imageFile.Size.Height);
                }
            }
            else
            {
                // Colour images are capped at the configured maximum size, and a -1 on only one
                // side is passed through as it stands.
                width = Math.Min(ConfigurationManager.ResizeMaxWidth, desiredWidth);
                height = Math.Min(ConfigurationManager.ResizeMaxHeight, desiredHeight);
            }
            // The image is also resized when the sizes already match but the horizontal and
            // vertical resolutions differ.
            if (height != imageFile.Size.Height || width != imageFile.Size.Width || imageFile.HorizontalResolution != imageFile.VerticalResolution)
            {
                imageFile = imageFile.Resize(new System.Drawing.Size(width, height));
            }
            return imageFile;
        }

        public static Type ToSystemDataType(FieldType dlType)
        {
            switch (dlType)
            {
                case FieldType.Boolean:
                    return typeof(Boolean);
                case FieldType.String:
                case FieldType.Other:
                    return typeof(String);
                case FieldType.Date:
                    return typeof(DateTime);
                case FieldType.Number:
                    return typeof(double);
                default:
                    return null;
            }
        }

        public static DateTime ConvertToDateTime(object value)
        {
            return Convert.ToDateTime(value);
        }

        public static double ConvertToDouble(object value)
        {
            return Convert.ToDouble(value);
        }

        //DR#579731: (CEBPM-TC/Document Services)Field configured at an activity level shows the incorrect
        //datatype if the same field which is configured at a parent activity had incorrect datatype.
        internal static DateTime? GetDateValue(object value, bool throwError = false)
        {
            DateTime? date = null;
            if (value is DateTime)
            {
                date = (DateTime)value;
            }
            else
            {
                try
                {
                    // Strings must match TA_DATE_FORMAT exactly. On failure null is returned, and
                    // throwError only adds a log entry.
                    date = DateTime.ParseExact(value.ToString(), TA_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    if (throwError)
                    {
                        Logger.LogError(
                            "Utils.GetDateValue ERROR: Could not convert " + value + " to the format: " +
                            TA_DATE_FORMAT + " : " +
                            e.Message, e);
                    }
                }
            }
            return date;
        }

        //DR#579731: (CEBPM-TC/Document Services)Field configured at an activity level shows the incorrect
        //datatype if the same field which is configured at a parent activity had incorrect datatype.
        internal static double? GetDoubleValue(object value, bool throwError = false)
        {
            double? vDouble = null;

            if (value is double)
            {
                vDouble = (double)value;
            }
            else
            {
                try
                {
                    // Parsing uses the invariant culture, so "1.5" parses and "1,5" does not. A
                    // null value throws before the try block.
                    vDouble = double.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    if (throwError)
                    {
                        Logger.LogError(
                            "Utils.GetDoubleValue ERROR: Could not convert " + value + " to a number : " +
                            e.Message, e);
                    }
                }
            }
            return vDouble;
        }



        public static string ToString(object obj)
        {
            return obj == null ? "null" : obj.ToString();
        }

        public static string ToString(string obj)
        {
            return obj == null ? "null" : obj;
        }

        public static string ToString(IFolder folder)
        {
            return AppendFolder(new StringBuilder(), folder, 0).ToString();
        }


        public static StringBuilder AppendFolder(StringBuilder builder, IFolder folder, int indent)
        {
            builder = AppendTabs(builder, indent).Append("Folder: id=").Append(folder.Id).AppendLine();
            foreach (var doc in folder.Documents)
            {
                builder = AppendTabs(builder, indent + 1).Append("Document: id=").Append(doc.Id).Append(" : isReadOnly")
                          .Append(doc.IsReadOnly).
                    Append(": isPartial=").Append(doc.IsPartial).AppendLine();
            }
            foreach (var subfolder in folder.Subfolders)
            {
                builder = AppendFolder(builder, subfolder, indent + 1);
            }
            return builder;
        }

        public static StringBuilder AppendTabs(StringBuilder builder, int numTabs)
        {
            for (int i = 0; i < numTabs; i++)
                builder.Append("\t");
            return builder;
        }

        public static string ToString<T>(this IEnumerable<T> list)
        {
            if (list == null)
                return "null";
            StringBuilder builder = new StringBuilder();
            foreach (T obj in list)
            {
                builder.Append(obj).Append(", ");
            }
            // Removes the trailing separator, so [1,2] gives "1, 2". A null list gives "null" and
            // an empty one gives "".
            if (list.Any())
                builder.Length -= ", ".Length;
            return builder.ToString();
        }

        public static bool BoolFromString(string boolean, bool defaultValue = false)
        {
            var result = defaultValue;
            bool parsedBool;
            // Accepts "true" or "false" in any case. Anything else gives defaultValue.
            if (!String.IsNullOrEmpty(boolean) && bool.TryParse(boolean, out parsedBool))
            {
                result = parsedBool;
            }
            return result;
        }

        internal static string ToDisplayBatchId(string batchId)
        {
            return String.IsNullOrEmpty(batchId) ? "ATOMIC" : batchId;
        }

        internal static double GetElapsedMillis(DateTime startTime)
        {
            return DateTime.Now.Subtract(startTime).TotalMilliseconds;
        }


        internal static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;

            // Create an AesCryptoServiceProvider object      
            //with the specified key and IV.
            using (System.Security.Cryptography.AesCryptoServiceProvider aesAlg = new System.Security.Cryptography.AesCryptoServiceProvider())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // The writer's dispose flushes the final cipher block into msEncrypt, so
                        // the array has to be read after that block and not inside it.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        internal static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext;

            // Create an AesCryptoServiceProvider object
            // with the specified key and IV.
            using (System.Security.Cryptography.AesCryptoServiceProvider aesAlg = new System.Security.Cryptography.AesCryptoServiceProvider())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {

                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }


        internal static T SetOptions<T>(T option, IEnumerable<string> values) where T : struct
        {
            T enumOption;
            foreach (string value in values)
            {
                // Each parsed name is ORed into the value, so flags build up across the list.
                // Casting through int requires T to be backed by int, or the unboxing throws.
                var intOption = (int)(object)option;
                if (Enum.TryParse(value, true, out enumOption))
                {
                    intOption |= (int)(object)enumOption;
                    option = (T)(object)intOption;
                }
                else
                {
                    Logger.LogWarning("could not set enumerated type from: " + value);
                }
            }
            return option;
        }

        internal static bool HasFlag(Enum enum1, Enum enum2)
        {
            Type type = enum1.GetType();
            if (type != enum2.GetType())
                return false;
            if (!enum1.HasFlag(enum2))
                return false;

            //Same logic used in Enum.CompareTo()
            bool enumType = Enum.IsDefined(type, 0);
            var zeroEnum = enumType ? (Enum)Enum.Parse(type, "0") : null;
            // A zero member counts as set only when enum1 is zero too, because HasFlag alone
            // reports zero as set in every value.
            return !enumType || !enum2.Equals(zeroEnum) || enum1.Equals(enum2);

        }

        internal static bool HasIntFlag(Enum enum1, Enum enum2, bool checkFirstForZero = false, bool checkReverse = false)
        {
            int val1 = Convert.ToInt32(enum1);
            int val2 = Convert.ToInt32(enum2);
            // checkFirstForZero rejects a zero enum1. checkReverse also accepts enum1 being a
            // subset of enum2. A zero enum2 matches only a zero enum1.
            return (!checkFirstForZero || val1 != 0) && ((val1 & val2) == val2 || (checkReverse && (val2 & val1) == val1)) && (val2 != 0 || val1 == val2);
        }


        /// <summary>
        /// Translates the value to an enumerated type of the supplied type. Throws if the cast is not possible, which is parsing implementation dependent.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static T GetEnumValue<T>(this object value) where T : struct
        {
            if (value == null)
                throw new ArgumentNullException("value");
            else
            {
                T retValue;
                string str = value.ToString();
                // Parsing is case-sensitive and also accepts numeric strings.
                if (Enum.TryParse<T>(str, out retValue))
                {
                    return retValue;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }


        /// <summary>
        /// With ("a","b"), start true and end false, the result is "\a\b". With no names, start
        /// false and end false, the trailing trim throws.
        /// </summary>
        internal static string CombinePath(bool startWithSeparator, bool endWithSeparator, params string[] pathNames)
        {
            var path = new StringBuilder();
            if (startWithSeparator)
            {
                path.Append(Path.DirectorySeparatorChar);
            }
            foreach (string pathName in pathNames)
            {
                path.Append(pathName).Append(Path.DirectorySeparatorChar);
            }
            if (!endWithSeparator)
            {
                path.Length -= 1;
            }
            return path.ToString();
        }

        internal static string SaveStream(string fileName, Stream stream, bool throwException = false)
        {
            string filepath = String.Empty;
            try
            {
                // FileMode.Create overwrites an existing file.
                using (FileStream outputFileStream = new FileStream(fileName, FileMode.Create))
                {
                    filepath = outputFileStream.Name;
                    stream.CopyTo(outputFileStream);
                    Logger.LogError("Saved stream to " + filepath);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Utils.SaveStream: Could not save stream to " + filepath + " due to error", e);
                if (throwException)
                    throw;
                filepath = String.Empty;
            }
            // Returns an empty string when the stream could not be saved and throwException is
            // false.
            return filepath;
        }

        internal static long GetProcessMemoryUsage()
        {
            return System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64;
        }

        internal static void LogMemoryUsage(LogLevel logLevel = LogLevel.Debug, string prepend = "")
        {
            var process = System.Diagnostics.Process.GetCurrentProcess();
            Logger.Log(logLevel, prepend + " : [" + process.ProcessName + "] privateBytes=" + process.PrivateMemorySize64 + " : workingSet=" + process.WorkingSet64);
        }

    }
}
