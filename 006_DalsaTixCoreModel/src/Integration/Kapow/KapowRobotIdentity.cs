#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Globalization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Serializable description of a robot, identified by its name and the project that owns it.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [DataContract]
    public class KapowRobotIdentity
    {
        /// <summary>
        /// Initializes a new instance of the KapowRobotIdentity class.
        /// </summary>
        public KapowRobotIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the name of the Kapow robot.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the project to which the robot belongs.
        /// </summary>
        [DataMember]
        public KapowProjectIdentity Project { get; set; }

        /// <summary>
        /// Returns the string representation of the Kapow robot identity.
        /// </summary>
        /// <returns>The Kapow robot converted to a string.</returns>
        public override string ToString()
        {
            // Convert.ToString turns a null project into an empty string instead of throwing. For
            // example, robot "R1" in project "P1" gives "Name:R1, Project:Name:P1".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}, Project:{1}", Name, Convert.ToString(Project, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Initializes the instance members of the class.
        /// </summary>
        private void Initialize()
        {
            Name = string.Empty;
            // Project is never null right after construction.
            Project = new KapowProjectIdentity();
        }

        /// <summary>
        /// Called when the object is serializing.
        /// </summary>
        /// <param name="context">The context of the struct.</param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
        }

        /// <summary>
        /// Called when the object is deserializing.
        /// </summary>
        /// <param name="context">The context of the struct.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this call restores the non-null
            // defaults for Name and Project before the serialized values are applied.
            Initialize();
        }
    }
}
