using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Serializable description of a robot output: its complex type plus one property list per
    /// returned instance.
    /// </summary>
    [DataContract]
    public class KapowRobotOutput
    {
        /// <summary>
        /// Gets or sets the data type of the output object.
        /// </summary>
        [DataMember]
        public string KapowComplexType { get; set; }

        /// <summary>
        /// Gets or sets the output of the function call.
        /// </summary>
        [DataMember]
        public KapowRobotPropertyCollectionCollection Instances { get; set; }

        /// <summary>
        /// Initializes a new instance of the KapowRobotOutput class.
        /// </summary>
        public KapowRobotOutput()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the instance members of the class.
        /// </summary>
        private void Initialize()
        {
            KapowComplexType = string.Empty;
            // A new output has no instances. AddRobotOutputClass then gives it no collection, and
            // AddOutputClass needs at least one instance.
            Instances = new KapowRobotPropertyCollectionCollection();
        }

        /// <summary>
        /// Called when the object is deserializing.
        /// </summary>
        /// <param name="context">The context of the struct.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This restores the empty defaults, because DataContractSerializer does not run the
            // constructor.
            Initialize();
        }
    }
}
