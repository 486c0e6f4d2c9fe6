#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Globalization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    /// <summary>
    /// Serializable description of a project, identified only by its name.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Kapow", Justification = "OK")]
    [DataContract]
    public class KapowProjectIdentity
    {
        /// <summary>
        /// The project name.
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance fo the KapowProjectIdentity class.
        /// </summary>
        public KapowProjectIdentity()
        {
            // The name starts as an empty string rather than null.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the project name.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Returns the string representation of the project.
        /// </summary>
        /// <returns>The project converted into a string.</returns>
        public override string ToString()
        {
            // For example, a project named "Sales" gives "Name:Sales".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}", Name);
        }

        /// <summary>
        /// Initializes the instance members of the class.
        /// </summary>
        private void Initialize()
        {
            this.name = string.Empty;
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
            // DataContractSerializer does not run constructors. This call restores the
            // empty-string default, so a name missing from the data stays empty instead of null.
            Initialize();
        }
    }
}
