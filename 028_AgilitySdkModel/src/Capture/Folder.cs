/*
 * Maps a capture folder between this serializable SDK shape and the core model in both directions,
 * walking its documents and nested subfolders recursively. ConvertToCoreModel copies the base
 * container members and folder members into a new core Folder, then builds child collections by
 * calling each Document's and Folder's own ConvertToCoreModel. ConvertFromCoreModel does the
 * reverse, creating a new SDK Document or Folder per core child and filling it from that child. No
 * state is shared between calls; each conversion reads one instance and writes the other.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "Folder", Namespace = "http://sdk.example/agility/services/sdk")]
    public class Folder : RuntimeFieldContainer, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeFieldContainer>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Folder()
        {
        }


        /// <summary>
        /// PropertyChangedEventHandler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets <seealso cref="DocumentCollection"/> Documents
        /// </summary>
        [DataMember(Name = "Documents", Order = 1, IsRequired = false)]
        public DocumentCollection Documents { get; set; }

        /// <summary>
        /// Gets or sets <seealso cref="FolderCollection"/> Folders
        /// </summary>
        [DataMember(Name = "Folders", Order = 2, IsRequired = false)]
        public FolderCollection Folders { get; set; }

        /// <summary>
        /// Gets or sets int Level
        /// </summary>
        [DataMember(Name = "Level", Order = 3, IsRequired = false)]
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the Folder Type
        /// </summary>
        [DataMember(Name = "FolderType", Order = 4, IsRequired = false)]
        public FolderTypeIdentity FolderType { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfDocuments
        /// </summary>
        [DataMember(Name = "NumberOfDocuments", Order = 5, IsRequired = false)]
        public int NumberOfDocuments { get; set; }        

        /// <summary>
        /// Gets or sets the CreatedAt
        /// </summary>
        [DataMember(Name = "CreatedAt", Order = 6, IsRequired = false)]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the LastAccessedAt
        /// </summary>
        [DataMember(Name = "LastAccessedAt", Order = 7, IsRequired = false)]
        public DateTime? LastAccessedAt { get; set; }

        /// <summary>
        /// Convert this Folder to the Core model version
        /// </summary>
        /// <returns>Core model instance of this object</returns>
        public DalsaTix.Core.Model.Capture.RuntimeFieldContainer ConvertToCoreModel()
        {
            // The return type is the shared base container so Folder and Document satisfy the same
            // conversion interface; callers that need folder members must cast the result back to
            // a core Folder.
            var coreModelObject = new DalsaTix.Core.Model.Capture.Folder();

            //base class
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.ErrorDescription = this.ErrorDescription;
            coreModelObject.Level = this.Level;
            coreModelObject.ParentId = this.ParentId;
            coreModelObject.ReviewForceValid = this.ReviewForceValid;
            coreModelObject.ReviewValid = this.ReviewValid;
            coreModelObject.TypeXml = this.TypeXml;
            coreModelObject.Valid = this.Valid;
            coreModelObject.Verified = this.Verified;
            // FolderType is converted only when set; otherwise the core folder type is left unset.
            if (this.FolderType != null)
            {
                coreModelObject.FolderType = this.FolderType.ConvertToCoreModel();
            }
            coreModelObject.CreatedAt = this.CreatedAt;
            coreModelObject.LastAccessedAt = this.LastAccessedAt;

            // A new empty core collection is always assigned before the copy, so the core folder's
            // Fields is non-null whatever this instance held.
            coreModelObject.Fields = new DalsaTix.Core.Model.Capture.RuntimeFieldDataCollection();
            Fields.ConvertCollectionToCoreModel(coreModelObject.Fields);

            // The core Documents and Folders collections are always created, so they come out
            // empty rather than null when this folder has none. For example, a folder with null
            // Documents yields a core folder whose Documents has Count 0.
            coreModelObject.Documents = new DalsaTix.Core.Model.Capture.DocumentCollection();
            if (Documents != null && Documents.Count > 0)
            {
                foreach (var doc in Documents)
                {
                    var o = doc.ConvertToCoreModel();
                    if (o != null)
                    {
                        // Document.ConvertToCoreModel builds a core Document and returns it typed
                        // as the base container, so this cast matches the object it created.
                        coreModelObject.Documents.Add((DalsaTix.Core.Model.Capture.Document)o);
                    }
                }
            }

            // Copied as stored, not counted from Documents, so it can differ from the number of
            // documents converted above.
            coreModelObject.NumberOfDocuments = this.NumberOfDocuments;
            coreModelObject.Folders = new DalsaTix.Core.Model.Capture.FolderCollection();
            if (Folders != null && Folders.Count > 0)
            {
                foreach (var folder in Folders)
                {
                    // Recurses one level per nesting depth: a folder holding one subfolder with
                    // three documents produces a core folder whose Folders has one entry, and that
                    // entry's Documents has three.
                    var f = folder.ConvertToCoreModel();
                    if (f != null)
                    {
                        coreModelObject.Folders.Add((DalsaTix.Core.Model.Capture.Folder)f);
                    }
                }
            }

            return coreModelObject;
        }


        /// <summary>
        /// Convert the Core model instance to this instance
        /// </summary>
        /// <param name="coreModelObject">Core model instance of <see cref="DalsaTix.Core.Model.Capture.Folder"/></param>
        /// <exception cref="ArgumentNullException">If the coreModelObject is null</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeFieldContainer coreModelObject)
        {
            // Throws ArgumentNullException for a null argument before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The argument must be a core Folder, because Level, the dates, FolderType and the
            // child collections below are read through this cast.
            var coreModel = coreModelObject as DalsaTix.Core.Model.Capture.Folder;

            //base class
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ErrorDescription = coreModelObject.ErrorDescription;
            this.Level = coreModel.Level;
            this.ParentId = coreModelObject.ParentId;
            this.ReviewForceValid = coreModelObject.ReviewForceValid;
            this.ReviewValid = coreModelObject.ReviewValid;
            this.TypeXml = coreModelObject.TypeXml;
            this.Valid = coreModelObject.Valid;
            this.Verified = coreModelObject.Verified;
            this.CreatedAt = coreModel.CreatedAt;
            this.LastAccessedAt = coreModel.LastAccessedAt;
            // FolderType is replaced only when the source has one; otherwise this instance keeps
            // its current value.
            if (coreModel.FolderType != null)
            {
                this.FolderType = new FolderTypeIdentity();
                this.FolderType.ConvertFromCoreModel(coreModel.FolderType);
            }

            // Documents is rebuilt only for a non-null, non-empty source list; an empty core list
            // leaves this.Documents as it was, which is null on a newly constructed Folder.
            if (coreModel.Documents != null && coreModel.Documents.Count > 0)
            {
                this.Documents = new DocumentCollection();
                foreach (var doc in coreModel.Documents)
                {
                    var d = new Document();
                    d.ConvertFromCoreModel(doc);
                    this.Documents.Add(d);
                }
            }

            // Copied as-is, independent of how many documents were converted.
            this.NumberOfDocuments = coreModel.NumberOfDocuments;

            // Same rule as Documents: subfolders are rebuilt only when present and non-empty, and
            // each one converts its own children by calling this method again.
            if (coreModel.Folders != null && coreModel.Folders.Count > 0)
            {
                this.Folders = new FolderCollection();
                foreach (var folder in coreModel.Folders)
                {
                    var f = new Folder();
                    f.ConvertFromCoreModel(folder);
                    this.Folders.Add(f);
                }
            }

            // Unlike Documents and Folders, Fields is replaced whenever the source collection
            // exists, even when it is empty.
            if (coreModel.Fields != null)
            {
                this.Fields = new RuntimeFieldDataCollection();
                this.Fields.ConvertFromCoreModel(coreModel.Fields);
            }
        }


        /// <summary>
        /// Called when a property is changed
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
