#region Using Directives

using System;
using System.Runtime.Serialization;


#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Object that represents a custom note type.
    /// </summary>
    [DataContract()]
    public class NoteType
    {
        #region Properties

        /// <summary>
        /// Identifier of the note type.
        /// </summary>
        /// <value>Id of the note type.</value>
        [DataMember()]
        public string Id { get; set; }

        /// <summary>
        /// Description of the note type.
        /// </summary>
        /// <value>The note type description.</value>
        [DataMember()]
        public string Description { get; set; }

        /// <summary>
        /// Date which the item was last modified.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember()]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Identifier of the resource which last modified this item.
        /// </summary>
        /// <value>The resource Id who last modified this item.</value>
        [DataMember()]
        public string LastModifiedResourceId { get; set; }

        #endregion

    }
}
