/*
 * Serializable model of a directory object that holds its identity, name, distinguished name,
 * path, organizational-unit links, account details, sync error, deleted flag and a collection of
 * associated member identities. The default and path constructors start with an empty member
 * collection, a type of None and Deleted false. The copy constructor and Copy take every value
 * from another instance. Copy gives the target its own member list, so later adds or removals on
 * one object do not touch the other's list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.ActiveDirectory
{
    [DataContract]
    public class ActiveDirectoryContainer 
    {
        #region Public Constructors
        public ActiveDirectoryContainer()
        {
            AssociatedMembers = new ResourceIdentityCollection();
            ResourceType = ActiveDirectoryObjectType.None;
            Deleted = false;
        }

        public ActiveDirectoryContainer(string adsPath)
        {
            AssociatedMembers = new ResourceIdentityCollection();
            ResourceType = ActiveDirectoryObjectType.None;
            Deleted = false;
            Path = adsPath;
        }

        /// <summary>
        /// Sets nothing itself; Copy assigns every property, including a new member collection.
        /// </summary>
        public ActiveDirectoryContainer(ActiveDirectoryContainer activeDirectoryObject)
        {
            Copy(activeDirectoryObject);
        }
        #endregion
        #region Public Properties
        [DataMember]
        public ActiveDirectoryObjectType ResourceType { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DistinguishedName { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string SyncError { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string ParentOrganizationalUnitId { get; set; }

        [DataMember]
        public string OrganizationalUnitId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        /// <summary>
        /// No deserialization callback resets this, and DataContract deserialization skips
        /// constructors, so a payload without it leaves it null. Copy allows for that case.
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection AssociatedMembers { get; set; }

        [DataMember]
        public string Description { get; set; }
        #endregion
        #region Public Methods

        public void Copy(ActiveDirectoryContainer activeDirectoryObject)
        {
            // The source is checked before any field is read, so the target is not changed when
            // the call fails here.
            ArgumentValidator.ValidateForNotNull("activeDirectoryObject", activeDirectoryObject);

            Id = activeDirectoryObject.Id;
            Name = activeDirectoryObject.Name; ;
            UserName = activeDirectoryObject.UserName;
            DistinguishedName = activeDirectoryObject.DistinguishedName;
            EmailAddress = activeDirectoryObject.EmailAddress;
            Path = activeDirectoryObject.Path;
            OrganizationalUnitId = activeDirectoryObject.OrganizationalUnitId;
            ParentOrganizationalUnitId = activeDirectoryObject.ParentOrganizationalUnitId;
            ResourceType = activeDirectoryObject.ResourceType;
            Deleted = activeDirectoryObject.Deleted;
            Description = activeDirectoryObject.Description;
            SyncError = activeDirectoryObject.SyncError;
            // A new collection is always created, so a source with null members yields an empty,
            // non-null list on the copy.
            AssociatedMembers = new ResourceIdentityCollection();
            
            if (activeDirectoryObject.AssociatedMembers != null)
            {
                AssociatedMembers.AddRange(activeDirectoryObject.AssociatedMembers);
            }
        }
        #endregion
    }
}
