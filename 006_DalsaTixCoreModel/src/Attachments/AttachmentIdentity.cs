using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Attachments
{
    /// <summary>
    /// Represents the Attachment Identifier
    /// </summary>
    [DataContract]
    public class AttachmentIdentity
    {
        #region Member Variables
        /// <summary>
        /// Attachment Name
        /// </summary>
        private string name;
        /// <summary>
        /// Attachment Id
        /// </summary>
        private string id;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets Attachment Name
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets Attachment Id
        /// </summary>
        [DataMember]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
        #endregion

        #region ToString

        /// <summary>
        /// Represents the Attachment Identifier as String
        /// </summary>
        /// <returns>string format of Attachment Identifier</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text identical on every server locale; a null Id or Name
            // is formatted as empty text, for example "Id:, Name:".
            return String.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }

        #endregion
    }
}
