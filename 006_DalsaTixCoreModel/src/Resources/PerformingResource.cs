using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Resource Identity w/ assigned time
    /// </summary>
    [DataContract]
    public class PerformingResource
    {
        private Nullable<DateTime> takenTime;
        private ResourceIdentity identity;

        /// <summary>
        /// initializes the fields
        /// </summary>
        public PerformingResource()
        {
            this.Initialize();
        }

        /// <summary>
        /// Time the work was taken by the resource
        /// </summary>
        [DataMember]
        public Nullable<DateTime> TakenTime
        {
            get { return takenTime; }
            set { takenTime = value; }
        }

        /// <summary>
        /// resource being discussed
        /// </summary>
        [DataMember]
        public ResourceIdentity Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// Id and Name write through to identity rather than holding their own values, so identity
        /// must exist before either setter runs.
        /// </summary>
        [DataMember]
        public String Id
        {
            get { return identity.Id; }
            set { identity.Id = value; }
        }

        [DataMember]
        public String Name
        {
            get { return identity.Name; }
            set { identity.Name = value; }
        }

        private void Initialize()
        {
            this.TakenTime = null;
            this.Identity = new ResourceIdentity();
        }

        /// <summary>
        /// Called when the object is being deserialized.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization skips the constructor. Creating the identity here keeps the Id and
            // Name setters from hitting a null identity while members are read.
            this.Initialize();
        }
    }
}
