namespace DalsaTix.Core.Model.Processes
{
    #region Namespaces.

    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Common;

    #endregion

    /// <summary>
    /// Implements the thread pool identity.
    /// </summary>
    [DataContract]
    public class ThreadPoolIdentity
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public short Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }
    }
}
