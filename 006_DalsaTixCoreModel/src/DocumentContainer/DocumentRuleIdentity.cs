namespace DalsaTix.Core.Model.DocumentContainer
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents Identity nature of DocumentRule.
    /// </summary>
    [DataContract]
    public class DocumentRuleIdentity
    {
        #region Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>Indicating DocumentRule Id is of type string .</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the scope.
        /// </summary>
        /// <value>Indicating DocumentRule is data shared at is of type short .</value>
        [DataMember]
        public short Scope { get; set; }

        #endregion Properties

        #region Instance Methods

        /// <summary>Returns a <see cref="System.String"/> that represents this instance.</summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on any server locale, for example "Id:7,
            // Scope:1".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Scope:{1}", this.Id, this.Scope);
        }

        #endregion Instance Methods
    }
}
