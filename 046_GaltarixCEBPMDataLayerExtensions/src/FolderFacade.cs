/*
 * Provides an IFolder whose members are fixed placeholders. Properties return set values such as
 * null, false, zero or a new empty collection, and setters discard what they are given. Creation,
 * commit, merge, split, find and extension-writing methods do nothing or return null. The only
 * state is the protected document list, which subclasses fill through AddDocument and Documents
 * exposes; subclasses also supply Id, ExtensionNames and GetTextExtension.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Api;
    using Convert;

    internal abstract class FolderFacade : IFolder
    {
        /// <summary>
        /// One list per folder instance, created with the object; SingleDocumentFolder reads its
        /// first entry for Id.
        /// </summary>
        protected readonly DocumentCollection DocumentCollection = new DocumentCollection();

        public bool IsNew
        {
            get { return false; }
        }

        public IFolder ParentFolder { get { return null; } }

        public string ParentFolderId { get { return null; } }

        public IRootFolder RootFolder { get { return null; } }

        public string RootFolderId { get { return null; } }

        public bool Locked { get { return false; } }

        public string LockedBy { get { return null; } }

        public DateTime? LockedAt { get { return null; } }

        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// Returns the same list on every call, unlike the other collection properties, so
        /// documents added later through AddDocument are visible through a reference kept earlier.
        /// </summary>
        public IDocumentCollection Documents { get { return DocumentCollection; } }

        string IFolderInfo.NamingCustomText { get { return null; } }

        /// <summary>
        /// IFolderInfo and IFolder both declare NamingCustomText, so each gets its own explicit
        /// implementation; both read null, and the IFolder setter discards its value.
        /// </summary>
        string IFolder.NamingCustomText { get { return null; } set { } }

        public Api.IReadOnlyCollection<string> DocumentIds { get { return new ReadOnlyCollection<string>(); } }

        public IFolderCollection Subfolders { get { return new FolderCollection(); } }

        public Api.IReadOnlyCollection<string> SubfolderIds { get { return new ReadOnlyCollection<string>(); } }

        /// <summary>
        /// This and the other collection properties build a fresh empty object on each call, so
        /// anything a caller adds is gone on the next read.
        /// </summary>
        public IDictionary<string, bool> ActivityVariantValidityStates { get { return new Dictionary<string, bool>(); } }

        public IDictionary<string, bool> ActivityVariantVerificationStates { get { return new Dictionary<string, bool>(); } }

        public IFieldCollection Fields
        {
            get { return new FieldCollection(); }
        }

        public IFolderType FolderType
        {
            get { return null; }
        }

        public int Level { get { return 0; } }

        public string DisplayName { get { return null; } set { } }

        public string Description { get { return null; } set { } }

        /// <summary>
        /// Settable flags accept writes but keep nothing, so a read after a write still gives the
        /// fixed value; e.g. Valid stays false.
        /// </summary>
        public bool Valid { get { return false; } set { } }

        public bool ValidateAllPerformed { get { return false; } set { } }

        public bool Verified { get { return false; } set { } }

        public string ErrorDescription { get { return null; } set { } }

        /// <summary>
        /// Unlike the other flags, ReviewValid reads as true.
        /// </summary>
        public bool ReviewValid { get { return true; } set { } }

        public bool ReviewForceValid { get { return false; } set { } }

        public int Tag { get { return 0; } set { } }

        public string CreatedBy { get { return null; } }

        public DateTime? CreatedAt { get { return null; } }

        public DateTime? LastAccessedAt { get { return null; } }

        public string OriginalId { get { return null; } set { } }

        /// <summary>
        /// Every creation overload returns null rather than a folder or document, so callers have
        /// to check the result before use.
        /// </summary>
        public IFolder CreateSubfolder()
        {
            return null;
        }

        public IFolder CreateSubfolder(string createdBy)
        {
            return null;
        }

        public IFolder CreateSubfolder(int insertIndex)
        {
            return null;
        }

        public IFolder CreateSubfolder(int insertIndex, string createdBy)
        {
            return null;
        }

        public IDocument CreateDocument()
        {
            return null;
        }

        public IDocument CreateDocument(int insertIndex)
        {
            return null;
        }

        /// <summary>
        /// Commit, Merge and the extension setters below all return without any effect.
        /// </summary>
        public void Commit()
        {
        }

        public void Commit(CommitBehavior commitBehavior)
        {
        }

        public void Merge(IFolder folder)
        {
        }

        public IFolder Split(int documentIndex)
        {
            return null;
        }

        public IFolder FindSubfolder(string id)
        {
            return null;
        }

        public IDocument FindDocument(string id)
        {
            return null;
        }

        public void SetNamingTemplate(string nameTemplate)
        {
        }

        public abstract Api.IReadOnlyCollection<string> ExtensionNames { get; }

        public void DeleteExtension(string name)
        {
        }

        public void SetTextExtension(string name, string value)
        {
        }

        public abstract string Id { get; }

        /// <summary>
        /// Abstract, so text extensions are the one kind a subclass can answer; binary extension
        /// reads return null.
        /// </summary>
        public abstract string GetTextExtension(string name);

        public Stream GetBinaryExtension(string name)
        {
            return null;
        }

        public IBinaryData GetBinaryDataExtension(string name)
        {
            return null;
        }

        public void SetBinaryExtension(string name, Stream stream)
        {
        }

        public void SetBinaryExtension(string name, IBinaryData stream)
        {
        }

        /// <summary>
        /// Appends with no check for null or duplicates, both of which List&lt;T&gt;.Add accepts.
        /// </summary>
        protected void AddDocument(IDocument document)
        {
            DocumentCollection.Add(document);
        }
    }
}
