using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntityDefinition
    {
        public SPPEntityDefinition()
        {
            this.Identity = new SPPEntityDefinitionIdentity();
            this.Category = new CategoryIdentity();
            this.EventProcess = new ProcessIdentity();
        }

        [DataMember]
        public SPPEntityDefinitionIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public SPPEntity Entity { get; set; }

        [DataMember]
        public ProcessIdentity EventProcess { get; set; }

        [DataMember]
        public bool AuditLog { get; set; }

        [DataMember]
        public bool EntityType { get; set; }

        [DataMember]
        public bool? HasInstances { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public string LastModifiedUser { get; set; }

        [DataMember]
        public string LastModifiedUserName { get; set; }

        [DataMember]
        public bool CreateNewEventProcess { get; set; }

        /// <summary>
        /// The entity variables of the definition; the first one gives the owner and version of the definition.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<DalsaTix.Core.Model.Variables.EntityVariable> VariableEntity { get; set; }

        /// <summary>
        /// The localisable strings of the definition (its string mappings), in the base language.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Server.LocalisedStringCollection LocalisedStrings { get; set; }

        /// <summary>
        /// The group id that a definition converted from a legacy package carries over.
        /// </summary>
        [DataMember]
        public string GroupID { get; set; }
    }
}
