/*
 * Wraps a NavigationMenuIdentity so that Id, Name and LastModifiedDate read and write straight
 * through to it, and keeps InternalModifiedDate as a separate value. The parameterless constructor
 * and the deserializing hook both create a fresh identity first, so the pass-through properties
 * have an object to write into. The two-argument constructor keeps the caller's identity object
 * instead. An implicit conversion lets a summary be passed where an identity is expected.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Navigation
{
    [DataContract]
    public class NavigationMenuSummary
    {
        #region Constructors

        private void Initialize()
        {
            Identity = new NavigationMenuIdentity();
        }
        public NavigationMenuSummary() { Initialize(); }
        #endregion Constructors
        /// <summary>
        /// The data contract serializer does not run constructors, so this hook creates the
        /// identity before Id, Name and LastModifiedDate are written through to it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Keeps the given identity object itself, so changes made through this summary show up on
        /// that object; a null identity makes the pass-through properties throw.
        /// </summary>
        public NavigationMenuSummary(NavigationMenuIdentity identity, DateTime internalLastModifiedDate)
        {
            Identity = identity;
            this.InternalModifiedDate = internalLastModifiedDate;
        }

        #region Properties

        [DataMember]
        public string Id
        {
            get { return Identity.Id; }
            set
            {
                Identity.Id = value;
            }
        }

        [DataMember]
        public string Name
        {
            get { return Identity.Name; }
            set { Identity.Name = value; }
        }

        [DataMember]
        public DateTime LastModifiedDate
        {
            get { return Identity.LastModifiedDate; }
            set { Identity.LastModifiedDate = value;}
        }

        [DataMember]
        public NavigationMenuIdentity Identity { get; set; }

        /// <summary>
        /// A summary stands for its menu where the menu's identity is asked for.
        /// </summary>
        public static implicit operator NavigationMenuIdentity(NavigationMenuSummary summary)
        {
            return summary == null ? null : summary.Identity;
        }

        [DataMember]
        public DateTime InternalModifiedDate { get; set; }
        #endregion Properties
    }
}
