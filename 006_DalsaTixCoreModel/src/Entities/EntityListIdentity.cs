using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    /// <summary>
    /// Represents entity list identity class
    /// </summary>
    [DataContract]
    public class EntityListIdentity
    {
        /// <summary>
        /// Initializes a new instance of EntityListIdentity class
        /// </summary>
        public EntityListIdentity()
        {
            // Initialize sets nothing, so Name and Id start as null until assigned.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the Name used to uniquely identify entity instance
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Id used to uniquely identify entity instance
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Returns the string value representing the current object
        /// </summary>
        /// <returns>string representing the current object</returns>
        public override string ToString()
        {
            // Id "7" and Name "Sales" give "Id:7, Name:Sales"; a null member formats as empty
            // text.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", this.Id, this.Name);
        }

        /// <summary>
        /// Initializes the members of the EntityListIdentity class
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Method executed when the class is being initialized from serialization
        /// </summary>        
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this keeps deserialized instances on
            // the same Initialize path as new ones.
            this.Initialize();
        }
    }
}
