/*
 * Converts a thin-client DocumentServices folder into a serializable Folder tree. The converting
 * constructor calls Initialize first so the collections exist, then optionally converts every
 * document, always wraps each field as RuntimeFieldData, and recurses into subfolders with the
 * same includeDocDetails flag. It then copies the folder's scalar properties and builds
 * SystemFields from the configured folder system field identities. Initialize is also run before
 * deserialization, so the collections are never null after either path. EncryptProperties encrypts
 * this folder's documents in place and returns the same instance, so calls can be chained.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    [DebuggerDisplay("Name = {Name}, Inherited = {IsInherited}, Id = {Identity.Id}, " +
                        "#field = {Fields.Count}")]
    public class Folder : RuntimeFieldContainer
    {
        public Folder()
        {
            this.Initialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026",
            Justification = "OK here")]
        public Folder(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, bool includeDocDetails = true)
        {
            // The source is checked before Initialize or any member of it is read.
            ArgumentValidator.ValidateForNotNull("folder", folder);
            // This must run before the loops below, because they add into Documents, Fields and
            // Folders.
            this.Initialize();

            // Only call the expensive document loop if we actually need to.
            if (includeDocDetails)
            {
                foreach (var doc in ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Documents)
                {
                    var newDoc = new Document((Galtarix.CEBPM.ThinClient.DocumentServices.Document)doc);
                    Documents.Add(newDoc);
                }
            }

            // We still want the count, even if we're not including documents
            NumberOfDocuments = folder.Documents.Count;

            foreach (var field in ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Fields)
            {
                var newField = new RuntimeFieldData((Galtarix.CEBPM.ThinClient.DocumentServices.Field)field);
                Fields.Add(newField);
            }

            // Each subfolder is converted by this same constructor, so the whole tree is converted
            // with one includeDocDetails setting and recursion goes as deep as the folders nest.
            foreach (var subFolder in ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Folders)
            {
                var newFolder = new Folder((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)subFolder, includeDocDetails);
                Folders.Add(newFolder);
            }

            this.ErrorDescription = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).ErrorDescription;
            this.Id = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Id;
            this.Level = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Level;
            this.Name = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Name;
            this.ParentId = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).ParentId;
            this.ReviewForceValid = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).ReviewForceValid;
            this.ReviewValid = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).ReviewValid;
            this.FolderType = new FolderTypeIdentity(folder.Type);
            this.CreatedAt = folder.CreatedAt;
            this.LastAccessedAt = folder.LastAccessedAt;
            this.TypeXml = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).TypeXml;
            this.Valid = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Valid;
            this.Verified = ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).Verified;

            // System fields are filled last and read straight from the source folder, not from the
            // copied properties.
            this.PopulateSystemFields(folder);
        }

        [DataMember]
        public DocumentCollection Documents { get; set; }

        [DataMember]
        public FolderCollection Folders { get; set; }

        [DataMember]
        public Int32 Level { get; set; }

        [DataMember]
        public FolderTypeIdentity FolderType { get; set; }

        /// <summary>
        /// Neither constructor's call to Initialize creates this collection. The default
        /// constructor leaves it null, while the converting constructor always sets it in
        /// PopulateSystemFields.
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection SystemFields { get; set; }

        /// <summary>
        /// This is set from the source even when documents are skipped. A source with 12 documents
        /// and includeDocDetails false gives NumberOfDocuments 12 and Documents.Count 0.
        /// </summary>
        [DataMember]
        public Int32 NumberOfDocuments { get; set; }

        [DataMember]
        public DateTime? CreatedAt { get; set; }

        [DataMember]
        public DateTime? LastAccessedAt { get; set; }

        /// <summary>
        /// Only this folder's own Documents are visited. Documents inside Folders are not passed to
        /// EncryptProperties here.
        /// </summary>
        public Folder EncryptProperties(String sessionId)
        {
            // encrypt the layout item properties.
            if (Documents != null)
            {
                foreach (Document d in Documents)
                {
                    d.EncryptProperties(sessionId);
                }
            }

            return this;
        }

        private void PopulateSystemFields(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder)
        {
            // A new collection replaces any earlier one, so repeated calls do not pile up entries.
            this.SystemFields = new RuntimeFieldCollection();
            var folderSystemFields = CaptureConfigurationConstants.GetFolderTypeSystemFields();
            // One RuntimeField is added per configured identity, in the configured order. Each
            // takes the identity's Id and the value the folder returns, and the out type is
            // discarded.
            foreach (var sysFieldIdentity in folderSystemFields)
            {
                ((Galtarix.CEBPM.ThinClient.DocumentServices.Folder)folder).GetSystemPropertyValue(
                    sysFieldIdentity.Identity.Id, out object value, out Type type);

                var newField = new RuntimeField
                {
                    Id = sysFieldIdentity.Identity.Id,
                    Value = value
                };
                this.SystemFields.Add(newField);
            }
        }

        private void Initialize()
        {
            Fields = new RuntimeFieldDataCollection();
            Folders = new FolderCollection();
            Documents = new DocumentCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook creates the collections
        /// before members are read into the object.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
