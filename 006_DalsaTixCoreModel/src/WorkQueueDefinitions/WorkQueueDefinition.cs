using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    /// <summary>
    /// A work type: the fields a job of the type carries, its category, metadata and access.
    /// </summary>
    [DataContract]
    public class WorkQueueDefinition
    {
        public WorkQueueDefinition()
        {
            this.Initialize();
        }

        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember]
        public WorkQueueDefinitionFieldCollection Fields { get; set; }

        [DataMember]
        public string Metadata { get; set; }

        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// The texts of the work type to translate: its name and each field's display name.
        /// </summary>
        public LocalisedStringCollection GetLocalisationStrings()
        {
            LocalisedStringCollection localisedStrings = new LocalisedStringCollection();
            localisedStrings.Add(new LocalisedString { Id = "WORKTYPE_NAME", Value = this.Identity.Name });
            foreach (WorkQueueDefinitionField field in this.Fields)
            {
                localisedStrings.Add(new LocalisedString { Id = "WORKTYPE_FIELD_" + field.Position.ToString(CultureInfo.InvariantCulture), Value = field.DisplayName });
            }

            return localisedStrings;
        }

        private void Initialize()
        {
            this.Identity = new WorkQueueDefinitionIdentity();
            this.Fields = new WorkQueueDefinitionFieldCollection();
            this.ResourceAccessTokens = new ResourceAccessCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
