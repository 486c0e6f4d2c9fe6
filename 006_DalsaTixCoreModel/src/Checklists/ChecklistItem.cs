/*
 * Holds one checklist entry as a data contract: its description, display text, position,
 * last-modified stamp, and references to its identity, category and last modifying resource. Both
 * the constructor and the OnDeserializing hook call Initialize. That means the three reference
 * members start as fresh, empty identity objects whether the item is built in code or read by
 * DataContractSerializer, which skips constructors. Id stores no value of its own; it reads and
 * writes through whatever identity object is current.
 */
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Checklists
{
    [DataContract]
    public class ChecklistItem
    {
        /// <summary>
        /// Backs both Identity and Id, so replacing Identity also changes what Id returns.
        /// </summary>
        private ChecklistItemIdentity identity;
        private string description;
        private string displayText;
        private short position;
        private DateTime lastModifiedDate;
        /// <summary>
        /// Exposed and serialized under the name LastModifiedUser, not LastModifiedBy.
        /// </summary>
        private ResourceIdentity lastModifiedBy;
        private CategoryIdentity category;

        public ChecklistItem()
        {
            Initialize();
        }

        /// <summary>
        /// Gets / sets checklist item identity
        /// </summary>
        [DataMember]
        public ChecklistItemIdentity Identity
        {
            get { return identity; }
            set { identity = value; }
        }

        /// <summary>
        /// Gets / sets checklist item id
        /// </summary>
        [DataMember]
        public string Id
        {
            // Dereferences identity, so both get and set throw NullReferenceException if Identity
            // has been set to null.
            get { return identity.Id; }
            set { identity.Id = value; }
        }

        /// <summary>
        /// Gets / sets description
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Gets / sets display text
        /// </summary>
        [DataMember]
        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }

        /// <summary>
        /// Gets / sets position
        /// </summary>
        [DataMember]
        public short Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Gets / sets last modified date
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate
        {
            get { return lastModifiedDate; }
            set { lastModifiedDate = value; }
        }

        /// <summary>
        /// Gets / sets last modified user
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser
        {
            get { return lastModifiedBy; }
            set { lastModifiedBy = value; }
        }

        /// <summary>
        /// Gets / sets category
        /// </summary>
        [DataMember]
        public CategoryIdentity Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Gives every reference-typed member a non-null starting object; the strings and the date
        /// keep their defaults.
        /// </summary>
        private void Initialize()
        {
            Identity = new ChecklistItemIdentity();
            Category = new CategoryIdentity();
            LastModifiedUser = new ResourceIdentity();
        }

        /// <summary>
        /// DataContractSerializer creates the object without running the constructor, so this hook
        /// restores the same non-null defaults before member values are applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
