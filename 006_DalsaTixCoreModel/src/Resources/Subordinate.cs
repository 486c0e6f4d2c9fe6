using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Subordinate of a resource, as used by the Resource Supervisors.svc service.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    [DataContract]
    public class Subordinate : IComparable<Subordinate>
    {
        public Subordinate()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the server identity.
        /// </summary>
        /// <value>The server.</value>
        [DataMember]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets the manager level.
        /// </summary>
        /// <value>The manager level.</value>
        [DataMember]
        public short ManagerialLevel { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        [DataMember]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Compare instance To given instance.
        /// </summary>
        /// <param name="other">The other <see cref="Subordinate"/> whose identity name is compared.</param>
        /// <returns>Comparison value</returns>
        public int CompareTo(Subordinate other)
        {
            // A null other is rejected before its Identity is dereferenced.
            ArgumentValidator.ValidateForNotNull("other", other);
            // Names are compared ordinal and case-insensitive, so "ann" and "Ann" sort as equal.
            // Identity must be non-null on both sides; a null Name sorts before any text.
            return string.Compare(this.Identity.Name, other.Identity.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Excplicitly initialize all fields/properties. Called by constructor and OnDeserializing
        /// </summary>
        private void Initialize()
        {
            // Identity and Server start as fresh objects so CompareTo can read Identity.Name
            // without a null check. EmailAddress is not set here and stays null until assigned.
            this.Identity = new ResourceIdentity();
            this.Server = new ServerIdentity();
            this.ManagerialLevel = 0;
        }

        /// <summary>
        /// Called when the object is being deserialized.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization skips the constructor, so this restores the non-null identities
            // before members are read.
            this.Initialize();
        }
    }
}
