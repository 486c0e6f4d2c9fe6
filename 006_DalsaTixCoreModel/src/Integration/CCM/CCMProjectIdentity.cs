namespace DalsaTix.Core.Model.Integration.CCM
{
    using System.Runtime.Serialization;
    using System.Globalization;

    /// <summary>
    /// Conversation management project
    /// </summary>
    [DataContract]
    public class CCMProjectIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CCMProjectIdentity"/> class.
        /// </summary>
        public CCMProjectIdentity()
        {
            // The serializer skips this constructor, so the deserializing callback repeats the
            // default.
            this.Initialize();
        }
       
        /// <summary>
        /// Gets or sets the project name.
        /// </summary>
        /// <value>The project name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The invariant culture keeps the text the same on every thread culture. The default
            // instance gives "Name:", and a project named "Sales" gives "Name:Sales".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}", this.Name);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Name is empty rather than null, so it is never null unless a caller or a payload
            // sets it to null.
            this.Name = string.Empty;
        }

        #region Serializer Callback Methods

        /// <summary>
        /// Called before serializing the specified conext.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Called after deserializing the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, so a payload without Name leaves it empty.
            this.Initialize();
        }

        #endregion
    }
}
