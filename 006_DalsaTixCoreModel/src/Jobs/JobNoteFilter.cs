using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Defines the <see cref="JobNoteFilter"/> class.
    /// </summary>
    [DataContract]
    public class JobNoteFilter : DBFilter
    {
        /// <summary>
        /// These fields have no initial values, so strings start as null and the flag as false.
        /// </summary>
        private string noteTypeId;
        private string resourceId;
        private ResourceFilterType resourceFilter;
        /// <summary>
        /// Set UseNoteType to have NoteTypeId taken into account by the filter.
        /// </summary>
        private bool useNoteType;

        /// <summary>
        /// Gets or sets the type of the note.
        /// </summary>
        /// <value>The type of the note.</value>
        [DataMember]
        public string NoteTypeId
        {
            // Null unless set; no default is applied on construction or deserialisation.
            get { return noteTypeId; }
            set { noteTypeId = value; }
        }

        /// <summary>
        /// Gets or sets the resource filter.
        /// </summary>
        /// <value>The resource filter.</value>
        [DataMember]
        public ResourceFilterType ResourceFilter
        {
            get { return resourceFilter; }
            set { resourceFilter = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use note state].
        /// </summary>
        /// <value><c>true</c> if [use note state]; otherwise, <c>false</c>.</value>
        [DataMember]
        public Boolean UseNoteType
        {
            get { return useNoteType; }
            set { useNoteType = value; }
        }

        /// <summary>
        /// Gets or sets the resource identifier.
        /// </summary>
        /// <value>The resource identifier.</value>
        [DataMember]
        public string ResourceId
        {
            // Null unless set; there is no default as there is in the other filters.
            get { return resourceId; }
            set { resourceId = value; }
        }
    }
}
