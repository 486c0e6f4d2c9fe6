namespace DalsaTix.Core.Model.Server
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represnts a NoteFilter
    /// </summary>
    [DataContract]
    public class NoteFilter
    {
        /// <summary>
        /// Gets or sets the NoteStatus
        /// </summary>
        [DataMember]
        public NoteStatus NoteStatus { get; set; }

        /// <summary>
        /// Gets or sets the From Date
        /// </summary>
        [DataMember]
        public DateTime? From { get; set; }

        /// <summary>
        /// Gets or sets the To Date
        /// </summary>
        [DataMember]
        public DateTime? To { get; set; }
    }
}
