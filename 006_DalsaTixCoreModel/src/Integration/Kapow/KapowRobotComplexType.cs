using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Serializable description of a complex type, given as its list of properties.
    /// </summary>
    [DataContract]
    public class KapowRobotComplexType
    {
        /// <summary>
        /// A list of complex type properties.
        /// </summary>
        [DataMember]
        public KapowRobotPropertyCollection Properties { get; set; }

        /// <summary>
        /// Initializes a new instance of the KapowRobotComplexType class.
        /// </summary>
        public KapowRobotComplexType()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the instance members of the class.
        /// </summary>
        private void Initialize()
        {
            this.Properties = new KapowRobotPropertyCollection();
        }

        /// <summary>
        /// Called when the object is deserializing.
        /// </summary>
        /// <param name="context">The context of the struct.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Without a constructor run, this gives Properties an empty collection before the data
            // is applied, so a missing member leaves it empty rather than null.
            Initialize();
        }
    }
}
