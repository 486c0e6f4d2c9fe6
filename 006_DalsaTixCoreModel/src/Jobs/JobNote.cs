/*
 * Holds one job note for data contract serialization: its text, the job and resource it belongs
 * to, a note type id and description, and a creation date. Both a new instance and one about to be
 * deserialized get NoteTypeId from BinaryConverter.GenerateGuid, so a serialized NoteTypeId
 * replaces that value, while a missing one keeps it.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobNote
    {
        /// <summary>
        /// Nullable, so it stays null until set.
        /// </summary>
        private DateTime? creationDate;
        private string jobId;
        private string jobNote;
        private string noteTypeId;
        private string noteTypeDes;
        private string resourceId;
        private string resourceName;

        public JobNote()
        {
            Initialize();
        }

        [DataMember]
        public DateTime? CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }

        [DataMember]
        public string JobId
        {
            get { return jobId; }
            set { jobId = value; }
        }

        /// <summary>
        /// The serialized member takes the property name JobNoteText, not the field name.
        /// </summary>
        [DataMember]
        public string JobNoteText
        {
            get { return jobNote; }
            set { jobNote = value; }
        }

        [DataMember]
        public string NoteTypeId
        {
            get { return noteTypeId; }
            set { noteTypeId = value; }
        }

        [DataMember]
        public string NoteTypeDes
        {
            get { return noteTypeDes; }
            set { noteTypeDes = value; }
        }

        [DataMember]
        public string ResourceId
        {
            get { return resourceId; }
            set { resourceId = value; }
        }

        [DataMember]
        public string ResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }

        /// <summary>
        /// Set on its own; nothing here derives it from CreationDate.
        /// </summary>
        [DataMember]
        public short CreationDateInMilliseconds { get; set; }

        private void Initialize()
        {
            NoteTypeId = BinaryConverter.GenerateGuid();
        }

        /// <summary>
        /// The data contract serializer builds objects without running the constructor, so this
        /// hook repeats Initialize before members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
