using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Information about the db solution variable
    /// </summary>
    [DataContract]
    public class SolutionVariable
    {
        /// <summary>
        /// Initializes a new instance of the SolutionVariable class
        /// </summary>
        public SolutionVariable()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets Name of the solution variable
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets Description of the solution variable
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets Value of the solution variable
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets StringId of the solution variable
        /// </summary>
        [DataMember]
        public string StringId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the variable can be localized
        /// </summary>
        [DataMember]
        public bool IsLocalizable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the variable is hidden
        /// </summary>
        [DataMember]
        public bool IsSecure { get; set; }

        /// <summary>
        /// Set the default values for member properties
        /// </summary>
        private void Initialize()
        {
            // Every new instance gets a fresh identifier. During deserialization a stored StringId
            // overwrites it, but a payload without one gets a new value each time it is read.
            StringId = BinaryConverter.GenerateGuid();
            // Both flags start off, and a payload that omits them leaves them false.
            IsLocalizable = false;
            IsSecure = false;
        }

        /// <summary>
        /// Initialize deserialized object using default values
        /// </summary>
        /// <param name="context">StreamingContext object</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so defaults are applied here before stored
            // members are assigned, and payload values replace them.
            Initialize();
        }
    }
}
