namespace DalsaTix.Core.Model.Server
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    #endregion

    /// <summary>
    /// Represents a regular expression definition
    /// </summary>
    [Serializable]
    [DataContract]
    public class RegularExpression
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of RegularExpression class.
        /// </summary>
        public RegularExpression()
        {
            // Identity is never null after construction, so ToString and collection lookups can
            // read Identity members at once. Deserialization does not run this constructor, so
            // Identity can still arrive null.
            this.Identity = new RegularExpressionIdentity();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets/Sets the identity holding all of Ids.
        /// </summary>
        [DataMember]
        public RegularExpressionIdentity Identity { get; set; }

        /// <summary>
        /// Gets/Sets the regular expression string.
        /// </summary>
        [DataMember]
        public String Expression { get; set; }

        #endregion

        #region Abstract/Virtual methods
        /// <summary>
        /// Free all the objects and variables accessed throughout the lifetime of this RegularExpression object
        /// </summary>
        public virtual void Dispose()
        {
        }
        #endregion
        #region Public methods

        /// <summary>
        /// The default representation of the RegularExpression.
        /// </summary>
        /// <returns>The name of the regular expression.</returns>
        public override String ToString()
        {
            // Returns null when no name is set, and throws if Identity has been set to null.
            return this.Identity.Name;
        }

        
        #endregion

    }
}
