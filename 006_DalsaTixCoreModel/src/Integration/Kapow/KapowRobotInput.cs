using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Serializable description of a robot input: the function name, its complex type, and that
    /// type's properties.
    /// </summary>
    [DataContract]
    public class KapowRobotInput
    {
        /// <summary>
        /// Gets or sets the name of the function.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the complex type that the function expects as input.
        /// </summary>
        [DataMember]
        public string KapowComplexType { get; set; }

        /// <summary>
        /// A list of properties in the complex class.
        /// </summary>
        [DataMember]
        public KapowRobotPropertyCollection Properties { get; set; }

        /// <summary>
        /// Initializes a new instance of the KapowRobotInput class.
        /// </summary>
        public KapowRobotInput()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the instance members of the class.
        /// </summary>
        private void Initialize()
        {
            Name = string.Empty;
            KapowComplexType = string.Empty;
            // KapowClassGenerator names the input class "Kapow_" plus KapowComplexType and loops
            // over Properties.
            this.Properties = new KapowRobotPropertyCollection();
        }

        /// <summary>
        /// Called when the object is deserializing.
        /// </summary>
        /// <param name="context">The context of the struct.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs in place of the constructor during data-contract deserialization, so
            // missing members keep their empty defaults.
            Initialize();
        }
    }
}
