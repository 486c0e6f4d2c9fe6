namespace DalsaTix.Core.Model.Entities
{
    using System.Globalization;
    using DalsaTix.Common.Utilities;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// Represents Entity Fields identity class
    /// </summary>
    [DataContract]
    public class EntityFieldIdentity
    {
        /// <summary>
        /// Initializes a new instance of EntityFieldIdentity class
        /// </summary>
        public EntityFieldIdentity()
        {
            // Every new instance gets a freshly generated GUID string as its Id.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of EntityFieldIdentity class
        /// </summary>
        /// <param name="identity">EntityFieldIdentity object whose Id will be assigned to current instance</param>
        public EntityFieldIdentity(EntityFieldIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("sppEntityInstanceIdentity", identity);
            // Initialize is not called here, so no GUID is generated; the Id is copied as is, null
            // included.
            this.Id = identity.Id;
        }

        /// <summary>
        /// Gets or sets the Id used to uniquely identify entity fields object
        /// </summary>
        [DataMember]
        public string Id { get; set; }       

        /// <summary>
        /// Returns the string value representing the current object
        /// </summary>
        /// <returns>string representing the current object</returns>
        public override string ToString()
        {
            // An Id of "abc" gives "Id:abc".
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}", this.Id);
        }

        /// <summary>
        /// Initializes the members of the EntityFieldIdentity class
        /// </summary>
        private void Initialize()
        {
            this.Id = BinaryConverter.GenerateGuid();
        }

        /// <summary>
        /// Method executed when the class is being initialized from serialization
        /// </summary>        
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // A GUID is generated before the members are read; an Id in the stream overwrites it,
            // and without one the generated value stays.
            this.Initialize();
        }
    }
}
