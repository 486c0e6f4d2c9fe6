using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Common.Utilities;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Checklists
{
    /// <summary>
    /// Represents a ChecklistTemplate in 
    /// Agility.
    /// </summary>
    [DataContract]
    public class ChecklistTemplate
    {
        #region Private fields

        private ChecklistTemplateIdentity identity;
        private string description;
        private string displayText;
        /// <summary>
        /// Stays DateTime.MinValue until set.
        /// </summary>
        private DateTime lastModifiedDate;
        private CategoryIdentity category;
        private ResourceIdentity lastModifiedBy;
        private bool recordToPI;
        /// <summary>
        /// Zero until set.
        /// </summary>
        private int responseId;
        private ChecklistTemplateColumnCollection templateColumns;
        private ChecklistItemCollection checklistItems;

        #endregion

        #region Private methods

        /// <summary>
        /// Sets every reference member to a new object so that Id, Category.Id and LastModifiedUser
        /// can be used without null checks. ChecklistsData reads Category.Id directly. Each new
        /// template gets a generated ID, so an unsaved template already has one.
        /// </summary>
        private void Initialize()
        {
            //Initialize member variables
            this.identity = new ChecklistTemplateIdentity();
            this.identity.Id = BinaryConverter.GenerateGuid();
            this.templateColumns = new ChecklistTemplateColumnCollection();
            this.checklistItems = new ChecklistItemCollection();
            this.Category = new CategoryIdentity();
            this.LastModifiedUser = new ResourceIdentity();
        }

        /// <summary>
        /// The data contract serializer skips the constructor, so defaults are set here. The
        /// generated ID is then overwritten when the payload carries Id or Identity.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Public constructor
        
        /// <summary>
        /// Initializes a new instance of the ChecklistTemplate class with default properties.
        /// </summary>
        public ChecklistTemplate()
        {
            Initialize();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The ChecklistTemplateIdentity of the ChecklistTemplate.
        /// </summary>
        [DataMember]
        public ChecklistTemplateIdentity Identity
        {
            get
            {
                return identity;
            }
            set
            {
                identity = value;
            }
        }

        /// <summary>
        /// The unique ID associated with this ChecklistTemplate within the database.
        /// This property represents the Identity property of ChecklistTemplates Identity
        /// </summary>
        [DataMember]
        public string Id
        {
            // Id reads and writes the current Identity object, so Identity must not be null. Both
            // are data members, and with the serializer's default alphabetical order Identity is
            // read after Id. A serialized Identity therefore replaces the object Id wrote into.
            get
            {
                return this.identity.Id;
            }
            set
            {
                this.identity.Id = value;
            }
        }

        /// <summary>
        /// The description of this ChecklistTemplate.
        /// This property is the free text Description
        /// </summary>
        [DataMember]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                this.description = value;
            }
        }
        /// <summary>
        /// The display text of this ChecklistTemplate.
        /// </summary>
        [DataMember]
        public string DisplayText
        {
            get
            {
                return displayText;
            }
            set
            {
                this.displayText = value;
            }
        }

        /// <summary>
        /// The date that this ChecklistTemplate was last modified in the database.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return this.lastModifiedDate;
            }
            set
            {
                this.lastModifiedDate = value;
            }
        }

        /// <summary>
        /// The ResourceIdentity of the user who last modified this ChecklistTemplate in the database.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser
        {
            get
            {
                return this.lastModifiedBy;
            }
            set
            {
                this.lastModifiedBy = value;
            }
        }

        /// <summary>
        /// The CategoryIdentity of the ChecklistTemplate.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category
        {
            get
            {
                return this.category;
            }
            set
            {
                category = value;
            }
        }

        /// <summary>
        /// TemplateColumns collection for this ChecklistTemplate
        /// </summary>
        [DataMember]
        public ChecklistTemplateColumnCollection TemplateColumns
        {
            get
            {
                return this.templateColumns ;
            }
            set
            {
                this.templateColumns  = value;
            }
        }

        /// <summary>
        /// ChecklistItems included within this ChecklistTemplate.
        /// </summary>
        [DataMember]
        public ChecklistItemCollection ChecklistItems
        {
            get
            {
                return checklistItems;
            }
            set
            {
                checklistItems = value;
            }
        }

        /// <summary>
        /// Flag to represent if the responses should be recorded in the process instance data.
        /// </summary>
        [DataMember]
        public Boolean RecordToPI
        {
            get
            {
                return recordToPI;
            }
            set
            {
                recordToPI = value;
            }
        }

        /// <summary>
        /// The ID of the active response within the process instance data.
        /// </summary>
        [DataMember]
        public int ResponseId
        {
            get
            {
                return responseId;
            }
            set
            {
                responseId = value;
            }
        }
        #endregion
    }
}
