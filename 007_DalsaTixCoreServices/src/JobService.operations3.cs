/*
 * Resolves and checks a case, then reads or edits the folder tree and document references stored
 * for it. Each public method starts with ValidateVirtualFolderCase. Reads go through
 * CaseVirtualFolders.Load. Edits run inside CaseVirtualFolders.Change, which loads the record,
 * applies the edit and writes the whole record back. An edit that throws inside Change stops
 * before the write, so a failed check leaves the stored record as it was. Searches use
 * DocumentMatches and FieldMatches, and every public method passes any exception to
 * ExceptionHandler.ProcessExceptionAsFault.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.CaseProcesses;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Users;
using Galtarix.Common.DataStorage;
using Galtarix.DORDALIX.DataStorage;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// The virtual folder operations of the contract: the folders and document references that a
    /// case keeps beside its variables. The tree has no repository for them (only the model of
    /// their rows, VirtualFolderData and VirtualFolderDocument, owned by the case id), so each
    /// case's folders and documents are kept as one record in the server blob store, under
    /// "VirtualFolders/&lt;case id&gt;.xml". The root folder (ProcessConstants.VirtualFolderRootId)
    /// always exists and cannot be renamed or deleted.
    /// </summary>
    public partial class JobService
    {
        /// <summary>
        /// Stores the caller's own document object in the folder after stamping it with the folder
        /// and case ids. A reference must be unique only within one folder, so the same reference
        /// may sit in several folders.
        /// </summary>
        public void AddDocumentToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, VirtualFolderDocument virtualFolderDocument)
        {
            try
            {
                // The null check runs before the session check, so a null document fails without
                // touching the session or the case lookup.
                ArgumentValidator.ValidateForNotNull("virtualFolderDocument", virtualFolderDocument);
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                if (string.IsNullOrEmpty(virtualFolderDocument.Reference))
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderDocumentReference, null, virtualFolderDocument.Reference);
                // The index data is checked before Change takes the lock, so a bad document never
                // loads or rewrites the record.
                CheckVirtualFolderIndexData(virtualFolderDocument);
                CaseVirtualFolders.Change(caseId, store =>
                {
                    store.RequireFolder(folderId);
                    // References are compared with ==, which is ordinal, so "A1" and "a1" count as
                    // different documents.
                    if (store.Documents.Any(d => d.SubfolderId == folderId && d.Reference == virtualFolderDocument.Reference))
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderDocumentReference, null, virtualFolderDocument.Reference);
                    // These assignments change the object the caller passed in, not a copy.
                    virtualFolderDocument.SubfolderId = folderId;
                    virtualFolderDocument.DataOwnerId = caseId;
                    store.Documents.Add(virtualFolderDocument);
                });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Adds a named child under an existing folder. Names are unique among siblings without
        /// regard to case, and the new folder gets a fresh id.
        /// </summary>
        public void AddFolderToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string existingFolderId, string newFolderName, bool raiseErrorIfExist)
        {
            try
            {
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                CheckVirtualFolderName(newFolderName);
                CaseVirtualFolders.Change(caseId, store =>
                {
                    store.RequireFolder(existingFolderId);
                    if (store.ChildNamed(existingFolderId, newFolderName) != null)
                    {
                        if (raiseErrorIfExist)
                            throw ExceptionHandler.CreateUserException(ErrorCode.VirtualFolderAlreadyExists, null, newFolderName);
                        // This returns only from the lambda, so Change still writes the unchanged
                        // record back.
                        return;
                    }
                    store.Folders.Add(new VirtualFolderData
                    {
                        SubfolderId = Guid.NewGuid().ToString("N").ToUpperInvariant(),
                        FolderName = newFolderName,
                        ParentFolderId = existingFolderId,
                        DataOwnerId = caseId
                    });
                });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Removes every document in the folder with this exact reference. The folder is not
        /// checked, so an unknown folder just removes nothing.
        /// </summary>
        public void DeleteDocumentFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string documentReference, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                CaseVirtualFolders.Change(caseId, store =>
                {
                    // Only the count decides the error: zero removals with the flag off is a quiet
                    // success.
                    if (store.Documents.RemoveAll(d => d.SubfolderId == folderId && d.Reference == documentReference) == 0 && raiseErrorIfDoesNotExist)
                        throw ExceptionHandler.CreateUserException(ErrorCode.UnableToDeleteVirtualFolderDocReference, null, documentReference);
                });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Deletes a folder with its whole subtree. The root is refused before any load, and a
        /// missing folder fails or is ignored depending on the flag.
        /// </summary>
        public void DeleteFolderFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                if (folderId == ProcessConstants.VirtualFolderRootId)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteOrRenameRootVirtualFolder, null, folderId);
                CaseVirtualFolders.Change(caseId, store =>
                {
                    if (!store.FolderExists(folderId))
                    {
                        if (raiseErrorIfDoesNotExist)
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderId, null, folderId);
                        return;
                    }
                    // The folder goes with every folder below it and the documents they hold.
                    var removed = store.Descendants(folderId).Select(f => f.SubfolderId).ToList();
                    // For A with child B and grandchild C, Descendants yields B then C, so removed
                    // becomes [B, C, A]. Both RemoveAll calls then clear those folders and every
                    // document filed in them.
                    removed.Add(folderId);
                    store.Folders.RemoveAll(f => removed.Contains(f.SubfolderId));
                    store.Documents.RemoveAll(d => removed.Contains(d.SubfolderId));
                });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Lists a folder's direct contents, or its whole subtree when recursive is set.
        /// contentToReturn is treated as a bit mask that selects documents, folders or both.
        /// </summary>
        public VirtualFolderContentCollection RetrieveVirtualFolderContents(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool recursive, short contentToReturn)
        {
            try
            {
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                // 1: documents only, 2: folders only, 3: both.
                if (contentToReturn < 1 || contentToReturn > 3)
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidArgument, null, "contentToReturn");
                // Reads without the change lock. A case with no stored record loads empty, so
                // asking for the root returns an empty collection.
                CaseVirtualFolders store = CaseVirtualFolders.Load(caseId);
                store.RequireFolder(folderId);
                var contents = new VirtualFolderContentCollection();
                // For example, contentToReturn 2 gives (2 & 1) = 0, so no documents, and (2 & 2) =
                // 2, so folders; 3 sets both flags.
                store.AddContents(contents, folderId, recursive, (contentToReturn & 1) != 0, (contentToReturn & 2) != 0);
                return contents;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Finds the stored document by folder and reference and copies only Name, Description and
        /// IndexData onto it. The reference and folder never change here.
        /// </summary>
        public void UpdateDocumentInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, VirtualFolderDocument virtualFolderDocument)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("virtualFolderDocument", virtualFolderDocument);
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                CheckVirtualFolderIndexData(virtualFolderDocument);
                CaseVirtualFolders.Change(caseId, store =>
                {
                    store.RequireFolder(folderId);
                    VirtualFolderDocument existing = store.Documents.FirstOrDefault(d => d.SubfolderId == folderId && d.Reference == virtualFolderDocument.Reference);
                    if (existing == null)
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderDocumentReference, null, virtualFolderDocument.Reference);
                    existing.Name = virtualFolderDocument.Name;
                    existing.Description = virtualFolderDocument.Description;
                    // A null IndexData clears the stored fields by replacing them with an empty
                    // collection.
                    existing.IndexData = virtualFolderDocument.IndexData ?? new VirtualFolderField2Collection();
                });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Renames a folder other than the root. The new name must be valid and must not clash,
        /// ignoring case, with another folder under the same parent.
        /// </summary>
        public void RenameFolderInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string newFolderName, bool raiseErrorIfDoesNotExist)
        {
            try
            {
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                if (folderId == ProcessConstants.VirtualFolderRootId)
                    throw ExceptionHandler.CreateUserException(ErrorCode.CannotDeleteOrRenameRootVirtualFolder, null, folderId);
                CheckVirtualFolderName(newFolderName);
                CaseVirtualFolders.Change(caseId, store =>
                {
                    // The root is never stored as a row, but it was already refused above, so
                    // every valid id here is a stored folder.
                    VirtualFolderData folder = store.Folders.FirstOrDefault(f => f.SubfolderId == folderId);
                    if (folder == null)
                    {
                        if (raiseErrorIfDoesNotExist)
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderId, null, folderId);
                        return;
                    }
                    VirtualFolderData sibling = store.ChildNamed(folder.ParentFolderId, newFolderName);
                    // Renaming "Docs" to "DOCS" finds the folder itself as the clashing sibling,
                    // so the check passes and only the case of the name changes.
                    if (sibling != null && sibling != folder)
                        throw ExceptionHandler.CreateUserException(ErrorCode.VirtualFolderAlreadyExists, null, newFolderName);
                    folder.FolderName = newFolderName;
                });
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Searches every document of the case whatever its folder. Each match is returned with its
        /// folder's id and path.
        /// </summary>
        public VirtualFolderContentCollection FindDocumentReferenceInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, VirtualFolderDocumentFilter virtualFolderDocumentFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("virtualFolderDocumentFilter", virtualFolderDocumentFilter);
                string caseId = this.ValidateVirtualFolderCase(ref sessionId, caseJobIdentity);
                CaseVirtualFolders store = CaseVirtualFolders.Load(caseId);
                var contents = new VirtualFolderContentCollection();
                foreach (VirtualFolderDocument document in store.Documents.Where(d => DocumentMatches(d, virtualFolderDocumentFilter)))
                    contents.Add(store.ContentOf(document));
                return contents;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>Checks the session and fills the case id from the reference when it is missing.</summary>
        private string ValidateVirtualFolderCase(ref string sessionId, CaseIdentity caseJobIdentity)
        {
            // Mutates its inputs: sessionId is passed by ref to SessionValidator, and a missing
            // CaseId is written into the caller's identity object.
            ArgumentValidator.ValidateForNotNull("caseJobIdentity", caseJobIdentity);
            SessionValidator.Validate(ref sessionId, false);
            if (string.IsNullOrEmpty(caseJobIdentity.CaseId))
            {
                // The case is looked up by its reference in the live database; a missing case fails here.
                var dbFilter = new DBFilter { DatabaseConnectionType = DatabaseConnectionType.Live };
                caseJobIdentity.CaseId = new CaseReader().GetCaseJobId(caseJobIdentity, dbFilter).Id;
            }

            // The second check covers a lookup that succeeds but yields an empty id.
            if (string.IsNullOrEmpty(caseJobIdentity.CaseId))
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidJobId, null);
            return caseJobIdentity.CaseId;
        }

        /// <summary>
        /// Rejects null or blank names and names holding '/' or '\'. The '/' rule keeps the
        /// slash-joined paths built by PathOf readable as one segment per folder.
        /// </summary>
        private static void CheckVirtualFolderName(string folderName)
        {
            if (string.IsNullOrWhiteSpace(folderName) || folderName.IndexOfAny(new[] { '/', '\\' }) >= 0
                || string.Equals(folderName, ProcessConstants.VirtualFolderRoot, StringComparison.Ordinal))
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderName, null, folderName);
        }

        /// <summary>
        /// Null index data is allowed. Otherwise the count must not exceed the configured maximum,
        /// and every field must be non-null with a non-empty name. The error carries the document
        /// reference.
        /// </summary>
        private static void CheckVirtualFolderIndexData(VirtualFolderDocument document)
        {
            if (document.IndexData != null && (document.IndexData.Count > ProcessConstants.VirtualFolderMaxIndexData
                || document.IndexData.Any(f => f == null || string.IsNullOrEmpty(f.Name))))
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFieldIndexData, null, document.Reference);
        }

        /// <summary>
        /// An empty Reference, Name or Description in the filter matches anything, and set ones
        /// must equal the document's value ignoring case. With no field conditions the text checks
        /// alone decide.
        /// </summary>
        private static bool DocumentMatches(VirtualFolderDocument document, VirtualFolderDocumentFilter filter)
        {
            if (!string.IsNullOrEmpty(filter.Reference) && !string.Equals(document.Reference, filter.Reference, StringComparison.OrdinalIgnoreCase))
                return false;
            if (!string.IsNullOrEmpty(filter.Name) && !string.Equals(document.Name, filter.Name, StringComparison.OrdinalIgnoreCase))
                return false;
            if (!string.IsNullOrEmpty(filter.Description) && !string.Equals(document.Description, filter.Description, StringComparison.OrdinalIgnoreCase))
                return false;
            if (filter.FieldFilter == null || filter.FieldFilter.FilterInfoCollection == null || filter.FieldFilter.FilterInfoCollection.Count == 0)
                return true;
            var conditions = filter.FieldFilter.FilterInfoCollection.Select(info =>
            {
                // Fields are looked up by name ignoring case and the first match is used. A
                // document without the named field fails that condition.
                VirtualFolderField2 field = document.IndexData == null ? null
                    : document.IndexData.FirstOrDefault(f => string.Equals(f.Name, info.Name, StringComparison.OrdinalIgnoreCase));
                return field != null && FieldMatches(field.Value, info.OperatorValue, info.Value);
            });
            // FilterOperator 1 joins the field conditions with OR, anything else with AND.
            return filter.FieldFilter.FilterOperator == 1 ? conditions.Any(c => c) : conditions.All(c => c);
        }

        /// <summary>
        /// Both values become invariant-culture strings. The comparison is numeric when both parse
        /// as doubles and case-insensitive text otherwise. Any operator not listed falls to the
        /// default, which means equality.
        /// </summary>
        private static bool FieldMatches(object value, OperatorType operatorType, object expected)
        {
            string left = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            string right = Convert.ToString(expected, CultureInfo.InvariantCulture) ?? string.Empty;
            double l, r;
            // "10" against "9" compares numerically as 10 > 9, while as text "10" would sort
            // before "9". NumberStyles.Any also accepts "1,000" as 1000.
            int comparison = double.TryParse(left, NumberStyles.Any, CultureInfo.InvariantCulture, out l) && double.TryParse(right, NumberStyles.Any, CultureInfo.InvariantCulture, out r)
                ? l.CompareTo(r) : string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
            switch (operatorType)
            {
                case OperatorType.GreaterThan: return comparison > 0;
                case OperatorType.GreaterThanEqualTo: return comparison >= 0;
                case OperatorType.LessThan: return comparison < 0;
                case OperatorType.LessThanEqualTo: return comparison <= 0;
                case OperatorType.NotEqualTo: return comparison != 0;
                // IN compares text after trimming each comma-separated item, so "5" matches " 5"
                // but not "5.0".
                case OperatorType.IN: return right.Split(',').Any(item => string.Equals(item.Trim(), left, StringComparison.OrdinalIgnoreCase));
                case OperatorType.Like:
                case OperatorType.NotLike:
                    // Regex.Escape leaves % and _ as they are, so after escaping they alone become
                    // wildcards. For example, "Inv%" matches "invoice-7" ignoring case, and the ^
                    // and $ anchors force a whole-value match.
                    bool like = Regex.IsMatch(left, "^" + Regex.Escape(right).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
                    return operatorType == OperatorType.Like ? like : !like;
                default: return comparison == 0;
            }
        }

        /// <summary>
        /// The folders and documents of one case, as kept in the blob store. Changes of one case
        /// are serialized by a lock, so two calls on the same server do not lose each other's edits.
        /// </summary>
        [DataContract(Namespace = "")]
        private sealed class CaseVirtualFolders
        {
            /// <summary>
            /// The lock is static, so Change calls for different cases also wait for each other,
            /// while Load called directly takes no lock.
            /// </summary>
            private static readonly object ChangeLock = new object();

            /// <summary>
            /// Only these two properties are written to the XML record by DataContractSerializer.
            /// </summary>
            [DataMember]
            public VirtualFolderDataCollection Folders { get; set; }

            [DataMember]
            public VirtualFolderDocumentCollection Documents { get; set; }

            /// <summary>
            /// Builds the identifier for "VirtualFolders" combined with "&lt;caseId&gt;.xml", the
            /// same relative path that Change writes to, so reads and writes meet on one record.
            /// </summary>
            private static string BlobIdentifierOf(IBlobStore blobStore, string caseId)
            {
                return blobStore.CreateBlobIdentifier(BlobLocation.Server, Galtarix.Common.DataStorage.BlobType.RevisitableWrite, Path.Combine("VirtualFolders", caseId + ".xml")).BlobIdentifier;
            }

            /// <summary>
            /// A missing blob yields a fresh record, and null collections from an older or partial
            /// record are replaced. Callers can therefore use Folders and Documents without null
            /// checks.
            /// </summary>
            public static CaseVirtualFolders Load(string caseId)
            {
                IBlobStore blobStore = BlobStoreFactory.CreatePlainBlobStore();
                string blobIdentifier = BlobIdentifierOf(blobStore, caseId);
                CaseVirtualFolders store = null;
                if (blobStore.BlobExists(blobIdentifier))
                {
                    using (IBlobHandle handle = blobStore.ReadBlob(blobIdentifier))
                        store = (CaseVirtualFolders)new DataContractSerializer(typeof(CaseVirtualFolders)).ReadObject(handle.Stream);
                }
                store = store ?? new CaseVirtualFolders();
                store.Folders = store.Folders ?? new VirtualFolderDataCollection();
                store.Documents = store.Documents ?? new VirtualFolderDocumentCollection();
                return store;
            }

            /// <summary>
            /// Load, edit and write run under one lock, so the write stores exactly what this edit
            /// produced. The write replaces the whole record.
            /// </summary>
            public static void Change(string caseId, Action<CaseVirtualFolders> change)
            {
                lock (ChangeLock)
                {
                    CaseVirtualFolders store = Load(caseId);
                    change(store);
                    IBlobStore blobStore = BlobStoreFactory.CreatePlainBlobStore();
                    using (IBlobHandle handle = blobStore.StoreBlob(BlobLocation.Server, Path.Combine("VirtualFolders", caseId + ".xml")))
                        new DataContractSerializer(typeof(CaseVirtualFolders)).WriteObject(handle.Stream, store);
                }
            }

            /// <summary>
            /// The root id counts as existing even though no row is ever stored for it.
            /// </summary>
            public bool FolderExists(string folderId)
            {
                return folderId == ProcessConstants.VirtualFolderRootId || this.Folders.Any(f => f.SubfolderId == folderId);
            }

            public void RequireFolder(string folderId)
            {
                // Null or empty ids are refused outright and reported with the same error as
                // unknown ids.
                if (string.IsNullOrEmpty(folderId) || !this.FolderExists(folderId))
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidVirtualFolderId, null, folderId);
            }

            /// <summary>
            /// Returns the first child whose name matches ignoring case, or null when there is
            /// none.
            /// </summary>
            public VirtualFolderData ChildNamed(string parentFolderId, string folderName)
            {
                return this.Folders.FirstOrDefault(f => f.ParentFolderId == parentFolderId && string.Equals(f.FolderName, folderName, StringComparison.OrdinalIgnoreCase));
            }

            /// <summary>
            /// Yields depth first: a child, then that child's whole subtree, then the next child.
            /// Each level's children are copied to a list before they are yielded.
            /// </summary>
            public System.Collections.Generic.IEnumerable<VirtualFolderData> Descendants(string folderId)
            {
                foreach (VirtualFolderData child in this.Folders.Where(f => f.ParentFolderId == folderId).ToList())
                {
                    yield return child;
                    foreach (VirtualFolderData grandChild in this.Descendants(child.SubfolderId))
                        yield return grandChild;
                }
            }

            /// <summary>The folder's path from the root, e.g. "ROOT/Invoices/2024".</summary>
            private string PathOf(string folderId)
            {
                // For the chain root, "X" (id 1), "Y" (id 2), PathOf(2) is PathOf(1) + "/Y", which
                // gives the root name + "/X/Y". An unknown id stands as its own path.
                if (folderId == ProcessConstants.VirtualFolderRootId)
                    return ProcessConstants.VirtualFolderRoot;
                VirtualFolderData folder = this.Folders.FirstOrDefault(f => f.SubfolderId == folderId);
                return folder == null ? folderId : this.PathOf(folder.ParentFolderId) + "/" + folder.FolderName;
            }

            private VirtualFolder FolderOf(string folderId)
            {
                return new VirtualFolder { FolderId = folderId, VirtualFolders = this.PathOf(folderId) };
            }

            /// <summary>
            /// Copies the reference, name and description, and copies each index field as a
            /// name/value pair. The parent folder carries both its id and its path.
            /// </summary>
            public VirtualFolderContent ContentOf(VirtualFolderDocument document)
            {
                var content = new VirtualFolderContent
                {
                    ParentFolder = this.FolderOf(document.SubfolderId),
                    DocumentReference = document.Reference,
                    DocumentName = document.Name,
                    DocumentDescription = document.Description
                };
                if (document.IndexData != null)
                    foreach (VirtualFolderField2 field in document.IndexData)
                        content.Fields.Add(new VirtualFolderFieldValue { Name = field.Name, Value = field.Value });
                return content;
            }

            /// <summary>
            /// Adds the folder's documents first, then for each child its folder entry followed by
            /// that child's subtree when recursive. A root with document d1 and child A holding d2
            /// gives d1, A, d2.
            /// </summary>
            public void AddContents(VirtualFolderContentCollection contents, string folderId, bool recursive, bool documents, bool folders)
            {
                if (documents)
                    foreach (VirtualFolderDocument document in this.Documents.Where(d => d.SubfolderId == folderId))
                        contents.Add(this.ContentOf(document));
                foreach (VirtualFolderData child in this.Folders.Where(f => f.ParentFolderId == folderId).ToList())
                {
                    if (folders)
                        contents.Add(new VirtualFolderContent { Subfolder = this.FolderOf(child.SubfolderId), ParentFolder = this.FolderOf(folderId), FolderName = child.FolderName });
                    if (recursive)
                        this.AddContents(contents, child.SubfolderId, true, documents, folders);
                }
            }
        }
    }
}
