namespace DalsaTix.Core.Model.DocumentContainer
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents Identity nature DocumentProcessRule model.
    /// </summary>
    [DataContract]
    public class DocumentContainerIdentity
    {
        #region Properties

        /// <summary>
        /// Gets or sets the id of the DocumentProcessRule.
        /// </summary>
        /// <value>Id of the DocumentProcessRule.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the DocumentProcessRule.
        /// </summary>
        /// <value>Name of the DocumentProcessRule.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        ///  Gets or sets the scope.
        /// </summary>
        /// <value>DocumentProcessRule is data shared at.</value>
        [DataMember]
        public short Scope { get; set; }

        #endregion Properties

        #region Instance Methods

        /// <summary>Returns a <see cref="System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the output stable across locales; a null Id or Name shows as
            // empty text, for example "Id:, Name:Main, Scope:0".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Scope:{2}", this.Id, this.Name, this.Scope);
        }

        #endregion Instance Methods
    }
}
