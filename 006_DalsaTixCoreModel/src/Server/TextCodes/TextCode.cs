namespace DalsaTix.Core.Model.Server.TextCodes
{
    using System;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Resources;

    /// <summary>
    /// Defines the attributes for a text code.
    /// </summary>
    [DataContract]
    public class TextCode
    {
        /// <summary>
        /// Initializes a new instance of the TextCode class.
        /// </summary>
        public TextCode()
        {
            // LastModifiedUser starts as an empty identity rather than null. Callers can therefore
            // read its members on a new text code.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the unique id of the text code.
        /// </summary>
        [DataMember]
        public string UniqueID { get; set; }

        /// <summary>
        /// Gets or sets the text code's ID.
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the text code's name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the text code's description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the text code's localised text.
        /// </summary>
        [DataMember]
        public string LocalisedText { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedDate for the data.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedUser for the data.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Performs the set up for the TextCode object.
        /// </summary>
        private void Initialize()
        {
            // The other members get no default. Strings stay null and LastModifiedDate stays
            // DateTime.MinValue unless set or received.
            this.LastModifiedUser = new ResourceIdentity();
        }

        /// <summary>
        /// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips constructors, so without this call a payload lacking
            // LastModifiedUser would leave it null.
            this.Initialize();
        }
    }
}
