#region Using Directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Galtarix.CEBPM.DataLayer.Api;

#endregion

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Class to hold changes in document field metadata and Document type
    /// </summary>
    [DataContract]
    public class ChangeContainer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeContainer"/> class.
        /// </summary>
        public ChangeContainer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeContainer"/> class.
        /// </summary>
        /// <param name="folderId">The folder identifier.</param>
        /// <param name="folderFields">The folder fields.</param>
        /// <param name="documentId">The document identifier.</param>
        /// <param name="documentFields">The document fields.</param>
        public ChangeContainer(string folderId, IList<Field> folderFields, string documentId, IList<Field> documentFields) : this()
        {
            // Null field lists become empty lists, so code reading the fields after this
            // constructor never has to check for null.
            if (folderFields == null)
            {
                folderFields = new List<Field>();
            }
            if (documentFields == null)
            {
                documentFields = new List<Field>();
            }
            FolderId = folderId;
            FolderFields = folderFields;
            DocumentId = documentId;
            DocumentFields = documentFields;
        }

        /// <summary>
        /// Gets or sets the document identifier.
        /// </summary>
        /// <value>
        /// The document identifier.
        /// </value>
        [DataMember(Name = "documentId", Order = 1)]
        public string DocumentId { get; set; }

        /// <summary>
        /// To document identifier
        /// </summary>
        [DataMember(Name = "toDocumentId", Order = 2)]
        public string ToDocumentId { get; set; }

        /// <summary>
        /// Gets or sets the folder identifier.
        /// </summary>
        /// <value>
        /// The folder identifier.
        /// </value>
        [DataMember(Name = "folderId", Order = 3)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the document fields.
        /// </summary>
        /// <value>
        /// The document fields.
        /// </value>
        [DataMember(Name = "documentFields", Order = 4)]
        public IList<Field> DocumentFields { get; set; }

        /// <summary>
        /// Gets or sets the folder fields.
        /// </summary>
        /// <value>
        /// The folder fields.
        /// </value>
        [DataMember(Name = "folderFields", Order = 5)]
        public IList<Field> FolderFields { get; set; }

        /// <summary>
        /// Options used when ChangeContainer is used to save options
        /// </summary>
        [DataMember(Name = "olOptions", Order = 6)]
        public OnlineLearningOptions? OnlineLearningOptions { get; set; }

        /// <summary>
        /// WF item's time spent on document (in milliseconds)
        /// </summary>
        [DataMember(Name = "timeSpent", Order = 7)]
        public int TimeSpent { get; set; }

        /// <summary>
        /// WF item's number of keystrokes
        /// </summary>
        [DataMember(Name = "numKeyStrokes", Order = 8)]
        public int NumKeyStrokes { get; set; }

        /// <summary>
        /// Determines whether this instance is folder changes.
        /// </summary>
        /// <returns></returns>
        public bool IsFolderChanges()
        {
            // A missing document id means the changes apply to the folder. A container with
            // neither id still counts as folder changes here, though HasChanges reports false for
            // it.
            return string.IsNullOrEmpty(DocumentId);
        }

        /// <summary>
        /// Determine if this contians any actual changes, or just signifies that a document type has changed (which has no actual change)
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // Without a document id or a folder id there is nothing to save changes against, so
            // even time or keystroke counts are ignored.
            if (string.IsNullOrEmpty(DocumentId) && string.IsNullOrEmpty(FolderId))
            {
                return false;
            }
            // Time spent or keystrokes alone are enough to make this a change, even when no field
            // changed.
            if (TimeSpent > 0 || NumKeyStrokes > 0)
            {
                return true;
            }
            // With no learning options and no document field changes, the container counts as a
            // change only if there are folder field changes. A document type switch with empty
            // lists therefore reports false.
            if (OnlineLearningOptions == null && Utils.IsNullOrEmpty(DocumentFields))
            {
                return !(Utils.IsNullOrEmpty(FolderFields));
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Comparing exact runtime types keeps a derived container from ever equalling a base
            // one, so the check stays symmetric.
            if (obj.GetType() != GetType()) return false;
            return Equals((ChangeContainer)obj);
        }

        /// <summary>
        /// Determines whether the specified container1 is equal to container2.
        /// </summary>
        /// <param name="container1">The container1.</param>
        /// <param name="container2">The container2.</param>
        /// <returns></returns>
        public static bool Equals(ChangeContainer container1, ChangeContainer container2)
        {
            // This is true when both are null or both are the same instance. Otherwise the first
            // container decides, and a null first argument with a non-null second gives false.
            return object.Equals(container1, container2) || (container1 != null && container2 != null && container1.Equals(container2));
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return new StringBuilder()
                .Append("documentId=").Append(DocumentId)
                .Append(", toDocumentId=").Append(ToDocumentId)
                .Append(", folderId=").Append(FolderId)
                .Append(", documentFields.Count=").Append(DocumentFields != null ? DocumentFields.Count.ToString() : "NULL")
                .Append(", folderFields.Count=").Append(FolderFields != null ? FolderFields.Count.ToString() : "NULL")
                .Append(", olOptions=").Append(OnlineLearningOptions)
                .Append(", timeSpent=").Append(TimeSpent)
                .Append(", numKeyStrokes=").Append(NumKeyStrokes)
                .ToString();
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" /> is equal to the current <see cref="T:System.Object" />.
        /// </summary>
        /// <param name="other">The <see cref="ChangeContainer" /> to compare with the current <see cref="T:System.Object" />.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to the current
        ///   <see cref="T:System.Object" />; otherwise, <c>false</c>.
        /// </returns>
        protected bool Equals(ChangeContainer other)
        {
            // Field lists are compared by reference, not by content, so two containers with equal
            // but separate lists are not equal.
            return string.Equals(DocumentId, other.DocumentId)
                && string.Equals(ToDocumentId, other.ToDocumentId)
                && string.Equals(FolderId, other.FolderId)
                && Equals(DocumentFields, other.DocumentFields)
                && Equals(FolderFields, other.FolderFields)
                && OnlineLearningOptions == other.OnlineLearningOptions
                && TimeSpent == other.TimeSpent
                && NumKeyStrokes == other.NumKeyStrokes;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The multiply-and-xor is allowed to wrap around on overflow. Within an unchecked
            // block it never throws.
            unchecked
            {
                var hashCode = (DocumentId != null ? DocumentId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ToDocumentId != null ? ToDocumentId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FolderId != null ? FolderId.GetHashCode() : 0);
                // The lists are hashed by reference, which keeps this in line with Equals
                // comparing the lists by reference.
                hashCode = (hashCode * 397) ^ (DocumentFields != null ? DocumentFields.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (FolderFields != null ? FolderFields.GetHashCode() : 0);
                // A nullable with no value hashes to 0, so a container without options still
                // hashes.
                hashCode = (hashCode * 397) ^ OnlineLearningOptions.GetHashCode();
                hashCode = (hashCode * 397) ^ TimeSpent;
                hashCode = (hashCode * 397) ^ NumKeyStrokes;
                return hashCode;
            }
        }
    }
}
