namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Supervisor.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    public class Supervisor : IComparable<Supervisor>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Supervisor"/> class.
        /// </summary>
        public Supervisor()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>The server.</value>
        [DataMember]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Defaults to 99 when it is not set or sent. See Initialize.
        /// </summary>
        [DataMember]
        public short ManagerialLevel { get; set; }

        [DataMember]
        public String EmailAddress { get; set; }
        /// <summary>
        /// Compares the current instance with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has these meanings:
        /// Value
        /// Meaning
        /// Less than zero
        /// This instance is less than <paramref name="other"/>.
        /// Zero
        /// This instance is equal to <paramref name="other"/>.
        /// Greater than zero
        /// This instance is greater than <paramref name="other"/>.
        /// </returns>
        public int CompareTo(Supervisor other)
        {
            // other must not be null. Identity on both sides must also be non-null, because its
            // Name is read directly.
            ArgumentValidator.ValidateForNotNull("other", other);
            // Ordering is by name only, ignoring case, so two supervisors with the same name on
            // different servers compare as equal.
            return string.Compare(Identity.Name, other.Identity.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            Identity = new ResourceIdentity();
            Server = new ServerIdentity();
            ManagerialLevel = 99;
        }

        /// <summary>
        /// The data contract serializer skips the constructor, so this restores the defaults,
        /// including ManagerialLevel 99, before members are read.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
