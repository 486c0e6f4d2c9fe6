using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// One named, typed value of a robot input or output, plus its KTA type.
    /// </summary>
    [DataContract]
    public class KapowRobotProperty
    {
        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Kapow type of the property.
        /// </summary>
        [DataMember]
        public string KapowType { get; set; }

        /// <summary>
        /// Gets or sets the object used to store the value of the Kapow function input or output object.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the KTA type of the property.
        /// </summary>
        [DataMember]
        public int KapowKTAType { get; set; }

        /// <summary>
        /// Initializes a new instance of the KapowRobotProperty class.
        /// </summary>
        public KapowRobotProperty()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the instance members of the class.
        /// </summary>
        private void Initialize()
        {
            Name = string.Empty;
            KapowType = string.Empty;
            // KapowKTAType is not set here and keeps the int default of 0.
            Value = null;
        }

        /// <summary>
        /// Called when the object is deserializing.
        /// </summary>
        /// <param name="context">The context of the struct.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This restores the defaults during deserialization, when no constructor runs.
            Initialize();
        }
    }
}
